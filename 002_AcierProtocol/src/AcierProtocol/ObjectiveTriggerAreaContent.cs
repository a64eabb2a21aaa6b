/*
 * Describes an objective built on trigger areas as a protobuf-net message: the objective base
 * content at tag 10 and a list of TriggerAreaSetting entries at tag 4. Each setting holds an id
 * and two sound types, one for In and one for Out, and both default to
 * None_EEffectSpawnerSoundType. The list starts empty and is replaced by copying, so the message
 * holds its own array.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectiveTriggerAreaContent")]
  public class ObjectiveTriggerAreaContent : global::ProtoBuf.IExtensible {
    private AcierProtocol.ObjectiveBaseContent _ObjectiveBaseContent = null;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"ObjectiveBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.ObjectiveBaseContent ObjectiveBaseContent
    {
      get { return _ObjectiveBaseContent; }
      set { _ObjectiveBaseContent = value; }
    }
    private AcierProtocol.ObjectiveTriggerAreaContent.TriggerAreaSetting[] _Targets = new AcierProtocol.ObjectiveTriggerAreaContent.TriggerAreaSetting[0];
    [global::ProtoBuf.ProtoMember(4, Name=@"Targets", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AcierProtocol.ObjectiveTriggerAreaContent.TriggerAreaSetting[] Targets
    {
      get { return _Targets; }
      // Array.Resize to value.Length followed by CopyTo makes the stored array match the new one
      // element for element. Passing three settings leaves three in the message, and an empty
      // array leaves none. A null value throws NullReferenceException.
      set
      {
        global::System.Array.Resize(ref _Targets, value.Length);
        value.CopyTo(_Targets, 0);
      }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TriggerAreaSetting")]
    public class TriggerAreaSetting : global::ProtoBuf.IExtensible {
      /// <summary>
      /// Tag 2 is not used in TriggerAreaSetting: ID is tag 1 and the sound types are tags 3 and 4.
      /// </summary>
      private int _ID = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int ID
      {
        get { return _ID; }
        set { _ID = value; }
      }
      /// <summary>
      /// A sound type equal to None_EEffectSpawnerSoundType is not written. A setting with only a
      /// nonzero ID is therefore a single tag-1 field on the wire.
      /// </summary>
      private AcierProtocol.EEffectSpawnerSoundType _SoundTypeIn = AcierProtocol.EEffectSpawnerSoundType.None_EEffectSpawnerSoundType;
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"SoundTypeIn", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(AcierProtocol.EEffectSpawnerSoundType.None_EEffectSpawnerSoundType)]
      public AcierProtocol.EEffectSpawnerSoundType SoundTypeIn
      {
        get { return _SoundTypeIn; }
        set { _SoundTypeIn = value; }
      }
      private AcierProtocol.EEffectSpawnerSoundType _SoundTypeOut = AcierProtocol.EEffectSpawnerSoundType.None_EEffectSpawnerSoundType;
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"SoundTypeOut", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(AcierProtocol.EEffectSpawnerSoundType.None_EEffectSpawnerSoundType)]
      public AcierProtocol.EEffectSpawnerSoundType SoundTypeOut
      {
        get { return _SoundTypeOut; }
        set { _SoundTypeOut = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  }

}
