namespace Assets.Scripts.Network.Missions.Mission.Data
{
    /// <summary>
    /// Tutorial step counters of the intro mission, as stored in the profile (0 = not started).
    /// </summary>
    public static class TutorialMissionStep
    {
        public const int Welcome = 1;
    }
}
