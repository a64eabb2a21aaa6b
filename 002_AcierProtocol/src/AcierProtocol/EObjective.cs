/*
 * Defines the protobuf-net codes 0 to 22 for kinds of mission objective, with each number used
 * exactly once and none aliased. Declaration order differs from numeric order: GetInRangeMobile
 * (17) follows GetInRangeStatic (2), and FreeCaptives (10) comes last. Enum.GetValues returns the
 * members sorted by value. Deliver, at 0, is what an unset field holds.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EObjective")]
    public enum EObjective
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Deliver", Value=0)]
        Deliver = 0,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"DeliverNotoriety", Value=1)]
        DeliverNotoriety = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"GetInRangeStatic", Value=2)]
        GetInRangeStatic = 2,
            
        /// <summary>
        /// GetInRangeMobile is 17 even though it sits next to GetInRangeStatic (2). By contrast,
        /// StayInRangeStatic and StayInRangeMobile below are numbered as neighbours, 12 and 13.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"GetInRangeMobile", Value=17)]
        GetInRangeMobile = 17,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Kill", Value=3)]
        Kill = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"KillEnemyType", Value=4)]
        KillEnemyType = 4,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"NotorietyObjective", Value=5)]
        NotorietyObjective = 5,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"NpcInteraction", Value=6)]
        NpcInteraction = 6,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Parkour", Value=7)]
        Parkour = 7,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"TimeLimitObjective", Value=8)]
        TimeLimitObjective = 8,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Loot", Value=9)]
        Loot = 9,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"BecomeAnonymous", Value=11)]
        BecomeAnonymous = 11,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"StayInRangeStatic", Value=12)]
        StayInRangeStatic = 12,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"StayInRangeMobile", Value=13)]
        StayInRangeMobile = 13,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"LimitObjective", Value=14)]
        LimitObjective = 14,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"SkillLimit", Value=15)]
        SkillLimit = 15,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Escape", Value=16)]
        Escape = 16,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Identify", Value=18)]
        Identify = 18,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Escort", Value=19)]
        Escort = 19,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"GetToNextStart", Value=20)]
        GetToNextStart = 20,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Spawn", Value=21)]
        Spawn = 21,
            
        /// <summary>
        /// Void, at 22, is the highest code, so 23 values, 0 through 22, are named.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Void", Value=22)]
        Void = 22,
            
        /// <summary>
        /// FreeCaptives holds 10, which fills the gap between Loot (9) and BecomeAnonymous (11).
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"FreeCaptives", Value=10)]
        FreeCaptives = 10
    }

}
