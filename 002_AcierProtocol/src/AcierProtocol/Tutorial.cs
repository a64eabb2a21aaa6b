using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  [Serializable, ProtoContract(Name=@"Tutorial")]
  public class Tutorial : IExtensible
  {
    /// <summary>
    /// Nothing here stops two entries for the same category; each one is kept.
    /// </summary>
    private Category[] _categories = new Category[0];
    private IExtension extensionObject;

    [ProtoMember(1, Name=@"categories", DataFormat = DataFormat.Default)]
    public Category[] categories
    {
      get { return _categories; }
      // Null throws NullReferenceException.
      set { Array.Resize(ref _categories, value.Length); value.CopyTo(_categories, 0); }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// counter is the last flow step reached in the category.
    /// </summary>
    [Serializable, ProtoContract(Name=@"Category")]
    public class Category : IExtensible
    {
      /// <summary>
      /// TutCatIntroMission is the default and is not written, so a Category with no category field
      /// decodes as the intro mission category.
      /// </summary>
      private ETutorialCategory _category = ETutorialCategory.TutCatIntroMission;
      private int _counter;
      /// <summary>
      /// finished and counter are stored separately, and setting finished does not change counter.
      /// </summary>
      private bool _finished;
      private IExtension extensionObject;

      [ProtoMember(1, IsRequired = false, Name=@"category", DataFormat = DataFormat.TwosComplement)]
      [DefaultValue(ETutorialCategory.TutCatIntroMission)]
      public ETutorialCategory category
      {
        get { return _category; }
        set { _category = value; }
      }
      [ProtoMember(2, IsRequired = false, Name=@"counter", DataFormat = DataFormat.TwosComplement)]
      [DefaultValue(default(int))]
      public int counter
      {
        get { return _counter; }
        set { _counter = value; }
      }
      [ProtoMember(3, IsRequired = false, Name=@"finished", DataFormat = DataFormat.Default)]
      [DefaultValue(false)]
      public bool finished
      {
        get { return _finished; }
        set { _finished = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
    }
  }
}
