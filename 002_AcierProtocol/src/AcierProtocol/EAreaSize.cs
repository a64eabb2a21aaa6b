/*
 * Protobuf enum of four area sizes with consecutive values: Small 0, Medium 1, Large 2 and Full 3.
 * default(EAreaSize) is Small.
 */
namespace AcierProtocol {
    [global::ProtoBuf.ProtoContract(Name=@"EAreaSize")]
    public enum EAreaSize
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"Small", Value=0)]
      Small = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Medium", Value=1)]
      Medium = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Large", Value=2)]
      Large = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Full", Value=3)]
      Full = 3
    }
}
