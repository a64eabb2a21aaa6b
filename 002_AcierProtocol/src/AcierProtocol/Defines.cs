/*
 * Declares the enumerations used in the protocol's serialized data, each marked for protobuf-net.
 * A field of one of these types is written as its integer value, and the ProtoEnum attribute gives
 * the proto name and number. Every member with that attribute states its value explicitly. The
 * members without it are aliases that reuse an existing value, so code may use either name, but
 * the two cannot be told apart once stored or sent. Because an alias and its target are the same
 * number, Enum.ToString may return either name, and a switch cannot list both as separate cases.
 * Many of these enums start at 1 or skip numbers, so default(T), which is 0, has no name there.
 */
using ProtoBuf;
namespace AcierProtocol
{
	/// <summary>
	/// Zero is AlvoRia, so a language field left at its default reads as AlvoRia rather than as any
	/// language_REGION locale.
	/// </summary>
	[ProtoContract (Name = "ELanguages")]
	public enum ELanguages
	{
		[ProtoEnum (Name = "AlvoRia", Value = 0)]
		AlvoRia = 0,
		[ProtoEnum (Name = "en_US", Value = 1)]
		en_US = 1,
		/// <summary>
		/// English is another name for en_US (1), not for en_GB (2). A test against English also
		/// matches a value set as en_US.
		/// </summary>
		English = en_US,
		[ProtoEnum (Name = "en_GB", Value = 2)]
		en_GB = 2,
		[ProtoEnum (Name = "de_DE", Value = 3)]
		de_DE = 3,
		[ProtoEnum (Name = "es_ES", Value = 4)]
		es_ES = 4,
		[ProtoEnum (Name = "it_IT", Value = 5)]
		it_IT = 5,
		[ProtoEnum (Name = "ja_JP", Value = 6)]
		ja_JP = 6,
		/// <summary>
		/// eJapan, eRussia, eSimplifiedChinese and eTraditionalChinese each equal the locale
		/// declared just above them, so printing such a value may give either spelling.
		/// </summary>
		eJapan = ja_JP,
		[ProtoEnum (Name = "ko_KR", Value = 7)]
		ko_KR = 7,
		[ProtoEnum (Name = "pt_BR", Value = 8)]
		pt_BR = 8,
		[ProtoEnum (Name = "ru_RU", Value = 9)]
		ru_RU = 9,
		eRussia = ru_RU,
		[ProtoEnum (Name = "zh_CHS", Value = 10)]
		zh_CHS = 10,
		eSimplifiedChinese = zh_CHS,
		[ProtoEnum (Name = "zh_CHT", Value = 11)]
		zh_CHT = 11,
		eTraditionalChinese = zh_CHT,
		[ProtoEnum (Name = "fr_FR", Value = 12)]
		fr_FR = 12,
		[ProtoEnum (Name = "pl_PL", Value = 13)]
		pl_PL = 13
	}

	/// <summary>
	/// Only three distinct values exist here: 0, 1 and 2.
	/// </summary>
	[ProtoContract (Name = "EFadeMode")]
	public enum EFadeMode
	{
		[ProtoEnum (Name = "Simple_EFadeMode", Value = 0)]
		Simple_EFadeMode = 0,
		/// <summary>
		/// All seven names on these lines are 0, the same as Simple_EFadeMode. As a result None,
		/// FadeIn, FadeOut, Out and e_Both all compare equal, and a test such as mode == FadeOut is
		/// true for a mode set to FadeIn.
		/// </summary>
		FadeColorToShader = Simple_EFadeMode,
		FadeIn = Simple_EFadeMode,
		FadeOut = Simple_EFadeMode,
		None = Simple_EFadeMode,
		Out = Simple_EFadeMode,
		e_Both = Simple_EFadeMode,
		e_FadeIn = Simple_EFadeMode,
		[ProtoEnum (Name = "Fancy_EFadeMode", Value = 1)]
		Fancy_EFadeMode = 1,
		[ProtoEnum (Name = "Raster_EFadeMode", Value = 2)]
		Raster_EFadeMode = 2
	}

	/// <summary>
	/// There are only two directions; the lower-case names and Backward are aliases of them.
	/// </summary>
	[ProtoContract (Name = "EFormationIterationDirection")]
	public enum EFormationIterationDirection
	{
		[ProtoEnum (Name = "Down", Value = 0)]
		Down = 0,
		/// <summary>
		/// down and Backward equal Down (0), which is also the value of an unset field; up further
		/// down equals Up (1).
		/// </summary>
		down = Down,
		Backward = Down,
		[ProtoEnum (Name = "Up", Value = 1)]
		Up = 1,
		up = Up,
	}

	/// <summary>
	/// The proto names are set explicitly, so they match the C# members exactly, including the
	/// spelling Circeling.
	/// </summary>
	[ProtoContract (Name = "EFormationIterationType")]
	public enum EFormationIterationType
	{
		[ProtoEnum (Name = "BackAndForth", Value = 0)]
		BackAndForth = 0,
		[ProtoEnum (Name = "Circeling", Value = 1)]
		Circeling = 1
	}

	/// <summary>
	/// The numbering starts at 1, so 0 has no name. Every alias below maps to either Time (1) or
	/// MissionCount (2).
	/// </summary>
	[ProtoContract (Name = "EDurationType")]
	public enum EDurationType
	{
		[ProtoEnum (Name = "Time", Value = 1)]
		Time = 1,
		/// <summary>
		/// DayBased, EDT_TEMPORARY, EDurationTypeTime and Elapse all hold 1, the same value as
		/// Time.
		/// </summary>
		DayBased = Time,
		EDT_TEMPORARY = Time,
		EDurationTypeTime = Time,
		Elapse = Time,
		[ProtoEnum (Name = "MissionCount", Value = 2)]
		MissionCount = 2,
		/// <summary>
		/// EDT_CHARGE, EDurationTypeMissions, MissionDuration and UseBased all hold 2, the same
		/// value as MissionCount.
		/// </summary>
		EDT_CHARGE = MissionCount,
		EDurationTypeMissions = MissionCount,
		MissionDuration = MissionCount,
		UseBased = MissionCount,
	}

	/// <summary>
	/// Nine slots are numbered 1 to 9, and 0 is unnamed. The aliases fold other naming schemes onto
	/// these slots. For example, primary and EInventorySlot_Gear1 are both SlotWeapon (1), while
	/// EInventorySlot_Gear2 is SlotOutfit (8).
	/// </summary>
	[ProtoContract (Name = "EInventorySlot")]
	public enum EInventorySlot
	{
		[ProtoEnum (Name = "SlotWeapon", Value = 1)]
		SlotWeapon = 1,
		primary = SlotWeapon,
		EInventorySlot_Gear1 = SlotWeapon,
		[ProtoEnum (Name = "SlotBoots", Value = 2)]
		SlotBoots = 2,
		/// <summary>
		/// The aliases EInventorySlot_Bearing1 to EInventorySlot_Bearing4 run in step with
		/// SlotBoots to SlotArms, that is, values 2 to 5.
		/// </summary>
		EInventorySlot_Bearing1 = SlotBoots,
		[ProtoEnum (Name = "SlotLegs", Value = 3)]
		SlotLegs = 3,
		EInventorySlot_Bearing2 = SlotLegs,
		[ProtoEnum (Name = "SlotChest", Value = 4)]
		SlotChest = 4,
		EInventorySlot_Bearing3 = SlotChest,
		[ProtoEnum (Name = "SlotArms", Value = 5)]
		SlotArms = 5,
		EInventorySlot_Bearing4 = SlotArms,
		[ProtoEnum (Name = "SlotShoulder", Value = 6)]
		SlotShoulder = 6,
		/// <summary>
		/// EInventorySlot_DecayType is SlotShoulder (6) and EInventorySlot_DecayRune is
		/// SlotInsignia (7). Code that uses either alias therefore reads or writes those slots.
		/// </summary>
		EInventorySlot_DecayType = SlotShoulder,
		[ProtoEnum (Name = "SlotInsignia", Value = 7)]
		SlotInsignia = 7,
		AssassinInsignia = SlotInsignia,
		appearanceModule = SlotInsignia,
		HeadAccessory = SlotInsignia,
		EInventorySlot_DecayRune = SlotInsignia,
		[ProtoEnum (Name = "SlotOutfit", Value = 8)]
		SlotOutfit = 8,
		AssassinCostume = SlotOutfit,
		HumanoidSet = SlotOutfit,
		EInventorySlot_Gear2 = SlotOutfit,
		[ProtoEnum (Name = "SlotModule", Value = 9)]
		SlotModule = 9,
		/// <summary>
		/// Six names here equal SlotModule (9). Module also exists in EInventoryElementCategory
		/// with the value 2, so the enum type decides which number the name Module stands for.
		/// </summary>
		Module = SlotModule,
		ModuleSlot = SlotModule,
		Gadget = SlotModule,
		W_01C = SlotModule,
		cModule4 = SlotModule,
		EInventorySlot_Boost = SlotModule,
	}

	/// <summary>
	/// Zero is the bidirectional kind, so a friend entry with no type set counts as bidirectional.
	/// DEFAULT, EFriendType_Standard and Friend are aliases for it.
	/// </summary>
	[ProtoContract (Name = "EFriendType")]
	public enum EFriendType
	{
		[ProtoEnum (Name = "FriendTypeBidirectional", Value = 0)]
		FriendTypeBidirectional = 0,
		DEFAULT = FriendTypeBidirectional,
		EFriendType_Standard = FriendTypeBidirectional,
		Friend = FriendTypeBidirectional,
		[ProtoEnum (Name = "FriendTypeUnidirectional", Value = 1)]
		FriendTypeUnidirectional = 1
	}

	/// <summary>
	/// Only 1 and 2 have names; a zero value has none.
	/// </summary>
	[ProtoContract (Name = "ECustomLootTemplateType")]
	public enum ECustomLootTemplateType
	{
		[ProtoEnum (Name = "LockPick", Value = 1)]
		LockPick = 1,
		[ProtoEnum (Name = "Evocube", Value = 2)]
		Evocube = 2,
	}

	/// <summary>
	/// Each era value is a distinct power of two from 1 to 32, so eras can be combined with | into
	/// a set and tested with &amp;. EEra_None (0) is the empty set. The enum has no [Flags]
	/// attribute, so printing an unnamed mix such as Italy | Caribbean (5) gives the number.
	/// </summary>
	[ProtoContract (Name = "EEra")]
	public enum EEra
	{
		[ProtoEnum (Name = "EEra_None", Value = 0)]
		EEra_None = 0,
		[ProtoEnum (Name = "Italy", Value = 1)]
		Italy = 1,
		[ProtoEnum (Name = "Abstergo", Value = 2)]
		Abstergo = 2,
		[ProtoEnum (Name = "Caribbean", Value = 4)]
		Caribbean = 4,
		[ProtoEnum (Name = "ACM", Value = 8)]
		ACM = 8,
		[ProtoEnum (Name = "Common", Value = 16)]
		Common = 16,
		/// <summary>
		/// ALL below is the sum of every era bit: 1 + 2 + 4 + 8 + 16 + 32 = 63. Unlike the single
		/// eras, it has no ProtoEnum attribute.
		/// </summary>
		[ProtoEnum (Name = "America", Value = 32)]
		America = 32,
		// The name the game code uses for every era.
		ALL = Italy | Abstergo | Caribbean | ACM | Common | America,
	}

	/// <summary>
	/// The values skip 2, so the named features are 1 and 3 through 7; 0 and 2 have no name.
	/// </summary>
	[ProtoContract (Name = "EFeature")]
	public enum EFeature
	{
		[ProtoEnum (Name = "Feature_LocationNormalAccess", Value = 1)]
		Feature_LocationNormalAccess = 1,
		[ProtoEnum (Name = "Feature_Decryption", Value = 3)]
		Feature_Decryption = 3,
		[ProtoEnum (Name = "Feature_MysteryBox", Value = 4)]
		Feature_MysteryBox = 4,
		[ProtoEnum (Name = "Feature_ProgressionQuest", Value = 5)]
		Feature_ProgressionQuest = 5,
		/// <summary>
		/// The spelling Carribean is used in both the member name and the proto name, unlike
		/// EEra.Caribbean.
		/// </summary>
		[ProtoEnum (Name = "Feature_MysteryBoxCarribean", Value = 6)]
		Feature_MysteryBoxCarribean = 6,
		[ProtoEnum (Name = "Feature_MysteryBoxACM", Value = 7)]
		Feature_MysteryBoxACM = 7
	}

	/// <summary>
	/// Each of the three kinds has a FOREIGN_ASSASSIN_TYPE_BY_ alias. StrongestAssassin (2) pairs
	/// with the BY_USERID alias, and SpecificAssassin (3) pairs with BY_ASSASSIN.
	/// </summary>
	[ProtoContract (Name = "EForeignAssassinType")]
	public enum EForeignAssassinType
	{
		[ProtoEnum (Name = "Hireling", Value = 1)]
		Hireling = 1,
		FOREIGN_ASSASSIN_TYPE_BY_HIRELING = Hireling,
		[ProtoEnum (Name = "StrongestAssassin", Value = 2)]
		StrongestAssassin = 2,
		FOREIGN_ASSASSIN_TYPE_BY_USERID = StrongestAssassin,
		[ProtoEnum (Name = "SpecificAssassin", Value = 3)]
		SpecificAssassin = 3,
		FOREIGN_ASSASSIN_TYPE_BY_ASSASSIN = SpecificAssassin,
	}

	/// <summary>
	/// Values 0 to 13 run without gaps, 14 to 19 have no name, and the rest continue from 20.
	/// </summary>
	[ProtoContract (Name = "EInfoEventType")]
	public enum EInfoEventType
	{
		[ProtoEnum (Name = "RestrictedAreaEnter", Value = 0)]
		RestrictedAreaEnter = 0,
		[ProtoEnum (Name = "RestrictedAreaLeave", Value = 1)]
		RestrictedAreaLeave = 1,
		/// <summary>
		/// The three notoriety levels here run AnonymousLevel 2, AlertedLevel 3, ExposedLevel 4.
		/// ELimitType orders them NotorietyAnonymous 16, NotorietyExposed 17, NotorietyAlterted 18,
		/// so one cannot be converted to the other by adding a fixed offset.
		/// </summary>
		[ProtoEnum (Name = "AnonymousLevel", Value = 2)]
		AnonymousLevel = 2,
		[ProtoEnum (Name = "AlertedLevel", Value = 3)]
		AlertedLevel = 3,
		[ProtoEnum (Name = "ExposedLevel", Value = 4)]
		ExposedLevel = 4,
		[ProtoEnum (Name = "WrongChest", Value = 5)]
		WrongChest = 5,
		[ProtoEnum (Name = "CorrectChest", Value = 6)]
		CorrectChest = 6,
		[ProtoEnum (Name = "DoctorUsed", Value = 7)]
		DoctorUsed = 7,
		[ProtoEnum (Name = "EagleVisionSuccess", Value = 8)]
		EagleVisionSuccess = 8,
		[ProtoEnum (Name = "TextAnnotation", Value = 9)]
		TextAnnotation = 9,
		[ProtoEnum (Name = "CharacterAlarmed", Value = 10)]
		CharacterAlarmed = 10,
		[ProtoEnum (Name = "CharacterRejects", Value = 11)]
		CharacterRejects = 11,
		[ProtoEnum (Name = "TailingTargetGetsAway", Value = 12)]
		TailingTargetGetsAway = 12,
		[ProtoEnum (Name = "TailingKeepLineOfSight", Value = 13)]
		TailingKeepLineOfSight = 13,
		/// <summary>
		/// Invalid_EInfoEventType sits at 20, in the middle of the range rather than at one end.
		/// Values above it, such as POINTS (21), are ordinary members, so a range check like value
		/// &gt;= 20 does not single out invalid events.
		/// </summary>
		[ProtoEnum (Name = "Invalid_EInfoEventType", Value = 20)]
		Invalid_EInfoEventType = 20,
		[ProtoEnum (Name = "POINTS", Value = 21)]
		POINTS = 21,
		[ProtoEnum (Name = "POINTS_ADDED", Value = 22)]
		POINTS_ADDED = 22,
		[ProtoEnum (Name = "SCORE", Value = 23)]
		SCORE = 23,
		[ProtoEnum (Name = "CASH", Value = 24)]
		CASH = 24,
		[ProtoEnum (Name = "GEMS", Value = 25)]
		GEMS = 25,
		[ProtoEnum (Name = "CASH_ADDED", Value = 26)]
		CASH_ADDED = 26,
		[ProtoEnum (Name = "NEW_GAME_PLUS_POINTS", Value = 27)]
		NEW_GAME_PLUS_POINTS = 27,
		[ProtoEnum (Name = "ECONTROLS_SWITCHED_TO_KB", Value = 28)]
		ECONTROLS_SWITCHED_TO_KB = 28,
		[ProtoEnum (Name = "ECONTROLS_SWITCHED_TO_JOYSTICK", Value = 29)]
		ECONTROLS_SWITCHED_TO_JOYSTICK = 29,
		[ProtoEnum (Name = "ECONTROLS_SWITCH_ERROR_MSG", Value = 30)]
		ECONTROLS_SWITCH_ERROR_MSG = 30,
		[ProtoEnum (Name = "ECONTROLS_TARGETENEMY_ENEMY_NOT_FOUND", Value = 31)]
		ECONTROLS_TARGETENEMY_ENEMY_NOT_FOUND = 31,
		[ProtoEnum (Name = "EnemySpotted", Value = 32)]
		EnemySpotted = 32,
		[ProtoEnum (Name = "EnemyFocused", Value = 33)]
		EnemyFocused = 33,
		[ProtoEnum (Name = "EnemyInRange", Value = 34)]
		EnemyInRange = 34,
		[ProtoEnum (Name = "EnemyOutOfRange", Value = 35)]
		EnemyOutOfRange = 35,
		[ProtoEnum (Name = "EnemyLost", Value = 36)]
		EnemyLost = 36,
		[ProtoEnum (Name = "EnemyLockOver", Value = 37)]
		EnemyLockOver = 37,
		[ProtoEnum (Name = "EnemyLocked", Value = 38)]
		EnemyLocked = 38,
	}

	/// <summary>
	/// Eleven event kinds are numbered 0 to 10 without gaps, so an unset event type reads as
	/// Event_Shop_Category_Visibility.
	/// </summary>
	[ProtoContract (Name = "EEventType")]
	public enum EEventType
	{
		[ProtoEnum (Name = "Event_Shop_Category_Visibility", Value = 0)]
		Event_Shop_Category_Visibility = 0,
		[ProtoEnum (Name = "Event_Shop_Ad_Banner", Value = 1)]
		Event_Shop_Ad_Banner = 1,
		[ProtoEnum (Name = "Event_Shop_Item_Percentage", Value = 2)]
		Event_Shop_Item_Percentage = 2,
		[ProtoEnum (Name = "Event_Shop_Category_Percentage", Value = 3)]
		Event_Shop_Category_Percentage = 3,
		[ProtoEnum (Name = "Event_Shop_Item_Visibility", Value = 4)]
		Event_Shop_Item_Visibility = 4,
		[ProtoEnum (Name = "Event_Shop_Hard_Currency_Payout_Increase", Value = 5)]
		Event_Shop_Hard_Currency_Payout_Increase = 5,
		[ProtoEnum (Name = "Event_Shop_Category_Payout_Increase", Value = 6)]
		Event_Shop_Category_Payout_Increase = 6,
		[ProtoEnum (Name = "Event_Progression_Challenges", Value = 7)]
		Event_Progression_Challenges = 7,
		[ProtoEnum (Name = "Event_Exclusive_Content", Value = 8)]
		Event_Exclusive_Content = 8,
		[ProtoEnum (Name = "Event_Global_Push_Notification", Value = 9)]
		Event_Global_Push_Notification = 9,
		[ProtoEnum (Name = "Event_Flavor", Value = 10)]
		Event_Flavor = 10
	}

	/// <summary>
	/// The statuses are numbered 1 to 3, and 0 has no name.
	/// </summary>
	[ProtoContract (Name = "EEventChallengeStatus")]
	public enum EEventChallengeStatus
	{
		[ProtoEnum (Name = "Challenge_InProgress", Value = 1)]
		Challenge_InProgress = 1,
		[ProtoEnum (Name = "Challenge_Finished", Value = 2)]
		Challenge_Finished = 2,
		/// <summary>
		/// CHALLENGE_COMPLETED equals Challenge_Finished (2), not Challenge_Claimed (3).
		/// </summary>
		CHALLENGE_COMPLETED = Challenge_Finished,
		[ProtoEnum (Name = "Challenge_Claimed", Value = 3)]
		Challenge_Claimed = 3
	}

	/// <summary>
	/// The only member is 0, the same as the default, so an unset field and this explicit value are
	/// identical.
	/// </summary>
	[ProtoContract (Name = "EExclusiveContentType")]
	public enum EExclusiveContentType
	{
		[ProtoEnum (Name = "ExclusiveContent_AppleWinterOutfit", Value = 0)]
		ExclusiveContent_AppleWinterOutfit = 0
	}

	/// <summary>
	/// As above, the single member DoctorLimit is 0, so a field left at its default already holds
	/// it.
	/// </summary>
	[ProtoContract (Name = "EGlobalMissionParameter")]
	public enum EGlobalMissionParameter
	{
		[ProtoEnum (Name = "DoctorLimit", Value = 0)]
		DoctorLimit = 0
	}

	/// <summary>
	/// Eleven hotspot kinds are numbered 0 to 10; an unset value reads as EHotspot_Haystack.
	/// </summary>
	[ProtoContract (Name = "EHotspot")]
	public enum EHotspot
	{
		[ProtoEnum (Name = "EHotspot_Haystack", Value = 0)]
		EHotspot_Haystack = 0,
		[ProtoEnum (Name = "EHotspot_Bench", Value = 1)]
		EHotspot_Bench = 1,
		[ProtoEnum (Name = "EHotspot_RooftopGarden", Value = 2)]
		EHotspot_RooftopGarden = 2,
		[ProtoEnum (Name = "EHotspot_CivilianCover", Value = 3)]
		EHotspot_CivilianCover = 3,
		[ProtoEnum (Name = "EHotspot_Doctor", Value = 4)]
		EHotspot_Doctor = 4,
		[ProtoEnum (Name = "EHotspot_Captives", Value = 5)]
		EHotspot_Captives = 5,
		[ProtoEnum (Name = "EHotspot_Chests", Value = 6)]
		EHotspot_Chests = 6,
		[ProtoEnum (Name = "EHotspot_PigeonCoup", Value = 7)]
		EHotspot_PigeonCoup = 7,
		[ProtoEnum (Name = "EHotspot_Courtesans", Value = 8)]
		EHotspot_Courtesans = 8,
		[ProtoEnum (Name = "EHotspot_Thieves", Value = 9)]
		EHotspot_Thieves = 9,
		[ProtoEnum (Name = "EHotspot_StalkingZone", Value = 10)]
		EHotspot_StalkingZone = 10
	}

	/// <summary>
	/// The values start at 9 and follow a different order from EHotspot. Haystack, Bench and
	/// RooftopGarden are EHotspot plus 9 (0 to 9, 1 to 10, 2 to 11). Thieves is 12 ahead of
	/// Courtesans 13, and CivilianCover comes last at 14. These numbers therefore cannot be derived
	/// from EHotspot with a single offset.
	/// </summary>
	[ProtoContract (Name = "EHotspotParameter")]
	public enum EHotspotParameter
	{
		[ProtoEnum (Name = "WorldHotspotCountHaystack", Value = 9)]
		WorldHotspotCountHaystack = 9,
		[ProtoEnum (Name = "WorldHotspotCountBench", Value = 10)]
		WorldHotspotCountBench = 10,
		[ProtoEnum (Name = "WorldHotspotCountRooftopGarden", Value = 11)]
		WorldHotspotCountRooftopGarden = 11,
		[ProtoEnum (Name = "WorldHotspotCountThieves", Value = 12)]
		WorldHotspotCountThieves = 12,
		[ProtoEnum (Name = "WorldHotspotCountCourtesans", Value = 13)]
		WorldHotspotCountCourtesans = 13,
		[ProtoEnum (Name = "WorldHotspotCountCivilianCover", Value = 14)]
		WorldHotspotCountCivilianCover = 14
	}

	/// <summary>
	/// There are five categories, 1 to 5, each with short aliases such as EItem, EBox and
	/// ECustomLoot; 0 has no name.
	/// </summary>
	[ProtoContract (Name = "EInventoryElementCategory")]
	public enum EInventoryElementCategory
	{
		[ProtoEnum (Name = "InventoryItem", Value = 1)]
		InventoryItem = 1,
		EItem = InventoryItem,
		Item = InventoryItem,
		[ProtoEnum (Name = "InventoryModule", Value = 2)]
		InventoryModule = 2,
		EModule = InventoryModule,
		Module = InventoryModule,
		[ProtoEnum (Name = "InventoryBlueprint", Value = 3)]
		InventoryBlueprint = 3,
		EBlueprint = InventoryBlueprint,
		[ProtoEnum (Name = "InventoryMysteryBox", Value = 4)]
		InventoryMysteryBox = 4,
		EBox = InventoryMysteryBox,
		[ProtoEnum (Name = "InventoryCustom", Value = 5)]
		InventoryCustom = 5,
		ECustomLoot = InventoryCustom,
	}

	/// <summary>
	/// Zero is None_EEffectSpawnerSoundType, so an unset sound type means no sound type.
	/// </summary>
	[ProtoContract (Name = "EEffectSpawnerSoundType")]
	public enum EEffectSpawnerSoundType
	{
		[ProtoEnum (Name = "None_EEffectSpawnerSoundType", Value = 0)]
		None_EEffectSpawnerSoundType = 0,
		[ProtoEnum (Name = "Object_EEffectSpawnerSoundType", Value = 1)]
		Object_EEffectSpawnerSoundType = 1,
		[ProtoEnum (Name = "Ground_EEffectSpawnerSoundType", Value = 2)]
		Ground_EEffectSpawnerSoundType = 2,
		[ProtoEnum (Name = "GroundRemove_EEffectSpawnerSoundType", Value = 3)]
		GroundRemove_EEffectSpawnerSoundType = 3
	}

	/// <summary>
	/// The values run from 0 to 27 without gaps. HotspotHaystack through HotspotThieves (3 to 12)
	/// list the same kinds as EHotspot 0 to 9, in the same order and three higher; for example,
	/// EHotspot_Chests 6 matches HotspotChests 9. EHotspot_StalkingZone (10) has no entry here.
	/// </summary>
	[ProtoContract (Name = "ELimitType")]
	public enum ELimitType
	{
		[ProtoEnum (Name = "Roof", Value = 0)]
		Roof = 0,
		[ProtoEnum (Name = "Ground", Value = 1)]
		Ground = 1,
		[ProtoEnum (Name = "Hiding", Value = 2)]
		Hiding = 2,
		[ProtoEnum (Name = "HotspotHaystack", Value = 3)]
		HotspotHaystack = 3,
		[ProtoEnum (Name = "HotspotBench", Value = 4)]
		HotspotBench = 4,
		[ProtoEnum (Name = "HotspotRooftopGarden", Value = 5)]
		HotspotRooftopGarden = 5,
		[ProtoEnum (Name = "HotspotCivilianCover", Value = 6)]
		HotspotCivilianCover = 6,
		[ProtoEnum (Name = "HotspotDoctor", Value = 7)]
		HotspotDoctor = 7,
		[ProtoEnum (Name = "HotspotCaptives", Value = 8)]
		HotspotCaptives = 8,
		[ProtoEnum (Name = "HotspotChests", Value = 9)]
		HotspotChests = 9,
		[ProtoEnum (Name = "HotspotPigeonCoup", Value = 10)]
		HotspotPigeonCoup = 10,
		[ProtoEnum (Name = "HotspotCourtesans", Value = 11)]
		HotspotCourtesans = 11,
		[ProtoEnum (Name = "HotspotThieves", Value = 12)]
		HotspotThieves = 12,
		[ProtoEnum (Name = "Fleeing", Value = 13)]
		Fleeing = 13,
		[ProtoEnum (Name = "Skills", Value = 14)]
		Skills = 14,
		[ProtoEnum (Name = "Combat", Value = 15)]
		Combat = 15,
		[ProtoEnum (Name = "NotorietyAnonymous", Value = 16)]
		NotorietyAnonymous = 16,
		[ProtoEnum (Name = "NotorietyExposed", Value = 17)]
		NotorietyExposed = 17,
		/// <summary>
		/// The spelling NotorietyAlterted is used in the proto name as well as the member name.
		/// </summary>
		[ProtoEnum (Name = "NotorietyAlterted", Value = 18)]
		NotorietyAlterted = 18,
		[ProtoEnum (Name = "LowestBaseHealthPercent", Value = 19)]
		LowestBaseHealthPercent = 19,
		[ProtoEnum (Name = "KilledUnitsInCombat", Value = 20)]
		KilledUnitsInCombat = 20,
		[ProtoEnum (Name = "KilledUnitsTotal", Value = 21)]
		KilledUnitsTotal = 21,
		[ProtoEnum (Name = "KilledUnitsByAssassination", Value = 22)]
		KilledUnitsByAssassination = 22,
		[ProtoEnum (Name = "LostCaptives", Value = 23)]
		LostCaptives = 23,
		[ProtoEnum (Name = "SuccessfullyParried", Value = 24)]
		SuccessfullyParried = 24,
		[ProtoEnum (Name = "SwitchedTarget", Value = 25)]
		SwitchedTarget = 25,
		[ProtoEnum (Name = "ExecutedKillMoves", Value = 26)]
		ExecutedKillMoves = 26,
		[ProtoEnum (Name = "SuccessfullHirelingAttacks", Value = 27)]
		SuccessfullHirelingAttacks = 27
	}

	/// <summary>
	/// Registered is 0, so an unset status reads as registered rather than NotRegistered.
	/// E_FB_STATUS_HAS_PROFILE and UserRegistered hold that same value.
	/// </summary>
	[ProtoContract (Name = "EFBStatus")]
	public enum EFBStatus
	{
		[ProtoEnum (Name = "Registered", Value = 0)]
		Registered = 0,
		E_FB_STATUS_HAS_PROFILE = Registered,
		UserRegistered = Registered,
		[ProtoEnum (Name = "NotRegistered", Value = 1)]
		NotRegistered = 1
	}

	/// <summary>
	/// Normal equals MailPriorityLow (0), not MailPriorityMedium (1).
	/// </summary>
	[ProtoContract (Name = "EMailPriority")]
	public enum EMailPriority
	{
		[ProtoEnum (Name = "MailPriorityLow", Value = 0)]
		MailPriorityLow = 0,
		Normal = MailPriorityLow,
		[ProtoEnum (Name = "MailPriorityMedium", Value = 1)]
		MailPriorityMedium = 1,
		[ProtoEnum (Name = "MailPriorityHigh", Value = 2)]
		MailPriorityHigh = 2
	}

	/// <summary>
	/// Player is 0 here but 2 in EMailAttachmentType, so the same name means different numbers
	/// depending on the enum. SystemPlayer equals MailTypeMission (2).
	/// </summary>
	[ProtoContract (Name = "EMailType")]
	public enum EMailType
	{
		[ProtoEnum (Name = "MailTypePlayer2Player", Value = 0)]
		MailTypePlayer2Player = 0,
		Player = MailTypePlayer2Player,
		[ProtoEnum (Name = "MailTypeSystem", Value = 1)]
		MailTypeSystem = 1,
		System = MailTypeSystem,
		[ProtoEnum (Name = "MailTypeMission", Value = 2)]
		MailTypeMission = 2,
		SystemPlayer = MailTypeMission,
	}

	/// <summary>
	/// The numbering starts at 1 with MailAttachmentTypeNone, so an attachment type of 0 is an
	/// unnamed value, not the none case.
	/// </summary>
	[ProtoContract (Name = "EMailAttachmentType")]
	public enum EMailAttachmentType
	{
		[ProtoEnum (Name = "MailAttachmentTypeNone", Value = 1)]
		MailAttachmentTypeNone = 1,
		EMAT_None = MailAttachmentTypeNone,
		[ProtoEnum (Name = "MailAttachmentTypeFriendRequest", Value = 2)]
		MailAttachmentTypeFriendRequest = 2,
		/// <summary>
		/// Player and FriendRequestEvent both mean the friend-request attachment (2), Gift and
		/// GiftEvent mean 3, and ClaimReward further down means MailAttachmentTypeProgressionEvents
		/// (5).
		/// </summary>
		Player = MailAttachmentTypeFriendRequest,
		FriendRequestEvent = MailAttachmentTypeFriendRequest,
		[ProtoEnum (Name = "MailAttachmentTypeGift", Value = 3)]
		MailAttachmentTypeGift = 3,
		Gift = MailAttachmentTypeGift,
		GiftEvent = MailAttachmentTypeGift,
		[ProtoEnum (Name = "MailAttachmentTypeShareMission", Value = 4)]
		MailAttachmentTypeShareMission = 4,
		[ProtoEnum (Name = "MailAttachmentTypeProgressionEvents", Value = 5)]
		MailAttachmentTypeProgressionEvents = 5,
		ClaimReward = MailAttachmentTypeProgressionEvents,
		[ProtoEnum (Name = "MailAttachmentTypeHirelingUsageStatistics", Value = 6)]
		MailAttachmentTypeHirelingUsageStatistics = 6
	}

	/// <summary>
	/// There are two folders, and an unset folder reads as MailFolderNews (0).
	/// </summary>
	[ProtoContract (Name = "EMailFolder")]
	public enum EMailFolder
	{
		[ProtoEnum (Name = "MailFolderNews", Value = 0)]
		MailFolderNews = 0,
		[ProtoEnum (Name = "MailFolderSocial", Value = 1)]
		MailFolderSocial = 1
	}

	/// <summary>
	/// Templates 1 to 25 run without gaps, then the numbering resumes at 101 and runs to 110. The
	/// values 0 and 26 to 100 have no name.
	/// </summary>
	[ProtoContract (Name = "EMailTemplateType")]
	public enum EMailTemplateType
	{
		[ProtoEnum (Name = "WelcomeMail", Value = 1)]
		WelcomeMail = 1,
		[ProtoEnum (Name = "ShopTutorialMail", Value = 2)]
		ShopTutorialMail = 2,
		[ProtoEnum (Name = "GiftMail", Value = 3)]
		GiftMail = 3,
		[ProtoEnum (Name = "FriendRewardMail", Value = 4)]
		FriendRewardMail = 4,
		[ProtoEnum (Name = "FriendNoRewardMail", Value = 5)]
		FriendNoRewardMail = 5,
		[ProtoEnum (Name = "FullInventoryMail", Value = 6)]
		FullInventoryMail = 6,
		[ProtoEnum (Name = "FullMailbox", Value = 7)]
		FullMailbox = 7,
		[ProtoEnum (Name = "FriendRequestRejected", Value = 8)]
		FriendRequestRejected = 8,
		[ProtoEnum (Name = "FriendRequestRewardReceived", Value = 9)]
		FriendRequestRewardReceived = 9,
		[ProtoEnum (Name = "FriendRequestNoRewardReceived", Value = 10)]
		FriendRequestNoRewardReceived = 10,
		[ProtoEnum (Name = "GiftMailRejected", Value = 11)]
		GiftMailRejected = 11,
		[ProtoEnum (Name = "SupportItem", Value = 12)]
		SupportItem = 12,
		[ProtoEnum (Name = "SupportNoItem", Value = 13)]
		SupportNoItem = 13,
		[ProtoEnum (Name = "AchievementItem", Value = 14)]
		AchievementItem = 14,
		[ProtoEnum (Name = "MissionRewardItem", Value = 15)]
		MissionRewardItem = 15,
		[ProtoEnum (Name = "DailyRewardItem", Value = 16)]
		DailyRewardItem = 16,
		[ProtoEnum (Name = "ShareMission", Value = 17)]
		ShareMission = 17,
		[ProtoEnum (Name = "ShareMissionAcceptedReward", Value = 18)]
		ShareMissionAcceptedReward = 18,
		[ProtoEnum (Name = "ShareMissionBeatReward", Value = 19)]
		ShareMissionBeatReward = 19,
		[ProtoEnum (Name = "ShareMissionBeatSenderReward", Value = 20)]
		ShareMissionBeatSenderReward = 20,
		[ProtoEnum (Name = "ShareMissionAcceptedRewardForReceiver", Value = 21)]
		ShareMissionAcceptedRewardForReceiver = 21,
		[ProtoEnum (Name = "MysteryBoxRewardItem", Value = 22)]
		MysteryBoxRewardItem = 22,
		[ProtoEnum (Name = "EventRewardItem", Value = 23)]
		EventRewardItem = 23,
		[ProtoEnum (Name = "AppleExclusiveWinterOutfit", Value = 24)]
		AppleExclusiveWinterOutfit = 24,
		[ProtoEnum (Name = "ShopPurchaseFullInventoryMail", Value = 25)]
		ShopPurchaseFullInventoryMail = 25,
		[ProtoEnum (Name = "DecryptionMigrationMail", Value = 101)]
		DecryptionMigrationMail = 101,
		[ProtoEnum (Name = "ModulesMigrationMail", Value = 102)]
		ModulesMigrationMail = 102,
		[ProtoEnum (Name = "InventoryMigrationMail", Value = 103)]
		InventoryMigrationMail = 103,
		[ProtoEnum (Name = "AchievementMigrationMail", Value = 104)]
		AchievementMigrationMail = 104,
		[ProtoEnum (Name = "BetaRewardMigrationMail", Value = 105)]
		BetaRewardMigrationMail = 105,
		[ProtoEnum (Name = "AdColonyRewardMail", Value = 106)]
		AdColonyRewardMail = 106,
		[ProtoEnum (Name = "MS31MigrationMail", Value = 107)]
		MS31MigrationMail = 107,
		[ProtoEnum (Name = "HirelingRewardMail", Value = 108)]
		HirelingRewardMail = 108,
		[ProtoEnum (Name = "FriendRequestAcceptedMail", Value = 109)]
		FriendRequestAcceptedMail = 109,
		[ProtoEnum (Name = "FriendRequestReceivedMail", Value = 110)]
		FriendRequestReceivedMail = 110
	}

	/// <summary>
	/// Each flag is its own power of two (1, 2, 4 and 8), so several can be held in one value. For
	/// example, DirtyMails | DirtyCounters is 5, and a flag is set when value &amp; flag equals
	/// flag. There is no [Flags] attribute, so combined values print as numbers.
	/// </summary>
	[ProtoContract (Name = "EDirtyFlag")]
	public enum EDirtyFlag
	{
		[ProtoEnum (Name = "DirtyMails", Value = 1)]
		DirtyMails = 1,
		/// <summary>
		/// Mail and Mails both equal DirtyMails (1) and are separate from DirtyMailsCache (8).
		/// </summary>
		Mail = DirtyMails,
		Mails = DirtyMails,
		[ProtoEnum (Name = "DirtyFriends", Value = 2)]
		DirtyFriends = 2,
		[ProtoEnum (Name = "DirtyCounters", Value = 4)]
		DirtyCounters = 4,
		[ProtoEnum (Name = "DirtyMailsCache", Value = 8)]
		DirtyMailsCache = 8
	}
}
