namespace SolraDor.Utils
{
    /// <summary>
    /// One instance per type: made by Initialize, or on first use of Instance, and dropped by
    /// Shutdown, which calls OnDestroy on it. The instance is registered before its own constructor
    /// body runs, so that constructor may already reach Instance.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T ms_instance;

        protected Singleton()
        {
            ms_instance = this as T;
        }

        public static T Instance
        {
            get
            {
                if (ms_instance == null)
                    Initialize();
                return ms_instance;
            }
        }

        public static bool IsAvailable { get { return ms_instance != null; } }

        public static void Initialize()
        {
            if (ms_instance == null)
                ms_instance = new T();
        }

        public static void Shutdown()
        {
            T instance = ms_instance;
            ms_instance = null;
            Singleton<T> singleton = instance as Singleton<T>;
            if (singleton != null)
                singleton.OnDestroy();
        }

        protected virtual void OnDestroy() { }
    }
}
