/*
 * Lists patrol kinds for protobuf-net serialization, with aliases that share an attributed
 * member's value. Members are not declared in value order, so their place in the source says
 * nothing about their integers.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EPatrolType")]
    public enum EPatrolType
    {
        
        /// <summary>
        /// Military is 0 and so is the type's default value.
        /// </summary>
        [ProtoEnum(Name = @"Military", Value = 0)]
        Military = 0,
        
        [ProtoEnum(Name = @"CevilianCouple", Value = 1)]
        CevilianCouple = 1,
        
        [ProtoEnum(Name = @"CevilianNarrow", Value = 2)]
        CevilianNarrow = 2,
        
        [ProtoEnum(Name = @"CevilianWide", Value = 3)]
        CevilianWide = 3,
        
        [ProtoEnum(Name = @"CevilianHidingSpot", Value = 4)]
        CevilianHidingSpot = 4,
        /// <summary>
        /// HidingPassive equals CevilianHidingSpot (4), while the three aliases below all equal
        /// CourtesanHidingSpot (5). The two hiding-spot values stay distinct.
        /// </summary>
        HidingPassive = CevilianHidingSpot,
        
        [ProtoEnum(Name = @"CourtesanHidingSpot", Value = 5)]
        CourtesanHidingSpot = 5,
        COURTESANS = CourtesanHidingSpot,
        Courtesan = CourtesanHidingSpot,
        HIDING_SPOT_GUARD = CourtesanHidingSpot,

        /// <summary>
        /// CapturedNpcs has three aliases, each equal to 6.
        /// </summary>
        [ProtoEnum(Name = @"CapturedNpcs", Value = 6)]
        CapturedNpcs = 6,
        Captured = CapturedNpcs,
        EnemyCapture = CapturedNpcs,
        Escorted = CapturedNpcs,

        [ProtoEnum(Name = @"Template_EPatrolType", Value = 7)]
        Template_EPatrolType = 7,

        /// <summary>
        /// Count is another name for 10, the Invalid_EPatrolType value. Doctor and EPT_SingingMonks
        /// are declared after it but take 8 and 9. The members from MonkPitchingParcour on run from
        /// 11 to 18, above Count.
        /// </summary>
        [ProtoEnum(Name = @"Invalid_EPatrolType", Value = 10)]
        Invalid_EPatrolType = 10,
        Count = Invalid_EPatrolType,

        [ProtoEnum(Name = @"Doctor", Value = 8)]
        Doctor = 8,

        [ProtoEnum(Name = @"EPT_SingingMonks", Value = 9)]
        EPT_SingingMonks = 9,

        [ProtoEnum(Name = @"MonkPitchingParcour", Value = 11)]
        MonkPitchingParcour = 11,

        [ProtoEnum(Name = @"MonkKickingParcour", Value = 12)]
        MonkKickingParcour = 12,

        [ProtoEnum(Name = @"MonkClimbingParcour", Value = 13)]
        MonkClimbingParcour = 13,

        [ProtoEnum(Name = @"MonkScalingParcour", Value = 14)]
        MonkScalingParcour = 14,

        [ProtoEnum(Name = @"SHIP_CAPTAIN", Value = 15)]
        SHIP_CAPTAIN = 15,

        [ProtoEnum(Name = @"Stable", Value = 16)]
        Stable = 16,

        [ProtoEnum(Name = @"GuardZoneMinion", Value = 17)]
        GuardZoneMinion = 17,

        [ProtoEnum(Name = @"GuardZoneMonk", Value = 18)]
        GuardZoneMonk = 18,

    }
    
}
