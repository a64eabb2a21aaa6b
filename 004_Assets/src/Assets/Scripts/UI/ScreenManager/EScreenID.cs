using Assets.Scripts.UI.ScreenManager.Layout;

namespace Assets.Scripts.UI.ScreenManager
{
    /// <summary>
    /// Defines all available screens
    /// </summary>
    public enum EScreenID
    {
        /// <summary>
        /// Values are explicit and not in declaration order, so they may be persisted or compared
        /// numerically; never renumber an existing entry.
        /// </summary>
        Invalid = -1,

        // Mission screens
        Mission = 41,               // TAG: this is the new mission screen.
        /// <summary>
        /// Numbers 0 to 2 are not used by any entry, so casting them to EScreenID gives an
        /// undefined value.
        /// </summary>
        MissionLoadout = 3,
        MissionHireling = 4,
        MissionEndGame = 5,

        // Assassins tab
        AssassinSelection = 6,
        AssassinSkillTree = 7,
        AssassinCreation = 8,
        AssasinStats = 9,           // Base
        AssassinInventory = 10,     // Stats - Inventory
        /// <summary>
        /// Deprecated and removed entries keep their numbers so no new screen can reuse them.
        /// </summary>
        AssassinSkillWheel = 25,    // DEPRECATED:     Stats - Gift
        AssassinModule = 35,        // REMOVED(B):     Assassin - Modules
        InventoryScreen = 39,       // TAG: Screen managment -> Inventory Screen -> active where?
        MysteryBox = 40,            // TAG: Mystery Box! :D

        // Social screens
        SocialSelectionScreen = 11,     // DEPRECATED: Delete, no more nav screen.
        FriendsListScreen = 12,         // DEPRECATED: Renamed into leaderboard list (could be world/friends)
        MailScreen = 31,
        NewsFeedScreen = 33,
        AchievementsScreen = 36,
        InviteFriendsScreen = 38,
        LeaderboardScreen = 46,

        // Others
        ShopScreen = 13,
        CodexScreen = 14,

        SystemPopUp_Deprecated = 15,// NOTUSED: Never implemenyed
        LoadingOverlay = 16,

        ItemsPopup_deprecated = 27, // REMOVED: Could probably be removed

        OptionsMenu = 17,
        SoundMenu = 18,
        ControlsMenu = 19,
        TutorialMenu = 20,          // REMOVED (C): I really think we could delete it...
        NotificationsMenu = 21,
        AccountMenu = 22,
        GeneralSettingsMenu = 28,

        SupportScreen = 32,

        CreditsScreen = 37,

        GamepadScreen = 43,         // NEW???: front end view to show player's gamepad layout

        AccountCreation = 24,
        WelcomeScreen = 26,

        /// <summary>
        /// UIPopUp and UIPopUpBare are separate ids, so code that checks for one popup does not
        /// match the other.
        /// </summary>
        UIPopUp = 29,              // Used for the tutorial and more...
        UIPopUpBare = 44,          // Same thing but without TextUIGlow, UIAnimation and TextAdjuster.

        UIDecrytionScreen = 30,

        EventProgressionScreen = 45,
        /// <summary>
        /// The highest value used is 46; a new screen must take an unused number, such as 47.
        /// </summary>
        TabUnlockScreen = 42
    }
}
