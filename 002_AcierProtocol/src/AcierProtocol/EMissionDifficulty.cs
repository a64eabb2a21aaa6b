/*
 * Defines the protobuf-net codes for mission difficulty, numbered 1, 2 and 4.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EMissionDifficulty")]
    public enum EMissionDifficulty
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Easy_EMissionDifficulty", Value=1)]
        Easy_EMissionDifficulty = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Medium_EMissionDifficulty", Value=2)]
        Medium_EMissionDifficulty = 2,
            
        /// <summary>
        /// Hard is 4, not 3, so neither 3 nor 0 (the default) matches a member. Because the enum
        /// has no [Flags], ToString on 3 gives "3".
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Hard_EMissionDifficulty", Value=4)]
        Hard_EMissionDifficulty = 4
    }

}
