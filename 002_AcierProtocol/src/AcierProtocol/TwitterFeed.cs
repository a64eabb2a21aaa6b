using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"TwitterFeed")]
  public class TwitterFeed : IExtensible
  {
    private TwitterStatus[] _statusMessages = new TwitterStatus[0];
    private IExtension extensionObject;

    [ProtoMember(1, Name=@"statusMessages", DataFormat = DataFormat.Default)]
    public TwitterStatus[] statusMessages
    {
      get { return _statusMessages; }
      // Copies the statuses into this object's array in the given order, and that order is kept on
      // the wire. Null throws NullReferenceException.
      set { Array.Resize(ref _statusMessages, value.Length); value.CopyTo(_statusMessages, 0); }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
