/*
 * Defines the protobuf-net codes 0 to 7 for kinds of mission area. Several extra C# names carry no
 * attribute and each shares its value with an attributed member.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EMissionAreaType")]
    public enum EMissionAreaType
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Restricted", Value=0)]
        Restricted = 0,
        /// <summary>
        /// These three names are aliases of Restricted (0). They compare equal to it, a switch
        /// cannot list two of them as separate cases, and ToString on 0 may return any of the four
        /// names.
        /// </summary>
        EMissionAreaType_Restricted = Restricted,
        No_Go_Zone = Restricted,
        restricted = Restricted,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Guiding", Value=1)]
        Guiding = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Other", Value=2)]
        Other = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Template_EMissionAreaType", Value=3)]
        Template_EMissionAreaType = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Escape_EMissionAreaType", Value=4)]
        Escape_EMissionAreaType = 4,
        Escape = Escape_EMissionAreaType,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"StalkingZone", Value=5)]
        StalkingZone = 5,
        /// <summary>
        /// Security_Zone is 5, the same value as StalkingZone, so it serializes exactly as
        /// StalkingZone does.
        /// </summary>
        Security_Zone = StalkingZone,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Escort_EMissionAreaType", Value=6)]
        Escort_EMissionAreaType = 6,
        EMissionAreaType_Escort = Escort_EMissionAreaType,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"BlockCrowd", Value=7)]
        BlockCrowd = 7
    }
}
