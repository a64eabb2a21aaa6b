/*
 * Describes an objective that spawns effects as a protobuf-net message: the objective base content
 * at tag 10, a list of ObjectDelay entries at tag 4 and a list of integer ids at tag 5. Each
 * ObjectDelay pairs an id with a delay in milliseconds and a sound type. The two lists have no
 * DefaultValue and start as empty arrays, so a new message holds zero entries rather than null.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectiveEffectSpawnerContent")]
  public class ObjectiveEffectSpawnerContent : global::ProtoBuf.IExtensible {
    private AcierProtocol.ObjectiveBaseContent _ObjectiveBaseContent = null;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"ObjectiveBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.ObjectiveBaseContent ObjectiveBaseContent
    {
      get { return _ObjectiveBaseContent; }
      set { _ObjectiveBaseContent = value; }
    }
    /// <summary>
    /// Each entry is written as its own length-prefixed ObjectDelay message under tag 4.
    /// </summary>
    private AcierProtocol.ObjectiveEffectSpawnerContent.ObjectDelay[] _UniqueIds = new AcierProtocol.ObjectiveEffectSpawnerContent.ObjectDelay[0];
    [global::ProtoBuf.ProtoMember(4, Name=@"UniqueIds", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AcierProtocol.ObjectiveEffectSpawnerContent.ObjectDelay[] UniqueIds
    {
      get { return _UniqueIds; }
      // The setter copies into the field's own array instead of keeping the caller's, so later
      // edits to the passed array do not reach the message. A null value throws on value.Length.
      // The getter returns the stored array itself, so writing into it changes the message.
      set
      {
        global::System.Array.Resize(ref _UniqueIds, value.Length);
        value.CopyTo(_UniqueIds, 0);
      }
    }
  
    private int[] _HideObjectIds = new int[0];
    /// <summary>
    /// The ids are not marked packed, so each one goes out with its own tag 5 key. For example,
    /// three ids cost three keys plus three varints.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, Name=@"HideObjectIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int[] HideObjectIds
    {
      get { return _HideObjectIds; }
      set
      {
        global::System.Array.Resize(ref _HideObjectIds, value.Length);
        value.CopyTo(_HideObjectIds, 0);
      }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ObjectDelay")]
    public class ObjectDelay : global::ProtoBuf.IExtensible {
      private int _ID = default(int);
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"ID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int ID
      {
        get { return _ID; }
        set { _ID = value; }
      }
      private int _DelayMs = default(int);
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"DelayMs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int DelayMs
      {
        get { return _DelayMs; }
        set { _DelayMs = value; }
      }
      private AcierProtocol.EEffectSpawnerSoundType _SoundType = AcierProtocol.EEffectSpawnerSoundType.None_EEffectSpawnerSoundType;
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"SoundType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(AcierProtocol.EEffectSpawnerSoundType.None_EEffectSpawnerSoundType)]
      public AcierProtocol.EEffectSpawnerSoundType SoundType
      {
        get { return _SoundType; }
        set { _SoundType = value; }
      }
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  }

}
