/*
 * Declares protobuf-net message contracts for challenge objectives, their objective data,
 * per-difficulty parameter sets and hotspot budgets. A ChallengeObjective can hold one
 * ObjectiveBase and an array of RankSetting entries. An ObjectiveBase holds Parameter entries, and
 * each Parameter carries arrays of difficulty configurations; GlobalMissionParameter and
 * HotspotParameterConfiguration reuse those same configuration types. Each public property maps to
 * one wire field through its ProtoMember tag, so tag numbers, not property names or declaration
 * order, define the encoded layout. Every array property copies incoming data into its own backing
 * array, and every class keeps an extension slot so undeclared fields survive a read and rewrite.
 */
namespace AcierProtocol
{
  using global::System;
  using global::System.Collections.Generic;
  using global::ProtoBuf;
  using global::System.ComponentModel;

  /// <summary>
  /// The ProtoContract Name is the message name protobuf-net uses when it produces a schema. The
  /// encoded bytes carry only tag numbers, so renaming the class leaves stored data readable, but
  /// changing any tag does not.
  /// </summary>
  [Serializable, ProtoContract(Name=@"ChallengeObjective")]
  public class ChallengeObjective : IExtensible
  {
    /// <summary>
    /// Backing field for tag 43. It stays null until set, and a null reference member is simply not
    /// written, so a decoded message without tag 43 leaves it null.
    /// </summary>
    private LootFilter _lootFilter;
    private bool _forced;
    private EChallengeType _challengeType;
    /// <summary>
    /// Tag 40 is a repeated nested message: each RankSetting is written as its own length-delimited
    /// entry under tag 40, in array order, and an empty array writes nothing at all.
    /// </summary>
    [ProtoMember(40, Name=@"supportedRanks", DataFormat = DataFormat.Default)]
    public RankSetting[] supportedRanks
    {
      // The getter hands out the live backing array, so writing into its elements changes this
      // object directly without going through the setter.
      get { return _supportedRanks; }
      // The setter copies rather than keeping the caller's array. Array.Resize allocates a new
      // backing store only when the lengths differ, and CopyTo then overwrites it. Example: with a
      // two-element backing array, assigning three elements creates a new array, so a reference
      // taken earlier from the getter still sees the old two; assigning another two-element array
      // reuses the same instance, and that reference sees the new values. The copy is shallow, so
      // RankSetting objects stay shared, and assigning null throws NullReferenceException at
      // value.Length.
      set { System.Array.Resize(ref _supportedRanks, value.Length); value.CopyTo(_supportedRanks, 0); }
    }
    /// <summary>
    /// Starts as an empty array rather than null, which keeps the getter non-null and gives
    /// Array.Resize an existing array to resize.
    /// </summary>
    private RankSetting[] _supportedRanks = new RankSetting[0];
    /// <summary>
    /// TwosComplement writes each int as a plain varint: 7 takes one byte, while a negative value
    /// such as -1 is sign-extended to 64 bits and takes ten. Without IsPacked, each element gets
    /// its own tag-41 key.
    /// </summary>
    [ProtoMember(41, Name=@"blacklistedModifier", DataFormat = DataFormat.TwosComplement)]
    public int[] blacklistedModifier
    {
      get { return _blacklistedModifier; }
      // Same resize-then-copy as supportedRanks; ints are copied by value, so later edits to the
      // caller's array do not reach this object.
      set { System.Array.Resize(ref _blacklistedModifier, value.Length); value.CopyTo(_blacklistedModifier, 0); }
    }
    private int[] _blacklistedModifier = new int[0];
    /// <summary>
    /// With IsRequired false the field is written only when there is something to write; a null
    /// LootFilter produces no bytes.
    /// </summary>
    [ProtoMember(43, IsRequired = false, Name=@"lootFilter", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public LootFilter lootFilter
    {
      get { return _lootFilter; }
      set { _lootFilter = value; }
    }
    /// <summary>
    /// The bool is a varint 0 or 1. Because of DefaultValue(false), false is omitted on write, and
    /// an absent tag 44 reads back as false, the field's natural initial value.
    /// </summary>
    [ProtoMember(44, IsRequired = false, Name=@"forced", DataFormat = DataFormat.Default)]
    [DefaultValue(false)]
    public bool forced
    {
      get { return _forced; }
      set { _forced = value; }
    }
    /// <summary>
    /// The enum travels as its underlying integer in varint form, so stored data depends on the
    /// numeric values of EChallengeType members, not their names. A value equal to
    /// Invalid_EChallengeType is left out on write.
    /// </summary>
    [ProtoMember(45, IsRequired = false, Name=@"challengeType", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EChallengeType.Invalid_EChallengeType)]
    public EChallengeType challengeType
    {
      get { return _challengeType; }
      set { _challengeType = value; }
    }
    /// <summary>
    /// Tag 1 is the lowest tag in this class although the property is declared last. protobuf-net
    /// matches fields by tag, so member order in source has no effect on decoding.
    /// </summary>
    private ObjectiveBase _objectiveBase;
    [ProtoMember(1, IsRequired = false, Name=@"objectiveBase", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public ObjectiveBase objectiveBase
    {
      get { return _objectiveBase; }
      set { _objectiveBase = value; }
    }
    /// <summary>
    /// Holds fields read from the wire whose tags this class does not declare, so they are written
    /// out again when the object is reserialized. It stays null until something asks for it with
    /// createIfMissing set.
    /// </summary>
    private IExtension extensionObject;
    /// <summary>
    /// An explicit interface implementation, so the slot is reachable only through an IExtensible
    /// reference. Extensible.GetExtensionObject creates the store in the ref field on demand and
    /// otherwise returns whatever is there, possibly null.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// One rank paired with a probability, used as an element of ChallengeObjective.supportedRanks.
  /// Nothing here checks probabilities for a range or for a total across entries.
  /// </summary>
  [Serializable, ProtoContract(Name=@"RankSetting")]
  public class RankSetting : IExtensible
  {
    private int _rank;
    [ProtoMember(1, IsRequired = false, Name=@"rank", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(0)]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }
    private float _probability;
    /// <summary>
    /// FixedSize makes the float a fixed 32-bit field, so each written probability costs four bytes
    /// plus its key whatever its magnitude. A value of 0 matches DefaultValue and is skipped on
    /// write.
    /// </summary>
    [ProtoMember(2, IsRequired = false, Name=@"probability", DataFormat = DataFormat.FixedSize)]
    [DefaultValue(0F)]
    public float probability
    {
      get { return _probability; }
      set { _probability = value; }
    }
    /// <summary>
    /// Same extension slot as in ChallengeObjective; it keeps undeclared tags from the input.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Objective data that ChallengeObjective embeds at its tag 1. It carries identifiers, spawn and
  /// display flags, the objective type, its Parameter list, and int arrays for the description,
  /// short description, secondary description and loadout LocaGroup lists.
  /// </summary>
  [Serializable, ProtoContract(Name=@"ObjectiveBase")]
  public class ObjectiveBase : IExtensible
  {
    private int _id;
    /// <summary>
    /// Declared first but uses tag 14, while sharedId below uses tag 1. protobuf-net writes fields
    /// in ascending tag order, so id is encoded after most of the other scalar fields.
    /// </summary>
    [ProtoMember(14, IsRequired = false, Name=@"id", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(0)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _sharedId;
    [ProtoMember(1, IsRequired = false, Name=@"sharedId", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(0)]
    public int sharedId
    {
      get { return _sharedId; }
      set { _sharedId = value; }
    }
    private int _sharedIdSecondary;
    [ProtoMember(2, IsRequired = false, Name=@"sharedIdSecondary", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(0)]
    public int sharedIdSecondary
    {
      get { return _sharedIdSecondary; }
      set { _sharedIdSecondary = value; }
    }
    private bool _spawnInPreviousPhase;
    [ProtoMember(4, IsRequired = false, Name=@"spawnInPreviousPhase", DataFormat = DataFormat.Default)]
    [DefaultValue(false)]
    public bool spawnInPreviousPhase
    {
      get { return _spawnInPreviousPhase; }
      set { _spawnInPreviousPhase = value; }
    }
    private bool _despawnUnitsOnTermination;
    [ProtoMember(15, IsRequired = false, Name=@"despawnUnitsOnTermination", DataFormat = DataFormat.Default)]
    [DefaultValue(false)]
    public bool despawnUnitsOnTermination
    {
      get { return _despawnUnitsOnTermination; }
      set { _despawnUnitsOnTermination = value; }
    }
    private bool _unitSpawnProvider;
    [ProtoMember(5, IsRequired = false, Name=@"unitSpawnProvider", DataFormat = DataFormat.Default)]
    [DefaultValue(false)]
    public bool unitSpawnProvider
    {
      get { return _unitSpawnProvider; }
      set { _unitSpawnProvider = value; }
    }
    private EObjective _objectiveType;
    /// <summary>
    /// DefaultValue(EObjective.Deliver) means a value equal to Deliver is left out when writing.
    /// </summary>
    [ProtoMember(6, IsRequired = false, Name=@"objectiveType", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EObjective.Deliver)]
    public EObjective objectiveType
    {
      get { return _objectiveType; }
      set { _objectiveType = value; }
    }
    /// <summary>
    /// Repeated nested Parameter messages under tag 7. Decoding builds this array from however many
    /// tag-7 entries appear, and an empty array encodes to nothing, so an empty list and one never
    /// assigned look the same after a round trip.
    /// </summary>
    [ProtoMember(7, Name=@"parameters", DataFormat = DataFormat.Default)]
    public Parameter[] parameters
    {
      get { return _parameters; }
      set { System.Array.Resize(ref _parameters, value.Length); value.CopyTo(_parameters, 0); }
    }
    private Parameter[] _parameters = new Parameter[0];
    /// <summary>
    /// The four int arrays at tags 8, 9, 17 and 11 follow the same copy-on-set, live-on-get
    /// pattern; each is an unpacked repeated varint field.
    /// </summary>
    [ProtoMember(8, Name=@"descriptionLocaGroup", DataFormat = DataFormat.TwosComplement)]
    public int[] descriptionLocaGroup
    {
      get { return _descriptionLocaGroup; }
      set { System.Array.Resize(ref _descriptionLocaGroup, value.Length); value.CopyTo(_descriptionLocaGroup, 0); }
    }
    private int[] _descriptionLocaGroup = new int[0];
    [ProtoMember(9, Name=@"shortDescriptionLocaGroup", DataFormat = DataFormat.TwosComplement)]
    public int[] shortDescriptionLocaGroup
    {
      get { return _shortDescriptionLocaGroup; }
      set { System.Array.Resize(ref _shortDescriptionLocaGroup, value.Length); value.CopyTo(_shortDescriptionLocaGroup, 0); }
    }
    private int[] _shortDescriptionLocaGroup = new int[0];
    /// <summary>
    /// Tag 17 is the highest in this class. Tags 1, 2 and 4 through 17 are already in use, so any
    /// new field needs a number outside that set to avoid clashing on the wire.
    /// </summary>
    [ProtoMember(17, Name=@"secondaryDescriptionLocaGroup", DataFormat = DataFormat.TwosComplement)]
    public int[] secondaryDescriptionLocaGroup
    {
      get { return _secondaryDescriptionLocaGroup; }
      set { System.Array.Resize(ref _secondaryDescriptionLocaGroup, value.Length); value.CopyTo(_secondaryDescriptionLocaGroup, 0); }
    }
    private int[] _secondaryDescriptionLocaGroup = new int[0];
    private EMapIconType _mapIcon;
    [ProtoMember(10, IsRequired = false, Name=@"mapIcon", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EMapIconType.Invalid_EMapIconType)]
    public EMapIconType mapIcon
    {
      get { return _mapIcon; }
      set { _mapIcon = value; }
    }
    [ProtoMember(11, Name=@"loadoutLocaGroup", DataFormat = DataFormat.TwosComplement)]
    public int[] loadoutLocaGroup
    {
      get { return _loadoutLocaGroup; }
      set { System.Array.Resize(ref _loadoutLocaGroup, value.Length); value.CopyTo(_loadoutLocaGroup, 0); }
    }
    private int[] _loadoutLocaGroup = new int[0];
    private bool _isHiddenInTracker;
    [ProtoMember(12, IsRequired = false, Name=@"isHiddenInTracker", DataFormat = DataFormat.Default)]
    [DefaultValue(false)]
    public bool isHiddenInTracker
    {
      get { return _isHiddenInTracker; }
      set { _isHiddenInTracker = value; }
    }
    private bool _isOptional;
    [ProtoMember(13, IsRequired = false, Name=@"isOptional", DataFormat = DataFormat.Default)]
    [DefaultValue(false)]
    public bool isOptional
    {
      get { return _isOptional; }
      set { _isOptional = value; }
    }
    private bool _isHiddenInUi;
    [ProtoMember(16, IsRequired = false, Name=@"isHiddenInUi", DataFormat = DataFormat.Default)]
    [DefaultValue(false)]
    public bool isHiddenInUi
    {
      get { return _isHiddenInUi; }
      set { _isHiddenInUi = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// One objective parameter: a weight, the parameter name, a ParameterType and twelve
  /// difficulty-configuration arrays, one per value kind. Nothing in this class ties type to the
  /// array that gets filled; each array is encoded on its own, and any number of them may be
  /// non-empty.
  /// </summary>
  [Serializable, ProtoContract(Name=@"Parameter")]
  public class Parameter : IExtensible
  {
    private float _weight;
    /// <summary>
    /// The weight is a fixed four-byte float; 0 is the default and is not written.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"weight", DataFormat = DataFormat.FixedSize)]
    [DefaultValue(0F)]
    public float weight
    {
      get { return _weight; }
      set { _weight = value; }
    }
    private EObjectiveParameter _name;
    [ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EObjectiveParameter.DoNotKill)]
    public EObjectiveParameter name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// Initialised to the same value as its DefaultValue. A type left out on write because it
    /// equalled Integer_ParameterType therefore decodes back to Integer_ParameterType, whatever
    /// numeric value that member has.
    /// </summary>
    private ParameterType _type = ParameterType.Integer_ParameterType;
    [ProtoMember(3, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(ParameterType.Integer_ParameterType)]
    public ParameterType type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// Tags 4 through 15 hold the typed difficulty arrays. GlobalMissionParameter uses the same
    /// tags for the same array types, but its name and type sit at tags 1 and 2 rather than 2 and
    /// 3, and here tag 1 is a fixed float. Bytes of one message read as the other would misread
    /// those leading fields.
    /// </summary>
    [ProtoMember(4, Name=@"difficultyValuesInteger", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationInteger[] difficultyValuesInteger
    {
      get { return _difficultyValuesInteger; }
      set { System.Array.Resize(ref _difficultyValuesInteger, value.Length); value.CopyTo(_difficultyValuesInteger, 0); }
    }
    private DifficultyConfigurationInteger[] _difficultyValuesInteger = new DifficultyConfigurationInteger[0];
    [ProtoMember(5, Name=@"difficultyValuesFloat", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationFloat[] difficultyValuesFloat
    {
      get { return _difficultyValuesFloat; }
      set { System.Array.Resize(ref _difficultyValuesFloat, value.Length); value.CopyTo(_difficultyValuesFloat, 0); }
    }
    private DifficultyConfigurationFloat[] _difficultyValuesFloat = new DifficultyConfigurationFloat[0];
    [ProtoMember(6, Name=@"difficultyValuesDouble", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationDouble[] difficultyValuesDouble
    {
      get { return _difficultyValuesDouble; }
      set { System.Array.Resize(ref _difficultyValuesDouble, value.Length); value.CopyTo(_difficultyValuesDouble, 0); }
    }
    private DifficultyConfigurationDouble[] _difficultyValuesDouble = new DifficultyConfigurationDouble[0];
    [ProtoMember(7, Name=@"difficultyValuesString", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationString[] difficultyValuesString
    {
      get { return _difficultyValuesString; }
      set { System.Array.Resize(ref _difficultyValuesString, value.Length); value.CopyTo(_difficultyValuesString, 0); }
    }
    private DifficultyConfigurationString[] _difficultyValuesString = new DifficultyConfigurationString[0];
    [ProtoMember(8, Name=@"difficultyValuesEAlertLevel", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationEAlertLevel[] difficultyValuesEAlertLevel
    {
      get { return _difficultyValuesEAlertLevel; }
      set { System.Array.Resize(ref _difficultyValuesEAlertLevel, value.Length); value.CopyTo(_difficultyValuesEAlertLevel, 0); }
    }
    private DifficultyConfigurationEAlertLevel[] _difficultyValuesEAlertLevel = new DifficultyConfigurationEAlertLevel[0];
    [ProtoMember(9, Name=@"difficultyValuesECompare", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationECompare[] difficultyValuesECompare
    {
      get { return _difficultyValuesECompare; }
      set { System.Array.Resize(ref _difficultyValuesECompare, value.Length); value.CopyTo(_difficultyValuesECompare, 0); }
    }
    private DifficultyConfigurationECompare[] _difficultyValuesECompare = new DifficultyConfigurationECompare[0];
    [ProtoMember(10, Name=@"difficultyValuesELimitType", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationELimitType[] difficultyValuesELimitType
    {
      get { return _difficultyValuesELimitType; }
      set { System.Array.Resize(ref _difficultyValuesELimitType, value.Length); value.CopyTo(_difficultyValuesELimitType, 0); }
    }
    private DifficultyConfigurationELimitType[] _difficultyValuesELimitType = new DifficultyConfigurationELimitType[0];
    [ProtoMember(11, Name=@"difficultyValuesEObjectSubCategory", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationEObjectSubCategory[] difficultyValuesEObjectSubCategory
    {
      get { return _difficultyValuesEObjectSubCategory; }
      set { System.Array.Resize(ref _difficultyValuesEObjectSubCategory, value.Length); value.CopyTo(_difficultyValuesEObjectSubCategory, 0); }
    }
    private DifficultyConfigurationEObjectSubCategory[] _difficultyValuesEObjectSubCategory = new DifficultyConfigurationEObjectSubCategory[0];
    [ProtoMember(12, Name=@"difficultyValuesBoolean", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationBoolean[] difficultyValuesBoolean
    {
      get { return _difficultyValuesBoolean; }
      set { System.Array.Resize(ref _difficultyValuesBoolean, value.Length); value.CopyTo(_difficultyValuesBoolean, 0); }
    }
    private DifficultyConfigurationBoolean[] _difficultyValuesBoolean = new DifficultyConfigurationBoolean[0];
    [ProtoMember(13, Name=@"difficultyValuesETemplateTargetKind", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationETemplateTargetKind[] difficultyValuesETemplateTargetKind
    {
      get { return _difficultyValuesETemplateTargetKind; }
      set { System.Array.Resize(ref _difficultyValuesETemplateTargetKind, value.Length); value.CopyTo(_difficultyValuesETemplateTargetKind, 0); }
    }
    private DifficultyConfigurationETemplateTargetKind[] _difficultyValuesETemplateTargetKind = new DifficultyConfigurationETemplateTargetKind[0];
    [ProtoMember(14, Name=@"difficultyValuesENpcInteractionType", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationENpcInteractionType[] difficultyValuesENpcInteractionType
    {
      get { return _difficultyValuesENpcInteractionType; }
      set { System.Array.Resize(ref _difficultyValuesENpcInteractionType, value.Length); value.CopyTo(_difficultyValuesENpcInteractionType, 0); }
    }
    private DifficultyConfigurationENpcInteractionType[] _difficultyValuesENpcInteractionType = new DifficultyConfigurationENpcInteractionType[0];
    [ProtoMember(15, Name=@"difficultyValuesEMissionAreaType", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationEMissionAreaType[] difficultyValuesEMissionAreaType
    {
      get { return _difficultyValuesEMissionAreaType; }
      set { System.Array.Resize(ref _difficultyValuesEMissionAreaType, value.Length); value.CopyTo(_difficultyValuesEMissionAreaType, 0); }
    }
    private DifficultyConfigurationEMissionAreaType[] _difficultyValuesEMissionAreaType = new DifficultyConfigurationEMissionAreaType[0];
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// A mission-wide parameter with the same difficulty-array set as Parameter but no weight. Name
  /// takes tag 1, type takes tag 2, and tag 3 is not assigned.
  /// </summary>
  [Serializable, ProtoContract(Name=@"GlobalMissionParameter")]
  public class GlobalMissionParameter : IExtensible
  {
    private EGlobalMissionParameter _name;
    [ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EGlobalMissionParameter.DoctorLimit)]
    public EGlobalMissionParameter name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// As in Parameter, the initializer matches DefaultValue, so an omitted type field reads back
    /// as Integer_ParameterType.
    /// </summary>
    private ParameterType _type = ParameterType.Integer_ParameterType;
    [ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(ParameterType.Integer_ParameterType)]
    public ParameterType type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// The arrays at tags 4 to 15 mirror Parameter's one for one. Each copies its input shallowly
    /// on set and exposes the live backing array on get.
    /// </summary>
    [ProtoMember(4, Name=@"difficultyValuesInteger", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationInteger[] difficultyValuesInteger
    {
      get { return _difficultyValuesInteger; }
      set { System.Array.Resize(ref _difficultyValuesInteger, value.Length); value.CopyTo(_difficultyValuesInteger, 0); }
    }
    private DifficultyConfigurationInteger[] _difficultyValuesInteger = new DifficultyConfigurationInteger[0];
    [ProtoMember(5, Name=@"difficultyValuesFloat", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationFloat[] difficultyValuesFloat
    {
      get { return _difficultyValuesFloat; }
      set { System.Array.Resize(ref _difficultyValuesFloat, value.Length); value.CopyTo(_difficultyValuesFloat, 0); }
    }
    private DifficultyConfigurationFloat[] _difficultyValuesFloat = new DifficultyConfigurationFloat[0];
    [ProtoMember(6, Name=@"difficultyValuesDouble", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationDouble[] difficultyValuesDouble
    {
      get { return _difficultyValuesDouble; }
      set { System.Array.Resize(ref _difficultyValuesDouble, value.Length); value.CopyTo(_difficultyValuesDouble, 0); }
    }
    private DifficultyConfigurationDouble[] _difficultyValuesDouble = new DifficultyConfigurationDouble[0];
    [ProtoMember(7, Name=@"difficultyValuesString", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationString[] difficultyValuesString
    {
      get { return _difficultyValuesString; }
      set { System.Array.Resize(ref _difficultyValuesString, value.Length); value.CopyTo(_difficultyValuesString, 0); }
    }
    private DifficultyConfigurationString[] _difficultyValuesString = new DifficultyConfigurationString[0];
    [ProtoMember(8, Name=@"difficultyValuesEAlertLevel", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationEAlertLevel[] difficultyValuesEAlertLevel
    {
      get { return _difficultyValuesEAlertLevel; }
      set { System.Array.Resize(ref _difficultyValuesEAlertLevel, value.Length); value.CopyTo(_difficultyValuesEAlertLevel, 0); }
    }
    private DifficultyConfigurationEAlertLevel[] _difficultyValuesEAlertLevel = new DifficultyConfigurationEAlertLevel[0];
    [ProtoMember(9, Name=@"difficultyValuesECompare", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationECompare[] difficultyValuesECompare
    {
      get { return _difficultyValuesECompare; }
      set { System.Array.Resize(ref _difficultyValuesECompare, value.Length); value.CopyTo(_difficultyValuesECompare, 0); }
    }
    private DifficultyConfigurationECompare[] _difficultyValuesECompare = new DifficultyConfigurationECompare[0];
    [ProtoMember(10, Name=@"difficultyValuesELimitType", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationELimitType[] difficultyValuesELimitType
    {
      get { return _difficultyValuesELimitType; }
      set { System.Array.Resize(ref _difficultyValuesELimitType, value.Length); value.CopyTo(_difficultyValuesELimitType, 0); }
    }
    private DifficultyConfigurationELimitType[] _difficultyValuesELimitType = new DifficultyConfigurationELimitType[0];
    [ProtoMember(11, Name=@"difficultyValuesEObjectSubCategory", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationEObjectSubCategory[] difficultyValuesEObjectSubCategory
    {
      get { return _difficultyValuesEObjectSubCategory; }
      set { System.Array.Resize(ref _difficultyValuesEObjectSubCategory, value.Length); value.CopyTo(_difficultyValuesEObjectSubCategory, 0); }
    }
    private DifficultyConfigurationEObjectSubCategory[] _difficultyValuesEObjectSubCategory = new DifficultyConfigurationEObjectSubCategory[0];
    [ProtoMember(12, Name=@"difficultyValuesBoolean", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationBoolean[] difficultyValuesBoolean
    {
      get { return _difficultyValuesBoolean; }
      set { System.Array.Resize(ref _difficultyValuesBoolean, value.Length); value.CopyTo(_difficultyValuesBoolean, 0); }
    }
    private DifficultyConfigurationBoolean[] _difficultyValuesBoolean = new DifficultyConfigurationBoolean[0];
    [ProtoMember(13, Name=@"difficultyValuesETemplateTargetKind", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationETemplateTargetKind[] difficultyValuesETemplateTargetKind
    {
      get { return _difficultyValuesETemplateTargetKind; }
      set { System.Array.Resize(ref _difficultyValuesETemplateTargetKind, value.Length); value.CopyTo(_difficultyValuesETemplateTargetKind, 0); }
    }
    private DifficultyConfigurationETemplateTargetKind[] _difficultyValuesETemplateTargetKind = new DifficultyConfigurationETemplateTargetKind[0];
    [ProtoMember(14, Name=@"difficultyValuesENpcInteractionType", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationENpcInteractionType[] difficultyValuesENpcInteractionType
    {
      get { return _difficultyValuesENpcInteractionType; }
      set { System.Array.Resize(ref _difficultyValuesENpcInteractionType, value.Length); value.CopyTo(_difficultyValuesENpcInteractionType, 0); }
    }
    private DifficultyConfigurationENpcInteractionType[] _difficultyValuesENpcInteractionType = new DifficultyConfigurationENpcInteractionType[0];
    [ProtoMember(15, Name=@"difficultyValuesEMissionAreaType", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationEMissionAreaType[] difficultyValuesEMissionAreaType
    {
      get { return _difficultyValuesEMissionAreaType; }
      set { System.Array.Resize(ref _difficultyValuesEMissionAreaType, value.Length); value.CopyTo(_difficultyValuesEMissionAreaType, 0); }
    }
    private DifficultyConfigurationEMissionAreaType[] _difficultyValuesEMissionAreaType = new DifficultyConfigurationEMissionAreaType[0];
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// A budget and a named hotspot parameter whose difficulty values are integers only, held in a
  /// single DifficultyConfigurationInteger array at tag 3 rather than Parameter's twelve typed
  /// arrays.
  /// </summary>
  [Serializable, ProtoContract(Name=@"HotspotParameterConfiguration")]
  public class HotspotParameterConfiguration : IExtensible
  {
    private int _budget;
    /// <summary>
    /// The budget is a varint int. Zero is the default and is not written, and a negative budget
    /// costs ten bytes on the wire.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"budget", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(0)]
    public int budget
    {
      get { return _budget; }
      set { _budget = value; }
    }
    /// <summary>
    /// Initialised to WorldHotspotCountHaystack to match its DefaultValue. That value is omitted
    /// when writing, so the initializer is what lets a decoded instance get it back.
    /// </summary>
    private EHotspotParameter _name = EHotspotParameter.WorldHotspotCountHaystack;
    [ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EHotspotParameter.WorldHotspotCountHaystack)]
    public EHotspotParameter name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// Repeated nested messages at tag 3. The getter returns the live array, and the setter copies
    /// elements in shallowly, so DifficultyConfigurationInteger objects stay shared with the
    /// caller's array.
    /// </summary>
    [ProtoMember(3, Name=@"difficultyValues", DataFormat = DataFormat.Default)]
    public DifficultyConfigurationInteger[] difficultyValues
    {
      get { return _difficultyValues; }
      set { System.Array.Resize(ref _difficultyValues, value.Length); value.CopyTo(_difficultyValues, 0); }
    }
    private DifficultyConfigurationInteger[] _difficultyValues = new DifficultyConfigurationInteger[0];
    /// <summary>
    /// Extension slot as in the other classes: it keeps undeclared tags read from input so they are
    /// written out again.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
