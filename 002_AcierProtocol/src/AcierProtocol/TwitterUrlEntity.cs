using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"TwitterUrlEntity")]
  public class TwitterUrlEntity : IExtensible
  {
    /// <summary>
    /// text, displayUrl and expandedUrl are stored as given. Nothing here checks that they are
    /// well-formed URLs or that they agree with each other.
    /// </summary>
    private string _text = "";
    private string _displayUrl = "";
    private string _expandedUrl = "";
    /// <summary>
    /// Unknown fields from a newer sender are kept here and written back when the object is
    /// reserialized.
    /// </summary>
    private IExtension extensionObject;

    [ProtoMember(1, IsRequired = false, Name=@"text", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string text
    {
      get { return _text; }
      set { _text = value; }
    }
    [ProtoMember(2, IsRequired = false, Name=@"displayUrl", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string displayUrl
    {
      get { return _displayUrl; }
      set { _displayUrl = value; }
    }
    [ProtoMember(3, IsRequired = false, Name=@"expandedUrl", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string expandedUrl
    {
      get { return _expandedUrl; }
      set { _expandedUrl = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
