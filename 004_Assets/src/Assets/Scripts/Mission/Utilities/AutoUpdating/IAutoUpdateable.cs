namespace Assets.Scripts.Mission.Utilities.AutoUpdating
{
    /// <summary>
    /// An update handled by an update manager.
    /// </summary>
    public interface IAutoUpdateable
    {
        /// <summary>
        /// Start and Stop control whether the manager calls UpdateFrame.
        /// </summary>
        void Start();
        void Stop();

        /// <summary>
        /// True between Start and Stop.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Returns true if the update has finished and
        /// if it can be removed from the update manager
        /// and false if it still needs further updates.
        /// </summary>
        /// <param name="_gameTimeDelta"></param>
        /// <returns></returns>
        bool UpdateFrame(float _gameTimeDelta);
    }
}
