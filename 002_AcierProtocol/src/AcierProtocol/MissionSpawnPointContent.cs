/*
 * Describes a spawn point as a protobuf-net message: the shared spawn settings nested at tag 10, a
 * spawn count at tag 9 and a delay at tag 1. Unknown fields are kept for round trips.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionSpawnPointContent")]
  public class MissionSpawnPointContent : global::ProtoBuf.IExtensible {
    private AcierProtocol.MissionSpawnEntityContent _MissionSpawnEntityContent = null;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MissionSpawnEntityContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.MissionSpawnEntityContent MissionSpawnEntityContent
    {
      get { return _MissionSpawnEntityContent; }
      set { _MissionSpawnEntityContent = value; }
    }
    /// <summary>
    /// SpawnCount and SpawnDelaySec both default to 0, which is not written, and neither is
    /// range-checked here. As TwosComplement varints, a value such as 3 takes one byte but a
    /// negative value takes ten.
    /// </summary>
    private int _SpawnCount = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"SpawnCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int SpawnCount
    {
      get { return _SpawnCount; }
      set { _SpawnCount = value; }
    }
    /// <summary>
    /// Tag 1 is written before SpawnCount's tag 9 in the encoded message.
    /// </summary>
    private int _SpawnDelaySec = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"SpawnDelaySec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int SpawnDelaySec
    {
      get { return _SpawnDelaySec; }
      set { _SpawnDelaySec = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
