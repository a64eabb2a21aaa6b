
/// <summary>
/// InputHandler subclass that adds no members and inherits all of its behaviour.
/// </summary>
public class EnvironmentInputHandler : InputHandler
{
}
