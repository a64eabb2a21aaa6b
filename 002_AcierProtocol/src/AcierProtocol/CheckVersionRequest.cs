/*
 * Sends the client's protocol version as a required unsigned varint, so field 1 is written even
 * when the version is 0.
 */
using System;
using ProtoBuf;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"CheckVersionRequest")]
  public class CheckVersionRequest : IExtensible
  {
    private uint _protocolVersion;
    [ProtoMember(1, IsRequired = true, Name=@"protocolVersion", DataFormat = DataFormat.TwosComplement)]
    public uint protocolVersion
    {
      get { return _protocolVersion; }
      set { _protocolVersion = value; }
    }
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
