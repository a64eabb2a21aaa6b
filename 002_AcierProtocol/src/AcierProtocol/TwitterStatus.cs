using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  /// <summary>
  /// createdAt is in milliseconds since the Unix epoch.
  /// </summary>
  [Serializable, ProtoContract(Name=@"TwitterStatus")]
  public class TwitterStatus : IExtensible
  {
    private long _createdAt;
    private string _text = "";
    private TwitterUrlEntity[] _urlEntity = new TwitterUrlEntity[0];
    private TwitterHashTagEntity[] _hashTagEntity = new TwitterHashTagEntity[0];
    private IExtension extensionObject;

    /// <summary>
    /// A createdAt of 0 is omitted. 1,000 is one second after the epoch, and 60,000 is one minute.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"createdAt", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    public long createdAt
    {
      get { return _createdAt; }
      set { _createdAt = value; }
    }
    [ProtoMember(2, IsRequired = false, Name=@"text", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string text
    {
      get { return _text; }
      set { _text = value; }
    }
    /// <summary>
    /// Each element carries its own text; no offsets into the status text are kept.
    /// </summary>
    [ProtoMember(3, Name=@"urlEntity", DataFormat = DataFormat.Default)]
    public TwitterUrlEntity[] urlEntity
    {
      get { return _urlEntity; }
      set { Array.Resize(ref _urlEntity, value.Length); value.CopyTo(_urlEntity, 0); }
    }
    [ProtoMember(4, Name=@"hashTagEntity", DataFormat = DataFormat.Default)]
    public TwitterHashTagEntity[] hashTagEntity
    {
      get { return _hashTagEntity; }
      // Assigning null to either array throws NullReferenceException.
      set { Array.Resize(ref _hashTagEntity, value.Length); value.CopyTo(_hashTagEntity, 0); }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
