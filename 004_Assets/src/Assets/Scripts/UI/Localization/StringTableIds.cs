namespace Assets.Scripts.UI.Localization
{
    /// <summary>
    /// Ids of the translation table's texts that the screens name in code.
    /// </summary>
    public static class StringTableIds
    {
        /// <summary>
        /// The ids here run 400 to 413. The other id classes start at 420 and 430, so 414 to 419
        /// are the only free ids before them.
        /// </summary>
        public const int popup_askQuitGameHeading = 400;
        public const int popup_askQuitGameMsg = 401;
        public const int popup_askQuitGameLeftBtnLabel = 402;
        public const int popup_askQuitGameRightBtnLabel = 403;
        public const int statscreen_timelines = 404;
        public const int unlockcampaign_buttontext = 405;
        public const int resource_buybutton = 406;
        public const int missionlist_refreshscreen_heading = 407;
        public const int missionlist_refreshscreen_description = 408;
        public const int missionlist_refreshmissions_infomessage = 409;
        public const int missionsctopanel_start = 410;
        public const int missionsctopanel_refresh = 411;
        public const int UI_MISSION_PREPARATION_EARLY_ACCESS_LOOT = 412;
        public const int UI_MISSION_PREPARATION_EARLY_ACCESS_RESOURCE = 413;
    }
}
