using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    /// <summary>
    /// Mission type on the wire; Animus is zero, so an unset field reads as Animus, not None.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EMissionType")]
    public enum EMissionType
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Animus_EMissionType", Value=0)]
        Animus_EMissionType = 0,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Mission_EMissionType", Value=1)]
        Mission_EMissionType = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Template_EMissionType", Value=2)]
        Template_EMissionType = 2,
            
        /// <summary>
        /// None is 3, not 0, so a missing value does not decode as None.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"None_EMissionType", Value=3)]
        None_EMissionType = 3
    }

}
