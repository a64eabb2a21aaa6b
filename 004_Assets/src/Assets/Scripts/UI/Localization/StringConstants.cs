namespace Assets.Scripts.UI.Localization
{
    /// <summary>
    /// Ids of the friend screen's texts.
    /// </summary>
    public static class StringConstants
    {
        /// <summary>
        /// The ids here run 430 to 438, after the ranges of StringTableIds and StringTableEntryIds.
        /// A new id must not collide with theirs.
        /// </summary>
        public const int Get_R5TO6_MSG_SENDING_MAIL = 430;
        public const int Get_R5TO6_MSG_EMAIL_SENT = 431;
        public const int Get_R5TO6_TILE_ADDFRIENDFAILED = 432;
        public const int Get_R5TO6_MSG_ADDFRIENDFAILED_SELF = 433;
        public const int Get_R5TO6_TITLE_INVALID_USER_ID = 434;
        public const int Get_R5TO6_MSG_INVALID_USER_ID = 435;
        public const int Get_R5TO6_MSG_ADDFRIENDSUCCESS = 436;
        public const int Get_R5TO6_MSG_REMOVEFRIENDSUCCESS = 437;
        public const int Get_R6TO7____PLAYER_RANK = 438;
    }
}
