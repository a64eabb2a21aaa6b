using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"SkillWheel")]
  public class SkillWheel : IExtensible
  {
    private SkillWheelEntry[] _entries = new SkillWheelEntry[0];
    private IExtension extensionObject;

    [ProtoMember(1, Name=@"entries", DataFormat = DataFormat.Default)]
    public SkillWheelEntry[] entries
    {
      get { return _entries; }
      // Copies the elements into this object's array. Null throws, and later changes to the
      // caller's array are not seen.
      set { Array.Resize(ref _entries, value.Length); value.CopyTo(_entries, 0); }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
