/*
 * Describes an NPC spawn as a protobuf-net message. It nests MissionSpawnEntityContent at tag 10
 * and adds a type identifier string at tag 9 and a scaling multiplier at tag 1. The nesting runs
 * from MissionNpcSpawnContent to MissionSpawnEntityContent to MissionBaseContent.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionNpcSpawnContent")]
  public class MissionNpcSpawnContent : global::ProtoBuf.IExtensible {
    private AcierProtocol.MissionSpawnEntityContent _MissionSpawnEntityContent = null;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MissionSpawnEntityContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.MissionSpawnEntityContent MissionSpawnEntityContent
    {
      get { return _MissionSpawnEntityContent; }
      set { _MissionSpawnEntityContent = value; }
    }
    private string _TypeGuid = "";
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"TypeGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string TypeGuid
    {
      get { return _TypeGuid; }
      set { _TypeGuid = value; }
    }
    /// <summary>
    /// The default is 1 rather than 0. A multiplier of 1 is not written and a missing tag 1 reads
    /// back as 1, while a value such as 2.5 is written as a four-byte float.
    /// </summary>
    private float _ScalingMultiplier = (float)1f;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ScalingMultiplier", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue((float)1f)]
    public float ScalingMultiplier
    {
      get { return _ScalingMultiplier; }
      set { _ScalingMultiplier = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
