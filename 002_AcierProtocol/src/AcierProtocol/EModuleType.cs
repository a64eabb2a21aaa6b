/*
 * Defines the protobuf-net codes 0 to 12, with no gaps and no aliases, for module types.
 * DamageAlgorithm, at 0, is what an unassigned field holds, and an EModuleType field holds exactly
 * one of these codes at a time.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EModuleType")]
    public enum EModuleType
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"DamageAlgorithm", Value=0)]
        DamageAlgorithm = 0,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ThreatBroadcasting", Value=1)]
        ThreatBroadcasting = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"SecurityPack", Value=2)]
        SecurityPack = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"AvoidanceProtocol", Value=3)]
        AvoidanceProtocol = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"RewardUpgrade", Value=4)]
        RewardUpgrade = 4,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Overclocking", Value=5)]
        Overclocking = 5,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"MemoryExpansion", Value=6)]
        MemoryExpansion = 6,
            
        /// <summary>
        /// The Module_ members begin at 7, after the seven codes 0 to 6. They are separate values,
        /// so Module_Damage (7) never equals DamageAlgorithm (0).
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Module_Damage", Value=7)]
        Module_Damage = 7,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Module_Defense", Value=8)]
        Module_Defense = 8,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Module_Stealth", Value=9)]
        Module_Stealth = 9,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Module_SC", Value=10)]
        Module_SC = 10,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Module_XP", Value=11)]
        Module_XP = 11,
            
        /// <summary>
        /// Module_HT, at 12, is the highest code, so thirteen types are named in all.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Module_HT", Value=12)]
        Module_HT = 12
    }

}
