/*
 * Defines protobuf-net message contracts for skill wheel entries, localisation keys, resource and
 * counter lists, and in-game mail made of headers, bodies and several attachment kinds. Each class
 * stores values in private fields behind properties, and the ProtoMember tag numbers fix its wire
 * layout. DefaultValue attributes let the serializer skip any field still equal to the value they
 * name. Messages nest by reference: MailBody holds a MailAttachment, which has one optional slot
 * per attachment class, and MailGift and StatisticsEntry reuse Resources and Resource. Each class
 * implements IExtensible so that fields with tags it does not declare survive a decode and
 * re-encode.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
   /// <summary>
   /// All three fields are optional. An entry with tierId 0, position 0 and classType None encodes
   /// to zero bytes, because each value equals its DefaultValue and is skipped.
   /// </summary>
   [Serializable, ProtoContract(Name=@"SkillWheelEntry")]
  public class SkillWheelEntry : IExtensible
  {
    private int _tierId;
    private int _position;
    /// <summary>
    /// The initialiser must match the DefaultValue on classType. The encoder skips None, and a
    /// decoded message without tag 3 keeps this initial value; if the two differed, a round trip
    /// would change the value.
    /// </summary>
    private Assassin.EClassTypeId _classType = Assassin.EClassTypeId.None;
    private IExtension extensionObject;

    /// <summary>
    /// TwosComplement is plain varint encoding: 5 takes one byte after the tag, but a negative int
    /// is sign-extended and takes ten bytes.
    /// </summary>
    [DefaultValue(default(int))]
    [ProtoMember(1, IsRequired = false, Name=@"tierId", DataFormat = DataFormat.TwosComplement)]
    public int tierId
    {
      get { return _tierId; }
      set { _tierId = value; }
    }
    [ProtoMember(2, IsRequired = false, Name=@"position", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int position
    {
      get { return _position; }
      set { _position = value; }
    }
    [DefaultValue(Assassin.EClassTypeId.None)]
    [ProtoMember(3, IsRequired = false, Name=@"classType", DataFormat = DataFormat.TwosComplement)]
    public Assassin.EClassTypeId classType
    {
      get { return _classType; }
      set { _classType = value; }
    }
    /// <summary>
    /// Returns the store for unknown fields, creating it lazily when createIfMissing is true. The
    /// serializer uses it to keep tags this class does not declare and to write them back on
    /// re-encode.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
 /// <summary>
 /// neutral is the only field in this file marked IsRequired, so it is written even when 0. female
 /// and male are skipped when 0.
 /// </summary>
 [Serializable, ProtoContract(Name = @"LangKey")]
 public class LangKey : IExtensible
  {
    private int _neutral;
    private int _female;
    private int _male;
    private IExtension extensionObject;

    /// <summary>
    /// There is no DefaultValue here, unlike female and male. A neutral of 0 is still emitted as
    /// the key byte for tag 1 followed by a zero varint, two bytes in all.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name = @"neutral", DataFormat = DataFormat.TwosComplement)]
    public int neutral
    {
      get { return _neutral; }
      set { _neutral = value; }
    }
    [ProtoMember(2, IsRequired = false, Name = @"female", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int female
    {
      get { return _female; }
      set { _female = value; }
    }
    [DefaultValue(default(int))]
    [ProtoMember(3, IsRequired = false, Name=@"male", DataFormat = DataFormat.TwosComplement)]
    public int male
    {
      get { return _male; }
      set { _male = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  /// <summary>
  /// Wraps a repeated list in its own message so it can be nested as a single optional field, as
  /// MailGift.resources does.
  /// </summary>
  [Serializable, ProtoContract(Name=@"Resources")]
  public class Resources : IExtensible
  {
    /// <summary>
    /// Starts as an empty array, not null. The setter always leaves a non-null array, so the getter
    /// never returns null, and an empty list writes nothing.
    /// </summary>
    private Resource[] _resources = new Resource[0];
    private IExtension extensionObject;

    /// <summary>
    /// A repeated field with no IsRequired: each element is written as its own length-prefixed
    /// entry under tag 1.
    /// </summary>
    [ProtoMember(1, Name=@"resources", DataFormat = DataFormat.Default)]
    public Resource[] resources
    {
      get { return _resources; }
      // The value must not be null, because the setter reads value.Length first. It resizes the
      // private array and copies the elements in, so assigning a 3-element array to an object
      // holding 5 leaves exactly those 3. Later changes to the caller's array do not reach this
      // object, but the Resource objects themselves are shared, not cloned. The getter returns the
      // private array itself, so writing to its slots changes this object.
      set { Array.Resize(ref _resources, value.Length); value.CopyTo(_resources, 0); }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  [Serializable, ProtoContract(Name=@"Resource")]
  public class Resource : IExtensible
  {
    private long _amount;
    /// <summary>
    /// Matches the DefaultValue on type. A HardCurrency resource omits tag 2 entirely, and one with
    /// amount 0 and type HardCurrency encodes as an empty message.
    /// </summary>
    private EResourceType _type = EResourceType.HardCurrency;
    private IExtension extensionObject;

    /// <summary>
    /// A 64-bit varint: an amount of 300 is written as the two bytes 0xAC 0x02 after the tag byte.
    /// </summary>
    [DefaultValue(default(long))]
    [ProtoMember(1, IsRequired = false, Name=@"amount", DataFormat = DataFormat.TwosComplement)]
    public long amount
    {
      get { return _amount; }
      set { _amount = value; }
    }
    [ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EResourceType.HardCurrency)]
    public EResourceType type
    {
      get { return _type; }
      set { _type = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  [Serializable, ProtoContract(Name=@"Counters")]
  public class Counters : IExtensible
  {
    /// <summary>
    /// Same rules as Resources: it starts empty, is never null through the setter, and an empty
    /// list writes nothing.
    /// </summary>
    private Counter[] _counters = new Counter[0];
    private IExtension extensionObject;

    [ProtoMember(1, Name=@"counters", DataFormat = DataFormat.Default)]
    public Counter[] counters
    {
      get { return _counters; }
      // The setter copies the given non-null array into the private one, so the caller's array and
      // this object stay independent, while the Counter instances are shared.
      set { Array.Resize(ref _counters, value.Length); value.CopyTo(_counters, 0); }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  /// <summary>
  /// Both fields are 64-bit varints that default to 0 and are omitted at 0. A Counter with both
  /// values 0 therefore looks on the wire exactly like an empty message.
  /// </summary>
  [Serializable, ProtoContract(Name=@"Counter")]
  public class Counter : IExtensible
  {
    private long _num;
    private long _ECounterTypeOrdinal;
    private IExtension extensionObject;

    [DefaultValue(default(long))]
    [ProtoMember(1, IsRequired = false, Name=@"num", DataFormat = DataFormat.TwosComplement)]
    public long num
    {
      get { return _num; }
      set { _num = value; }
    }
    [DefaultValue(default(long))]
    [ProtoMember(2, IsRequired = false, Name=@"ECounterTypeOrdinal", DataFormat = DataFormat.TwosComplement)]
    public long ECounterTypeOrdinal
    {
      get { return _ECounterTypeOrdinal; }
      set { _ECounterTypeOrdinal = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  [Serializable, ProtoContract(Name=@"MailFriendRequest")]
  public class MailFriendRequest : IExtensible
  {
    /// <summary>
    /// Strings start as "", which matches their DefaultValue(""). Empty strings are not written,
    /// and a missing field decodes to "" rather than null.
    /// </summary>
    private string _userName = "";
    private string _userId = "";
    private bool _withReward;
    private int _userlevel;
    private IExtension extensionObject;

    [DefaultValue("")]
    [ProtoMember(1, IsRequired = false, Name=@"userName", DataFormat = DataFormat.Default)]
    public string userName
    {
      get { return _userName; }
      set { _userName = value; }
    }
    [DefaultValue("")]
    [ProtoMember(2, IsRequired = false, Name=@"userId", DataFormat = DataFormat.Default)]
    public string userId
    {
      get { return _userId; }
      set { _userId = value; }
    }
    /// <summary>
    /// false is the default, so only true is written, as tag 3 with a one-byte varint 1.
    /// </summary>
    [ProtoMember(3, IsRequired = false, Name=@"withReward", DataFormat = DataFormat.Default)]
    [DefaultValue(false)]
    public bool withReward
    {
      get { return _withReward; }
      set { _withReward = value; }
    }
    [DefaultValue(default(int))]
    [ProtoMember(4, IsRequired = false, Name=@"userlevel", DataFormat = DataFormat.TwosComplement)]
    public int userlevel
    {
      get { return _userlevel; }
      set { _userlevel = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  /// <summary>
  /// Tag numbers do not follow field declaration order: location is tag 1, createdMissionId tag 6
  /// and originalMission tag 7. Reordering the properties has no effect on the wire, but
  /// renumbering a tag breaks reading data encoded earlier.
  /// </summary>
  [Serializable, ProtoContract(Name=@"ShareMissionAttachement")]
  public class ShareMissionAttachement : IExtensible
  {
    private string _missionFullName = "";
    private string _senderId = "";
    private string _createdMissionId = "";
    /// <summary>
    /// Nested messages start as null and are skipped when null. After decoding they stay null
    /// unless the sender wrote them, so readers must check before use.
    /// </summary>
    private Mission _originalMission = null;
    private LocationSet _location = null;
    private int _senderDuration;
    private bool _wasRewardGiven;
    private IExtension extensionObject;

    [ProtoMember(1, IsRequired = false, Name=@"location", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public LocationSet location
    {
      get { return _location; }
      set { _location = value; }
    }
    [DefaultValue("")]
    [ProtoMember(2, IsRequired = false, Name=@"missionFullName", DataFormat = DataFormat.Default)]
    public string missionFullName
    {
      get { return _missionFullName; }
      set { _missionFullName = value; }
    }
    [DefaultValue("")]
    [ProtoMember(3, IsRequired = false, Name=@"senderId", DataFormat = DataFormat.Default)]
    public string senderId
    {
      get { return _senderId; }
      set { _senderId = value; }
    }
    /// <summary>
    /// senderDuration is a plain int with no unit or range enforced here; 0 is not written.
    /// </summary>
    [DefaultValue(default(int))]
    [ProtoMember(4, IsRequired = false, Name=@"senderDuration", DataFormat = DataFormat.TwosComplement)]
    public int senderDuration
    {
      get { return _senderDuration; }
      set { _senderDuration = value; }
    }
    [ProtoMember(5, IsRequired = false, Name=@"wasRewardGiven", DataFormat = DataFormat.Default)]
    [DefaultValue(false)]
    public bool wasRewardGiven
    {
      get { return _wasRewardGiven; }
      set { _wasRewardGiven = value; }
    }
    [DefaultValue("")]
    [ProtoMember(6, IsRequired = false, Name=@"createdMissionId", DataFormat = DataFormat.Default)]
    public string createdMissionId
    {
      get { return _createdMissionId; }
      set { _createdMissionId = value; }
    }
    [ProtoMember(7, IsRequired = false, Name=@"originalMission", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public Mission originalMission
    {
      get { return _originalMission; }
      set { _originalMission = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  /// <summary>
  /// Holds a single int. When eventHeaderLocaKey is 0 nothing is written, and the attachment
  /// encodes as an empty message.
  /// </summary>
  [Serializable, ProtoContract(Name=@"MailProgressionEventAttachment")]
  public class MailProgressionEventAttachment : IExtensible
  {
    private int _eventHeaderLocaKey;
    private IExtension extensionObject;

    [DefaultValue(default(int))]
    [ProtoMember(1, IsRequired = false, Name=@"eventHeaderLocaKey", DataFormat = DataFormat.TwosComplement)]
    public int eventHeaderLocaKey
    {
      get { return _eventHeaderLocaKey; }
      set { _eventHeaderLocaKey = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  [Serializable, ProtoContract(Name=@"HirelingUsageStatisticsAttachment")]
  public class HirelingUsageStatisticsAttachment : IExtensible
  {
    /// <summary>
    /// A list of the nested StatisticsEntry type. It starts empty and is never null through the
    /// setter.
    /// </summary>
    private StatisticsEntry[] _hirelingUsages = new StatisticsEntry[0];
    private IExtension extensionObject;

    [ProtoMember(1, Name=@"hirelingUsages", DataFormat = DataFormat.Default)]
    public StatisticsEntry[] hirelingUsages
    {
      get { return _hirelingUsages; }
      // Requires a non-null array and copies its element references into the private array, as the
      // other list setters do.
      set { Array.Resize(ref _hirelingUsages, value.Length); value.CopyTo(_hirelingUsages, 0); }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
    /// <summary>
    /// Pairs a usage count with an optional reward for each of two groups. Nothing here links a
    /// count to its reward: a reward may be null while its count is positive, and a reward may be
    /// set with a count of 0.
    /// </summary>
    [Serializable, ProtoContract(Name=@"StatisticsEntry")]
    public class StatisticsEntry : IExtensible
    {
      private string _assassinId = "";
      private int _timesUsedByNonFriends;
      /// <summary>
      /// Reward slots reuse the Resource message, and both start as null. A null reward is skipped,
      /// and a reward with amount 0 and type HardCurrency is still written as an empty nested
      /// message.
      /// </summary>
      private Resource _rewardForTimesUsedByNonFriends = null;
      private int _timesUsedByFriends;
      private Resource _rewardForTimesUsedByFriends = null;
      private IExtension extensionObject;

      [DefaultValue("")]
      [ProtoMember(1, IsRequired = false, Name=@"assassinId", DataFormat = DataFormat.Default)]
      public string assassinId
      {
        get { return _assassinId; }
        set { _assassinId = value; }
      }
      [DefaultValue(default(int))]
      [ProtoMember(2, IsRequired = false, Name=@"timesUsedByNonFriends", DataFormat = DataFormat.TwosComplement)]
      public int timesUsedByNonFriends
      {
        get { return _timesUsedByNonFriends; }
        set { _timesUsedByNonFriends = value; }
      }
      [ProtoMember(3, IsRequired = false, Name=@"rewardForTimesUsedByNonFriends", DataFormat = DataFormat.Default)]
      [DefaultValue(null)]
      public Resource rewardForTimesUsedByNonFriends
      {
        get { return _rewardForTimesUsedByNonFriends; }
        set { _rewardForTimesUsedByNonFriends = value; }
      }
      [DefaultValue(default(int))]
      [ProtoMember(4, IsRequired = false, Name=@"timesUsedByFriends", DataFormat = DataFormat.TwosComplement)]
      public int timesUsedByFriends
      {
        get { return _timesUsedByFriends; }
        set { _timesUsedByFriends = value; }
      }
      [ProtoMember(5, IsRequired = false, Name=@"rewardForTimesUsedByFriends", DataFormat = DataFormat.Default)]
      [DefaultValue(null)]
      public Resource rewardForTimesUsedByFriends
      {
        get { return _rewardForTimesUsedByFriends; }
        set { _rewardForTimesUsedByFriends = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
    }
  
  }
  
  /// <summary>
  /// Declared tags are 1, 2, 4, 7, 8 and 9. entitlements is declared last and carries tag 9, and
  /// only these numbers matter for compatibility.
  /// </summary>
  [Serializable, ProtoContract(Name=@"MailGift")]
  public class MailGift : IExtensible
  {
    private string _senderName = "";
    private string _senderId = "";
    private string[] _entitlements = new string[0];
    /// <summary>
    /// resources and elements are nested messages that start null and are omitted until set.
    /// entitlements, by contrast, starts as an empty array.
    /// </summary>
    private Resources _resources = null;
    /// <summary>
    /// Matches the DefaultValue on origin. ModuleOrigin_DailyReward is never written, and a message
    /// without tag 7 decodes to it.
    /// </summary>
    private EModuleOrigin _origin = EModuleOrigin.ModuleOrigin_DailyReward;
    private InventoryElements _elements = null;
    private IExtension extensionObject;

    [DefaultValue("")]
    [ProtoMember(1, IsRequired = false, Name=@"senderName", DataFormat = DataFormat.Default)]
    public string senderName
    {
      get { return _senderName; }
      set { _senderName = value; }
    }
    [DefaultValue("")]
    [ProtoMember(2, IsRequired = false, Name=@"senderId", DataFormat = DataFormat.Default)]
    public string senderId
    {
      get { return _senderId; }
      set { _senderId = value; }
    }
    [ProtoMember(4, IsRequired = false, Name=@"resources", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public Resources resources
    {
      get { return _resources; }
      set { _resources = value; }
    }
    [ProtoMember(7, IsRequired = false, Name=@"origin", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EModuleOrigin.ModuleOrigin_DailyReward)]
    public EModuleOrigin origin
    {
      get { return _origin; }
      set { _origin = value; }
    }
    [ProtoMember(8, IsRequired = false, Name=@"elements", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public InventoryElements elements
    {
      get { return _elements; }
      set { _elements = value; }
    }
    /// <summary>
    /// Each string becomes its own tag-9 entry. The setter copies the given non-null array, and
    /// string elements are immutable, so the copy fully separates it from the caller.
    /// </summary>
    [ProtoMember(9, Name=@"entitlements", DataFormat = DataFormat.Default)]
    public string[] entitlements
    {
      get { return _entitlements; }
      set { Array.Resize(ref _entitlements, value.Length); value.CopyTo(_entitlements, 0); }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  /// <summary>
  /// Has one nullable slot per attachment class. Nothing in this class limits how many are set at
  /// once or records which one is meant, and MailHeader keeps a separate attachmentType that this
  /// code does not tie to these slots.
  /// </summary>
  [Serializable, ProtoContract(Name=@"MailAttachment")]
  public class MailAttachment : IExtensible
  {
    private MailGift _gift = null;
    private MailFriendRequest _friendRequest = null;
    private ShareMissionAttachement _shareMission = null;
    private MailProgressionEventAttachment _progressionEvent = null;
    private HirelingUsageStatisticsAttachment _hirelingAttachement = null;
    private IExtension extensionObject;

    /// <summary>
    /// Each slot is a length-prefixed nested message under its own tag. A null slot writes nothing
    /// and stays null after decoding.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name=@"gift", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public MailGift gift
    {
      get { return _gift; }
      set { _gift = value; }
    }
    [ProtoMember(2, IsRequired = false, Name=@"friendRequest", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public MailFriendRequest friendRequest
    {
      get { return _friendRequest; }
      set { _friendRequest = value; }
    }
    [ProtoMember(3, IsRequired = false, Name=@"shareMission", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public ShareMissionAttachement shareMission
    {
      get { return _shareMission; }
      set { _shareMission = value; }
    }
    [ProtoMember(4, IsRequired = false, Name=@"progressionEvent", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public MailProgressionEventAttachment progressionEvent
    {
      get { return _progressionEvent; }
      set { _progressionEvent = value; }
    }
    [ProtoMember(5, IsRequired = false, Name=@"hirelingAttachement", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public HirelingUsageStatisticsAttachment hirelingAttachement
    {
      get { return _hirelingAttachement; }
      set { _hirelingAttachement = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  /// <summary>
  /// Holds per-mail summary data under tags 1 to 17, declared in tag order. Every field is
  /// optional, and the enum fields start at the same values their DefaultValue attributes name, so
  /// those values are skipped on the wire.
  /// </summary>
  [Serializable, ProtoContract(Name=@"MailHeader")]
  public class MailHeader : IExtensible
  {
    private string _headerId = "";
    private string _senderName = "";
    private string _senderId = "";
    private string _receiverName = "";
    private string _receiverId = "";
    /// <summary>
    /// The four enum initialisers must stay equal to their DefaultValue attributes. Otherwise a
    /// header decoded without a field would not match what the encoder assumed when it skipped that
    /// field.
    /// </summary>
    private EMailFolder _folder = EMailFolder.MailFolderNews;
    private EMailType _type = EMailType.MailTypePlayer2Player;
    private bool _isRead;
    private string _subject = "";
    /// <summary>
    /// Both dates are raw longs with no unit or ordering check here. A value of 0 is not written,
    /// and the class does not check that expirationDate is after creationDate.
    /// </summary>
    private long _creationDate;
    private long _expirationDate;
    /// <summary>
    /// hasAttachment and attachmentType are stored independently. A header can carry hasAttachment
    /// true with attachmentType MailAttachmentTypeNone, or the reverse, and nothing here rejects
    /// that.
    /// </summary>
    private bool _hasAttachment;
    private EMailAttachmentType _attachmentType = EMailAttachmentType.MailAttachmentTypeNone;
    /// <summary>
    /// The subject can come as plain text in subject, as a LangKey here, or both. This slot starts
    /// null and is omitted until set.
    /// </summary>
    private LangKey _subjectLangKey = null;
    private EModuleOrigin _requestOrigin = EModuleOrigin.ModuleOrigin_DailyReward;
    private bool _fullInventory;
    /// <summary>
    /// MailPriorityLow is the default and is never written. A header lacking tag 17 therefore
    /// decodes as low priority.
    /// </summary>
    private EMailPriority _priority = EMailPriority.MailPriorityLow;
    private IExtension extensionObject;

    [DefaultValue("")]
    [ProtoMember(1, IsRequired = false, Name=@"headerId", DataFormat = DataFormat.Default)]
    public string headerId
    {
      get { return _headerId; }
      set { _headerId = value; }
    }
    [DefaultValue("")]
    [ProtoMember(2, IsRequired = false, Name=@"senderName", DataFormat = DataFormat.Default)]
    public string senderName
    {
      get { return _senderName; }
      set { _senderName = value; }
    }
    [DefaultValue("")]
    [ProtoMember(3, IsRequired = false, Name=@"senderId", DataFormat = DataFormat.Default)]
    public string senderId
    {
      get { return _senderId; }
      set { _senderId = value; }
    }
    [DefaultValue("")]
    [ProtoMember(4, IsRequired = false, Name=@"receiverName", DataFormat = DataFormat.Default)]
    public string receiverName
    {
      get { return _receiverName; }
      set { _receiverName = value; }
    }
    [DefaultValue("")]
    [ProtoMember(5, IsRequired = false, Name=@"receiverId", DataFormat = DataFormat.Default)]
    public string receiverId
    {
      get { return _receiverId; }
      set { _receiverId = value; }
    }
    [ProtoMember(6, IsRequired = false, Name=@"folder", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EMailFolder.MailFolderNews)]
    public EMailFolder folder
    {
      get { return _folder; }
      set { _folder = value; }
    }
    [ProtoMember(7, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(EMailType.MailTypePlayer2Player)]
    public EMailType type
    {
      get { return _type; }
      set { _type = value; }
    }
    [ProtoMember(8, IsRequired = false, Name=@"isRead", DataFormat = DataFormat.Default)]
    [DefaultValue(false)]
    public bool isRead
    {
      get { return _isRead; }
      set { _isRead = value; }
    }
    [DefaultValue("")]
    [ProtoMember(9, IsRequired = false, Name=@"subject", DataFormat = DataFormat.Default)]
    public string subject
    {
      get { return _subject; }
      set { _subject = value; }
    }
    [DefaultValue(default(long))]
    [ProtoMember(10, IsRequired = false, Name=@"creationDate", DataFormat = DataFormat.TwosComplement)]
    public long creationDate
    {
      get { return _creationDate; }
      set { _creationDate = value; }
    }
    [DefaultValue(default(long))]
    [ProtoMember(11, IsRequired = false, Name=@"expirationDate", DataFormat = DataFormat.TwosComplement)]
    public long expirationDate
    {
      get { return _expirationDate; }
      set { _expirationDate = value; }
    }
    [ProtoMember(12, IsRequired = false, Name=@"hasAttachment", DataFormat = DataFormat.Default)]
    [DefaultValue(false)]
    public bool hasAttachment
    {
      get { return _hasAttachment; }
      set { _hasAttachment = value; }
    }
    [DefaultValue(EMailAttachmentType.MailAttachmentTypeNone)]
    [ProtoMember(13, IsRequired = false, Name=@"attachmentType", DataFormat = DataFormat.TwosComplement)]
    public EMailAttachmentType attachmentType
    {
      get { return _attachmentType; }
      set { _attachmentType = value; }
    }
    [ProtoMember(14, IsRequired = false, Name=@"subjectLangKey", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public LangKey subjectLangKey
    {
      get { return _subjectLangKey; }
      set { _subjectLangKey = value; }
    }
    [DefaultValue(EModuleOrigin.ModuleOrigin_DailyReward)]
    [ProtoMember(15, IsRequired = false, Name=@"requestOrigin", DataFormat = DataFormat.TwosComplement)]
    public EModuleOrigin requestOrigin
    {
      get { return _requestOrigin; }
      set { _requestOrigin = value; }
    }
    [ProtoMember(16, IsRequired = false, Name=@"fullInventory", DataFormat = DataFormat.Default)]
    [DefaultValue(false)]
    public bool fullInventory
    {
      get { return _fullInventory; }
      set { _fullInventory = value; }
    }
    [DefaultValue(EMailPriority.MailPriorityLow)]
    [ProtoMember(17, IsRequired = false, Name=@"priority", DataFormat = DataFormat.TwosComplement)]
    public EMailPriority priority
    {
      get { return _priority; }
      set { _priority = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  [Serializable, ProtoContract(Name=@"MailHeaders")]
  public class MailHeaders : IExtensible
  {
    /// <summary>
    /// Wraps a repeated MailHeader list. Each header is a separate tag-1 entry, and the array
    /// starts empty, not null.
    /// </summary>
    private MailHeader[] _headers = new MailHeader[0];
    private IExtension extensionObject;

    [ProtoMember(1, Name=@"headers", DataFormat = DataFormat.Default)]
    public MailHeader[] headers
    {
      get { return _headers; }
      // The value must not be null. Header objects are shared with the caller's array, while the
      // array itself is copied.
      set { Array.Resize(ref _headers, value.Length); value.CopyTo(_headers, 0); }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  /// <summary>
  /// Holds the mail contents: body text, an optional localisation key and the attachment container.
  /// Its bodyId is a separate string from MailHeader.headerId, and nothing in this class links the
  /// two.
  /// </summary>
  [Serializable, ProtoContract(Name=@"MailBody")]
  public class MailBody : IExtensible
  {
    private string _bodyId = "";
    private string _body = "";
    /// <summary>
    /// attachment and bodyLangKey are nested messages that start as null and are written only when
    /// set. A body without an attachment has no tag 3 at all, rather than an empty MailAttachment.
    /// </summary>
    private MailAttachment _attachment = null;
    private LangKey _bodyLangKey = null;
    private IExtension extensionObject;

    [DefaultValue("")]
    [ProtoMember(1, IsRequired = false, Name=@"bodyId", DataFormat = DataFormat.Default)]
    public string bodyId
    {
      get { return _bodyId; }
      set { _bodyId = value; }
    }
    [DefaultValue("")]
    [ProtoMember(2, IsRequired = false, Name=@"body", DataFormat = DataFormat.Default)]
    public string body
    {
      get { return _body; }
      set { _body = value; }
    }
    [ProtoMember(3, IsRequired = false, Name=@"attachment", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public MailAttachment attachment
    {
      get { return _attachment; }
      set { _attachment = value; }
    }
    [ProtoMember(4, IsRequired = false, Name=@"bodyLangKey", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public LangKey bodyLangKey
    {
      get { return _bodyLangKey; }
      set { _bodyLangKey = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
}
