/*
 * Describes an object spawn by nesting MissionSpawnEntityContent at tag 10 and adding a type
 * identifier string at tag 9. It has the same layout as MissionNpcSpawnContent without the scaling
 * multiplier, so on the wire the two differ only in tag 1.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionSpawnObjectContent")]
  public class MissionSpawnObjectContent : global::ProtoBuf.IExtensible {
    private AcierProtocol.MissionSpawnEntityContent _MissionSpawnEntityContent = null;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MissionSpawnEntityContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.MissionSpawnEntityContent MissionSpawnEntityContent
    {
      get { return _MissionSpawnEntityContent; }
      set { _MissionSpawnEntityContent = value; }
    }
    /// <summary>
    /// TypeGuid is a plain string, and nothing here checks its format. A value equal to the
    /// DefaultValue is not written.
    /// </summary>
    private string _TypeGuid = "";
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"TypeGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string TypeGuid
    {
      get { return _TypeGuid; }
      set { _TypeGuid = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
