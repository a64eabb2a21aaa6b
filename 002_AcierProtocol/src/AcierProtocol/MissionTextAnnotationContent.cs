/*
 * Describes a mission text annotation as a protobuf-net message: the mission base content at tag
 * 10, two integer text ids, a texture string, a confirmation flag and an annotation type. Header
 * and body text are referenced by id rather than carried as strings, so the message holds only
 * numbers for them.
 */
namespace AcierProtocol {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionTextAnnotationContent")]
  public class MissionTextAnnotationContent : global::ProtoBuf.IExtensible {
    private AcierProtocol.MissionBaseContent _MissionBaseContent = null;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"MissionBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public AcierProtocol.MissionBaseContent MissionBaseContent
    {
      get { return _MissionBaseContent; }
      set { _MissionBaseContent = value; }
    }
    /// <summary>
    /// TextId and HeaderTextId both default to 0, and a 0 is not written. A reader therefore cannot
    /// tell an id of 0 from one that was never set.
    /// </summary>
    private int _TextId = default(int);
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"TextId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int TextId
    {
      get { return _TextId; }
      set { _TextId = value; }
    }
    private int _HeaderTextId = default(int);
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"HeaderTextId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int HeaderTextId
    {
      get { return _HeaderTextId; }
      set { _HeaderTextId = value; }
    }
    /// <summary>
    /// Texture is a free-form string, and nothing here validates it.
    /// </summary>
    private string _Texture = "";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Texture", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string Texture
    {
      get { return _Texture; }
      set { _Texture = value; }
    }
    /// <summary>
    /// WaitForConfirmation is written only when true, because false equals the DefaultValue.
    /// </summary>
    private bool _WaitForConfirmation = default(bool);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"WaitForConfirmation", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool WaitForConfirmation
    {
      get { return _WaitForConfirmation; }
      set { _WaitForConfirmation = value; }
    }
    /// <summary>
    /// Message is both the initializer and the DefaultValue. A Message annotation sends no tag 2,
    /// and a reader that finds no tag 2 sees Message.
    /// </summary>
    private AcierProtocol.EMissionTextAnnotationType _Type = AcierProtocol.EMissionTextAnnotationType.Message;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"Type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(AcierProtocol.EMissionTextAnnotationType.Message)]
    public AcierProtocol.EMissionTextAnnotationType Type
    {
      get { return _Type; }
      set { _Type = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

}
