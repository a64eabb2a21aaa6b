namespace AcierProtocol
{
  public static class AcierProtocolConstants
  {
    /// <summary>
    /// The protocol version this client speaks, sent with checkVersionRequest.
    /// </summary>
    public const uint protocolVersion = (uint)AcierProtocolVersion.ACIER_PROTOCOL_VERSION_CURRENT;
  }
}
