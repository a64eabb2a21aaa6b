using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    /// <summary>
    /// Limits shared across the UI. Changing one changes every screen that reads it.
    /// </summary>
    public static class UIConstants
    {
        /// <summary>
        /// how much points are needed of each skill to upgrade it.
        /// </summary>
        public const int MAX_SKILL_LEVEL = 5;

        /// <summary>
        /// Max name length when creating profiles.
        /// </summary>
        public const int PROFILE_NAME_CHARACTER_CAP = 19;

        /// <summary>
        /// Maximum level an assassin can go. This is used to determine which assassins are available for quest unlocks.
        /// </summary>
        public const int ASSASSIN_MAX_LEVEL = 30;
    }
}
