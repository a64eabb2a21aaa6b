#pragma warning disable CS1591, CS0612, CS3021
namespace AcierProtocol
{
  /// <summary>
  /// One mission record. Only id is required; every other member is optional and omitted when it
  /// equals its declared default, so a Mission with only id set serializes to that single field.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"Mission")]
  [global::System.Serializable]
  public class Mission : global::ProtoBuf.IExtensible
  {
    private string _id;
    /// <summary>
    /// The initializer matches the DefaultValue on type, so RandomMission is skipped on write and
    /// still reads back as RandomMission, because the field starts there when the tag is absent.
    /// </summary>
    private ERuntimeMissionType _type = ERuntimeMissionType.RandomMission;
    private LocationSet _locationSet;
    private EObjectiveType _objectiveBaseType;
    /// <summary>
    /// String fields start as empty rather than null, matching their DefaultValue of empty string,
    /// so an absent baseName or objectiveType reads back as empty.
    /// </summary>
    private string _baseName = @"";
    private LangKey _objectiveLangKey;
    private int _rank = default(int);
    private LangKey _missionDescription;
    private LangKey _missionFlavorTextLoca;
    private string _objectiveType = @"";
    private bool _wasWon;
    private EMissionKind _missionKind;
    private int _difficulty = default(int);
    private bool _eliteMission;
    /// <summary>
    /// Holds fields read from the wire whose tags this class does not declare. It is created on
    /// demand by GetExtensionObject and written out again on serialization, so data carrying
    /// undeclared tags survives a read and rewrite.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    /// <summary>
    /// IsRequired exempts this tag from default-value omission; it is the only member in the file
    /// marked required. The backing field has no initializer, so id is null until set or read.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string id
    {
      get { return _id; }
      set { _id = value; }
    }

    /// <summary>
    /// TwosComplement writes the enum as a plain varint, so a negative value would take ten bytes
    /// on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(ERuntimeMissionType.RandomMission)]
    public ERuntimeMissionType type
    {
      get { return _type; }
      set { _type = value; }
    }

    /// <summary>
    /// Null means absent: nothing is written, and a reader gets null, so callers must check before
    /// dereferencing. Tag 4 is not used by this class, and protobuf matches members by tag number,
    /// so giving it to a new member would change how any data already carrying tag 4 is read.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"locationSet", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LocationSet locationSet
    {
      get { return _locationSet; }
      set { _locationSet = value; }
    }

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"objectiveBaseType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(EObjectiveType.Deliver_EObjectiveType)]
    public EObjectiveType objectiveBaseType
    {
      get { return _objectiveBaseType; }
      set { _objectiveBaseType = value; }
    }

    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"objectiveLangKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LangKey objectiveLangKey
    {
      get { return _objectiveLangKey; }
      set { _objectiveLangKey = value; }
    }

    /// <summary>
    /// Zero is the default and is not sent, so a reader cannot tell an explicit rank of 0 from a
    /// missing one; the same holds for difficulty.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }

    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"baseName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string baseName
    {
      get { return _baseName; }
      set { _baseName = value; }
    }

    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"missionDescription", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LangKey missionDescription
    {
      get { return _missionDescription; }
      set { _missionDescription = value; }
    }

    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"missionFlavorTextLoca", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LangKey missionFlavorTextLoca
    {
      get { return _missionFlavorTextLoca; }
      set { _missionFlavorTextLoca = value; }
    }

    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"objectiveType", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string objectiveType
    {
      get { return _objectiveType; }
      set { _objectiveType = value; }
    }

    /// <summary>
    /// Tags 12 and 14 are not used around this member and missionKind. Only the tag numbers define
    /// the wire layout, so declaration order here can change freely but the numbers cannot.
    /// </summary>
    [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"wasWon", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool wasWon
    {
      get { return _wasWon; }
      set { _wasWon = value; }
    }

    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"missionKind", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(EMissionKind.Escort_EMissionKind)]
    public EMissionKind missionKind
    {
      get { return _missionKind; }
      set { _missionKind = value; }
    }

    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"difficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int difficulty
    {
      get { return _difficulty; }
      set { _difficulty = value; }
    }

    /// <summary>
    /// False equals the default and is not written, so only elite missions add this field to the
    /// message.
    /// </summary>
    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"eliteMission", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool eliteMission
    {
      get { return _eliteMission; }
      set { _eliteMission = value; }
    }
    /// <summary>
    /// Explicit IExtensible implementation used by protobuf-net. Extensible.GetExtensionObject
    /// returns the stored extension and creates it in the field only when createIfMissing is true,
    /// so messages without unknown fields allocate nothing.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// A list of goals plus a level value. Both members are optional: an empty list and a level of 0
  /// produce an empty message.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"MissionGoals")]
  [global::System.Serializable]
  public class MissionGoals : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Starts as a zero-length array, so a message with no goals reads back as empty rather than
    /// null.
    /// </summary>
    private MissionGoals.MissionGoal[] _missionGoals = new MissionGoals.MissionGoal[0];
    private int _missionLevel = default(int);
    private global::ProtoBuf.IExtension extensionObject;

    /// <summary>
    /// Repeated member: each goal is written as its own tag-1 entry, and nothing is written when
    /// the array is empty.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"missionGoals", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public MissionGoals.MissionGoal[] missionGoals
    {
      // Returns the owned array itself, so writing into its slots changes this message directly.
      get { return _missionGoals; }
      set
      {
        // Copies into the owned array rather than keeping the caller's reference. Resize sets the
        // length, for example from 0 to 3, then CopyTo fills those slots, so later changes to the
        // caller's array do not show here, although the goal objects themselves are shared.
        // Passing null throws at value.Length.
        System.Array.Resize(ref _missionGoals, value.Length);
        value.CopyTo(_missionGoals, 0);
      }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"missionLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int missionLevel
    {
      get { return _missionLevel; }
      set { _missionLevel = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

    /// <summary>
    /// One goal. Members are declared out of tag order (tags 5 to 9 come after 12) and tag 2 is
    /// unused. protobuf-net matches members by tag, so declaration order has no effect on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"MissionGoal")]
    [global::System.Serializable]
    public class MissionGoal : global::ProtoBuf.IExtensible
    {
      private EMissionGoal _goalType = EMissionGoal.Objective_EMissionGoal;
      private long _objectiveId = default(long);
      /// <summary>
      /// Starts empty so a goal with no mapping entries reads back as a zero-length array, not
      /// null.
      /// </summary>
      private MissionGoals.MissionGoal.MappingEntry[] _mapping = new MissionGoals.MissionGoal.MappingEntry[0];
      private int _id = default(int);
      private EObjective _type;
      private EChallengeType _challengeType;
      private bool _elite = default(bool);
      private bool _forced = default(bool);
      private bool _hidden = default(bool);
      private LootFilter _lootFilter;
      private LangKey _description;
      private global::ProtoBuf.IExtension extensionObject;

      [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"goalType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(EMissionGoal.Objective_EMissionGoal)]
      public EMissionGoal goalType
      {
        get { return _goalType; }
        set { _goalType = value; }
      }

      /// <summary>
      /// A 64-bit value written as a varint; 0 is the default and is omitted, so a reader gets 0
      /// whether it was sent as 0 or not sent at all.
      /// </summary>
      [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"objectiveId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(long))]
      public long objectiveId
      {
        get { return _objectiveId; }
        set { _objectiveId = value; }
      }

      /// <summary>
      /// Declared after objectiveId but carries tag 4; the value 0 is not written.
      /// </summary>
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
      public int id
      {
        get { return _id; }
        set { _id = value; }
      }

      [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(EObjective.Deliver)]
      public EObjective type
      {
        get { return _type; }
        set { _type = value; }
      }

      [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"challengeType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(EChallengeType.Invalid_EChallengeType)]
      public EChallengeType challengeType
      {
        get { return _challengeType; }
        set { _challengeType = value; }
      }

      [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"elite", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(default(bool))]
      public bool elite
      {
        get { return _elite; }
        set { _elite = value; }
      }

      [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"forced", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(default(bool))]
      public bool forced
      {
        get { return _forced; }
        set { _forced = value; }
      }

      [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"hidden", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(default(bool))]
      public bool hidden
      {
        get { return _hidden; }
        set { _hidden = value; }
      }

      /// <summary>
      /// Null means absent and reads back as null; the same holds for description below.
      /// </summary>
      [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"lootFilter", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public LootFilter lootFilter
      {
        get { return _lootFilter; }
        set { _lootFilter = value; }
      }

      [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(null)]
      public LangKey description
      {
        get { return _description; }
        set { _description = value; }
      }

      /// <summary>
      /// Repeated member with no DefaultValue: every entry is written under tag 9, and none when
      /// the array is empty.
      /// </summary>
      [global::ProtoBuf.ProtoMember(9, Name=@"mapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public MissionGoals.MissionGoal.MappingEntry[] mapping
      {
        get { return _mapping; }
        set
        {
          // Same copy-in behaviour as the goals setter: the array is resized to the incoming
          // length and filled, entry objects stay shared, and null throws.
          System.Array.Resize(ref _mapping, value.Length);
          value.CopyTo(_mapping, 0);
        }
      }
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

      /// <summary>
      /// Pairs one key with several separate value slots: string, int, string list, alert level and
      /// float. Nothing in this class ties a slot to the key. Each slot is written on its own, so
      /// unset slots keep their defaults and are left off the wire.
      /// </summary>
      [global::ProtoBuf.ProtoContract(Name=@"MappingEntry")]
      [global::System.Serializable]
      public class MappingEntry : global::ProtoBuf.IExtensible
      {
        /// <summary>
        /// The initializer matches the DefaultValue, so this key value is never sent and is also
        /// what a reader gets when tag 1 is absent.
        /// </summary>
        private EObjectiveBoundWildcards _key = EObjectiveBoundWildcards.Count_EObjectiveBoundWildcards;
        private string _valueString = @"";
        private int _valueInt = default(int);
        /// <summary>
        /// Starts empty so an entry without strings reads back as a zero-length array.
        /// </summary>
        private string[] _valueStrings = new string[0];
        private EAlertLevel _valueAlertLevel;
        private float _valueFloat = default(float);
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EObjectiveBoundWildcards.Count_EObjectiveBoundWildcards)]
        public EObjectiveBoundWildcards key
        {
          get { return _key; }
          set { _key = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"valueString", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string valueString
        {
          get { return _valueString; }
          set { _valueString = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"valueInt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int valueInt
        {
          get { return _valueInt; }
          set { _valueInt = value; }
        }

        [global::ProtoBuf.ProtoMember(4, Name=@"valueStrings", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string[] valueStrings
        {
          get { return _valueStrings; }
          set
          {
            // Resizes the owned array to the incoming length and copies the strings in. Strings
            // are immutable, so the result is fully independent of the caller's array. Passing
            // null throws at value.Length.
            System.Array.Resize(ref _valueStrings, value.Length);
            value.CopyTo(_valueStrings, 0);
          }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"valueAlertLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EAlertLevel.Anonymous)]
        public EAlertLevel valueAlertLevel
        {
          get { return _valueAlertLevel; }
          set { _valueAlertLevel = value; }
        }

        /// <summary>
        /// FixedSize stores the float as four fixed bytes, the standard protobuf float encoding; 0
        /// is the default and is left off.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"valueFloat", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float valueFloat
        {
          get { return _valueFloat; }
          set { _valueFloat = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }

    }

  }

  /// <summary>
  /// A resource with its quality and two localisation keys. Quality uses Mundane both as
  /// initializer and as DefaultValue, so Mundane is never sent and is what a reader gets when the
  /// tag is absent.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"ResourceFromTemplate")]
  [global::System.Serializable]
  public class ResourceFromTemplate : global::ProtoBuf.IExtensible
  {
    private Resource _resource;
    private Quality.EQuality _quality = Quality.EQuality.Mundane;
    private LangKey _nameLangKey;
    private LangKey _descriptionLangKey;
    /// <summary>
    /// Empty string is the default and is omitted, so only a non-empty code adds tag 5 to the
    /// message.
    /// </summary>
    private string _debugRollCode = @"";
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"resource", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Resource resource
    {
      get { return _resource; }
      set { _resource = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"quality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(Quality.EQuality.Mundane)]
    public Quality.EQuality quality
    {
      get { return _quality; }
      set { _quality = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"nameLangKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LangKey nameLangKey
    {
      get { return _nameLangKey; }
      set { _nameLangKey = value; }
    }

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"descriptionLangKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public LangKey descriptionLangKey
    {
      get { return _descriptionLangKey; }
      set { _descriptionLangKey = value; }
    }

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"debugRollCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string debugRollCode
    {
      get { return _debugRollCode; }
      set { _debugRollCode = value; }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  /// <summary>
  /// Loot for one goal id: an elements message, template resources and entitlement strings. Tag 3
  /// is not used by this class.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"MissionGoalLoot")]
  [global::System.Serializable]
  public class MissionGoalLoot : global::ProtoBuf.IExtensible
  {
    private int _missionGoalId = default(int);
    private InventoryElements _elements;
    /// <summary>
    /// Both repeated fields start empty so a loot entry with none of them reads back with
    /// zero-length arrays rather than null.
    /// </summary>
    private ResourceFromTemplate[] _resources = new ResourceFromTemplate[0];
    private string[] _entitlements = new string[0];
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"missionGoalId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int missionGoalId
    {
      get { return _missionGoalId; }
      set { _missionGoalId = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"elements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public InventoryElements elements
    {
      get { return _elements; }
      set { _elements = value; }
    }

    [global::ProtoBuf.ProtoMember(4, Name=@"resources", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public ResourceFromTemplate[] resources
    {
      get { return _resources; }
      set
      {
        // Resizes and copies as in the other array setters; the ResourceFromTemplate objects are
        // shared with the caller's array, and null throws.
        System.Array.Resize(ref _resources, value.Length);
        value.CopyTo(_resources, 0);
      }
    }

    [global::ProtoBuf.ProtoMember(5, Name=@"entitlements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string[] entitlements
    {
      get { return _entitlements; }
      set
      {
        // Copies the strings into the owned array; being immutable, they leave no link to the
        // caller's array. Null throws at value.Length.
        System.Array.Resize(ref _entitlements, value.Length);
        value.CopyTo(_entitlements, 0);
      }
    }
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

  }

  /// <summary>
  /// Bundles one mission run: identifier strings, two long values, the mission both as an XML
  /// string and as a MissionFile message, its goals, a module element, per-goal loot and flags.
  /// Every member is optional, and tag 5 is not used.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name=@"MissionToken")]
  [global::System.Serializable]
  public class MissionToken : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Each string field starts empty and declares empty as its DefaultValue, so empty strings are
    /// never sent and absent ones read back as empty, not null.
    /// </summary>
    private string _token = @"";
    private string _missionId = @"";
    private string _userId = @"";
    private string _assassinId = @"";
    private string _hirelingId = @"";
    private long _createdAt = default(long);
    private long _expiresAt = default(long);
    /// <summary>
    /// missionXml and missionFile are separate members; nothing in this class keeps them
    /// consistent, and either can be sent without the other.
    /// </summary>
    private string _missionXml = @"";
    private MissionFile _missionFile;
    private MissionGoals _missionGoals;
    private InventoryElement _module;
    /// <summary>
    /// Starts empty so a token without loot reads back with a zero-length array.
    /// </summary>
    private MissionGoalLoot[] _missionGoalLoots = new MissionGoalLoot[0];
    private bool _hirelingIsFriend;
    private string _campaignId = @"";
    private int _rank = default(int);
    private bool _hirelingCanBeFriend;
    private bool _eliteMission;
    private global::ProtoBuf.IExtension extensionObject;

    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"token", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string token
    {
      get { return _token; }
      set { _token = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"missionId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string missionId
    {
      get { return _missionId; }
      set { _missionId = value; }
    }

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string userId
    {
      get { return _userId; }
      set { _userId = value; }
    }

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string assassinId
    {
      get { return _assassinId; }
      set { _assassinId = value; }
    }

    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"hirelingId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string hirelingId
    {
      get { return _hirelingId; }
      set { _hirelingId = value; }
    }

    /// <summary>
    /// Plain varint longs; nothing here sets a unit or epoch. Zero is omitted, so a reader sees 0
    /// for both unsent and zero values.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"createdAt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long createdAt
    {
      get { return _createdAt; }
      set { _createdAt = value; }
    }

    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"expiresAt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long expiresAt
    {
      get { return _expiresAt; }
      set { _expiresAt = value; }
    }

    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"missionXml", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string missionXml
    {
      get { return _missionXml; }
      set { _missionXml = value; }
    }

    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"missionFile", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public MissionFile missionFile
    {
      get { return _missionFile; }
      set { _missionFile = value; }
    }

    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"missionGoals", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public MissionGoals missionGoals
    {
      get { return _missionGoals; }
      set { _missionGoals = value; }
    }

    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"module", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public InventoryElement module
    {
      get { return _module; }
      set { _module = value; }
    }

    /// <summary>
    /// Repeated message member: each loot entry is written as its own tag-13 entry.
    /// </summary>
    [global::ProtoBuf.ProtoMember(13, Name=@"missionGoalLoots", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public MissionGoalLoot[] missionGoalLoots
    {
      get { return _missionGoalLoots; }
      set
      {
        // Resizes the owned array to the incoming length and copies the references in; the
        // MissionGoalLoot objects stay shared, and null throws.
        System.Array.Resize(ref _missionGoalLoots, value.Length);
        value.CopyTo(_missionGoalLoots, 0);
      }
    }

    /// <summary>
    /// Separate from hirelingCanBeFriend; nothing in this class enforces any relation between the
    /// two flags, and false is not written for either.
    /// </summary>
    [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"hirelingIsFriend", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool hirelingIsFriend
    {
      get { return _hirelingIsFriend; }
      set { _hirelingIsFriend = value; }
    }

    [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"campaignId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string campaignId
    {
      get { return _campaignId; }
      set { _campaignId = value; }
    }

    [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }

    [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"hirelingCanBeFriend", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool hirelingCanBeFriend
    {
      get { return _hirelingCanBeFriend; }
      set { _hirelingCanBeFriend = value; }
    }

    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"eliteMission", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool eliteMission
    {
      get { return _eliteMission; }
      set { _eliteMission = value; }
    }
    /// <summary>
    /// Same lazy extension lookup as the other classes, keeping unknown tags read into a
    /// MissionToken.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

}

#pragma warning restore CS1591, CS0612, CS3021
