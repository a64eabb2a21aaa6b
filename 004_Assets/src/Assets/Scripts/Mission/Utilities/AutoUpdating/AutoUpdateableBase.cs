/*
 * Base for objects that AutoUpdateManager steps every frame. Start and Stop register and
 * unregister with the manager, and IsRunning follows whether the manager accepted. UpdateFrame
 * runs the subclass's UpdateFrameInternal; when that reports completion, it clears IsRunning and
 * calls CurrentFinishedHandler, and the manager then drops the object.
 */
using Assets.Scripts.Engine;

namespace Assets.Scripts.Mission.Utilities.AutoUpdating
{
    public abstract class AutoUpdateableBase : IAutoUpdateable
    {
        #region Delegates

        public delegate void FinishedHandler(AutoUpdateableBase _autoUpdateable);

        #endregion

        #region Variables

        private bool m_IsRunning;
        private bool m_FireAndForget;

        #endregion

        #region Public member functions

        public virtual void Start()
        {
            if (global::Assets.Scripts.Engine.Helpers.Verify(!IsRunning))
            {
                // Only running once the manager took it: it refuses while it updates.
                m_IsRunning = AutoUpdateManager.RegisterUpdateable(this);
            }
        }
        
        public virtual void Stop()
        {
            if (global::Assets.Scripts.Engine.Helpers.Verify(IsRunning))
            {
                // Still running if the manager refused: it keeps updating it.
                m_IsRunning = !AutoUpdateManager.UnregisterUpdateable(this);
            }
        }

        #endregion

        #region Protected member functions

        protected abstract bool UpdateFrameInternal(float _gameTimeDelta);

        #endregion

        #region Public member functions

        public bool UpdateFrame(float _gameTimeDelta)
        {
            bool finished = UpdateFrameInternal(_gameTimeDelta);

            if (finished)
            {
                // The handler runs inside the manager's pass, where registering is refused. A
                // Start call made from the handler therefore leaves IsRunning false.
                m_IsRunning = false;

                if (CurrentFinishedHandler != null)
                {
                    CurrentFinishedHandler(this);
                }
            }

            return finished;
        }

        /// <summary>
        /// Setting it to true on a stopped instance calls Start. Setting it to false does not stop
        /// anything.
        /// </summary>
        public bool FireAndForget
        {
            get { return m_FireAndForget; }
            set
            {
                m_FireAndForget = value;
                if (m_FireAndForget && !IsRunning)
                {
                    // this will take care of deletion.
                    Start();
                }
            }
        }

        public FinishedHandler CurrentFinishedHandler
        {
            get;
            set;
        }

        public bool IsRunning
        {
            get { return m_IsRunning; }
        }

        #endregion
    }
}
