/*
 * Defines protobuf-net message contracts: a large request that carries many static game
 * configuration tables, the empty reply to that request, a field-less request type, and a loot
 * roll simulation request with its response. Each class holds its data in private backing fields
 * and exposes them through public properties whose ProtoMember tag numbers, not names or
 * declaration order, identify each field in the binary encoding. Almost every member is optional
 * with a declared default, so protobuf-net writes a field only when its value differs from that
 * default. Every class also implements IExtensible, which keeps fields with undeclared tag numbers
 * so that decoding and re-encoding an instance does not drop them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
using AcierProtocol;

namespace AcierProtocol
{
	/// <summary>
	/// Every table here is an optional nested message whose default is null, so an instance can
	/// carry any subset of the tables. A table that was not sent is still null after decoding, so
	/// code reading this request has to check each member for null before using it.
	/// </summary>
	[Serializable, ProtoContract(Name = @"UpdateStaticsRequest")]
	public class UpdateStaticsRequest : IExtensible
	{
		/// <summary>
		/// Starts as null and stays null unless a table is assigned, which keeps it equal to its
		/// DefaultValue and off the wire.
		/// </summary>
		private LootMasterTable _lootMasterTable;

		/// <summary>
		/// Tag 1 with DataFormat.Default writes the nested table as a length-delimited embedded
		/// message. IsRequired = false together with DefaultValue(null) tells protobuf-net to skip
		/// this member while it is null, and not to treat its absence as an error when reading.
		/// </summary>
		[ProtoMember(1, IsRequired = false, Name = @"lootMasterTable", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public LootMasterTable lootMasterTable
		{
			get { return _lootMasterTable; }
			set { _lootMasterTable = value; }
		}

		private MissionConfigurations _missionConfigurations;

		[ProtoMember(2, IsRequired = false, Name = @"missionConfigurations", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public MissionConfigurations missionConfigurations
		{
			get { return _missionConfigurations; }
			set { _missionConfigurations = value; }
		}

		private AssassinLevelToMissionBudget _assassinLevelToMissionBudget;

		[ProtoMember(3, IsRequired = false, Name = @"assassinLevelToMissionBudget", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public AssassinLevelToMissionBudget assassinLevelToMissionBudget
		{
			get { return _assassinLevelToMissionBudget; }
			set { _assassinLevelToMissionBudget = value; }
		}

		private AvatarClassDefinitions _avatarClassDefinitions;

		[ProtoMember(4, IsRequired = false, Name = @"avatarClassDefinitions", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public AvatarClassDefinitions avatarClassDefinitions
		{
			get { return _avatarClassDefinitions; }
			set { _avatarClassDefinitions = value; }
		}

		private ItemSellMapping _itemSellMapping;

		/// <summary>
		/// No member of this class uses tag 5, and numbering jumps from 4 to 6. Gaps are allowed,
		/// but any new member needs a tag not already taken in this class, because two members with
		/// the same tag cannot be told apart in the encoded bytes.
		/// </summary>
		[ProtoMember(6, IsRequired = false, Name = @"itemSellMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public ItemSellMapping itemSellMapping
		{
			get { return _itemSellMapping; }
			set { _itemSellMapping = value; }
		}

		private XpPerLevelTable _xpPerLevelTable;

		[ProtoMember(7, IsRequired = false, Name = @"xpPerLevelTable", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public XpPerLevelTable xpPerLevelTable
		{
			get { return _xpPerLevelTable; }
			set { _xpPerLevelTable = value; }
		}

		private LocationUnlockMappings _locationUnlockMappings;

		[ProtoMember(8, IsRequired = false, Name = @"locationUnlockMappings", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public LocationUnlockMappings locationUnlockMappings
		{
			get { return _locationUnlockMappings; }
			set { _locationUnlockMappings = value; }
		}

		private Globals _globals;

		[ProtoMember(9, IsRequired = false, Name = @"globals", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public Globals globals
		{
			get { return _globals; }
			set { _globals = value; }
		}

		private LevelSliceToRewardMapping _levelSliceToRewardMapping;

		/// <summary>
		/// Tag 10 is also unused, so this table is numbered 11; only the number matters for
		/// matching the field on the wire.
		/// </summary>
		[ProtoMember(11, IsRequired = false, Name = @"levelSliceToRewardMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public LevelSliceToRewardMapping levelSliceToRewardMapping
		{
			get { return _levelSliceToRewardMapping; }
			set { _levelSliceToRewardMapping = value; }
		}

		private TimeToHardCurrencyMapping _timeToHardCurrencyMapping;

		[ProtoMember(12, IsRequired = false, Name = @"timeToHardCurrencyMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public TimeToHardCurrencyMapping timeToHardCurrencyMapping
		{
			get { return _timeToHardCurrencyMapping; }
			set { _timeToHardCurrencyMapping = value; }
		}

		private ShopTable _shopTable;

		[ProtoMember(13, IsRequired = false, Name = @"shopTable", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public ShopTable shopTable
		{
			get { return _shopTable; }
			set { _shopTable = value; }
		}

		private StoryMissionRewardMapping _storyMissionRewardMapping;

		[ProtoMember(14, IsRequired = false, Name = @"storyMissionRewardMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public StoryMissionRewardMapping storyMissionRewardMapping
		{
			get { return _storyMissionRewardMapping; }
			set { _storyMissionRewardMapping = value; }
		}

		private InventorySlotCostsMapping _inventorySlotCostsMapping;

		[ProtoMember(16, IsRequired = false, Name = @"inventorySlotCostsMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public InventorySlotCostsMapping inventorySlotCostsMapping
		{
			get { return _inventorySlotCostsMapping; }
			set { _inventorySlotCostsMapping = value; }
		}

		private AssassinSlotCostsMapping _assassinSlotCostsMapping;

		[ProtoMember(17, IsRequired = false, Name = @"assassinSlotCostsMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public AssassinSlotCostsMapping assassinSlotCostsMapping
		{
			get { return _assassinSlotCostsMapping; }
			set { _assassinSlotCostsMapping = value; }
		}

		private MissionCatalog _missionCatalog;

		[ProtoMember(18, IsRequired = false, Name = @"missionCatalog", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public MissionCatalog missionCatalog
		{
			get { return _missionCatalog; }
			set { _missionCatalog = value; }
		}

		private MissionList _missionList;

		[ProtoMember(19, IsRequired = false, Name = @"missionList", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public MissionList missionList
		{
			get { return _missionList; }
			set { _missionList = value; }
		}

		private RandomNumberBlob _randomNumberBlob;

		[ProtoMember(20, IsRequired = false, Name = @"randomNumberBlob", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public RandomNumberBlob randomNumberBlob
		{
			get { return _randomNumberBlob; }
			set { _randomNumberBlob = value; }
		}

		private MissionBlackList _missionBlackList;

		[ProtoMember(21, IsRequired = false, Name = @"missionBlackList", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public MissionBlackList missionBlackList
		{
			get { return _missionBlackList; }
			set { _missionBlackList = value; }
		}

		private MaxFriendsMapping _maxFriendsMapping;

		[ProtoMember(22, IsRequired = false, Name = @"maxFriendsMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public MaxFriendsMapping maxFriendsMapping
		{
			get { return _maxFriendsMapping; }
			set { _maxFriendsMapping = value; }
		}

		private AchievementCategoryMapping _achievementCategoryMapping;

		[ProtoMember(24, IsRequired = false, Name = @"achievementCategoryMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public AchievementCategoryMapping achievementCategoryMapping
		{
			get { return _achievementCategoryMapping; }
			set { _achievementCategoryMapping = value; }
		}

		private AchievementMapping _achievementMapping;

		[ProtoMember(25, IsRequired = false, Name = @"achievementMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public AchievementMapping achievementMapping
		{
			get { return _achievementMapping; }
			set { _achievementMapping = value; }
		}

		private MailTemplates _mailTemplates;

		[ProtoMember(26, IsRequired = false, Name = @"mailTemplates", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public MailTemplates mailTemplates
		{
			get { return _mailTemplates; }
			set { _mailTemplates = value; }
		}

		private DailyRewardMapping _dailyRewardMapping;

		[ProtoMember(27, IsRequired = false, Name = @"dailyRewardMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public DailyRewardMapping dailyRewardMapping
		{
			get { return _dailyRewardMapping; }
			set { _dailyRewardMapping = value; }
		}

		private DailyRewardBuyBackMapping _dailyRewardBuyBackMapping;

		[ProtoMember(28, IsRequired = false, Name = @"dailyRewardBuyBackMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public DailyRewardBuyBackMapping dailyRewardBuyBackMapping
		{
			get { return _dailyRewardBuyBackMapping; }
			set { _dailyRewardBuyBackMapping = value; }
		}

		private GameDbMapping _gameDbMapping;

		[ProtoMember(29, IsRequired = false, Name = @"gameDbMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public GameDbMapping gameDbMapping
		{
			get { return _gameDbMapping; }
			set { _gameDbMapping = value; }
		}

		private ResourceCostMapping _resourceCostMapping;

		[ProtoMember(30, IsRequired = false, Name = @"resourceCostMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public ResourceCostMapping resourceCostMapping
		{
			get { return _resourceCostMapping; }
			set { _resourceCostMapping = value; }
		}

		private ChallengeRewardMultiplierMapping _challengeRewardMultiplierMapping;

		[ProtoMember(31, IsRequired = false, Name = @"challengeRewardMultiplierMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public ChallengeRewardMultiplierMapping challengeRewardMultiplierMapping
		{
			get { return _challengeRewardMultiplierMapping; }
			set { _challengeRewardMultiplierMapping = value; }
		}

		private SkillTrainingTimeMapping _skillTrainingTimeMapping;

		[ProtoMember(32, IsRequired = false, Name = @"skillTrainingTimeMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public SkillTrainingTimeMapping skillTrainingTimeMapping
		{
			get { return _skillTrainingTimeMapping; }
			set { _skillTrainingTimeMapping = value; }
		}

		private RequiredSkillPointsMapping _requiredSkillPointsMapping;

		[ProtoMember(33, IsRequired = false, Name = @"requiredSkillPointsMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public RequiredSkillPointsMapping requiredSkillPointsMapping
		{
			get { return _requiredSkillPointsMapping; }
			set { _requiredSkillPointsMapping = value; }
		}

		private EventTemplates _eventTemplates;

		/// <summary>
		/// Numbering skips 34 before this member, just as it skips 15 before
		/// inventorySlotCostsMapping and 23 before achievementCategoryMapping.
		/// </summary>
		[ProtoMember(35, IsRequired = false, Name = @"eventTemplates", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public EventTemplates eventTemplates
		{
			get { return _eventTemplates; }
			set { _eventTemplates = value; }
		}

		private PushNotificationTemplates _pushNotificationTemplates;

		[ProtoMember(36, IsRequired = false, Name = @"pushNotificationTemplates", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public PushNotificationTemplates pushNotificationTemplates
		{
			get { return _pushNotificationTemplates; }
			set { _pushNotificationTemplates = value; }
		}

		private ForgeMapping _forgeMapping;

		/// <summary>
		/// Tag 37 is not used by any member, so this table takes 38.
		/// </summary>
		[ProtoMember(38, IsRequired = false, Name = @"forgeMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public ForgeMapping forgeMapping
		{
			get { return _forgeMapping; }
			set { _forgeMapping = value; }
		}

		private MysteryBoxMapping _mysteryBoxMapping;

		[ProtoMember(39, IsRequired = false, Name = @"mysteryBoxMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public MysteryBoxMapping mysteryBoxMapping
		{
			get { return _mysteryBoxMapping; }
			set { _mysteryBoxMapping = value; }
		}

		private EntitlementMapping _entitlementMapping;

		[ProtoMember(40, IsRequired = false, Name = @"entitlementMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public EntitlementMapping entitlementMapping
		{
			get { return _entitlementMapping; }
			set { _entitlementMapping = value; }
		}

		private CampaignCatalog _campaignCatalog;

		[ProtoMember(41, IsRequired = false, Name = @"campaignCatalog", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public CampaignCatalog campaignCatalog
		{
			get { return _campaignCatalog; }
			set { _campaignCatalog = value; }
		}

		private HeroicRankMapping _heroicRankMapping;

		[ProtoMember(42, IsRequired = false, Name = @"heroicRankMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public HeroicRankMapping heroicRankMapping
		{
			get { return _heroicRankMapping; }
			set { _heroicRankMapping = value; }
		}

		private MissionUnlockMapping _missionUnlockMapping;

		[ProtoMember(43, IsRequired = false, Name = @"missionUnlockMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public MissionUnlockMapping missionUnlockMapping
		{
			get { return _missionUnlockMapping; }
			set { _missionUnlockMapping = value; }
		}

		private MissionLootScalingMapping _missionLootScalingMapping;

		[ProtoMember(44, IsRequired = false, Name = @"missionLootScalingMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public MissionLootScalingMapping missionLootScalingMapping
		{
			get { return _missionLootScalingMapping; }
			set { _missionLootScalingMapping = value; }
		}

		private QuestGenerationMapping _questGenerationMapping;

		[ProtoMember(45, IsRequired = false, Name = @"questGenerationMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public QuestGenerationMapping questGenerationMapping
		{
			get { return _questGenerationMapping; }
			set { _questGenerationMapping = value; }
		}

		private MissionAlternatives _missionAlternatives;

		[ProtoMember(46, IsRequired = false, Name = @"missionAlternatives", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public MissionAlternatives missionAlternatives
		{
			get { return _missionAlternatives; }
			set { _missionAlternatives = value; }
		}

		private QualitySettingsMapping _qualitySettingsMapping;

		[ProtoMember(47, IsRequired = false, Name = @"qualitySettingsMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public QualitySettingsMapping qualitySettingsMapping
		{
			get { return _qualitySettingsMapping; }
			set { _qualitySettingsMapping = value; }
		}

		private MissionTypeLootMapping _missionTypeLootMapping;

		[ProtoMember(48, IsRequired = false, Name = @"missionTypeLootMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public MissionTypeLootMapping missionTypeLootMapping
		{
			get { return _missionTypeLootMapping; }
			set { _missionTypeLootMapping = value; }
		}

		private TutorialCategoryMapping _tutorialCategoryMapping;

		[ProtoMember(49, IsRequired = false, Name = @"tutorialCategoryMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public TutorialCategoryMapping tutorialCategoryMapping
		{
			get { return _tutorialCategoryMapping; }
			set { _tutorialCategoryMapping = value; }
		}

		private OverflowMapping _overflowMapping;

		[ProtoMember(50, IsRequired = false, Name = @"overflowMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public OverflowMapping overflowMapping
		{
			get { return _overflowMapping; }
			set { _overflowMapping = value; }
		}

		private MailBoxMapping _mailBoxMapping;

		[ProtoMember(51, IsRequired = false, Name = @"mailBoxMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public MailBoxMapping mailBoxMapping
		{
			get { return _mailBoxMapping; }
			set { _mailBoxMapping = value; }
		}

		private LevelSkillPointMapping _levelSkillPointMapping;

		[ProtoMember(52, IsRequired = false, Name = @"levelSkillPointMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public LevelSkillPointMapping levelSkillPointMapping
		{
			get { return _levelSkillPointMapping; }
			set { _levelSkillPointMapping = value; }
		}

		private SecondSkillTreeCostMapping _secondSkillTreeCostMapping;

		[ProtoMember(53, IsRequired = false, Name = @"secondSkillTreeCostMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public SecondSkillTreeCostMapping secondSkillTreeCostMapping
		{
			get { return _secondSkillTreeCostMapping; }
			set { _secondSkillTreeCostMapping = value; }
		}

		private EventsUserFriendlyMapping _eventsUserFriendlyMapping;

		[ProtoMember(54, IsRequired = false, Name = @"eventsUserFriendlyMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public EventsUserFriendlyMapping eventsUserFriendlyMapping
		{
			get { return _eventsUserFriendlyMapping; }
			set { _eventsUserFriendlyMapping = value; }
		}

		private CounterTypeLocaKeyMapping _counterTypeLocaKeyMapping;

		[ProtoMember(55, IsRequired = false, Name = @"counterTypeLocaKeyMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public CounterTypeLocaKeyMapping counterTypeLocaKeyMapping
		{
			get { return _counterTypeLocaKeyMapping; }
			set { _counterTypeLocaKeyMapping = value; }
		}

		private ExclusiveContentMapping _exclusiveContentMapping;

		/// <summary>
		/// Tag 57 follows 55 here because 56 belongs to articyPerforceChangeList, which is declared
		/// further down. protobuf-net orders fields by tag number, so declaration position has no
		/// effect on the encoding.
		/// </summary>
		[ProtoMember(57, IsRequired = false, Name = @"exclusiveContentMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public ExclusiveContentMapping exclusiveContentMapping
		{
			get { return _exclusiveContentMapping; }
			set { _exclusiveContentMapping = value; }
		}

		private ResourcePropertiesMapping _resourcePropertiesMapping;

		[ProtoMember(58, IsRequired = false, Name = @"resourcePropertiesMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public ResourcePropertiesMapping resourcePropertiesMapping
		{
			get { return _resourcePropertiesMapping; }
			set { _resourcePropertiesMapping = value; }
		}

		private AdColonyRewardMapping _adColonyRewardMapping;

		[ProtoMember(59, IsRequired = false, Name = @"adColonyRewardMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public AdColonyRewardMapping adColonyRewardMapping
		{
			get { return _adColonyRewardMapping; }
			set { _adColonyRewardMapping = value; }
		}

		private GeneratedLeaderBoardMapping _generatedLeaderBoardMapping;

		[ProtoMember(60, IsRequired = false, Name = @"generatedLeaderBoardMapping", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public GeneratedLeaderBoardMapping generatedLeaderBoardMapping
		{
			get { return _generatedLeaderBoardMapping; }
			set { _generatedLeaderBoardMapping = value; }
		}

		/// <summary>
		/// The only scalar in this request. It is an int that starts at 0, which matches its
		/// DefaultValue, so it is omitted from the output until a nonzero value is set.
		/// </summary>
		private int _articyPerforceChangeList;

		/// <summary>
		/// TwosComplement encodes the int as a plain varint. For example, 300 takes two bytes, but
		/// any negative value is sign-extended to 64 bits and takes ten. A value of 0 equals the
		/// declared default and is not written, so after decoding, an explicit 0 and a missing
		/// field look the same.
		/// </summary>
		[ProtoMember(56, IsRequired = false, Name = @"articyPerforceChangeList", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int articyPerforceChangeList
		{
			get { return _articyPerforceChangeList; }
			set { _articyPerforceChangeList = value; }
		}

		/// <summary>
		/// Null until protobuf-net needs it. It then holds any fields whose tags this class does
		/// not declare, so they survive a decode followed by an encode.
		/// </summary>
		private IExtension extensionObject;

		/// <summary>
		/// The field is passed by ref so the Extensible helper can create the extension object and
		/// store it back when createIfMissing is true. When createIfMissing is false and nothing
		/// was stored yet, no object is created.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Declares no members, so an instance normally encodes to an empty payload. Any fields that
	/// arrive are kept only in the extension object.
	/// </summary>
	[Serializable, ProtoContract(Name = @"UpdateStaticsResponse")]
	public class UpdateStaticsResponse : IExtensible
	{
		/// <summary>
		/// Same role as in the request above: a lazily created store for undeclared fields.
		/// </summary>
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Also declares no fields of its own. Its encoded form is empty unless extension data was
	/// captured while decoding.
	/// </summary>
	[Serializable, ProtoContract(Name = @"ClearStoryMissionsRequest")]
	public class ClearStoryMissionsRequest : IExtensible
	{
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Two optional fields, both with defaults that protobuf-net skips when writing, so a freshly
	/// constructed instance encodes to zero bytes.
	/// </summary>
	[Serializable, ProtoContract(Name = @"SimulateLootRollRequest")]
	public class SimulateLootRollRequest : IExtensible
	{
		/// <summary>
		/// Initialised to "" to match DefaultValue(""). An unset code and an empty code are
		/// therefore both omitted when written, and both read back as "".
		/// </summary>
		private string _rollCode = "";

		[ProtoMember(1, IsRequired = false, Name = @"rollCode", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string rollCode
		{
			get { return _rollCode; }
			set { _rollCode = value; }
		}

		private bool _giveLoot;

		/// <summary>
		/// The default is false, so only true is ever written. A missing field and an explicit
		/// false decode to the same value.
		/// </summary>
		[ProtoMember(2, IsRequired = false, Name = @"giveLoot", DataFormat = DataFormat.Default)]
		[DefaultValue(false)]
		public bool giveLoot
		{
			get { return _giveLoot; }
			set { _giveLoot = value; }
		}

		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Combines a text field, two repeated lists and two 64-bit values. Tags run 1, 2, 3, 5, 6, and
	/// no member uses 4.
	/// </summary>
	[Serializable, ProtoContract(Name = @"SimulateLootRollResponse")]
	public class SimulateLootRollResponse : IExtensible
	{
		private string _rollInformation = "";

		[ProtoMember(1, IsRequired = false, Name = @"rollInformation", DataFormat = DataFormat.Default)]
		[DefaultValue("")]
		public string rollInformation
		{
			get { return _rollInformation; }
			set { _rollInformation = value; }
		}

		/// <summary>
		/// Starts as an empty array rather than null. The setter below dereferences its argument
		/// before assigning, so assigning null throws and leaves this field unchanged, and the
		/// getter never returns null.
		/// </summary>
		private InventoryElement[] _elements = new InventoryElement[0];

		/// <summary>
		/// Without IsRequired or DefaultValue, this array is treated as a repeated field. Each
		/// entry is written as its own tagged item under tag 2, and an empty array writes nothing.
		/// </summary>
		[ProtoMember(2, Name = @"elements", DataFormat = DataFormat.Default)]
		public InventoryElement[] elements
		{
			// Returns the internal array itself, so writing to its slots changes this message
			// directly.
			get { return _elements; }
			// The argument must not be null, because value.Length is read first and a null value
			// throws before anything is assigned.
			set
			{
				// Reshapes the backing array to the incoming length. For example, with 0 stored
				// and 3 incoming, Resize allocates a 3-slot array. When the lengths already match,
				// Array.Resize keeps the existing array instance.
				Array.Resize(ref _elements, value.Length);
				// Fills the resized array from the argument, so the message keeps its own array.
				// Later changes to the caller's array object, such as replacing a slot, do not
				// show up here.
				value.CopyTo(_elements, 0);
			}
		}

		/// <summary>
		/// Uses the same pattern as elements: an empty starting array, repeated under tag 3, and a
		/// setter that resizes and copies.
		/// </summary>
		private ResourceFromTemplate[] _resources = new ResourceFromTemplate[0];

		[ProtoMember(3, Name = @"resources", DataFormat = DataFormat.Default)]
		public ResourceFromTemplate[] resources
		{
			get { return _resources; }
			set
			{
				// As above, a null value throws here, and mismatched lengths cause a reallocation
				// before the copy.
				Array.Resize(ref _resources, value.Length);
				value.CopyTo(_resources, 0);
			}
		}

		/// <summary>
		/// A 64-bit signed value written as a TwosComplement varint. It starts at 0, the declared
		/// default, so it is left out of the encoding until set to something else.
		/// </summary>
		private long _currentVersionHash;

		[ProtoMember(5, IsRequired = false, Name = @"currentVersionHash", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0L)]
		public long currentVersionHash
		{
			get { return _currentVersionHash; }
			set { _currentVersionHash = value; }
		}

		/// <summary>
		/// Like currentVersionHash, a value of 0 is not written. A hash that happens to equal 0 is
		/// therefore indistinguishable from an unset one after decoding.
		/// </summary>
		private long _rollCodeHash;

		[ProtoMember(6, IsRequired = false, Name = @"rollCodeHash", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(0L)]
		public long rollCodeHash
		{
			get { return _rollCodeHash; }
			set { _rollCodeHash = value; }
		}

		/// <summary>
		/// Holds fields with tags this response does not declare, including the unused 4. It is
		/// created only on demand through the method below.
		/// </summary>
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
