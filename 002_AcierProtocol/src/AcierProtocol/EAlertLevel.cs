/*
 * Protobuf enum whose values rise from Anonymous 0 through Alerted 1 to Exposed 2, so numeric
 * comparisons follow that order.
 */
namespace AcierProtocol {
    [global::ProtoBuf.ProtoContract(Name=@"EAlertLevel")]
    public enum EAlertLevel
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"Anonymous", Value=0)]
      Anonymous = 0,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Alerted", Value=1)]
      Alerted = 1,
            
      [global::ProtoBuf.ProtoEnum(Name=@"Exposed", Value=2)]
      Exposed = 2,
    }
}
