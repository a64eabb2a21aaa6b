namespace Assets.Scripts.UI.Localization
{
    /// <summary>
    /// Ids of the tutorial guide's texts.
    /// </summary>
    public static class StringTableEntryIds
    {
        /// <summary>
        /// The ids here run 420 to 425, between StringTableIds and StringConstants. Keep new ones
        /// out of those ranges.
        /// </summary>
        public const int GuideSelectSkillpointsHeader = 420;
        public const int GuideSelectSkillpointsText = 421;
        public const int GuideSelectSkillpointsSelectSkillText = 422;
        public const int GuideSelectSkillpointsSuccessfulTrainingText = 423;
        public const int GuideSelectSkillpointsContinueText = 424;
        public const int SquadSelectClick = 425;
    }
}
