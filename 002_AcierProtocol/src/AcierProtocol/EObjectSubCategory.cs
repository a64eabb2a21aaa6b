using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    /// <summary>
    /// Values 1, 2 and 4 are single bits, so members can be combined and tested with bitwise
    /// checks.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EObjectSubCategory")]
    public enum EObjectSubCategory
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Chest", Value=1)]
        Chest = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"PigeonCoup", Value=2)]
        PigeonCoup = 2,
            
        /// <summary>
        /// The next independent flag would be 8.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Elevated", Value=4)]
        Elevated = 4
    }
}
