/*
 * Holds the settings shared by spawned entities as a protobuf-net message: the mission base
 * content at tag 10, a fade duration and fade mode, and a mimic flag. MissionNpcSpawnContent,
 * MissionSpawnObjectContent and MissionSpawnPointContent each nest it at their tag 10.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionSpawnEntityContent")]
  public class MissionSpawnEntityContent : global::ProtoBuf.IExtensible {
    private AcierProtocol.MissionBaseContent _MissionBaseContent = null;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MissionBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.MissionBaseContent MissionBaseContent
    {
      get { return _MissionBaseContent; }
      set { _MissionBaseContent = value; }
    }
    /// <summary>
    /// 1.5 is both the initializer and the DefaultValue. A fade of 1.5 is not sent, and a missing
    /// tag 7 yields 1.5. Setting 0 is written explicitly because it differs from the default.
    /// </summary>
    private float _FadeDuration = (float)1.5;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"FadeDuration", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue((float)1.5)]
    public float FadeDuration
    {
      get { return _FadeDuration; }
      set { _FadeDuration = value; }
    }
    private bool _IsMimic = default(bool);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"IsMimic", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool IsMimic
    {
      get { return _IsMimic; }
      set { _IsMimic = value; }
    }
    /// <summary>
    /// Fields are written in tag order, so FadeMode (tag 8) goes out before IsMimic (tag 9) despite
    /// the declaration order.
    /// </summary>
    private AcierProtocol.EFadeMode _FadeMode = AcierProtocol.EFadeMode.Simple_EFadeMode;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"FadeMode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(AcierProtocol.EFadeMode.Simple_EFadeMode)]
    public AcierProtocol.EFadeMode FadeMode
    {
      get { return _FadeMode; }
      set { _FadeMode = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
