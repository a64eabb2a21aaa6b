/*
 * Protobuf enum of four actions numbered Hide 0 to NoAction 3. NoAction is the highest value
 * rather than zero, so default(EAction) is Hide.
 */
namespace AcierProtocol {
    [global::ProtoBuf.ProtoContract(Name=@"EAction")]
    public enum EAction
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"Hide", Value=0)]
      Hide = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Block", Value=1)]
      Block = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Highlight", Value=2)]
      Highlight = 2,
            
      [global::ProtoBuf.ProtoEnum(Name=@"NoAction", Value=3)]
      NoAction = 3
    }
}
