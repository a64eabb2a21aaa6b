/// <summary>
/// Pipeline behaviour base whose subclasses do their import work in Execute.
/// </summary>
public abstract class StaticImportAction : PipelineBehaviour
{
    public abstract void Execute();
}
