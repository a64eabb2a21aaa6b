using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"TwitterHashTagEntity")]
  public class TwitterHashTagEntity : IExtensible
  {
    private string _text = "";
    private IExtension extensionObject;

    /// <summary>
    /// An empty text equals the default and is not written, so it reads back empty.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"text", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string text
    {
      get { return _text; }
      set { _text = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
