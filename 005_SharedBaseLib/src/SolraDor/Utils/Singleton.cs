namespace SolraDor.Utils
{
    /// <summary>
    /// One instance per type: made by Initialize, or on first use of Instance, and dropped by
    /// Shutdown, which calls OnDestroy on it while it is still the instance (OnDestroy may reach
    /// Instance, as the mission manager's unload does). The instance is registered before its own constructor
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
            Singleton<T> singleton = ms_instance as Singleton<T>;
            if (singleton != null)
                singleton.OnDestroy();
            ms_instance = null;
        }

        protected virtual void OnDestroy() { }
    }
}
