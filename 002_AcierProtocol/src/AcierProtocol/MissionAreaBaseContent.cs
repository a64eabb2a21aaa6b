/*
 * Describes the shared settings of a mission area as a protobuf-net message: a nested
 * MissionBaseContent at tag 10, a minimap flag at tag 9 and an area type at tag 1.
 * MissionAreaContent and MissionAreaMovingContent embed it at their own tag 10, which makes it the
 * middle link between those messages and MissionBaseContent.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionAreaBaseContent")]
  public class MissionAreaBaseContent : global::ProtoBuf.IExtensible {
    private AcierProtocol.MissionBaseContent _MissionBaseContent = null;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MissionBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.MissionBaseContent MissionBaseContent
    {
      get { return _MissionBaseContent; }
      set { _MissionBaseContent = value; }
    }
    private bool _DoNotRenderOnMiniMap = default(bool);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"DoNotRenderOnMiniMap", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool DoNotRenderOnMiniMap
    {
      get { return _DoNotRenderOnMiniMap; }
      set { _DoNotRenderOnMiniMap = value; }
    }
    /// <summary>
    /// The initializer and the DefaultValue must stay equal. A Type of Restricted is left off the
    /// wire, and a message with no tag 1 reads back as Restricted.
    /// </summary>
    private AcierProtocol.EMissionAreaType _Type = AcierProtocol.EMissionAreaType.Restricted;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(AcierProtocol.EMissionAreaType.Restricted)]
    public AcierProtocol.EMissionAreaType Type
    {
      get { return _Type; }
      set { _Type = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
