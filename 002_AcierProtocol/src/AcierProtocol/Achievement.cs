using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"Achievement")]
  public class Achievement : IExtensible
  {
    private string _definitionId = "";
    private AchievementRank[] _ranks = new AchievementRank[0];
    private IExtension extensionObject;

    [ProtoMember(1, IsRequired = false, Name=@"definitionId", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string definitionId
    {
      get { return _definitionId; }
      set { _definitionId = value; }
    }
    [ProtoMember(2, Name=@"ranks", DataFormat = DataFormat.Default)]
    public AchievementRank[] ranks
    {
      get { return _ranks; }
      // Copies the given elements into this object's own array, so later changes to the caller's
      // array don't show here. A null value throws NullReferenceException.
      set { Array.Resize(ref _ranks, value.Length); value.CopyTo(_ranks, 0); }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
