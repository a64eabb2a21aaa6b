/*
 * Names the parameters an objective can carry, declared as a protobuf-net contract enum. Each
 * member's ProtoEnum name equals its C# name and its ProtoEnum value equals its C# value, so
 * serialized data holds that plain integer. Values run without gaps from 0 to 52 and no member is
 * an alias, so every integer in that range names exactly one parameter.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EObjectiveParameter")]
    public enum EObjectiveParameter
    {
        
        /// <summary>
        /// DoNotKill sits at 0, so it is what default(EObjectiveParameter) yields; code that reads
        /// a parameter field nobody set gets DoNotKill rather than an empty value.
        /// </summary>
        [ProtoEnum(Name = @"DoNotKill", Value = 0)]
        DoNotKill = 0,
        
        [ProtoEnum(Name = @"TimerSeconds", Value = 1)]
        TimerSeconds = 1,
        
        [ProtoEnum(Name = @"Invert", Value = 2)]
        Invert = 2,
        
        [ProtoEnum(Name = @"Targets", Value = 3)]
        Targets = 3,
        
        [ProtoEnum(Name = @"Entourage", Value = 4)]
        Entourage = 4,
        
        [ProtoEnum(Name = @"Range", Value = 5)]
        Range = 5,
        
        [ProtoEnum(Name = @"ObjectivePopulationFormationSize", Value = 6)]
        ObjectivePopulationFormationSize = 6,
        
        [ProtoEnum(Name = @"ObjectivePopulationHotspotCountForFormations", Value = 7)]
        ObjectivePopulationHotspotCountForFormations = 7,
        
        [ProtoEnum(Name = @"ObjectiveHotspotCount", Value = 8)]
        ObjectiveHotspotCount = 8,
        
        [ProtoEnum(Name = @"StaticObjectTypeGuid", Value = 9)]
        StaticObjectTypeGuid = 9,
        
        /// <summary>
        /// ObjectiveMaxDistance and ObjectiveMinDistance (10, 11) are separate members from
        /// ObjectiveTargetMaxDistance and ObjectiveTargetMinDistance (23, 24) and from MinDistance
        /// (28). Each has its own wire value, so one never decodes as another.
        /// </summary>
        [ProtoEnum(Name = @"ObjectiveMaxDistance", Value = 10)]
        ObjectiveMaxDistance = 10,
        
        [ProtoEnum(Name = @"ObjectiveMinDistance", Value = 11)]
        ObjectiveMinDistance = 11,

        /// <summary>
        /// UnitCountMax (12) and UnitCount (27) are distinct values, as are TimerSeconds (1) and
        /// SecondaryTimerSeconds (34).
        /// </summary>
        [ProtoEnum(Name = @"UnitCountMax", Value = 12)]
        UnitCountMax = 12,

        [ProtoEnum(Name = @"SpawnGroupLeader", Value = 13)]
        SpawnGroupLeader = 13,

        [ProtoEnum(Name = @"SpawnGroupFiller", Value = 14)]
        SpawnGroupFiller = 14,

        [ProtoEnum(Name = @"UseMissionArea", Value = 15)]
        UseMissionArea = 15,

        [ProtoEnum(Name = @"NotorietyObjectiveParameter", Value = 16)]
        NotorietyObjectiveParameter = 16,

        /// <summary>
        /// Values from here on, 17 through 52, continue the sequence one by one. Renumbering any
        /// member would change which parameter an already stored or transmitted integer decodes to.
        /// </summary>
        [ProtoEnum(Name = @"Comparer", Value = 17)]
        Comparer = 17,

        [ProtoEnum(Name = @"FakeCount", Value = 18)]
        FakeCount = 18,

        [ProtoEnum(Name = @"AreaInfluence", Value = 19)]
        AreaInfluence = 19,

        [ProtoEnum(Name = @"FleeOnTransgression", Value = 20)]
        FleeOnTransgression = 20,

        [ProtoEnum(Name = @"UseMovingArea", Value = 21)]
        UseMovingArea = 21,

        [ProtoEnum(Name = @"MovingRestrictedRadius", Value = 22)]
        MovingRestrictedRadius = 22,

        [ProtoEnum(Name = @"ObjectiveTargetMaxDistance", Value = 23)]
        ObjectiveTargetMaxDistance = 23,

        [ProtoEnum(Name = @"ObjectiveTargetMinDistance", Value = 24)]
        ObjectiveTargetMinDistance = 24,

        [ProtoEnum(Name = @"TargetKind", Value = 25)]
        TargetKind = 25,

        [ProtoEnum(Name = @"MissionAreaType", Value = 26)]
        MissionAreaType = 26,

        [ProtoEnum(Name = @"UnitCount", Value = 27)]
        UnitCount = 27,

        [ProtoEnum(Name = @"MinDistance", Value = 28)]
        MinDistance = 28,

        [ProtoEnum(Name = @"SpawnObjectCategory", Value = 29)]
        SpawnObjectCategory = 29,

        [ProtoEnum(Name = @"Limit", Value = 30)]
        Limit = 30,

        [ProtoEnum(Name = @"LimitType", Value = 31)]
        LimitType = 31,

        [ProtoEnum(Name = @"SkillName", Value = 32)]
        SkillName = 32,

        [ProtoEnum(Name = @"Radius", Value = 33)]
        Radius = 33,

        [ProtoEnum(Name = @"SecondaryTimerSeconds", Value = 34)]
        SecondaryTimerSeconds = 34,

        [ProtoEnum(Name = @"NpcInteractionType", Value = 35)]
        NpcInteractionType = 35,

        [ProtoEnum(Name = @"TravelDistanceToTurn", Value = 36)]
        TravelDistanceToTurn = 36,

        [ProtoEnum(Name = @"MaintainLineOfSight", Value = 37)]
        MaintainLineOfSight = 37,

        [ProtoEnum(Name = @"TargetNearDistance", Value = 38)]
        TargetNearDistance = 38,

        [ProtoEnum(Name = @"TargetNearFormations", Value = 39)]
        TargetNearFormations = 39,

        [ProtoEnum(Name = @"WaitForTimerEnd", Value = 40)]
        WaitForTimerEnd = 40,

        [ProtoEnum(Name = @"PathLength", Value = 41)]
        PathLength = 41,

        [ProtoEnum(Name = @"RunProbability", Value = 42)]
        RunProbability = 42,

        [ProtoEnum(Name = @"TravelDistanceToGuards", Value = 43)]
        TravelDistanceToGuards = 43,

        [ProtoEnum(Name = @"DeviationAngle", Value = 44)]
        DeviationAngle = 44,

        [ProtoEnum(Name = @"IdentifyActivatesMapIcon", Value = 45)]
        IdentifyActivatesMapIcon = 45,

        [ProtoEnum(Name = @"TargetNearFormationUnitCount", Value = 46)]
        TargetNearFormationUnitCount = 46,

        /// <summary>
        /// InvertedObjectiveResult (47) is a separate value from Invert (2), so the two are never
        /// equal when compared or serialized.
        /// </summary>
        [ProtoEnum(Name = @"InvertedObjectiveResult", Value = 47)]
        InvertedObjectiveResult = 47,

        [ProtoEnum(Name = @"PreventFailingOnIncrease", Value = 48)]
        PreventFailingOnIncrease = 48,

        [ProtoEnum(Name = @"FailOnTransgression", Value = 49)]
        FailOnTransgression = 49,

        [ProtoEnum(Name = @"HidingRequired", Value = 50)]
        HidingRequired = 50,

        [ProtoEnum(Name = @"Minimum", Value = 51)]
        Minimum = 51,

        /// <summary>
        /// IsMissionAreaCoveringWholeMap is the highest value, 52. It, UseMissionArea (15) and
        /// MissionAreaType (26) are three separate members, each encoded with its own integer.
        /// </summary>
        [ProtoEnum(Name = @"IsMissionAreaCoveringWholeMap", Value = 52)]
        IsMissionAreaCoveringWholeMap = 52,

    }
    
}
