namespace Mission
{
    // TAG: [NewTimerSystem] This was moved from Mission layer to SharedEnvironment because of the hack itf.
    // also because it's not used aynwhere else in mission.
    public interface IObjectiveTimer
    {
        /// <summary>
        /// Only meaningful when HasTimer is true.
        /// </summary>
        int GetTime();
        bool HasTimer { get; }
    }
}
