using UnityEngine;

namespace Assets.Scripts.UI.Notifications
{
    /// <summary>
    /// The type of news !
    /// </summary>
    public enum ENewsType
    {
        /// <summary>
        /// Invalid is the default value 0, so an unset news type reads as Invalid rather than a
        /// real category.
        /// </summary>
        Invalid,
        Social,
        Mail,
        Friends,            // TAG: AC-1416 + AC-1414
        Assassins,
        Inventory,
        Codex,
        Achievements,
        SkillPointsCurrent,
        EncyrptedItem,
        Algorithm,
        Hacks,
        Modules,
        Shop,
        Decryption,
        MysteryBox,
        Forge,
        Campaign,           // TAG: campaign
        Event               // TAG: Event
    }
}
