/*
 * Defines the protobuf-net codes for NPC idle categories: 0 to 17 for the idle states, 18 as a
 * count, 19 for Transition and 20 as invalid. No name is an alias, and NpcTypeDefault at 0 is what
 * an unset field holds.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"ENpcIdleCategory")]
    public enum ENpcIdleCategory
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"NpcTypeDefault", Value=0)]
        NpcTypeDefault = 0,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Neutral", Value=1)]
        Neutral = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"HighProfile", Value=2)]
        HighProfile = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"LowProfile", Value=3)]
        LowProfile = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Wait", Value=4)]
        Wait = 4,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Talk", Value=5)]
        Talk = 5,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Argument", Value=6)]
        Argument = 6,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ActArrogant", Value=7)]
        ActArrogant = 7,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Listen", Value=8)]
        Listen = 8,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Sitting", Value=9)]
        Sitting = 9,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"SittingTalking", Value=10)]
        SittingTalking = 10,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"AdvertisingGoods", Value=11)]
        AdvertisingGoods = 11,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Counting", Value=12)]
        Counting = 12,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"CourtesanUnhired", Value=13)]
        CourtesanUnhired = 13,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"CapturedNpc", Value=14)]
        CapturedNpc = 14,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Shocked", Value=15)]
        Shocked = 15,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"CheerJoy", Value=16)]
        CheerJoy = 16,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Searching", Value=17)]
        Searching = 17,
            
        /// <summary>
        /// Count_ENpcIdleCategory, at 18, equals the number of codes from 0 to 17 above it. A bound
        /// of value &lt; 18 therefore leaves out Transition (19) and Invalid (20).
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Count_ENpcIdleCategory", Value=18)]
        Count_ENpcIdleCategory = 18,
            
        /// <summary>
        /// Invalid is declared before Transition but has the larger value, 20. Declaration order
        /// does not affect the value, and Enum.GetValues lists 19 before 20.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Invalid_ENpcIdleCategory", Value=20)]
        Invalid_ENpcIdleCategory = 20,
        /// <summary>
        /// Transition has an explicit value, so moving this line would not change its code; only
        /// the number after = sets it.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Transition", Value=19)]
        Transition = 19,
    }

}
