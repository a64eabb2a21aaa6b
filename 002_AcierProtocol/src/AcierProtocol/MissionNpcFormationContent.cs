/*
 * Wraps MissionFormationBaseContent at tag 10 as the message for an NPC formation and adds no
 * fields of its own. The formation settings are reached through the nested message, which stays
 * null and unwritten until assigned, and unknown fields are kept by the extension object.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionNpcFormationContent")]
  public class MissionNpcFormationContent : global::ProtoBuf.IExtensible {
    private AcierProtocol.MissionFormationBaseContent _MissionFormationBaseContent = null;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MissionFormationBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.MissionFormationBaseContent MissionFormationBaseContent
    {
      get { return _MissionFormationBaseContent; }
      set { _MissionFormationBaseContent = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
