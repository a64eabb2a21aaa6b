/*
 * Carries a mission area tied to a target as a protobuf-net message: the shared area settings at
 * tag 10, a Radius at tag 9 and a 64-bit Target at tag 1. Target is only stored and serialized
 * here.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionAreaMovingContent")]
  public class MissionAreaMovingContent : global::ProtoBuf.IExtensible {
    private AcierProtocol.MissionAreaBaseContent _MissionAreaBaseContent = null;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MissionAreaBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.MissionAreaBaseContent MissionAreaBaseContent
    {
      get { return _MissionAreaBaseContent; }
      set { _MissionAreaBaseContent = value; }
    }
    /// <summary>
    /// FixedSize writes Radius as a four-byte float. A Radius of 0 equals the default and is not
    /// written.
    /// </summary>
    private float _Radius = default(float);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"Radius", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float Radius
    {
      get { return _Radius; }
      set { _Radius = value; }
    }
    /// <summary>
    /// TwosComplement writes Target as a plain varint, so a small value such as 5 takes one byte
    /// but any negative value takes ten.
    /// </summary>
    private long _Target = default(long);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"Target", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long Target
    {
      get { return _Target; }
      set { _Target = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
