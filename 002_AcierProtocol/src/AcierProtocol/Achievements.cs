using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"Achievements")]
  public class Achievements : IExtensible
  {
    private Achievement[] _entries = new Achievement[0];
    private IExtension extensionObject;

    [ProtoMember(1, Name=@"entries", DataFormat = DataFormat.Default)]
    public Achievement[] entries
    {
      get { return _entries; }
      // The elements are shared with the caller's array, but the array itself is not. Assigning
      // null throws.
      set { Array.Resize(ref _entries, value.Length); value.CopyTo(_entries, 0); }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
