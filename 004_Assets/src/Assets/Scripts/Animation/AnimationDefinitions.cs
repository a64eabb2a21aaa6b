/*
 * Enumerations for chest, movement, general, idle and reaction animation states and NPC turn
 * directions. Many members are aliases that share another member's number, and several enums set
 * explicit numbers with gaps, so the number, not the name, is what a value carries. Two aliases of
 * one number can't both be case labels in one switch, and Enum.ToString on a shared number may
 * return either name.
 */
using UnityEngine;

using Database;

namespace Assets.Scripts.Animation {
    /// <summary>
    /// OpenChestGroundWooden and OpenChestGroundGolden both equal OpenChestGround (0), so this
    /// value can't tell a wooden ground chest from a golden one.
    /// </summary>
    public enum ChestType {
        OpenChestGround,
        OpenChestElevated,
        OpenChestGroundWooden = OpenChestGround,
        OpenChestGroundGolden = OpenChestGround
    }
    /// <summary>
    /// Only four distinct numbers exist, 0 to 3; the six aliases fold into Idle or Movement, for
    /// example Run and Walk are both 1.
    /// </summary>
    public enum MovementState {
        Idle,
        Movement,
        Turn,
        Strafe,
        Undefined = Idle,
        StandStart = Idle,
        IdleStop = Idle,
        Move = Movement,
        Run = Movement,
        Walk = Movement
    }
    public enum GeneralState {
        Invalid = -1,
        Default,
        Dead,
        OnLink,
        Combat,
        Turning,
        HayStack,
        CombatRangeBow = 7
    }

    /// <summary>
    /// Numbers run out of order: after AdvertisingGoodsMale (10) come 14, 15 and 16, then 11 to 13,
    /// then 20, 21 and 105 to 107. Count therefore ends at 108, which is not the number of distinct
    /// idles.
    /// </summary>
    public enum IdleType {
        Invalid = -1,
        HighProfile,
        LowProfile,
        Neutral,
        CountingMale,
        SittingOnGroundMale,
        StandAndWaitMale,
        StandAndTalkMale,
        StandAndArgumentMale,
        StandActArrogantMale,
        SittingOnGroundTalkingMale,
        AdvertisingGoodsMale,
        CapturedNpcMale = 14,
        Shocked = 15,
        CheerJoy = 16,
        Courtesan = 11,
        DoctorWait = 12,
        Searching = 13,
        RandomTrait = 20,
        Crouch = 21,
        StandAndWaitFemale = 105,
        StandAndTalkFemale,
        StandAndListenFemale,
        Count,
        Idle = Neutral,
        Walk = LowProfile,
        Strained = LowProfile,
        StandAndNodInactiveMale = LowProfile,
        StandAndNodInactiveFemale = LowProfile,
        SittingCrossedLeg = SittingOnGroundMale,
        StandingAndWaitingMale = StandAndWaitMale,
        StandingAndTalkingMale = StandAndTalkMale,
        StandingAndArgumentMale = StandAndArgumentMale,
        AdvertisingMale = AdvertisingGoodsMale,
        StandingAndWaitingFemale = StandAndWaitFemale,
        StandingAndListeningFemale = StandAndListenFemale,
        SearchingMaleDownToEarth = Searching,
        CheeringJoy = CheerJoy,
        DoctorWaiting = DoctorWait
    }
    /// <summary>
    /// Numbers skip 24, 27 to 31 and 34 to 35, and ComboKillBase sits at 1100, so a loop from 0 to
    /// a maximum meets numbers that name no member.
    /// </summary>
    public enum ReactionType
    {
        Invalid = -1,
        GetHit,
        DodgeJump,
        Stunned,
        ParryDeflect,
        StunningStrike,
        GetSeduced,
        PushBack,
        GetAssassinatedStealth,
        GetAssassinatedLeap,
        Die,
        GetKilledFromHaystack,
        GetKilledFromBench,
        DoctorThankBuy,
        DoctorNoBuy,
        SmokeBombReaction,
        AwarenessDismiss,
        GetAwarenessReaction,
        StumbleBackwardLight,
        StumbleBackwardHeavy,
        CloseRangePush,
        GetPushedByWalk,
        CoinThrowReaction,
        GetAssassinatedAirSingle,
        GetAssassinatedAirDouble,
        BlackjackReaction = 25,
        StickyBombReaction,
        GetHurtOnGround = 32,
        ThrowSandReaction,
        CancelClimbByPlayer = 36,
        CancelClimbByDamage,
        StunnedOnGround,
        GetExecutedOnGround,
        ComboKillBase = 1100,
        CancelParkourPlayer = CancelClimbByPlayer,
        CancelParkourDamage = CancelClimbByDamage,
        KnockDown = StunnedOnGround
    }
    /// <summary>
    /// Numbers don't follow the angles: Cw180 is 0, Cw90 is 1 and Cw45 is 2, so sorting by value
    /// doesn't sort by turn size; Forward and Back alias Cw180 (0) and Ccw180 (5).
    /// </summary>
    public enum NpcTurnDirection
    {
        Invalid = -1,

        Cw45        = 2,
        Cw90        = 1,
        Cw135       = 6,
        Cw180       = 0,

        Ccw45       = 3,
        Ccw90       = 4,
        Ccw135      = 7,
        Ccw180      = 5,

        Back        = Ccw180,
        Forward     = Cw180
    }
}
