/*
 * Holds the settings shared by mission formations as a protobuf-net message: the mission base
 * content at tag 10, the iteration direction and type, the patrol type, a fixed-leader flag and a
 * radius. MissionNpcFormationContent nests it at its tag 10. Each scalar field is optional and is
 * compared with its DefaultValue when written, so only values that differ from the initializers
 * reach the wire.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionFormationBaseContent")]
  public class MissionFormationBaseContent : global::ProtoBuf.IExtensible {
    private AcierProtocol.MissionBaseContent _MissionBaseContent = null;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MissionBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.MissionBaseContent MissionBaseContent
    {
      get { return _MissionBaseContent; }
      set { _MissionBaseContent = value; }
    }
    /// <summary>
    /// Down is both the initializer and the DefaultValue. If only one of them changed, a value
    /// equal to the DefaultValue would be skipped on write and read back as the initializer
    /// instead.
    /// </summary>
    private AcierProtocol.EFormationIterationDirection _IterationDirection = AcierProtocol.EFormationIterationDirection.Down;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"IterationDirection", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(AcierProtocol.EFormationIterationDirection.Down)]
    public AcierProtocol.EFormationIterationDirection IterationDirection
    {
      get { return _IterationDirection; }
      set { _IterationDirection = value; }
    }
    /// <summary>
    /// Tag numbers do not follow declaration order. protobuf-net matches fields by tag, so
    /// renumbering makes stored data decode into the wrong fields.
    /// </summary>
    private AcierProtocol.EFormationIterationType _IterationType = AcierProtocol.EFormationIterationType.BackAndForth;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"IterationType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(AcierProtocol.EFormationIterationType.BackAndForth)]
    public AcierProtocol.EFormationIterationType IterationType
    {
      get { return _IterationType; }
      set { _IterationType = value; }
    }
    private AcierProtocol.EPatrolType _Type = AcierProtocol.EPatrolType.Military;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(AcierProtocol.EPatrolType.Military)]
    public AcierProtocol.EPatrolType Type
    {
      get { return _Type; }
      set { _Type = value; }
    }
    /// <summary>
    /// A FixedLeaderSlot of false is omitted. True costs two bytes: a one-byte key for tag 3 and a
    /// one-byte value.
    /// </summary>
    private bool _FixedLeaderSlot = default(bool);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"FixedLeaderSlot", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool FixedLeaderSlot
    {
      get { return _FixedLeaderSlot; }
      set { _FixedLeaderSlot = value; }
    }
    /// <summary>
    /// Radius is written as a four-byte float, and a Radius of 0 is not written.
    /// </summary>
    private float _Radius = default(float);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"Radius", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float Radius
    {
      get { return _Radius; }
      set { _Radius = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
