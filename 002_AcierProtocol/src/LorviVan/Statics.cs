/*
 * Declares data-only protobuf-net message classes whose only logic is property accessors: a
 * mission generator record of nested message references, an event template list, a module quality
 * table, forge cost tables and mystery box settings. Outer classes hold arrays of nested entry
 * classes or references to other messages, forming a tree that protobuf-net walks member by member
 * using the tag numbers in the ProtoMember attributes. Scalar and reference members are optional
 * and are skipped on write when they equal their default, while each array setter copies the
 * incoming elements into the class's own array. Every class keeps unrecognized fields in a private
 * extension object so they survive a read and write round trip.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;

namespace AcierProtocol
{
  /// <summary>
  /// Message with one int and seven nested message references; every member is optional, so a new
  /// instance has width 0 and all references null, and an instance read from a stream keeps null
  /// for each nested message the stream did not contain.
  /// </summary>
  [ProtoContract(Name = @"StaticsMissionGenerator")]
  [Serializable]
  public class StaticsMissionGenerator : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Backing value starts at 0, equal to the DefaultValue below; the two must stay equal, because
    /// protobuf-net omits a member whose value equals its DefaultValue, and a reader that finds it
    /// absent keeps whatever the field initializer set.
    /// </summary>
    private int _levelSliceWidth = default(int);

    /// <summary>
    /// TwosComplement writes the int as a plain varint: values 0 to 127 take one byte, while any
    /// negative width is sign-extended to ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"levelSliceWidth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int levelSliceWidth
    {
      get { return _levelSliceWidth; }
      set { _levelSliceWidth = value; }
    }

    /// <summary>
    /// Null means the nested message is absent; nothing here creates one on demand, so callers
    /// reading a deserialized object must allow null for each of members 2 through 8.
    /// </summary>
    private LorviVan.MissionConfigurations _missionConfigurations = default(LorviVan.MissionConfigurations);

    /// <summary>
    /// DataFormat.Default for a class-typed member writes it as a length-prefixed embedded message
    /// under its tag; the tag number, not the property name or declaration order, identifies the
    /// member on the wire, so changing it breaks reading of data already written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"missionConfigurations", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LorviVan.MissionConfigurations missionConfigurations
    {
      get { return _missionConfigurations; }
      set { _missionConfigurations = value; }
    }

    private LorviVan.MissionCatalog _missionCatalog = default(LorviVan.MissionCatalog);

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"missionCatalog", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LorviVan.MissionCatalog missionCatalog
    {
      get { return _missionCatalog; }
      set { _missionCatalog = value; }
    }

    private LorviVan.MissionAlternatives _missionAlternatives = default(LorviVan.MissionAlternatives);

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"missionAlternatives", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LorviVan.MissionAlternatives missionAlternatives
    {
      get { return _missionAlternatives; }
      set { _missionAlternatives = value; }
    }

    private LorviVan.AssassinLevelToMissionBudget _assassinLevelToMissionBudget = default(LorviVan.AssassinLevelToMissionBudget);

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"assassinLevelToMissionBudget", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LorviVan.AssassinLevelToMissionBudget assassinLevelToMissionBudget
    {
      get { return _assassinLevelToMissionBudget; }
      set { _assassinLevelToMissionBudget = value; }
    }

    private LorviVan.MissionBlackList _missionBlackList = default(LorviVan.MissionBlackList);

    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"missionBlackList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LorviVan.MissionBlackList missionBlackList
    {
      get { return _missionBlackList; }
      set { _missionBlackList = value; }
    }

    private LorviVan.RandomNumberBlob _randomNumberBlob = default(LorviVan.RandomNumberBlob);

    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"randomNumberBlob", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LorviVan.RandomNumberBlob randomNumberBlob
    {
      get { return _randomNumberBlob; }
      set { _randomNumberBlob = value; }
    }

    private LorviVan.HeroicRankMapping _heroicRankMapping = default(LorviVan.HeroicRankMapping);

    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"heroicRankMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LorviVan.HeroicRankMapping heroicRankMapping
    {
      get { return _heroicRankMapping; }
      set { _heroicRankMapping = value; }
    }
    /// <summary>
    /// Holds fields read from a stream whose tags this class does not declare, so they are written
    /// back out on the next serialize instead of being dropped; it stays null until it is requested
    /// with createIfMissing set.
    /// </summary>
    private IExtension extensionObject;
    /// <summary>
    /// Explicit interface implementation, reachable only through an IExtensible reference; the
    /// field is passed by ref so Extensible.GetExtensionObject can store a newly created extension
    /// in it.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Wrapper message whose only content is the repeated templates field, so a list of event
  /// templates travels as one message.
  /// </summary>
  [ProtoContract(Name = @"EventTemplates")]
  [Serializable]
  public class EventTemplates : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Starts as an empty array rather than null, so the getter of a new instance returns an empty
    /// array, and an empty repeated field writes no bytes at all.
    /// </summary>
    private LorviVan.EventTemplate[] _templates = new LorviVan.EventTemplate[0];

    /// <summary>
    /// Repeated member with no IsRequired or DefaultValue: each element is written as its own
    /// length-prefixed record under tag 1, in index order.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name = @"templates", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public LorviVan.EventTemplate[] templates
    {
      get { return _templates; }
      // The setter copies rather than keeps the caller's array: a null value throws at
      // value.Length, an empty array leaves an empty field, and afterwards the caller can replace
      // slots in its own array without touching this one, though both arrays still point at the
      // same template objects.
      set
      {
        // Array.Resize keeps the current array object when its length already equals value.Length
        // and otherwise swaps in a new one; so if the getter earlier returned an array of 3 and a
        // 3-element array is then set, that earlier reference sees the new elements, but setting 4
        // elements leaves it holding the old 3.
        Array.Resize(ref _templates, value.Length);
        // Copies from index 0; since the resize made both lengths equal, every slot is replaced
        // and no stale element remains.
        value.CopyTo(_templates, 0);
      }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }


  /// <summary>
  /// Message listing pairs of quality values, each Entry mapping a moduleQuality to a
  /// displayQuality; nothing here stops two entries from naming the same module quality.
  /// </summary>
  [ProtoContract(Name = @"ModuleQualityMapping")]
  [Serializable]
  public class ModuleQualityMapping : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Nested message with its own tag space, so its tags 1 and 2 do not clash with tag 1 of the
    /// enclosing class.
    /// </summary>
    [ProtoContract(Name = @"Entry")]
    [Serializable]
    public class Entry : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// Mundane is both initializer and DefaultValue, so an entry whose module quality is Mundane
      /// writes no field 1, and reading an entry without field 1 yields Mundane again.
      /// </summary>
      private LorviVan.Quality.EQuality _moduleQuality = LorviVan.Quality.EQuality.Mundane;

      /// <summary>
      /// TwosComplement for an enum writes its underlying integer as a varint; renumbering EQuality
      /// members would change how stored values are read back.
      /// </summary>
      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"moduleQuality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(LorviVan.Quality.EQuality.Mundane)]
      public LorviVan.Quality.EQuality moduleQuality
      {
        get { return _moduleQuality; }
        set { _moduleQuality = value; }
      }

      private LorviVan.Quality.EQuality _displayQuality = LorviVan.Quality.EQuality.Mundane;

      /// <summary>
      /// Same encoding and default as moduleQuality: a Mundane to Mundane pair serializes as an
      /// empty message of zero bytes.
      /// </summary>
      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"displayQuality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(LorviVan.Quality.EQuality.Mundane)]
      public LorviVan.Quality.EQuality displayQuality
      {
        get { return _displayQuality; }
        set { _displayQuality = value; }
      }
      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Each element is length-prefixed under tag 1; an Entry whose two qualities are both Mundane
    /// still adds an element to the list, as a tag followed by a zero length.
    /// </summary>
    private Entry[] _entries = new LorviVan.ModuleQualityMapping.Entry[0];

    [global::ProtoBuf.ProtoMember(1, Name = @"entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Entry[] entries
    {
      get { return _entries; }
      set
      {
        // Same copy-on-set rule as in EventTemplates: null throws, the old array object is reused
        // only when lengths match, and Entry objects are shared with the caller.
        Array.Resize(ref _entries, value.Length);
        value.CopyTo(_entries, 0);
      }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Message gathering quality-keyed settings: a float factor, three arrays whose elements each
  /// pair a quality with a cost or slot count, a nested CostData table and two loot templates; each
  /// array is independent and none is checked against the others.
  /// </summary>
  [ProtoContract(Name = @"ForgeMapping")]
  [Serializable]
  public class ForgeMapping : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Nested table whose rows are identified by both quality and level, unlike the arrays further
    /// down that carry a quality alone.
    /// </summary>
    [ProtoContract(Name = @"CostData")]
    [Serializable]
    public class CostData : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// One row: quality and level identify it and cost holds the Resource message; with quality
      /// Mundane, level 0 and cost null it serializes to zero bytes.
      /// </summary>
      [ProtoContract(Name = @"Entry")]
      [Serializable]
      public class Entry : global::ProtoBuf.IExtensible
      {
        private LorviVan.Quality.EQuality _quality = LorviVan.Quality.EQuality.Mundane;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"quality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(LorviVan.Quality.EQuality.Mundane)]
        public LorviVan.Quality.EQuality quality
        {
          get { return _quality; }
          set { _quality = value; }
        }

        /// <summary>
        /// Level 0 equals the DefaultValue, so a row for level 0 carries no level field, and a
        /// reader sees 0 because the field starts there.
        /// </summary>
        private int _level = default(int);

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int level
        {
          get { return _level; }
          set { _level = value; }
        }

        /// <summary>
        /// A null cost is omitted; a row read without tag 3 keeps cost null, so code using a row
        /// must allow one with no Resource.
        /// </summary>
        private LorviVan.Resource _cost = default(LorviVan.Resource);

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"cost", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public LorviVan.Resource cost
        {
          get { return _cost; }
          set { _cost = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
      }

      /// <summary>
      /// Repeated rows under tag 1 of CostData, which is itself held under tag 6 of ForgeMapping;
      /// the setter copies like the other array properties.
      /// </summary>
      private Entry[] _entries = new LorviVan.ForgeMapping.CostData.Entry[0];

      [global::ProtoBuf.ProtoMember(1, Name = @"entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public Entry[] entries
      {
        get { return _entries; }
        set
        {
          Array.Resize(ref _entries, value.Length);
          value.CopyTo(_entries, 0);
        }
      }
      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Pairs a Resource cost with a quality; here cost is tag 1 and quality tag 2, the reverse of
    /// their relative order in CostData.Entry, which matters for anything reading the bytes by tag.
    /// </summary>
    [ProtoContract(Name = @"ReRollCost")]
    [Serializable]
    public class ReRollCost : global::ProtoBuf.IExtensible
    {
      private LorviVan.Resource _cost = default(LorviVan.Resource);

      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"cost", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public LorviVan.Resource cost
      {
        get { return _cost; }
        set { _cost = value; }
      }

      private LorviVan.Quality.EQuality _quality = LorviVan.Quality.EQuality.Mundane;

      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"quality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(LorviVan.Quality.EQuality.Mundane)]
      public LorviVan.Quality.EQuality quality
      {
        get { return _quality; }
        set { _quality = value; }
      }
      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Pairs an int slot count with a quality; a count of 0 is not written, so a reader cannot tell
    /// 0 from an absent value.
    /// </summary>
    [ProtoContract(Name = @"NeededSlotCount")]
    [Serializable]
    public class NeededSlotCount : global::ProtoBuf.IExtensible
    {
      private int _slotCount = default(int);

      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"slotCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int slotCount
      {
        get { return _slotCount; }
        set { _slotCount = value; }
      }

      private LorviVan.Quality.EQuality _quality = LorviVan.Quality.EQuality.Mundane;

      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"quality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(LorviVan.Quality.EQuality.Mundane)]
      public LorviVan.Quality.EQuality quality
      {
        get { return _quality; }
        set { _quality = value; }
      }
      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds a cost, a quality and an occupied slot count; each element carries its own combination
    /// of the three, and all three are optional.
    /// </summary>
    [ProtoContract(Name = @"AutoCompletionCost")]
    [Serializable]
    public class AutoCompletionCost : global::ProtoBuf.IExtensible
    {
      private LorviVan.Resource _cost = default(LorviVan.Resource);

      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"cost", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public LorviVan.Resource cost
      {
        get { return _cost; }
        set { _cost = value; }
      }

      private LorviVan.Quality.EQuality _quality = LorviVan.Quality.EQuality.Mundane;

      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"quality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(LorviVan.Quality.EQuality.Mundane)]
      public LorviVan.Quality.EQuality quality
      {
        get { return _quality; }
        set { _quality = value; }
      }

      /// <summary>
      /// Default 0, omitted on write like the other int members.
      /// </summary>
      private int _occupiedSlots = default(int);

      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"occupiedSlots", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int occupiedSlots
      {
        get { return _occupiedSlots; }
        set { _occupiedSlots = value; }
      }
      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Default 0f matches the DefaultValue, so a factor of exactly 0 is not written and reads back
    /// as 0 from the initializer.
    /// </summary>
    private float _levelReferenceFactor = default(float);

    /// <summary>
    /// FixedSize writes the float as four little-endian bytes after the tag, whatever its value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"levelReferenceFactor", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float levelReferenceFactor
    {
      get { return _levelReferenceFactor; }
      set { _levelReferenceFactor = value; }
    }

    /// <summary>
    /// Starts empty; with no DefaultValue, a repeated member is skipped on write only because it
    /// has no elements.
    /// </summary>
    private ReRollCost[] _reRollCosts = new LorviVan.ForgeMapping.ReRollCost[0];

    [global::ProtoBuf.ProtoMember(2, Name = @"reRollCosts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public ReRollCost[] reRollCosts
    {
      get { return _reRollCosts; }
      set
      {
        // Resize then copy, as for the other arrays: an earlier reference from the getter sees the
        // new contents only if the length is unchanged.
        Array.Resize(ref _reRollCosts, value.Length);
        value.CopyTo(_reRollCosts, 0);
      }
    }

    /// <summary>
    /// Elements pair slotCount with quality; repeated elements are written and read in index order,
    /// so array order survives a round trip.
    /// </summary>
    private NeededSlotCount[] _neededSlotCounts = new LorviVan.ForgeMapping.NeededSlotCount[0];

    [global::ProtoBuf.ProtoMember(3, Name = @"neededSlotCounts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public NeededSlotCount[] neededSlotCounts
    {
      get { return _neededSlotCounts; }
      set
      {
        Array.Resize(ref _neededSlotCounts, value.Length);
        value.CopyTo(_neededSlotCounts, 0);
      }
    }

    private AutoCompletionCost[] _autoCompletionCosts = new LorviVan.ForgeMapping.AutoCompletionCost[0];

    /// <summary>
    /// Tag 4 is not declared in this class; data carrying a tag 4 is kept in the extension object
    /// rather than being lost.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, Name = @"autoCompletionCosts", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public AutoCompletionCost[] autoCompletionCosts
    {
      get { return _autoCompletionCosts; }
      set
      {
        Array.Resize(ref _autoCompletionCosts, value.Length);
        value.CopyTo(_autoCompletionCosts, 0);
      }
    }

    /// <summary>
    /// CostData is the one nested table class held as a single reference rather than as an array;
    /// null means no table and is omitted.
    /// </summary>
    private LorviVan.ForgeMapping.CostData _costData = default(LorviVan.ForgeMapping.CostData);

    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"costData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LorviVan.ForgeMapping.CostData costData
    {
      get { return _costData; }
      set { _costData = value; }
    }

    /// <summary>
    /// Two LootTemplate references under separate tags 7 and 8; both default to null, so either may
    /// be absent independently of the other.
    /// </summary>
    private LorviVan.LootTemplate _tutorialRerollLoot = default(LorviVan.LootTemplate);

    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"tutorialRerollLoot", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LorviVan.LootTemplate tutorialRerollLoot
    {
      get { return _tutorialRerollLoot; }
      set { _tutorialRerollLoot = value; }
    }

    private LorviVan.LootTemplate _tutorialForgeLoot = default(LorviVan.LootTemplate);

    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"tutorialForgeLoot", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LorviVan.LootTemplate tutorialForgeLoot
    {
      get { return _tutorialForgeLoot; }
      set { _tutorialForgeLoot = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }


  /// <summary>
  /// Message holding a list of box entries plus six floats, two chances and four offsets; none is
  /// range-checked here, so any float, including negatives or NaN, is stored and serialized as
  /// given.
  /// </summary>
  [ProtoContract(Name = @"MysteryBoxMapping")]
  [Serializable]
  public class MysteryBoxMapping : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// One entry combines a quality and type with a cost, a chain length, two loot filters, a bonus
    /// quality and a feature; every member is optional and has a default.
    /// </summary>
    [ProtoContract(Name = @"Entry")]
    [Serializable]
    public class Entry : global::ProtoBuf.IExtensible
    {
      private LorviVan.Quality.EQuality _quality = LorviVan.Quality.EQuality.Mundane;

      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"quality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(LorviVan.Quality.EQuality.Mundane)]
      public LorviVan.Quality.EQuality quality
      {
        get { return _quality; }
        set { _quality = value; }
      }

      /// <summary>
      /// MysteryBoxItemType is both initializer and DefaultValue, so entries of that type omit
      /// field 2 and read back as that type.
      /// </summary>
      private EMysteryBoxType _type = EMysteryBoxType.MysteryBoxItemType;

      [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(EMysteryBoxType.MysteryBoxItemType)]
      public EMysteryBoxType type
      {
        get { return _type; }
        set { _type = value; }
      }

      private LorviVan.Resource _overspendingCost = default(LorviVan.Resource);

      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"overspendingCost", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public LorviVan.Resource overspendingCost
      {
        get { return _overspendingCost; }
        set { _overspendingCost = value; }
      }

      /// <summary>
      /// A chainLength of 0 is the default and is not written.
      /// </summary>
      private int _chainLength = default(int);

      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"chainLength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int chainLength
      {
        get { return _chainLength; }
        set { _chainLength = value; }
      }

      /// <summary>
      /// lootFilter and bonusLootFilter are separate references of the same type; either can be
      /// null without affecting the other, and one LootFilter assigned to both is written twice and
      /// reads back as two distinct objects.
      /// </summary>
      private LootFilter _lootFilter = default(LootFilter);

      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"lootFilter", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public LootFilter lootFilter
      {
        get { return _lootFilter; }
        set { _lootFilter = value; }
      }

      private LorviVan.Quality.EQuality _bonusQuality = LorviVan.Quality.EQuality.Mundane;

      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"bonusQuality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(LorviVan.Quality.EQuality.Mundane)]
      public LorviVan.Quality.EQuality bonusQuality
      {
        get { return _bonusQuality; }
        set { _bonusQuality = value; }
      }

      private LootFilter _bonusLootFilter = default(LootFilter);

      [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"bonusLootFilter", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public LootFilter bonusLootFilter
      {
        get { return _bonusLootFilter; }
        set { _bonusLootFilter = value; }
      }

      /// <summary>
      /// Feature_LocationNormalAccess is the default, so an entry set to it writes nothing for tag
      /// 8, exactly like one whose feature was never set.
      /// </summary>
      private EFeature _feature = EFeature.Feature_LocationNormalAccess;

      [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"feature", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(EFeature.Feature_LocationNormalAccess)]
      public EFeature feature
      {
        get { return _feature; }
        set { _feature = value; }
      }
      private IExtension extensionObject;
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Repeated entries under tag 1, copied on set like every array property in this file.
    /// </summary>
    private Entry[] _entries = new LorviVan.MysteryBoxMapping.Entry[0];

    [global::ProtoBuf.ProtoMember(1, Name = @"entries", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Entry[] entries
    {
      get { return _entries; }
      set
      {
        Array.Resize(ref _entries, value.Length);
        value.CopyTo(_entries, 0);
      }
    }

    /// <summary>
    /// The float members under tags 2 to 7 default to 0 and are omitted at 0; a stream without them
    /// leaves all six at 0.
    /// </summary>
    private float _chanceCurrentAssassinLevel = default(float);

    /// <summary>
    /// FixedSize takes four bytes per value plus a one-byte tag, so a nonzero chance costs five
    /// bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"chanceCurrentAssassinLevel", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float chanceCurrentAssassinLevel
    {
      get { return _chanceCurrentAssassinLevel; }
      set { _chanceCurrentAssassinLevel = value; }
    }

    private float _chanceMaxAssassinLevel = default(float);

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"chanceMaxAssassinLevel", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float chanceMaxAssassinLevel
    {
      get { return _chanceMaxAssassinLevel; }
      set { _chanceMaxAssassinLevel = value; }
    }

    /// <summary>
    /// Lower and higher offsets are separate values; nothing here requires the lower one to be
    /// below the higher or either to be positive.
    /// </summary>
    private float _currentAssassinLevelLowerOffset = default(float);

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"currentAssassinLevelLowerOffset", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float currentAssassinLevelLowerOffset
    {
      get { return _currentAssassinLevelLowerOffset; }
      set { _currentAssassinLevelLowerOffset = value; }
    }

    private float _currentAssassinLevelHigherOffset = default(float);

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"currentAssassinLevelHigherOffset", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float currentAssassinLevelHigherOffset
    {
      get { return _currentAssassinLevelHigherOffset; }
      set { _currentAssassinLevelHigherOffset = value; }
    }

    private float _maxAssassinLevelLowerOffset = default(float);

    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"maxAssassinLevelLowerOffset", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float maxAssassinLevelLowerOffset
    {
      get { return _maxAssassinLevelLowerOffset; }
      set { _maxAssassinLevelLowerOffset = value; }
    }

    private float _maxAssassinLevelHigherOffset = default(float);

    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"maxAssassinLevelHigherOffset", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float maxAssassinLevelHigherOffset
    {
      get { return _maxAssassinLevelHigherOffset; }
      set { _maxAssassinLevelHigherOffset = value; }
    }
    /// <summary>
    /// Unknown tags found directly in a MysteryBoxMapping, such as 8 or above, are kept here and
    /// written back; unknown tags inside an Entry go to that Entry's own extension object.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
