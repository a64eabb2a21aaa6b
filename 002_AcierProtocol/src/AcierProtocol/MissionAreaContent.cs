/*
 * Carries a fixed-size mission area as a protobuf-net message: the shared area settings nested at
 * tag 10 plus an EAreaSize at tag 9. Fields it does not know are kept in the extension object, so
 * they survive a read and write.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionAreaContent")]
  public class MissionAreaContent : global::ProtoBuf.IExtensible {
    private AcierProtocol.MissionAreaBaseContent _MissionAreaBaseContent = null;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MissionAreaBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.MissionAreaBaseContent MissionAreaBaseContent
    {
      get { return _MissionAreaBaseContent; }
      set { _MissionAreaBaseContent = value; }
    }
    /// <summary>
    /// Small matches the DefaultValue, so a Small area writes no tag 9, and a message with no tag 9
    /// reads back as Small.
    /// </summary>
    private AcierProtocol.EAreaSize _AreaSize = AcierProtocol.EAreaSize.Small;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"AreaSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(AcierProtocol.EAreaSize.Small)]
    public AcierProtocol.EAreaSize AreaSize
    {
      get { return _AreaSize; }
      set { _AreaSize = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
