/*
 * Holds scene names as string constants, one per scene, from the startup and empty scenes to the
 * UI screens, so code refers to scenes through these fields. The values, not the field names, are
 * what count: several differ from their field names, and some end in Screen while others don't.
 */
namespace Assets.Scripts.Mission.Loading
{
    /// <summary>
    /// Being const, each value is copied into every assembly that uses it at compile time, so a
    /// changed string only takes effect once those assemblies are rebuilt.
    /// </summary>
    public static class Scenes
    {
        public const string                         MainSceneName                   = "Startup";
        public const string                         EmptySceneName                  = "Empty";
        /// <summary>
        /// The field name contains Animus but the value is just UI, the same prefix that every
        /// other UI scene value starts with.
        /// </summary>
        public const string                         UIAnimusSceneName               = "UI";
        public const string                         UISharedSceneName               = "UIShared";
        public const string                         UIDownloadScreen                = "UIDownloadScreen";
        /// <summary>
        /// A prefix match on UI would catch this value, UIShared and every screen below as well as
        /// UI itself.
        /// </summary>
        public const string                         UIInGameSceneName               = "UIInGame";
        public const string                         UITabUnlockScreen               = "UITabUnlockScreen";

        // These Screens only get loaded, when user connected to internet

        public const string                         UIAssassinsSelection            = "UIAssassinsSelectionScreen";
        public const string                         UIAssassinsNaming               = "UIAssassinsNamingScreen";
        public const string                         UIAssassinsSkillTree            = "UIAssassinsSkillTreeScreen";
        /// <summary>
        /// The value spells Assassin without the s that the field name has, so a text search for
        /// this scene has to use the value.
        /// </summary>
        public const string                         UIAssassinsSkillWheel           = "UIAssassinSkillWheelScreen";
        /// <summary>
        /// New is part of the scene value itself, not only of the field name.
        /// </summary>
        public const string                         UIAssassinsInventoryScreenNew   = "UIAssassinsInventoryScreenNew";
        public const string                         UIMysteryBox                    = "UIMysteryBoxScreen";
        public const string                         UICodex                         = "UICodexScreen";
        public const string                         UISocial                        = "UISocialScreen";
        public const string                         UIFriendsList                   = "UIFriendsListScreen";
        public const string                         UIShop                          = "UIShopScreen";
        public const string                         UIInviteFriends                 = "UIInviteFriendsScreen";
        public const string                         UIMissions                      = "UIMissionsScreen";
        public const string                         UIMissionsLoadout               = "UIMissionsLoadoutScreen";
        public const string                         UIMissionsHireling              = "UIMissionsHirelingScreen";
        public const string                         UIOptions                       = "UIOptionsScreen";
        /// <summary>
        /// The field says SoundMenu while the value says SoundOptionsScreen; the controls field
        /// below follows the same pattern.
        /// </summary>
        public const string                         UISoundMenu                     = "UISoundOptionsScreen";
        public const string                         UIControlsMenu                  = "UIControlsOptionsScreen";
        /// <summary>
        /// Unlike its neighbours, this value ends in Menu, not Screen.
        /// </summary>
        public const string                         UIGeneralSettingsMenu           = "UIGeneralSettingsMenu";
        public const string                         UISupportScreen                 = "UISupportOptionsScreen";
        public const string                         UICreditsScreen                 = "UICreditsScreen";
        /// <summary>
        /// The field name lacks the word Options that the value contains.
        /// </summary>
        public const string                         UIGamepadScreen                 = "UIGamepadOptionsScreen";
        public const string                         UIMailScreen                    = "UIMailScreen";
        public const string                         UINewsFeedScreen                = "UINewsFeedScreen";
        public const string                         UIAchievementsScreen            = "UIAchievementsScreen";
        public const string                         UILeaderboardScreen             = "UILeaderboardScreen";
        public const string                         UIEventsScreen                  = "UIEventsScreen";
        public const string                         UIEndResult                     = "UIEndResultScreen";
        /// <summary>
        /// The value has no Screen suffix, the same as the field name.
        /// </summary>
        public const string                         UIAccountCreation               = "UIAccountCreation";
    }
}
