namespace Assets.Scripts.Mission.Utilities
{
    using System;

    public class SimpleGameTimer
    {
        #region Instance Fields

        /// <summary>
        /// Whether the timer has been started.
        /// </summary>
        private bool m_IsStarted;

        /// <summary>
        /// Time at which the timer ends.
        /// </summary>
        private float m_EndTime = Single.MinValue;

        #endregion

        #region Constructors and Finalizers        

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleGameTimer"/> class.
        /// </summary>
        public SimpleGameTimer()
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Start the timer machine on a duration.
        /// </summary>
        /// <param name="_duration">
        /// The duration.
        /// </param>
        public void Start(float _duration)
        {
            // A new Start replaces any earlier end time. A zero or negative duration makes the
            // timer finished at once.
            m_EndTime = LogicMain.CurrentTime + _duration;
            this.m_IsStarted = true;
        }

        /// <summary>
        /// Reset the timer.
        /// </summary>
        public void Reset()
        {
            this.m_EndTime = Single.MinValue;
            this.m_IsStarted = false;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets if the timer is finished.
        /// </summary>
        public bool IsFinished
        {
            // Once started, exactly one of IsFinished and IsRunning is true, and at the end time
            // itself the timer counts as finished. Before Start both are false.
            get { return this.IsStarted && LogicMain.CurrentTime >= this.m_EndTime; }
        }

        /// <summary>
        /// Gets if the timer has been started.
        /// </summary>
        public bool IsStarted
        {
            get { return this.m_IsStarted; }
        }

        /// <summary>
        /// Gets if the timer is running.
        /// </summary>
        public bool IsRunning
        {
            get { return this.IsStarted && LogicMain.CurrentTime < this.m_EndTime; }
        }

        /// <summary>
        /// Gets the time left until the timer ends.
        /// </summary>
        public float TimeToFinish
        {
            // Not guarded by IsStarted. It is negative after the end (end 12, now 15 gives -3),
            // and hugely negative before Start because the end time is Single.MinValue.
            get { return this.m_EndTime - LogicMain.CurrentTime; }
        }

        #endregion Methods
    }

}
