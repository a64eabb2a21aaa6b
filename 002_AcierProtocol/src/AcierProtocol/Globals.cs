/*
 * Holds one protobuf-net message of global setting values, plus three nested message types that
 * appear inside it as an array element, a single sub-message and another array element. Each
 * setting is a public property over a private backing field. Its ProtoMember tag number is its
 * identity on the wire, and most members carry a DefaultValue that protobuf-net compares against
 * when writing, so values equal to that default are left out. A reader that finds no tag for a
 * member keeps the value the field initializer set, so each initializer and its DefaultValue must
 * agree. Array members copy incoming arrays into storage the object owns, object-typed members
 * start null, and each of the four message types keeps an extension store so that fields with
 * undeclared tags are carried through a read and re-write.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace AcierProtocol {
  /// <summary>
  /// The ProtoContract name is what protobuf-net reports for this message when it describes the
  /// schema. Only member tag numbers are encoded in the data, so renaming the C# class or a
  /// property leaves existing serialized data readable, while renumbering a tag does not.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Globals")]
  public class Globals : global::ProtoBuf.IExtensible {
    /// <summary>
    /// protobuf-net creates instances through this parameterless constructor when deserializing.
    /// Field initializers therefore run first, and any member whose tag is absent from the input
    /// ends up with its initializer value rather than some wire default.
    /// </summary>
    public Globals() {}
    
    /// <summary>
    /// With no initializer this starts at 0, which matches DefaultValue(default(int)). A 0 is never
    /// written, and a reader that sees no tag 1 also ends at 0, so both sides agree without sending
    /// anything.
    /// </summary>
    private int _initialInventorySize;
    /// <summary>
    /// TwosComplement stores the int as a plain varint: 0 to 127 takes one byte after the key, but
    /// a negative value such as -1 is sign-extended to 64 bits and takes ten bytes. The same
    /// encoding applies to every TwosComplement integer member below.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"initialInventorySize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int initialInventorySize {
      get { return _initialInventorySize;}
      set {_initialInventorySize = value;}
    }
    /// <summary>
    /// An explicit default(int) initializer is equivalent to having none, as on the members around
    /// it. Both forms give 0 and match the attribute.
    /// </summary>
    private int _initialSkillpoints = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"initialSkillpoints", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int initialSkillpoints {
      get { return _initialSkillpoints; }
      set { _initialSkillpoints = value; }
    }
    /// <summary>
    /// Default 0, so an instance that never had this set sends nothing for tag 3. A receiver cannot
    /// tell "explicitly 0" from "never set".
    /// </summary>
    private int _initialSoftCurrency;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"initialSoftCurrency", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int initialSoftCurrency {
      get { return _initialSoftCurrency;}
      set {_initialSoftCurrency = value;}
    }
    /// <summary>
    /// Plain int count with default 0. This class stores the value only and applies no lower or
    /// upper bound.
    /// </summary>
    private int _numHirelings;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"numHirelings", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int numHirelings {
      get { return _numHirelings;}
      set {_numHirelings = value;}
    }
    /// <summary>
    /// Default 0, omitted on write like the other zero-default ints.
    /// </summary>
    private int _maxAssassinLevel;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"maxAssassinLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int maxAssassinLevel {
      get { return _maxAssassinLevel;}
      set {_maxAssassinLevel = value;}
    }
    /// <summary>
    /// Tag 6 with default 0. Note that tag 7 is not declared in this class; data carrying it is
    /// kept in the extension store rather than dropped.
    /// </summary>
    private int _maxSkillLevel = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name = "maxSkillLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int maxSkillLevel {
      get { return _maxSkillLevel; }
      set { _maxSkillLevel = value; }
    }
    /// <summary>
    /// Tag numbers need not be consecutive, but each one is this member's identity in stored or
    /// transmitted data. Renumbering a member, or reusing a number for a new meaning, makes older
    /// data land in the wrong property or in the extension store.
    /// </summary>
    private int _numSkillpointsPerLevelup;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"numSkillpointsPerLevelup", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int numSkillpointsPerLevelup {
      get { return _numSkillpointsPerLevelup;}
      set {_numSkillpointsPerLevelup = value;}
    }
    /// <summary>
    /// Default 0, so a sender that never sets this writes nothing and the receiver also reads 0.
    /// </summary>
    private int _maxSkillWheelEntries;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"maxSkillWheelEntries", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int maxSkillWheelEntries {
      get { return _maxSkillWheelEntries;}
      set {_maxSkillWheelEntries = value;}
    }
    /// <summary>
    /// Default 0. As with the other limits here, this class stores the value but does not enforce
    /// it.
    /// </summary>
    private int _maxItemStackSize;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"maxItemStackSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int maxItemStackSize {
      get { return _maxItemStackSize;}
      set {_maxItemStackSize = value;}
    }
    /// <summary>
    /// Declared long, so values beyond the int range fit, yet it is still a varint: a version of 1
    /// costs one byte after the key, and 0 is omitted entirely.
    /// </summary>
    private long _version;
    [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
    public long version {
      get { return _version;}
      set {_version = value;}
    }
    /// <summary>
    /// Tag 21 with default 0. The declaration order in this class does not have to follow tag
    /// order, and the tags here jump from 18 to 21 to 23.
    /// </summary>
    private int _numAssassinSlotsPerPurchase;
    [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"numAssassinSlotsPerPurchase", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int numAssassinSlotsPerPurchase {
      get { return _numAssassinSlotsPerPurchase;}
      set {_numAssassinSlotsPerPurchase = value;}
    }
    /// <summary>
    /// Initializer and DefaultValue both say 2, and they must stay equal. If the initializer were
    /// changed to 3 while the attribute stayed at 2, a sender holding 2 would write nothing, and
    /// the receiver would then show 3.
    /// </summary>
    private int _initialAssassinSlots = (int)2;
    [global::ProtoBuf.ProtoMemberAttribute(23, IsRequired = false, Name = "initialAssassinSlots", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)2)]
    public int initialAssassinSlots
    {
      get { return _initialAssassinSlots; }
      set { _initialAssassinSlots = value; }
    }
    /// <summary>
    /// Default 5, held in both the initializer and the attribute. Setting it to 5 produces no
    /// output for tag 26, while any other value, including 0, is written.
    /// </summary>
    private int _maxFriendsHirelings = (int)5;
    [global::ProtoBuf.ProtoMemberAttribute(26, IsRequired = false, Name = "maxFriendsHirelings", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)5)]
    public int maxFriendsHirelings
    {
      get { return _maxFriendsHirelings; }
      set { _maxFriendsHirelings = value; }
    }
    /// <summary>
    /// Going by the unit in its name, the default 86400 is 24 × 60 × 60, one day. The long type
    /// leaves room for far larger thresholds, and the value only reaches the wire when it differs
    /// from 86400.
    /// </summary>
    private long _friendHirelingsActiveThresholdSeconds = (long)86400;
    [global::ProtoBuf.ProtoMemberAttribute(27, IsRequired = false, Name = "friendHirelingsActiveThresholdSeconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((long)86400)]
    public long friendHirelingsActiveThresholdSeconds
    {
        get { return _friendHirelingsActiveThresholdSeconds; }
        set { _friendHirelingsActiveThresholdSeconds = value; }
    }
    /// <summary>
    /// Object-typed members have no initializer and start null, matching DefaultValue(null). A null
    /// is not written, and input without tag 28 leaves the property null, so code reading the
    /// reward needs a null check first.
    /// </summary>
    private Resource _usedNonFriendHirelingFcReward;
    /// <summary>
    /// DataFormat.Default for a class-typed member writes it as a length-prefixed nested message
    /// containing that object's own tagged fields.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(28, IsRequired = false, Name = "usedNonFriendHirelingFcReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Resource usedNonFriendHirelingFcReward
    {
        get { return _usedNonFriendHirelingFcReward; }
        set { _usedNonFriendHirelingFcReward = value; }
    }
    /// <summary>
    /// Same pattern as tag 28: a separate Resource instance that stays null unless set or present
    /// in the input.
    /// </summary>
    private Resource _usedFriendHirelingFcReward;
    [global::ProtoBuf.ProtoMemberAttribute(29, IsRequired = false, Name = "usedFriendHirelingFcReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Resource usedFriendHirelingFcReward
    {
        get { return _usedFriendHirelingFcReward; }
        set { _usedFriendHirelingFcReward = value; }
    }
    /// <summary>
    /// Default 1209600 is 14 × 86400, which is two weeks in the seconds unit the name gives, and 14
    /// times the friend threshold above.
    /// </summary>
    private long _userHirelingsActiveThresholdSeconds = (long)1209600;
    [global::ProtoBuf.ProtoMemberAttribute(30, IsRequired = false, Name = "userHirelingsActiveThresholdSeconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((long)1209600)]
    public long userHirelingsActiveThresholdSeconds
    {
        get { return _userHirelingsActiveThresholdSeconds; }
        set { _userHirelingsActiveThresholdSeconds = value; }
    }
    /// <summary>
    /// Uses the Resources type rather than the single Resource of tags 28 and 29. It starts null,
    /// and nothing is written until an instance is assigned.
    /// </summary>
    private Resources _addFriendReward;
    [global::ProtoBuf.ProtoMemberAttribute(32, IsRequired = false, Name = "addFriendReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Resources addFriendReward
    {
        get { return _addFriendReward; }
        set { _addFriendReward = value; }
    }
    /// <summary>
    /// Int, with default 604800, which is exactly 7 × 86400. The name carries no unit, so the value
    /// is stored as it stands.
    /// </summary>
    private int _addFriendRewardCoolDown = (int)604800;
    [global::ProtoBuf.ProtoMemberAttribute(33, IsRequired = false, Name = "addFriendRewardCoolDown", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)604800)]
    public int addFriendRewardCoolDown
    {
        get { return _addFriendRewardCoolDown; }
        set { _addFriendRewardCoolDown = value; }
    }
    /// <summary>
    /// 0.5 is exactly representable as a double. The initializer and the attribute therefore hold
    /// the identical value, and a 0.5 assigned at run time is recognised as the default and left
    /// out.
    /// </summary>
    private double _itemModRecurringWeightModifier = (double)0.5;
    [global::ProtoBuf.ProtoMemberAttribute(35, IsRequired = false, Name = "itemModRecurringWeightModifier", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((double)0.5)]
    public double itemModRecurringWeightModifier
    {
        get { return _itemModRecurringWeightModifier; }
        set { _itemModRecurringWeightModifier = value; }
    }
    /// <summary>
    /// The six failed-mission factors split by mission kind (story, random) and by reward kind (Sc,
    /// Xp, Ht). All default to 0.0, so any factor that was never set reads as zero on the receiving
    /// side.
    /// </summary>
    private double _failedStoryMissionScRewardFactor = default(double);
    [global::ProtoBuf.ProtoMemberAttribute(39, IsRequired = false, Name = "failedStoryMissionScRewardFactor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double failedStoryMissionScRewardFactor
    {
        get { return _failedStoryMissionScRewardFactor; }
        set { _failedStoryMissionScRewardFactor = value; }
    }
    /// <summary>
    /// Story counterpart for Xp, tag 40, default 0.0.
    /// </summary>
    private double _failedStoryMissionXpRewardFactor = default(double);
    [global::ProtoBuf.ProtoMemberAttribute(40, IsRequired = false, Name = "failedStoryMissionXpRewardFactor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double failedStoryMissionXpRewardFactor
    {
        get { return _failedStoryMissionXpRewardFactor; }
        set { _failedStoryMissionXpRewardFactor = value; }
    }
    /// <summary>
    /// Tag 83 sits beside its story siblings at 39 and 40. Placement in the class is only for
    /// reading, and the tag alone identifies it in the data.
    /// </summary>
    private double _failedStoryMissionHtRewardFactor = default(double);
    [global::ProtoBuf.ProtoMemberAttribute(83, IsRequired = false, Name = "failedStoryMissionHtRewardFactor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double failedStoryMissionHtRewardFactor
    {
        get { return _failedStoryMissionHtRewardFactor; }
        set { _failedStoryMissionHtRewardFactor = value; }
    }
    /// <summary>
    /// Random-mission group starting at tag 41. Each member is independent, so setting the story
    /// factors does not fill these.
    /// </summary>
    private double _failedRandomMissionScRewardFactor = default(double);
    [global::ProtoBuf.ProtoMemberAttribute(41, IsRequired = false, Name = "failedRandomMissionScRewardFactor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double failedRandomMissionScRewardFactor
    {
        get { return _failedRandomMissionScRewardFactor; }
        set { _failedRandomMissionScRewardFactor = value; }
    }
    /// <summary>
    /// Tag 42, default 0.0.
    /// </summary>
    private double _failedRandomMissionXpRewardFactor = default(double);
    [global::ProtoBuf.ProtoMemberAttribute(42, IsRequired = false, Name = "failedRandomMissionXpRewardFactor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double failedRandomMissionXpRewardFactor
    {
        get { return _failedRandomMissionXpRewardFactor; }
        set { _failedRandomMissionXpRewardFactor = value; }
    }
    /// <summary>
    /// Tag 82, grouped here with the random-mission factors it accompanies.
    /// </summary>
    private double _failedRandomMissionHtRewardFactor = default(double);
    [global::ProtoBuf.ProtoMemberAttribute(82, IsRequired = false, Name = "failedRandomMissionHtRewardFactor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double failedRandomMissionHtRewardFactor
    {
        get { return _failedRandomMissionHtRewardFactor; }
        set { _failedRandomMissionHtRewardFactor = value; }
    }
    /// <summary>
    /// Default 2000. Only the number is stored here, and nothing in this class checks any text
    /// against it.
    /// </summary>
    private int _mailBodyCharLimit = (int)2000;
    [global::ProtoBuf.ProtoMemberAttribute(44, IsRequired = false, Name = "mailBodyCharLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)2000)]
    public int mailBodyCharLimit
    {
        get { return _mailBodyCharLimit; }
        set { _mailBodyCharLimit = value; }
    }
    /// <summary>
    /// Default 128, omitted from the output when unchanged.
    /// </summary>
    private int _mailSubjectCharLimit = (int)128;
    [global::ProtoBuf.ProtoMemberAttribute(45, IsRequired = false, Name = "mailSubjectCharLimit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)128)]
    public int mailSubjectCharLimit
    {
        get { return _mailSubjectCharLimit; }
        set { _mailSubjectCharLimit = value; }
    }
    /// <summary>
    /// The default pattern first uses the lookahead (?=.{1,19}$) to require 1 to 19 characters in
    /// total. It then matches words made of digits, Unicode letters, underscore, apostrophe or
    /// hyphen, joined by single whitespace characters. For example, "Night Owl 7" is 11 characters
    /// and matches as three words. The identical literal appears in the initializer and in the
    /// attribute, and the two must stay character-for-character equal for default suppression to
    /// work.
    /// </summary>
    private string _userProfileNameRegex = @"^(?=.{1,19}$)(([\d\p{L}_'-]+)(\s[\d\p{L}_'-]+)*)+";
    [global::ProtoBuf.ProtoMemberAttribute(46, IsRequired = false, Name = "userProfileNameRegex", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(@"^(?=.{1,19}$)(([\d\p{L}_'-]+)(\s[\d\p{L}_'-]+)*)+")]
    public string userProfileNameRegex
    {
        get { return _userProfileNameRegex; }
        set { _userProfileNameRegex = value; }
    }
    /// <summary>
    /// Int with default 0. The name gives no unit, and this class performs no conversion.
    /// </summary>
    private int _dailyRewardTime = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(47, IsRequired = false, Name = "dailyRewardTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int dailyRewardTime
    {
        get { return _dailyRewardTime; }
        set { _dailyRewardTime = value; }
    }
    /// <summary>
    /// Default 1, matching the attribute, so only counts other than 1 are sent.
    /// </summary>
    private int _dailyRewardNextDaysTeaserCnt = (int)1;
    [global::ProtoBuf.ProtoMemberAttribute(48, IsRequired = false, Name = "dailyRewardNextDaysTeaserCnt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)1)]
    public int dailyRewardNextDaysTeaserCnt
    {
        get { return _dailyRewardNextDaysTeaserCnt; }
        set { _dailyRewardNextDaysTeaserCnt = value; }
    }
    /// <summary>
    /// Default 0.0, so a receiver gets zero when the sender never set it.
    /// </summary>
    private double _itemComparisonModFactor = default(double);
    [global::ProtoBuf.ProtoMemberAttribute(49, IsRequired = false, Name = "itemComparisonModFactor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double itemComparisonModFactor
    {
        get { return _itemComparisonModFactor; }
        set { _itemComparisonModFactor = value; }
    }
        /// <summary>
        /// Starts as an empty array rather than null, so the getter returns a usable array on a
        /// fresh instance. Array members carry no DefaultValue, and an empty array produces no
        /// entries for tag 50 in the output.
        /// </summary>
        private ItemComparisonQualityBudgetMapping[] _itemComparisonQualityBudgetMappings = new ItemComparisonQualityBudgetMapping[0];
        [global::ProtoBuf.ProtoMember(50, Name = "itemComparisonQualityBudgetMappings", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public ItemComparisonQualityBudgetMapping[] itemComparisonQualityBudgetMappings
        {
            get { return _itemComparisonQualityBudgetMappings; }
            set
            {
                // The setter reads value.Length before anything else, so assigning null throws a
                // NullReferenceException and leaves the old contents in place. Array.Resize
                // replaces the field with a new array of the incoming length, except when the
                // length already matches, in which case it keeps the existing array.
                global::System.Array.Resize(ref _itemComparisonQualityBudgetMappings, value.Length);
                // CopyTo then overwrites every slot from index 0. For example, assigning a
                // three-element array over the empty default resizes to length 3 and fills slots 0
                // to 2. The object keeps its own array rather than the caller's, but the element
                // objects are shared references, and the getter hands out the internal array
                // itself.
                value.CopyTo(_itemComparisonQualityBudgetMappings, 0);
            }
        }
        
    /// <summary>
    /// The finished-story multipliers mirror the failed factors: Sc and Xp at tags 51 and 52, and
    /// Ht at tag 84. All three are doubles defaulting to 0.0.
    /// </summary>
    private double _finishedStoryMissionsRewardMultiplierSc = default(double);
    [global::ProtoBuf.ProtoMemberAttribute(51, IsRequired = false, Name = "finishedStoryMissionsRewardMultiplierSc", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double finishedStoryMissionsRewardMultiplierSc
    {
        get { return _finishedStoryMissionsRewardMultiplierSc; }
        set { _finishedStoryMissionsRewardMultiplierSc = value; }
    }
    /// <summary>
    /// Tag 52, default 0.0.
    /// </summary>
    private double _finishedStoryMissionsRewardMultiplierXp = default(double);
    [global::ProtoBuf.ProtoMemberAttribute(52, IsRequired = false, Name = "finishedStoryMissionsRewardMultiplierXp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double finishedStoryMissionsRewardMultiplierXp
    {
        get { return _finishedStoryMissionsRewardMultiplierXp; }
        set { _finishedStoryMissionsRewardMultiplierXp = value; }
    }
    /// <summary>
    /// Tag 84, declared here beside its Sc and Xp siblings.
    /// </summary>
    private double _finishedStoryMissionsRewardMultiplierHt = default(double);
    [global::ProtoBuf.ProtoMemberAttribute(84, IsRequired = false, Name = "finishedStoryMissionsRewardMultiplierHt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(double))]
    public double finishedStoryMissionsRewardMultiplierHt
    {
        get { return _finishedStoryMissionsRewardMultiplierHt; }
        set { _finishedStoryMissionsRewardMultiplierHt = value; }
    }
    /// <summary>
    /// Default 300 in both the initializer and the attribute. The name gives no unit.
    /// </summary>
    private int _dailyRewardCrossOverTime = (int)300;
    [global::ProtoBuf.ProtoMemberAttribute(53, IsRequired = false, Name = "dailyRewardCrossOverTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)300)]
    public int dailyRewardCrossOverTime
    {
        get { return _dailyRewardCrossOverTime; }
        set { _dailyRewardCrossOverTime = value; }
    }
    /// <summary>
    /// Resources cost, null until assigned or read, and not written while null.
    /// </summary>
    private Resources _shareMissionCost;
    [global::ProtoBuf.ProtoMemberAttribute(55, IsRequired = false, Name = "shareMissionCost", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Resources shareMissionCost
    {
        get { return _shareMissionCost; }
        set { _shareMissionCost = value; }
    }
        /// <summary>
        /// The default 7776000 is 3 × 2592000, the mission-mail default below, and also 90 × 86400.
        /// The same number appears in the initializer and the attribute.
        /// </summary>
        private long _mailExpirationTimeSystem = (long)7776000;
        [global::ProtoBuf.ProtoMemberAttribute(56, IsRequired = false, Name = "mailExpirationTimeSystem", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((long)7776000)]
        public long mailExpirationTimeSystem
        {
            get { return _mailExpirationTimeSystem; }
            set { _mailExpirationTimeSystem = value; }
        }
        /// <summary>
        /// Same default as the system value but a separate field, so changing one leaves the other
        /// unchanged.
        /// </summary>
        private long _mailExpirationTimeP2P = (long)7776000;
        [global::ProtoBuf.ProtoMemberAttribute(57, IsRequired = false, Name = "mailExpirationTimeP2P", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((long)7776000)]
        public long mailExpirationTimeP2P
        {
            get { return _mailExpirationTimeP2P; }
            set { _mailExpirationTimeP2P = value; }
        }
        /// <summary>
        /// Default 2592000, which is 30 × 86400.
        /// </summary>
        private long _mailExpirationTimeMission = (long)2592000;
        [global::ProtoBuf.ProtoMemberAttribute(58, IsRequired = false, Name = "mailExpirationTimeMission", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((long)2592000)]
        public long mailExpirationTimeMission
        {
            get { return _mailExpirationTimeMission; }
            set { _mailExpirationTimeMission = value; }
        }
        /// <summary>
        /// Default 60, held separately from the mission-mail limit of 40.
        /// </summary>
        private int _mailCategoryLimitP2P = (int)60;
        [global::ProtoBuf.ProtoMemberAttribute(59, IsRequired = false, Name = "mailCategoryLimitP2P", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)60)]
        public int mailCategoryLimitP2P
        {
            get { return _mailCategoryLimitP2P; }
            set { _mailCategoryLimitP2P = value; }
        }
        /// <summary>
        /// Default 40. Only values other than 40 are written.
        /// </summary>
        private int _mailCategoryLimitMission = (int)40;
        [global::ProtoBuf.ProtoMemberAttribute(60, IsRequired = false, Name = "mailCategoryLimitMission", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)40)]
        public int mailCategoryLimitMission
        {
            get { return _mailCategoryLimitMission; }
            set { _mailCategoryLimitMission = value; }
        }
        /// <summary>
        /// Null until set, so the absence of tag 61 in the input means no cost object at all rather
        /// than a zero cost.
        /// </summary>
        private Resources _refreshMissionListCost;
        [global::ProtoBuf.ProtoMemberAttribute(61, IsRequired = false, Name = "refreshMissionListCost", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Resources refreshMissionListCost
        {
            get { return _refreshMissionListCost; }
            set { _refreshMissionListCost = value; }
        }
        /// <summary>
        /// Another optional Resources cost at tag 62, starting null.
        /// </summary>
        private Resources _customAssassinNameCost;
        [global::ProtoBuf.ProtoMemberAttribute(62, IsRequired = false, Name = "customAssassinNameCost", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Resources customAssassinNameCost
        {
            get { return _customAssassinNameCost; }
            set { _customAssassinNameCost = value; }
        }
        
        /// <summary>
        /// Starts with the same pattern as userProfileNameRegex, but it is an independent value at
        /// tag 63, so overriding one pattern does not affect the other.
        /// </summary>
        private string _avatarNameRegex = @"^(?=.{1,19}$)(([\d\p{L}_'-]+)(\s[\d\p{L}_'-]+)*)+";
        [global::ProtoBuf.ProtoMemberAttribute(63, IsRequired = false, Name = "avatarNameRegex", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"^(?=.{1,19}$)(([\d\p{L}_'-]+)(\s[\d\p{L}_'-]+)*)+")]
        public string avatarNameRegex
        {
            get { return _avatarNameRegex; }
            set { _avatarNameRegex = value; }
        }
        
        /// <summary>
        /// Nested message of type ModuleQualityMapping, starting null and written length-prefixed
        /// once assigned.
        /// </summary>
        private ModuleQualityMapping _moduleQualityMapping;
        [global::ProtoBuf.ProtoMemberAttribute(64, IsRequired = false, Name = "moduleQualityMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ModuleQualityMapping moduleQualityMapping
        {
            get { return _moduleQualityMapping; }
            set { _moduleQualityMapping = value; }
        }
        /// <summary>
        /// Bool default false, so only true is written, as a one-byte varint 1 after the key.
        /// </summary>
        private bool _reviveFeatureEnabled = default(bool);
        [global::ProtoBuf.ProtoMemberAttribute(65, IsRequired = false, Name = "reviveFeatureEnabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool reviveFeatureEnabled
        {
            get { return _reviveFeatureEnabled; }
            set { _reviveFeatureEnabled = value; }
        }
        /// <summary>
        /// Null until assigned, even when reviveFeatureEnabled is true. The two members are
        /// independent in this class.
        /// </summary>
        private Resources _reviveCosts;
        [global::ProtoBuf.ProtoMemberAttribute(66, IsRequired = false, Name = "reviveCosts", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Resources reviveCosts
        {
            get { return _reviveCosts; }
            set { _reviveCosts = value; }
        }
        /// <summary>
        /// FixedSize writes the float as four fixed bytes. Because the tag is above 15, the key
        /// needs two bytes: (67 &lt;&lt; 3) | 5 = 541 does not fit in one varint byte. Each
        /// non-default value therefore costs six bytes, and 0 is omitted.
        /// </summary>
        private float _itemModWeightWeaponDamage = (float)0;
        [global::ProtoBuf.ProtoMemberAttribute(67, IsRequired = false, Name = "itemModWeightWeaponDamage", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        public float itemModWeightWeaponDamage
        {
            get { return _itemModWeightWeaponDamage; }
            set { _itemModWeightWeaponDamage = value; }
        }
        /// <summary>
        /// Fixed 32-bit float at tag 68, default 0.
        /// </summary>
        private float _itemModWeightArmorRating = (float)0;
        [global::ProtoBuf.ProtoMemberAttribute(68, IsRequired = false, Name = "itemModWeightArmorRating", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        public float itemModWeightArmorRating
        {
            get { return _itemModWeightArmorRating; }
            set { _itemModWeightArmorRating = value; }
        }
        /// <summary>
        /// Fixed 32-bit float at tag 69, default 0.
        /// </summary>
        private float _itemPowerExponential = (float)0;
        [global::ProtoBuf.ProtoMemberAttribute(69, IsRequired = false, Name = "itemPowerExponential", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        public float itemPowerExponential
        {
            get { return _itemPowerExponential; }
            set { _itemPowerExponential = value; }
        }
        /// <summary>
        /// Fixed 32-bit float at tag 70, default 0.
        /// </summary>
        private float _itemPowerFactor = (float)0;
        [global::ProtoBuf.ProtoMemberAttribute(70, IsRequired = false, Name = "itemPowerFactor", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        public float itemPowerFactor
        {
            get { return _itemPowerFactor; }
            set { _itemPowerFactor = value; }
        }
        /// <summary>
        /// Float with default 0. The name gives no unit.
        /// </summary>
        private float _reviveTimer = (float)0;
        [global::ProtoBuf.ProtoMemberAttribute(71, IsRequired = false, Name = "reviveTimer", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        public float reviveTimer
        {
            get { return _reviveTimer; }
            set { _reviveTimer = value; }
        }
        /// <summary>
        /// Default 3. Setting 3 sends nothing, and any other count is written.
        /// </summary>
        private int _missionsInContractList = (int)3;
        [global::ProtoBuf.ProtoMemberAttribute(72, IsRequired = false, Name = "missionsInContractList", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int)3)]
        public int missionsInContractList
        {
            get { return _missionsInContractList; }
            set { _missionsInContractList = value; }
        }
        /// <summary>
        /// The four tutorial completion rewards at tags 76, 77, 80 and 81 are independent Resources
        /// objects. Each starts null and is written only when assigned.
        /// </summary>
        private Resources _skillPointsTutorialRewardAfterCompletion;
        [global::ProtoBuf.ProtoMemberAttribute(76, IsRequired = false, Name = "skillPointsTutorialRewardAfterCompletion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Resources skillPointsTutorialRewardAfterCompletion
        {
            get { return _skillPointsTutorialRewardAfterCompletion; }
            set { _skillPointsTutorialRewardAfterCompletion = value; }
        }

        /// <summary>
        /// Tag 77, null by default.
        /// </summary>
        private Resources _forgeTutorialRewardAfterCompletion;
        [global::ProtoBuf.ProtoMemberAttribute(77, IsRequired = false, Name = "forgeTutorialRewardAfterCompletion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Resources forgeTutorialRewardAfterCompletion
        {
            get { return _forgeTutorialRewardAfterCompletion; }
            set { _forgeTutorialRewardAfterCompletion = value; }
        }
        
        /// <summary>
        /// Tag 80, null by default.
        /// </summary>
        private Resources _shopTutorialRewardAfterCompletion;
        [global::ProtoBuf.ProtoMemberAttribute(80, IsRequired = false, Name = "shopTutorialRewardAfterCompletion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Resources shopTutorialRewardAfterCompletion
        {
            get { return _shopTutorialRewardAfterCompletion; }
            set { _shopTutorialRewardAfterCompletion = value; }
        }
        /// <summary>
        /// Tag 81, null by default.
        /// </summary>
        private Resources _mysteryBoxTutorialRewardAfterCompletion;
        [global::ProtoBuf.ProtoMemberAttribute(81, IsRequired = false, Name = "mysteryBoxTutorialRewardAfterCompletion", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Resources mysteryBoxTutorialRewardAfterCompletion
        {
            get { return _mysteryBoxTutorialRewardAfterCompletion; }
            set { _mysteryBoxTutorialRewardAfterCompletion = value; }
        }
        /// <summary>
        /// Strings start as "" rather than null. A value equal to the "" DefaultValue is not
        /// written, and input without tag 86 leaves the initializer's "" in place, so readers see a
        /// non-null string by default.
        /// </summary>
        private string _forgeTutorialInputBlueprintId = "";
        [global::ProtoBuf.ProtoMemberAttribute(86, IsRequired = false, Name = "forgeTutorialInputBlueprintId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string forgeTutorialInputBlueprintId
        {
            get { return _forgeTutorialInputBlueprintId; }
            set { _forgeTutorialInputBlueprintId = value; }
        }
        /// <summary>
        /// Same copying rules as itemComparisonQualityBudgetMappings: it starts empty, assigning
        /// null throws, and the setter copies the incoming strings into an array the object owns.
        /// </summary>
        private string[] _defaultEntitlements = new string[0];
        [global::ProtoBuf.ProtoMember(78, Name = "defaultEntitlements", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string[] defaultEntitlements
        {
            get { return _defaultEntitlements; }
            // Resize then CopyTo on one line. Assigning a two-element array over a five-element
            // one shrinks the field to length 2, so the old trailing entries are gone.
            set { global::System.Array.Resize(ref _defaultEntitlements, value.Length); value.CopyTo(_defaultEntitlements, 0); }
        }
        /// <summary>
        /// The explicit null initializer is equivalent to having none and matches
        /// DefaultValue(null). Consumers must handle a missing EnergyBarMapping.
        /// </summary>
        private EnergyBarMapping _energyBarMapping = null;
        [global::ProtoBuf.ProtoMemberAttribute(79, IsRequired = false, Name = "energyBarMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public EnergyBarMapping energyBarMapping
        {
            get { return _energyBarMapping; }
            set { _energyBarMapping = value; }
        }
        /// <summary>
        /// Kept as a string: nothing here parses or validates it as a GUID, so any text round-trips
        /// unchanged.
        /// </summary>
        private string _itemLevelReductionSkillGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(85, IsRequired = false, Name = "itemLevelReductionSkillGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string itemLevelReductionSkillGuid
        {
            get { return _itemLevelReductionSkillGuid; }
            set { _itemLevelReductionSkillGuid = value; }
        }

        /// <summary>
        /// The Humanoid*Guid strings occupy consecutive tags 87 to 100, one per member, each
        /// defaulting to "" and each written only when non-empty.
        /// </summary>
        private string _HumanoidMilitiaGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(87, IsRequired = false, Name = "HumanoidMilitiaGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HumanoidMilitiaGuid
        {
            get { return _HumanoidMilitiaGuid; }
            set { _HumanoidMilitiaGuid = value; }
        }

        /// <summary>
        /// Tag 88, empty by default.
        /// </summary>
        private string _HumanoidEliteGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(88, IsRequired = false, Name = "HumanoidEliteGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HumanoidEliteGuid
        {
            get { return _HumanoidEliteGuid; }
            set { _HumanoidEliteGuid = value; }
        }

        /// <summary>
        /// Tag 89, empty by default.
        /// </summary>
        private string _HumanoidThiefGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(89, IsRequired = false, Name = "HumanoidThiefGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HumanoidThiefGuid
        {
            get { return _HumanoidThiefGuid; }
            set { _HumanoidThiefGuid = value; }
        }

        /// <summary>
        /// Tag 90, empty by default.
        /// </summary>
        private string _HumanoidSeekerGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(90, IsRequired = false, Name = "HumanoidSeekerGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HumanoidSeekerGuid
        {
            get { return _HumanoidSeekerGuid; }
            set { _HumanoidSeekerGuid = value; }
        }

        /// <summary>
        /// Tag 91, empty by default.
        /// </summary>
        private string _HumanoidAgileGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(91, IsRequired = false, Name = "HumanoidAgileGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HumanoidAgileGuid
        {
            get { return _HumanoidAgileGuid; }
            set { _HumanoidAgileGuid = value; }
        }

        /// <summary>
        /// Tag 92, empty by default.
        /// </summary>
        private string _HumanoidArcherGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(92, IsRequired = false, Name = "HumanoidArcherGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HumanoidArcherGuid
        {
            get { return _HumanoidArcherGuid; }
            set { _HumanoidArcherGuid = value; }
        }

        /// <summary>
        /// Tag 93, empty by default.
        /// </summary>
        private string _HumanoidLopurumGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(93, IsRequired = false, Name = "HumanoidLopurumGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HumanoidLopurumGuid
        {
            get { return _HumanoidLopurumGuid; }
            set { _HumanoidLopurumGuid = value; }
        }

        /// <summary>
        /// Tag 94, empty by default.
        /// </summary>
        private string _HumanoidSquadLeaderGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(94, IsRequired = false, Name = "HumanoidSquadLeaderGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HumanoidSquadLeaderGuid
        {
            get { return _HumanoidSquadLeaderGuid; }
            set { _HumanoidSquadLeaderGuid = value; }
        }

        /// <summary>
        /// Tag 95, empty by default.
        /// </summary>
        private string _HumanoidMercenaryGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(95, IsRequired = false, Name = "HumanoidMercenaryGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HumanoidMercenaryGuid
        {
            get { return _HumanoidMercenaryGuid; }
            set { _HumanoidMercenaryGuid = value; }
        }

        /// <summary>
        /// The name is used exactly as spelled for both the property and the wire Name, and tag 96
        /// identifies it in the data.
        /// </summary>
        private string _HumanoidCrowssbowmanGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(96, IsRequired = false, Name = "HumanoidCrowssbowmanGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HumanoidCrowssbowmanGuid
        {
            get { return _HumanoidCrowssbowmanGuid; }
            set { _HumanoidCrowssbowmanGuid = value; }
        }

        /// <summary>
        /// Tag 97, empty by default.
        /// </summary>
        private string _HumanoidCrowleaderGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(97, IsRequired = false, Name = "HumanoidCrowleaderGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HumanoidCrowleaderGuid
        {
            get { return _HumanoidCrowleaderGuid; }
            set { _HumanoidCrowleaderGuid = value; }
        }

        /// <summary>
        /// Tag 98, empty by default.
        /// </summary>
        private string _HumanoidGuardCaptainGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(98, IsRequired = false, Name = "HumanoidGuardCaptainGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HumanoidGuardCaptainGuid
        {
            get { return _HumanoidGuardCaptainGuid; }
            set { _HumanoidGuardCaptainGuid = value; }
        }

        /// <summary>
        /// Tag 99, empty by default.
        /// </summary>
        private string _HumanoidBruteGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(99, IsRequired = false, Name = "HumanoidBruteGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HumanoidBruteGuid
        {
            get { return _HumanoidBruteGuid; }
            set { _HumanoidBruteGuid = value; }
        }

        /// <summary>
        /// Tag 100, last of the Humanoid group.
        /// </summary>
        private string _HumanoidPapalGuardGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(100, IsRequired = false, Name = "HumanoidPapalGuardGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string HumanoidPapalGuardGuid
        {
            get { return _HumanoidPapalGuardGuid; }
            set { _HumanoidPapalGuardGuid = value; }
        }


        /// <summary>
        /// The tutorial*GuidStr strings take consecutive tags 101 to 108. Each is held as plain
        /// text, defaults to "", and is omitted while empty.
        /// </summary>
        private string _tutorialEquipItemGuidStr = "";
        [global::ProtoBuf.ProtoMemberAttribute(101, IsRequired = false, Name = "tutorialEquipItemGuidStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string tutorialEquipItemGuidStr
        {
            get { return _tutorialEquipItemGuidStr; }
            set { _tutorialEquipItemGuidStr = value; }
        }
        /// <summary>
        /// Tag 102, empty by default.
        /// </summary>
        private string _tutorialEquipModuleGuidStr = "";
        [global::ProtoBuf.ProtoMemberAttribute(102, IsRequired = false, Name = "tutorialEquipModuleGuidStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string tutorialEquipModuleGuidStr
        {
            get { return _tutorialEquipModuleGuidStr; }
            set { _tutorialEquipModuleGuidStr = value; }
        }
        /// <summary>
        /// Tag 103, empty by default.
        /// </summary>
        private string _tutorialShopSpecialItemGuidStr = "";
        [global::ProtoBuf.ProtoMemberAttribute(103, IsRequired = false, Name = "tutorialShopSpecialItemGuidStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string tutorialShopSpecialItemGuidStr
        {
            get { return _tutorialShopSpecialItemGuidStr; }
            set { _tutorialShopSpecialItemGuidStr = value; }
        }
        /// <summary>
        /// Tag 104, empty by default.
        /// </summary>
        private string _tutorialShopItemToHideGuidStr = "";
        [global::ProtoBuf.ProtoMemberAttribute(104, IsRequired = false, Name = "tutorialShopItemToHideGuidStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string tutorialShopItemToHideGuidStr
        {
            get { return _tutorialShopItemToHideGuidStr; }
            set { _tutorialShopItemToHideGuidStr = value; }
        }
        /// <summary>
        /// Tag 105, empty by default.
        /// </summary>
        private string _tutorialShopHeroicRank1GuidStr = "";
        [global::ProtoBuf.ProtoMemberAttribute(105, IsRequired = false, Name = "tutorialShopHeroicRank1GuidStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string tutorialShopHeroicRank1GuidStr
        {
            get { return _tutorialShopHeroicRank1GuidStr; }
            set { _tutorialShopHeroicRank1GuidStr = value; }
        }
        /// <summary>
        /// Tag 106. Paired by name with tag 107 below, but the two are stored independently.
        /// </summary>
        private string _tutorialForgeItemOneGuidStr = "";
        [global::ProtoBuf.ProtoMemberAttribute(106, IsRequired = false, Name = "tutorialForgeItemOneGuidStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string tutorialForgeItemOneGuidStr
        {
            get { return _tutorialForgeItemOneGuidStr; }
            set { _tutorialForgeItemOneGuidStr = value; }
        }
        /// <summary>
        /// Tag 107, empty by default.
        /// </summary>
        private string _tutorialForgeItemTwoGuidStr = "";
        [global::ProtoBuf.ProtoMemberAttribute(107, IsRequired = false, Name = "tutorialForgeItemTwoGuidStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string tutorialForgeItemTwoGuidStr
        {
            get { return _tutorialForgeItemTwoGuidStr; }
            set { _tutorialForgeItemTwoGuidStr = value; }
        }
        /// <summary>
        /// Tag 108, empty by default.
        /// </summary>
        private string _tutorialCampaignGuidStr = "";
        [global::ProtoBuf.ProtoMemberAttribute(108, IsRequired = false, Name = "tutorialCampaignGuidStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string tutorialCampaignGuidStr
        {
            get { return _tutorialCampaignGuidStr; }
            set { _tutorialCampaignGuidStr = value; }
        }
        /// <summary>
        /// The elite-mission floats at tags 111 to 115 all default to 0 and use the six-byte fixed
        /// encoding when non-zero. Their relation to one another is not computed here.
        /// </summary>
        private float _eliteMissionChanceInitial = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(111, IsRequired = false, Name = "eliteMissionChanceInitial", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float eliteMissionChanceInitial
        {
            get { return _eliteMissionChanceInitial; }
            set { _eliteMissionChanceInitial = value; }
        }
        /// <summary>
        /// Fixed float at tag 112, default 0.
        /// </summary>
        private float _eliteMissionChanceIncrease = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(112, IsRequired = false, Name = "eliteMissionChanceIncrease", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float eliteMissionChanceIncrease
        {
            get { return _eliteMissionChanceIncrease; }
            set { _eliteMissionChanceIncrease = value; }
        }
        /// <summary>
        /// Fixed float at tag 113, default 0.
        /// </summary>
        private float _eliteMissionScMultiplier = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(113, IsRequired = false, Name = "eliteMissionScMultiplier", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float eliteMissionScMultiplier
        {
            get { return _eliteMissionScMultiplier; }
            set { _eliteMissionScMultiplier = value; }
        }
        /// <summary>
        /// Fixed float at tag 114, default 0.
        /// </summary>
        private float _eliteMissionXpMultiplier = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(114, IsRequired = false, Name = "eliteMissionXpMultiplier", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float eliteMissionXpMultiplier
        {
            get { return _eliteMissionXpMultiplier; }
            set { _eliteMissionXpMultiplier = value; }
        }
        /// <summary>
        /// Fixed float at tag 115, default 0.
        /// </summary>
        private float _eliteMissionHtMultiplier = default(float);
        [global::ProtoBuf.ProtoMemberAttribute(115, IsRequired = false, Name = "eliteMissionHtMultiplier", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue(default(float))]
        public float eliteMissionHtMultiplier
        {
            get { return _eliteMissionHtMultiplier; }
            set { _eliteMissionHtMultiplier = value; }
        }
        /// <summary>
        /// An unsigned long written as a varint. The default 21600000 lies between 2^21 (2097152)
        /// and 2^28 (268435456), so it would take four varint bytes, but being the default it is
        /// omitted. The name carries no unit.
        /// </summary>
        private ulong _eliteMissionTimer = (ulong)21600000;
        [global::ProtoBuf.ProtoMemberAttribute(121, IsRequired = false, Name = "eliteMissionTimer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((ulong)21600000)]
        public ulong eliteMissionTimer
        {
            get { return _eliteMissionTimer; }
            set { _eliteMissionTimer = value; }
        }

        /// <summary>
        /// SuggestedMissionItemPowerValueA to F are six independent fixed floats at tags 116 to 120
        /// and 122, all defaulting to 0. This class does not combine them.
        /// </summary>
        private float _SuggestedMissionItemPowerValueA = (float)0;
        [global::ProtoBuf.ProtoMemberAttribute(116, IsRequired = false, Name = "SuggestedMissionItemPowerValueA", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        public float SuggestedMissionItemPowerValueA
        {
            get { return _SuggestedMissionItemPowerValueA; }
            set { _SuggestedMissionItemPowerValueA = value; }
        }
        /// <summary>
        /// Tag 117, default 0.
        /// </summary>
        private float _SuggestedMissionItemPowerValueB = (float)0;
        [global::ProtoBuf.ProtoMemberAttribute(117, IsRequired = false, Name = "SuggestedMissionItemPowerValueB", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        public float SuggestedMissionItemPowerValueB
        {
            get { return _SuggestedMissionItemPowerValueB; }
            set { _SuggestedMissionItemPowerValueB = value; }
        }
        /// <summary>
        /// Tag 118, default 0.
        /// </summary>
        private float _SuggestedMissionItemPowerValueC = (float)0;
        [global::ProtoBuf.ProtoMemberAttribute(118, IsRequired = false, Name = "SuggestedMissionItemPowerValueC", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        public float SuggestedMissionItemPowerValueC
        {
            get { return _SuggestedMissionItemPowerValueC; }
            set { _SuggestedMissionItemPowerValueC = value; }
        }
        /// <summary>
        /// Tag 119, default 0.
        /// </summary>
        private float _SuggestedMissionItemPowerValueD = (float)0;
        [global::ProtoBuf.ProtoMemberAttribute(119, IsRequired = false, Name = "SuggestedMissionItemPowerValueD", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        public float SuggestedMissionItemPowerValueD
        {
            get { return _SuggestedMissionItemPowerValueD; }
            set { _SuggestedMissionItemPowerValueD = value; }
        }
        /// <summary>
        /// Tag 120, default 0.
        /// </summary>
        private float _SuggestedMissionItemPowerValueE = (float)0;
        [global::ProtoBuf.ProtoMemberAttribute(120, IsRequired = false, Name = "SuggestedMissionItemPowerValueE", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        public float SuggestedMissionItemPowerValueE
        {
            get { return _SuggestedMissionItemPowerValueE; }
            set { _SuggestedMissionItemPowerValueE = value; }
        }
        /// <summary>
        /// Tag 122, which sits after eliteMissionTimer's tag 121 even though F is declared last in
        /// its group.
        /// </summary>
        private float _SuggestedMissionItemPowerValueF = (float)0;
        [global::ProtoBuf.ProtoMemberAttribute(122, IsRequired = false, Name = "SuggestedMissionItemPowerValueF", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0)]
        public float SuggestedMissionItemPowerValueF
        {
            get { return _SuggestedMissionItemPowerValueF; }
            set { _SuggestedMissionItemPowerValueF = value; }
        }
        /// <summary>
        /// Single Resource object, null unless set or present in the input.
        /// </summary>
        private Resource _userFriendHirelingReward;
        [global::ProtoBuf.ProtoMemberAttribute(123, IsRequired = false, Name = "userFriendHirelingReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Resource userFriendHirelingReward
        {
            get { return _userFriendHirelingReward; }
            set { _userFriendHirelingReward = value; }
        }
        /// <summary>
        /// Separate Resource object at tag 124, also starting null.
        /// </summary>
        private Resource _userNonFriendHirelingReward;
        [global::ProtoBuf.ProtoMemberAttribute(124, IsRequired = false, Name = "userNonFriendHirelingReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Resource userNonFriendHirelingReward
        {
            get { return _userNonFriendHirelingReward; }
            set { _userNonFriendHirelingReward = value; }
        }
        /// <summary>
        /// The float nearest 0.3 is not exactly 0.3. Because the initializer and the attribute both
        /// cast 0.3 to float, they hold the same bits, so the default comparison still matches and
        /// an unchanged value is omitted. The member name is used as spelled.
        /// </summary>
        private float _hirelingRewardForulaMultiplier = (float)0.3;
        [global::ProtoBuf.ProtoMemberAttribute(125, IsRequired = false, Name = "hirelingRewardForulaMultiplier", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
        [global::System.ComponentModel.DefaultValue((float)0.3)]
        public float hirelingRewardForulaMultiplier
        {
            get { return _hirelingRewardForulaMultiplier; }
            set { _hirelingRewardForulaMultiplier = value; }
        }
        /// <summary>
        /// Plain string with default "", written only when non-empty.
        /// </summary>
        private string _itemPowerBonusSkillGuid = "";
        [global::ProtoBuf.ProtoMemberAttribute(126, IsRequired = false, Name = "itemPowerBonusSkillGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string itemPowerBonusSkillGuid
        {
            get { return _itemPowerBonusSkillGuid; }
            set { _itemPowerBonusSkillGuid = value; }
        }

        /// <summary>
        /// String array starting empty. An empty array writes nothing for tag 127.
        /// </summary>
        private string[] _eyePatchLootTemplateIds = new string[0];
        [global::ProtoBuf.ProtoMember(127, Name = "eyePatchLootTemplateIds", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string[] eyePatchLootTemplateIds
        {
            get { return _eyePatchLootTemplateIds; }
            // Copy-on-assign setter: assigning null throws, and the strings are copied into an
            // array this object owns.
            set { global::System.Array.Resize(ref _eyePatchLootTemplateIds, value.Length); value.CopyTo(_eyePatchLootTemplateIds, 0); }
        }
        
        /// <summary>
        /// Array of the nested MissionLevelMapping messages, starting empty. Each element is
        /// written as its own length-prefixed entry under tag 128.
        /// </summary>
        private MissionLevelMapping[] _missionLevelMapping = new MissionLevelMapping[0];
        [global::ProtoBuf.ProtoMember(128, Name = "missionLevelMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public MissionLevelMapping[] missionLevelMapping
        {
            get { return _missionLevelMapping; }
            set
            {
                // Resize to the incoming length, keeping the same array when the length is
                // unchanged, before CopyTo overwrites every slot. The element objects themselves
                // are shared with the caller's array.
                global::System.Array.Resize(ref _missionLevelMapping, value.Length);
                value.CopyTo(_missionLevelMapping, 0);
            }
        }
        
  
    /// <summary>
    /// Starts null and is created only when protobuf-net asks for it with createIfMissing set. It
    /// stores fields whose tags this class does not declare, so they are written back out when the
    /// object is serialized again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Explicit interface implementation, reachable only through an IExtensible reference. The
    /// shared helper creates the store lazily through the ref parameter and returns null when none
    /// exists and createIfMissing is false.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    #region Nested Types
    /// <summary>
    /// Element type of itemComparisonQualityBudgetMappings. It pairs one Quality.EQuality with one
    /// double, and the array may hold several entries for the same quality because nothing here
    /// checks for duplicates.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ItemComparisonQualityBudgetMapping")]
    public class ItemComparisonQualityBudgetMapping : global::ProtoBuf.IExtensible
    {
      public ItemComparisonQualityBudgetMapping() {}
      
      /// <summary>
      /// Defaults to Quality.EQuality.Mundane in both places. The enum is written as the varint of
      /// its numeric value, and an entry set to Mundane omits tag 1.
      /// </summary>
      private Quality.EQuality _quality = Quality.EQuality.Mundane;
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = "quality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(Quality.EQuality.Mundane)]
      public Quality.EQuality quality
      {
          get { return _quality; }
          set { _quality = value; }
      }
      
      /// <summary>
      /// Default 0.0. An entry with both the Mundane quality and a 0.0 value writes no fields at
      /// all, leaving only an empty element in the array.
      /// </summary>
      private double _value = default(double);
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = "value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(double))]
      public double value
      {
          get { return _value; }
          set { _value = value; }
      }
      /// <summary>
      /// Each nested message has its own extension store, independent of the outer message's store.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Sub-message held by Globals.energyBarMapping. Its defaults apply only once an instance
    /// exists, because the outer member starts null.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EnergyBarMapping")]
    public class EnergyBarMapping : global::ProtoBuf.IExtensible
    {
      public EnergyBarMapping() {}
      
      /// <summary>
      /// An unsigned int, so it cannot hold a negative value, with default 40.
      /// </summary>
      private uint _baseMaxEnergy = (uint)40;
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = "baseMaxEnergy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue((uint)40)]
      public uint baseMaxEnergy
      {
          get { return _baseMaxEnergy; }
          set { _baseMaxEnergy = value; }
      }
      /// <summary>
      /// Default 40, the same as baseMaxEnergy, but a separate field. The name is used as spelled.
      /// </summary>
      private uint _initalMaxEnergy = (uint)40;
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = "initalMaxEnergy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue((uint)40)]
      public uint initalMaxEnergy
      {
          get { return _initalMaxEnergy; }
          set { _initalMaxEnergy = value; }
      }
      /// <summary>
      /// A signed int with default 1, so a negative step can be stored and would cost ten bytes on
      /// the wire.
      /// </summary>
      private int _energyIncrementStep = (int)1;
      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = false, Name = "energyIncrementStep", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue((int)1)]
      public int energyIncrementStep
      {
          get { return _energyIncrementStep; }
          set { _energyIncrementStep = value; }
      }
      /// <summary>
      /// Default 8. At the defaults, the 40 of the max-energy fields is exactly five times this
      /// value.
      /// </summary>
      private int _missionEnergyCost = (int)8;
      [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name = "missionEnergyCost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue((int)8)]
      public int missionEnergyCost
      {
          get { return _missionEnergyCost; }
          set { _missionEnergyCost = value; }
      }

      /// <summary>
      /// Going by its name, the default 120 is two minutes. An unsigned long varint, omitted while
      /// 120.
      /// </summary>
      private ulong _timeIncrementStepInSeconds = (ulong)120;
      [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = false, Name = "timeIncrementStepInSeconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue((ulong)120)]
      public ulong timeIncrementStepInSeconds
        {
          get { return _timeIncrementStepInSeconds; }
          set { _timeIncrementStepInSeconds = value; }
      }
        /// <summary>
        /// A signed int with default 0. Unlike the unsigned maxima, it can hold a negative value.
        /// </summary>
        private int _minimumAllowedEnergy = default(int);
        [global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name = "minimumAllowedEnergy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int minimumAllowedEnergy {
          get { return _minimumAllowedEnergy; }
          set { _minimumAllowedEnergy = value; }
        }
        /// <summary>
        /// Resources cost inside the energy sub-message, null until assigned.
        /// </summary>
        private Resources _energyRefillCosts;
        [global::ProtoBuf.ProtoMemberAttribute(7, IsRequired = false, Name = "energyRefillCosts", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Resources energyRefillCosts {
          get { return _energyRefillCosts; }
          set { _energyRefillCosts = value; }
        }
        /// <summary>
        /// Defaults to true, so only false is ever written. A reader that finds no tag 8 ends at
        /// true, which means clearing this flag is the only change that reaches the output.
        /// </summary>
        private bool _reduceEnergyOnRetry = (bool)true;
        [global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name = "reduceEnergyOnRetry", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue((bool)true)]
        public bool reduceEnergyOnRetry
        {
            get { return _reduceEnergyOnRetry; }
            set { _reduceEnergyOnRetry = value; }
        }
        /// <summary>
        /// Extension store for this sub-message, created lazily like the outer one.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Element type of missionLevelMapping. It pairs a level with a recommendation value. Nothing
    /// here orders the entries or prevents two entries with the same level.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionLevelMapping")]
    public class MissionLevelMapping : global::ProtoBuf.IExtensible
    {
      public MissionLevelMapping() {}
      
      /// <summary>
      /// Unsigned with default 0, so an entry for level 0 omits this field.
      /// </summary>
      private uint _missionLevel = default(uint);
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name = "missionLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
      public uint missionLevel
      {
          get { return _missionLevel; }
          set { _missionLevel = value; }
      }
      /// <summary>
      /// Unsigned with default 0. An entry whose two values are both 0 writes an empty element.
      /// </summary>
      private uint _powRecommendation = default(uint);
      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name = "powRecommendation", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
      public uint powRecommendation
      {
          get { return _powRecommendation; }
          set { _powRecommendation = value; }
      }
      /// <summary>
      /// Extension store for MissionLevelMapping, holding any undeclared tags found in each
      /// element.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
        #endregion
  }
}
