
/// <summary>
/// Holds one instance, made when the type is first initialised.
/// </summary>
public class Singleton<T>
    where T : class, new()
{
    public static readonly T Instance = new T();

    public Singleton()
    {
    }
}
