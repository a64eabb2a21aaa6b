/*
 * Holds a single DataManager instance. The private constructor blocks outside construction, and
 * Instance creates the object on its first read.
 */
namespace Assets.Scripts.UI.DataHandling
{
    #region using


    #endregion

    /// <summary>
    /// lazily created singleton
    /// </summary>
    public class DataManager
    {
        private static DataManager m_instance;

        private DataManager()
        {

        }

        public static DataManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new DataManager();
                }

                return m_instance;
            }
        }
    }
}
