using ProtoBuf;
using System;
using System.ComponentModel;

namespace AcierProtocol
{
  /// <summary>
  /// The player's profile, sent in Response.userProfile. A reply may carry only some members;
  /// the message members left null are the ones the reply does not update.
  /// </summary>
  [Serializable, ProtoContract(Name=@"UserProfile")]
  public class UserProfile : IExtensible
  {
    /// <summary>
    /// The string fields start as "" to match their [DefaultValue("")]. protobuf-net leaves out a
    /// member whose value equals its default, so an empty id, hash or name is never written.
    /// </summary>
    private string _id = "";
    private string _userIdHash = "";
    private string _userName = "";
    /// <summary>
    /// An int member equal to 0 is likewise not written.
    /// </summary>
    private int _level;
    private int _maxRankIdx;
    /// <summary>
    /// Message members stay null until a reply carries them, so code that reads them must handle
    /// null.
    /// </summary>
    private Assassins _assassins = null;
    private Inventory _Inventory = null;
    private Resources _resources = null;
    private Counters _counters = null;
    private Achievements _achievements = null;
    private EntitlementInventory _entitlementInventory = null;
    private FriendProfiles _friends = null;
    private int _dirtyFlags;
    private UserSettings _userSettings = null;
    private MissionCollection _missionCollection = null;
    private Tutorial _tutorial = null;
    private EventsProgress _eventsProgress = null;
    private ProgressionQuests _progressionQuests = null;
    /// <summary>
    /// Starts empty so payUnlockedClasses is never null before the first set.
    /// </summary>
    private Assassin.EClassTypeId[] _payUnlockedClasses = new Assassin.EClassTypeId[0];
    private bool _pirate;
    private int _maxFriends;
    private string _lastUserAssassionId = "";
    private long _mysteryBoxExpireTime;
    private IExtension extensionObject;

    [ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string id
    {
      get { return _id; }
      set { _id = value; }
    }
    [ProtoMember(2, IsRequired = false, Name=@"userIdHash", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string userIdHash
    {
      get { return _userIdHash; }
      set { _userIdHash = value; }
    }
    [ProtoMember(3, IsRequired = false, Name=@"userName", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string userName
    {
      get { return _userName; }
      set { _userName = value; }
    }
    /// <summary>
    /// TwosComplement writes a plain varint without zigzag. A negative level therefore takes ten
    /// bytes on the wire, while 0 to 127 take one.
    /// </summary>
    [ProtoMember(4, IsRequired = false, Name=@"level", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int level
    {
      get { return _level; }
      set { _level = value; }
    }
    [ProtoMember(5, IsRequired = false, Name=@"maxRankIdx", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int maxRankIdx
    {
      get { return _maxRankIdx; }
      set { _maxRankIdx = value; }
    }
    [ProtoMember(6, IsRequired = false, Name=@"assassins", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public Assassins assassins
    {
      get { return _assassins; }
      set { _assassins = value; }
    }
    [ProtoMember(7, IsRequired = false, Name=@"Inventory", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public Inventory Inventory
    {
      get { return _Inventory; }
      set { _Inventory = value; }
    }
    [ProtoMember(8, IsRequired = false, Name=@"resources", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public Resources resources
    {
      get { return _resources; }
      set { _resources = value; }
    }
    [ProtoMember(9, IsRequired = false, Name=@"counters", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public Counters counters
    {
      get { return _counters; }
      set { _counters = value; }
    }
    [ProtoMember(10, IsRequired = false, Name=@"achievements", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public Achievements achievements
    {
      get { return _achievements; }
      set { _achievements = value; }
    }
    [ProtoMember(11, IsRequired = false, Name=@"entitlementInventory", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public EntitlementInventory entitlementInventory
    {
      get { return _entitlementInventory; }
      set { _entitlementInventory = value; }
    }
    [ProtoMember(12, IsRequired = false, Name=@"friends", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public FriendProfiles friends
    {
      get { return _friends; }
      set { _friends = value; }
    }
    [ProtoMember(13, IsRequired = false, Name=@"dirtyFlags", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int dirtyFlags
    {
      get { return _dirtyFlags; }
      set { _dirtyFlags = value; }
    }
    [ProtoMember(14, IsRequired = false, Name=@"userSettings", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public UserSettings userSettings
    {
      get { return _userSettings; }
      set { _userSettings = value; }
    }
    [ProtoMember(15, IsRequired = false, Name=@"missionCollection", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public MissionCollection missionCollection
    {
      get { return _missionCollection; }
      set { _missionCollection = value; }
    }
    [ProtoMember(16, IsRequired = false, Name=@"tutorial", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public Tutorial tutorial
    {
      get { return _tutorial; }
      set { _tutorial = value; }
    }
    [ProtoMember(17, IsRequired = false, Name=@"eventsProgress", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public EventsProgress eventsProgress
    {
      get { return _eventsProgress; }
      set { _eventsProgress = value; }
    }
    [ProtoMember(18, IsRequired = false, Name=@"progressionQuests", DataFormat = DataFormat.Default)]
    [DefaultValue(null)]
    public ProgressionQuests progressionQuests
    {
      get { return _progressionQuests; }
      set { _progressionQuests = value; }
    }
    /// <summary>
    /// This is a repeated member with no IsRequired or DefaultValue, and an empty array writes
    /// nothing.
    /// </summary>
    [ProtoMember(19, Name=@"payUnlockedClasses", DataFormat = DataFormat.TwosComplement)]
    public Assassin.EClassTypeId[] payUnlockedClasses
    {
      get { return _payUnlockedClasses; }
      // The elements are copied into the profile's own array, so later changes to the caller's
      // array do not show here. The getter hands out that array itself. A null value throws
      // NullReferenceException.
      set { Array.Resize(ref _payUnlockedClasses, value.Length); value.CopyTo(_payUnlockedClasses, 0); }
    }
    [ProtoMember(20, IsRequired = false, Name=@"pirate", DataFormat = DataFormat.Default)]
    [DefaultValue(false)]
    public bool pirate
    {
      get { return _pirate; }
      set { _pirate = value; }
    }
    [ProtoMember(21, IsRequired = false, Name=@"maxFriends", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(int))]
    public int maxFriends
    {
      get { return _maxFriends; }
      set { _maxFriends = value; }
    }
    [ProtoMember(22, IsRequired = false, Name=@"lastUserAssassionId", DataFormat = DataFormat.Default)]
    [DefaultValue("")]
    public string lastUserAssassionId
    {
      get { return _lastUserAssassionId; }
      set { _lastUserAssassionId = value; }
    }
    [ProtoMember(23, IsRequired = false, Name=@"mysteryBoxExpireTime", DataFormat = DataFormat.TwosComplement)]
    [DefaultValue(default(long))]
    public long mysteryBoxExpireTime
    {
      get { return _mysteryBoxExpireTime; }
      set { _mysteryBoxExpireTime = value; }
    }
    /// <summary>
    /// Holds the fields this contract does not know, so they are kept through a read and a write.
    /// The store is created only when createIfMissing is true.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
