/*
 * Defines the protobuf-net codes 0 to 5, with no gaps and no aliases, for kinds of mission text
 * annotation.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EMissionTextAnnotationType")]
    public enum EMissionTextAnnotationType
    {
            
        /// <summary>
        /// Message is 0, so an annotation whose type was never assigned reads as Message rather
        /// than as a missing value.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Message", Value=0)]
        Message = 0,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"PopupConfirm", Value=1)]
        PopupConfirm = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"PopupExternal", Value=2)]
        PopupExternal = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"MessageExternal", Value=3)]
        MessageExternal = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Image", Value=4)]
        Image = 4,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ImageExternal", Value=5)]
        ImageExternal = 5
    }

}
