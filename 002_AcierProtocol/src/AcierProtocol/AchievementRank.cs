using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"AchievementRank")]
  public class AchievementRank : IExtensible
  {
    private int _idx;
    /// <summary>
    /// Keep this initializer equal to the DefaultValue below. A state equal to the default is not
    /// written, so the reader falls back to its own initializer.
    /// </summary>
    private EAchievementState _state = EAchievementState.AchievementNotReached;
    private long _unlockDate;
    private IExtension extensionObject;

    /// <summary>
    /// TwosComplement writes a plain varint, so a negative idx takes ten bytes.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"idx", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int idx
    {
      get { return _idx; }
      set { _idx = value; }
    }
    [ProtoMember(2, IsRequired = false, Name=@"state", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EAchievementState.AchievementNotReached)]
    public EAchievementState state
    {
      get { return _state; }
      set { _state = value; }
    }
    [ProtoMember(3, IsRequired = false, Name=@"unlockDate", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    public long unlockDate
    {
      get { return _unlockDate; }
      set { _unlockDate = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
