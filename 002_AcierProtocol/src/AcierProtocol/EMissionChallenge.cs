/*
 * Defines the protobuf-net codes 1 to 3 for mission challenge levels.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EMissionChallenge")]
    public enum EMissionChallenge
    {
            
        /// <summary>
        /// No member is 0, so default(EMissionChallenge) matches none of these names and
        /// Enum.IsDefined returns false for it.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"EasyChallenge", Value=1)]
        EasyChallenge = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"MediumChallenge", Value=2)]
        MediumChallenge = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"HardChallenge", Value=3)]
        HardChallenge = 3
    }
}
