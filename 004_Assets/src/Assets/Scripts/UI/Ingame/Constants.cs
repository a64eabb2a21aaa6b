/*
 * Shared in-game UI constants: pool tag names, the vertical offset for patrol icons, and the
 * priority order used when several entity icons compete for one slot.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Ingame
{
    public static class Constants
    {
        public static readonly string IconPoolTag = "IconPool";
        public static readonly string TextPoolTag = "TextPool";
        public static readonly Vector3 PatrolIconOffset = Vector3.up * 2;

        public enum EntityIconPriorities
        {
            Default,

            AwarenessIcon,
            ConditionIcon,
            ConditionOverwriteIcon,
            CombatIcon,
            ApproachIcon,
            SelectionIcon,
            NpcInteraction,
            DisableReason,

            /// <summary>
            /// Count is one past the last real priority, so it gives the number of priority levels.
            /// </summary>
            Count
        }
    }
}
