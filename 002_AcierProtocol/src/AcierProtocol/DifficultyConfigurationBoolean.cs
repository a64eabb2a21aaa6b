using ProtoBuf;
using System;

namespace AcierProtocol
{
  /// <summary>
  /// Referenced by the mission data contracts; the game reads none of its members.
  /// </summary>
  [Serializable, ProtoContract(Name=@"DifficultyConfigurationBoolean")]
  public class DifficultyConfigurationBoolean : IExtensible
  {
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
