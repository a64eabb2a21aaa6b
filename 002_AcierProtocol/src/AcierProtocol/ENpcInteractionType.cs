/*
 * Defines the protobuf-net codes for NPC interaction types in two blocks, 0 to 5 and 50 to 54,
 * with no aliases. CivilianCover, at 0, is the default.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"ENpcInteractionType")]
    public enum ENpcInteractionType
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"CivilianCover_ENpcInteractionType", Value=0)]
        CivilianCover_ENpcInteractionType = 0,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Doctor_ENpcInteractionType", Value=1)]
        Doctor_ENpcInteractionType = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Captives_ENpcInteractionType", Value=2)]
        Captives_ENpcInteractionType = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Courtesans_ENpcInteractionType", Value=3)]
        Courtesans_ENpcInteractionType = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Thieves_ENpcInteractionType", Value=4)]
        Thieves_ENpcInteractionType = 4,
            
        /// <summary>
        /// The numbering jumps from 4 to 50 here, so 6 to 49 are unnamed. An array indexed directly
        /// by value would need 55 slots to reach Tail (54).
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Deliver_ENpcInteractionType", Value=50)]
        Deliver_ENpcInteractionType = 50,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Kill_ENpcInteractionType", Value=51)]
        Kill_ENpcInteractionType = 51,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"KillType_ENpcInteractionType", Value=52)]
        KillType_ENpcInteractionType = 52,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Escort_ENpcInteractionType", Value=53)]
        Escort_ENpcInteractionType = 53,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Tail_ENpcInteractionType", Value=54)]
        Tail_ENpcInteractionType = 54,
            
        /// <summary>
        /// SupportUnits is declared last but has the value 5, which puts it in the first block. It
        /// follows Thieves (4) numerically, and Enum.GetValues lists it before Deliver (50).
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"SupportUnits_ENpcInteractionType", Value=5)]
        SupportUnits_ENpcInteractionType = 5
    }

}
