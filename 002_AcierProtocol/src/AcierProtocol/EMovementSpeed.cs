using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    /// <summary>
    /// Speeds 0 to 4 rise in order, so a comparison by value gives slower or faster.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EMovementSpeed")]
    public enum EMovementSpeed
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"WalkSlow", Value=0)]
        WalkSlow = 0,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Walk", Value=1)]
        Walk = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"WalkFast", Value=2)]
        WalkFast = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Run", Value=3)]
        Run = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Sprint", Value=4)]
        Sprint = 4,
            
        /// <summary>
        /// Invalid is 10, outside the ordered range; check for it before comparing speeds by value.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Invalid_EMovementSpeed", Value=10)]
        Invalid_EMovementSpeed = 10
    }

}
