using ProtoBuf;
using System;

namespace AcierProtocol
{
  /// <summary>
  /// Carried by Request and Response; the game sets and reads none of its members.
  /// </summary>
  [Serializable, ProtoContract(Name=@"EventTrigger")]
  public class EventTrigger : IExtensible
  {
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
