/*
 * Answers a version check with a required update flag and an optional server version.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"CheckVersionResponse")]
  public class CheckVersionResponse : IExtensible
  {
    /// <summary>
    /// Because the flag is required, it is written even when false.
    /// </summary>
    private bool _needClientUpdate;
    [ProtoMember(1, IsRequired = true, Name=@"needClientUpdate", DataFormat = DataFormat.Default)]
    public bool needClientUpdate
    {
      get { return _needClientUpdate; }
      set { _needClientUpdate = value; }
    }
    /// <summary>
    /// serverVersion is omitted when 0, and a reader then keeps 0, so a version of 0 cannot be told
    /// apart from a missing one.
    /// </summary>
    private uint _serverVersion = default(uint);
    [ProtoMember(2, IsRequired = false, Name=@"serverVersion", DataFormat = DataFormat.TwosComplement), DefaultValue(default(uint))]
    public uint serverVersion
    {
      get { return _serverVersion; }
      set { _serverVersion = value; }
    }
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
