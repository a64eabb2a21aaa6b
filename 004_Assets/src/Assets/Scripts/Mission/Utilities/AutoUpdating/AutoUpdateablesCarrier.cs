/*
 * Groups updateables owned by one object so they can be started and stopped together. The list is
 * created on the first add, and before that both Start and Stop return at once. Adding an entry
 * does not start it.
 */
using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Utilities.AutoUpdating
{
    public class AutoUpdateablesCarrier
    {
        #region Variables

        private BBList<IAutoUpdateable> m_AutoUpdateables;

        #endregion

        #region Constructors

        public AutoUpdateablesCarrier()
        {
        }

        #endregion

        #region Public member functions

        /// <summary>
        /// Returns the same instance typed as T, so creating, storing and adding fit in one
        /// expression.
        /// </summary>
        public T AddAutoUpdateable<T>(T _autoUpdateable) where T : IAutoUpdateable
        {
            if (m_AutoUpdateables == null)
            {
                m_AutoUpdateables = new BBList<IAutoUpdateable>();
            }
            m_AutoUpdateables.Add(_autoUpdateable);

            return _autoUpdateable;
        }

        #endregion

        #region Public member functions

        public void StartAutoUpdateables()
        {
            if (m_AutoUpdateables == null)
            {
                return;
            }

            for (int i = 0; i < m_AutoUpdateables.Count; i++)
            {
                m_AutoUpdateables[i].Start();
            }
        }

        public void StopAutoUpdateables()
        {
            if (m_AutoUpdateables == null)
            {
                return;
            }

            // Only running entries are stopped, so Stop's IsRunning check holds for each call.
            for (int i = m_AutoUpdateables.Count - 1; i >= 0; i--)
            {
                if (m_AutoUpdateables[i].IsRunning)
                {
                    m_AutoUpdateables[i].Stop();
                }
            }
        }

        #endregion
    }
}
