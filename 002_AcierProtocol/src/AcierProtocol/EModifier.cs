/*
 * Defines the protobuf-net codes 0 to 12, with no gaps and no aliases, for mission modifiers.
 * Because TimeLimit is 0, a field of this type that was never assigned reads as TimeLimit rather
 * than as an empty value.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EModifier")]
    public enum EModifier
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"TimeLimit", Value=0)]
        TimeLimit = 0,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"NoRoof", Value=1)]
        NoRoof = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"NoGround", Value=2)]
        NoGround = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"NoHiding", Value=3)]
        NoHiding = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"NoKill", Value=4)]
        NoKill = 4,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"NoAssassination", Value=5)]
        NoAssassination = 5,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"KeepNotoriety", Value=6)]
        KeepNotoriety = 6,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"NoFleeing", Value=7)]
        NoFleeing = 7,
            
        /// <summary>
        /// The enum holds only the code 8 here; no percentage amount fits in the value itself.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"HPPercentage", Value=8)]
        HPPercentage = 8,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"NoSkills", Value=9)]
        NoSkills = 9,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"NoCombat", Value=10)]
        NoCombat = 10,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"OnlyAssassination", Value=11)]
        OnlyAssassination = 11,
            
        /// <summary>
        /// NoDoctor, at 12, is the highest code, so counting 0 to 12 gives thirteen modifiers.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"NoDoctor", Value=12)]
        NoDoctor = 12
    }

}
