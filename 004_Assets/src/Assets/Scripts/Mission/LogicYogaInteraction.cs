/*
 * Holds mission-wide constants, including icon visibility distances, plus the hiding spot flags
 * and the interaction reasons. The System using is there for the Flags attribute.
 */
using System;

namespace Assets.Scripts.Mission
{
    /// <summary>
    /// A second static class named Constants exists in the behaviour library namespace, so code
    /// importing both namespaces must qualify the name.
    /// </summary>
    public static class Constants
    {
        public const string                             SelectionColliderName           = "SelectionCollider";
        /// <summary>
        /// The three icon distances grow from 10 to 15 to 20.
        /// </summary>
        public const float                              ApproachIconVisibleDistance     = 10f;
        public const float                              MaxLeapOfFaithIconVisibleDistance  = 15f;
        public const float                              CharacterConditionIconVisibledistance = 20f;
        public const string                             OffMeshLinkStartName            = "Start";
        public const string                             OffMeshLinkEndName              = "End";
    }
}

namespace Assets.Scripts.Mission.Logic
{
    /// <summary>
    /// Flags combine by OR: Haystack plus Bench is 3. Since None is 0, HasFlag(None) returns true
    /// for any value.
    /// </summary>
    [Flags]
    public enum EHidingSpotFlags
    {
        None                                            =       0,
        Haystack                                        =       0x01,       //  1
        Bench                                           =       0x02,       //  2
        RooftopGarden                                   =       0x04,       //  4
        Crowd                                           =       0x08,       //  8
        StalkingZone                                    =       0x10        //  16
    }
    /// <summary>
    /// AssassinationLeap is 0 and FanOfKnives is 21, so Count is 22, the number of real reasons.
    /// </summary>
    public enum EInteractionReason
    {
        Invalid = -1,
        AssassinationLeap = 0,
        AssassinationStealth,
        AssassinationStealthFallback,
        AssassinationAir,
        ThrowSmokeBomb,
        ThrowSplinterBomb,
        ThrowSplinterBombHireling,
        ThrowStickyBomb,
        ThrowStickyBombHireling,
        Combat,
        InteractWithNpc,
        InteractWithObject,
        HidingInPatrol,
        TriggerSelectedSkill,
        OffMeshLink,
        LetCourtesansSeduce,
        FreeCapturedNpcs,
        Pickpocketing,
        LossyDreams,
        ThrowSand,
        SilentDagger,
        FanOfKnives,
        Count
    }
}
