/*
 * Protobuf enum holding protocol version 59; the alias AcierProtocol has the same value and no
 * ProtoEnum attribute.
 */
namespace AcierProtocol {
    [global::ProtoBuf.ProtoContract(Name=@"AcierProtocolVersion")]
    public enum AcierProtocolVersion
    {
            
      [global::ProtoBuf.ProtoEnum(Name=@"ACIER_PROTOCOL_VERSION_CURRENT", Value=59)]
      ACIER_PROTOCOL_VERSION_CURRENT = 59,
      AcierProtocol = ACIER_PROTOCOL_VERSION_CURRENT,
    }
}
