/*
 * Defines the protobuf-net codes 0 to 12, with no gaps, for kinds of mission, plus two alias
 * names. Escort_EMissionKind is 0, which is also the value of any unassigned field of this type.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EMissionKind")]
    public enum EMissionKind
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Escort_EMissionKind", Value=0)]
        Escort_EMissionKind = 0,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"IdentifyKill_EMissionKind", Value=1)]
        IdentifyKill_EMissionKind = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"KillType_EMissionKind", Value=2)]
        KillType_EMissionKind = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"FreeCaptives_EMissionKind", Value=3)]
        FreeCaptives_EMissionKind = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ContractKill_EMissionKind", Value=4)]
        ContractKill_EMissionKind = 4,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Deliver_EMissionKind", Value=5)]
        Deliver_EMissionKind = 5,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ParkourRace_EMissionKind", Value=6)]
        ParkourRace_EMissionKind = 6,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Gather_EMissionKind", Value=7)]
        Gather_EMissionKind = 7,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Loot_EMissionKind", Value=8)]
        Loot_EMissionKind = 8,
        /// <summary>
        /// Endless is another name for 8, Loot_EMissionKind, so a check against either name matches
        /// the same value.
        /// </summary>
        Endless = Loot_EMissionKind,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Kill_EMissionKind", Value=9)]
        Kill_EMissionKind = 9,
        /// <summary>
        /// Story here is 9, the same as Kill_EMissionKind, while EMissionType.Story is 1. The two
        /// names are unrelated, so a value cast from one enum to the other changes meaning.
        /// </summary>
        Story = Kill_EMissionKind,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"TailKill_EMissionKind", Value=10)]
        TailKill_EMissionKind = 10,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Tail_EMissionKind", Value=11)]
        Tail_EMissionKind = 11,
            
        /// <summary>
        /// CrowHunt at 12 is the highest code, so a range check over 0 to 12 covers every named
        /// kind.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"CrowHunt_EMissionKind", Value=12)]
        CrowHunt_EMissionKind = 12
    }

}
