
/// <summary>
/// Holds one instance, made when the type is first initialised.
/// </summary>
internal class Singleton<T> // internal: the game binds Singleton<T> to SolraDor.Utils.Singleton<T>
    where T : class, new()
{
    public static readonly T Instance = new T();

    public Singleton()
    {
    }
}
