/*
 * Defines protobuf-net message contracts that carry mission, campaign and reward configuration as
 * plain data with no behavior. The top-level messages nest in a tree: MissionCatalog and each
 * CampaignCatalog.Campaign hold MissionsAtLocation arrays, MissionList holds MissionData records,
 * and DailyRewardMapping holds per-day tables of WeightedLoot that each list LootTemplate items.
 * Every class keeps its values in private fields initialized to the same defaults named in its
 * DefaultValue attributes. Repeated fields use setters that copy into the class's own array, and
 * each class keeps an extension object for fields it does not declare. The ProtoMember numbers,
 * not property order or names, fix the wire layout.
 */
using System;
using ProtoBuf;

namespace AcierProtocol
{
/// <summary>
/// Top-level catalog whose only declared content is the repeated missions field, so an empty
/// catalog writes no bytes for it.
/// </summary>
[System.Serializable, ProtoContract(Name=@"MissionCatalog")]
public class MissionCatalog : IExtensible
{
	/// <summary>
	/// Starts as an empty array rather than null, so callers can read missions.Length on a fresh
	/// catalog, or on one decoded without tag 1, without a null check.
	/// </summary>
	private MissionsAtLocation[] _missions = new MissionsAtLocation[0];
	[ProtoMember(1, Name=@"missions", DataFormat = DataFormat.Default)]
	public MissionsAtLocation[] missions
	{
		get { return _missions; }
		// The setter copies elements into the private array instead of storing the caller's array.
		// Given a 3-element array, it resizes _missions from 0 to 3 and copies the three
		// references, so replacing an element in the caller's array afterward leaves the catalog
		// unchanged, though the MissionsAtLocation objects stay shared. Passing null fails at
		// value.Length with a NullReferenceException. The getter returns the private array itself,
		// so writes through it do change the catalog. Every array property below follows this same
		// pattern.
		set { System.Array.Resize(ref _missions, value.Length); value.CopyTo(_missions, 0); }
	}
	/// <summary>
	/// Holds fields read from the wire whose tags this class does not declare, so they survive a
	/// decode and re-encode. It stays null until protobuf-net asks for it with createIfMissing
	/// true.
	/// </summary>
	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
	{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
}

/// <summary>
/// Lists Entry records, each pairing a basename with a seed and three integer text references.
/// </summary>
[System.Serializable, ProtoContract(Name=@"MissionAlternatives")]
public class MissionAlternatives : IExtensible
{
	[System.Serializable, ProtoContract(Name=@"Entry")]
	public class Entry : IExtensible
	{
		private string _basename = "";
		/// <summary>
		/// Matches the "" initializer, so protobuf-net can skip writing an empty basename, and a
		/// message without tag 1 still decodes to "" rather than null.
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		[ProtoMember(1, IsRequired = false, Name=@"basename", DataFormat = DataFormat.Default)]
		public string basename
		{
			get { return _basename; }
			set { _basename = value; }
		}
		/// <summary>
		/// Encoded as a plain varint: a seed of 1 takes one byte after the tag, while any negative
		/// seed such as -1 takes ten bytes, because the value is sign-extended to 64 bits.
		/// </summary>
		private int _seed = default(int);
		[System.ComponentModel.DefaultValue(default(int))]
		[ProtoMember(2, IsRequired = false, Name=@"seed", DataFormat = DataFormat.TwosComplement)]
		public int seed
		{
			get { return _seed; }
			set { _seed = value; }
		}
		/// <summary>
		/// In this Entry the text references are bare int values sent as varints, whereas
		/// MissionData uses the same three names for LangKey messages, so values cannot be moved
		/// between the two types without converting them.
		/// </summary>
		private int _objectiveLangKey = default(int);
		[System.ComponentModel.DefaultValue(default(int))]
		[ProtoMember(3, IsRequired = false, Name=@"objectiveLangKey", DataFormat = DataFormat.TwosComplement)]
		public int objectiveLangKey
		{
			get { return _objectiveLangKey; }
			set { _objectiveLangKey = value; }
		}
		private int _missionDescription = default(int);
		[System.ComponentModel.DefaultValue(default(int))]
		[ProtoMember(4, IsRequired = false, Name=@"missionDescription", DataFormat = DataFormat.TwosComplement)]
		public int missionDescription
		{
			get { return _missionDescription; }
			set { _missionDescription = value; }
		}
		private int _missionFlavorTextLoca = default(int);
		[System.ComponentModel.DefaultValue(default(int))]
		[ProtoMember(5, IsRequired = false, Name=@"missionFlavorTextLoca", DataFormat = DataFormat.TwosComplement)]
		public int missionFlavorTextLoca
		{
			get { return _missionFlavorTextLoca; }
			set { _missionFlavorTextLoca = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// The nested type is reached as MissionAlternatives.Entry. It is distinct from the Entry
	/// classes nested in MaxFriendsMapping and MissionUnlockMapping, even though all three carry
	/// the contract name Entry.
	/// </summary>
	private Entry[] _entries = new Entry[0];
	[ProtoMember(1, Name=@"entries", DataFormat = DataFormat.Default)]
	public Entry[] entries
	{
		get { return _entries; }
		set { System.Array.Resize(ref _entries, value.Length); value.CopyTo(_entries, 0); }
	}
	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
	{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
}

/// <summary>
/// Lists Campaign records. Each campaign carries its own MissionsAtLocation list plus gating data:
/// entitlement strings, a hidden flag, early access info and unlock costs.
/// </summary>
[System.Serializable, ProtoContract(Name=@"CampaignCatalog")]
public class CampaignCatalog : IExtensible
{
	[System.Serializable, ProtoContract(Name=@"Campaign")]
	public class Campaign : IExtensible
	{
		private string _id = "";
		[System.ComponentModel.DefaultValue("")]
		[ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = DataFormat.Default)]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}
		private string _name = "";
		[System.ComponentModel.DefaultValue("")]
		[ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = DataFormat.Default)]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>
		/// An empty array means the campaign lists no entitlement strings; nothing in this class
		/// checks them against anything.
		/// </summary>
		private string[] _reqEntitlements = new string[0];
		[ProtoMember(3, Name=@"reqEntitlements", DataFormat = DataFormat.Default)]
		public string[] reqEntitlements
		{
			get { return _reqEntitlements; }
			set { System.Array.Resize(ref _reqEntitlements, value.Length); value.CopyTo(_reqEntitlements, 0); }
		}
		/// <summary>
		/// Because false is both the initializer and the declared default, a campaign with hidden
		/// false is not written out, and it reads back as false when tag 4 is absent.
		/// </summary>
		private bool _hidden = default(bool);
		[System.ComponentModel.DefaultValue(default(bool))]
		[ProtoMember(4, IsRequired = false, Name=@"hidden", DataFormat = DataFormat.Default)]
		public bool hidden
		{
			get { return _hidden; }
			set { _hidden = value; }
		}
		private int _sortIndex = default(int);
		[System.ComponentModel.DefaultValue(default(int))]
		[ProtoMember(5, IsRequired = false, Name=@"sortIndex", DataFormat = DataFormat.TwosComplement)]
		public int sortIndex
		{
			get { return _sortIndex; }
			set { _sortIndex = value; }
		}
		private MissionsAtLocation[] _missions = new MissionsAtLocation[0];
		[ProtoMember(6, Name=@"missions", DataFormat = DataFormat.Default)]
		public MissionsAtLocation[] missions
		{
			get { return _missions; }
			set { System.Array.Resize(ref _missions, value.Length); value.CopyTo(_missions, 0); }
		}
		/// <summary>
		/// Message-typed members default to null, so readers must handle a campaign that arrived
		/// without tag 7 or tag 8. Null is also the DefaultValue, so a null value is simply omitted
		/// on write.
		/// </summary>
		private EarlyAccessInfo _earlyAccessInfo = null;
		[System.ComponentModel.DefaultValue(null)]
		[ProtoMember(7, IsRequired = false, Name=@"earlyAccessInfo", DataFormat = DataFormat.Default)]
		public EarlyAccessInfo earlyAccessInfo
		{
			get { return _earlyAccessInfo; }
			set { _earlyAccessInfo = value; }
		}
		private Resources _unlockCosts = null;
		[System.ComponentModel.DefaultValue(null)]
		[ProtoMember(8, IsRequired = false, Name=@"unlockCosts", DataFormat = DataFormat.Default)]
		public Resources unlockCosts
		{
			get { return _unlockCosts; }
			set { _unlockCosts = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// Campaigns are held in wire order. The sortIndex on each Campaign is a separate value, and
	/// nothing in this class reorders the array by it.
	/// </summary>
	private Campaign[] _campaigns = new Campaign[0];
	[ProtoMember(1, Name=@"campaigns", DataFormat = DataFormat.Default)]
	public Campaign[] campaigns
	{
		get { return _campaigns; }
		set { System.Array.Resize(ref _campaigns, value.Length); value.CopyTo(_campaigns, 0); }
	}
	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
	{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
}

/// <summary>
/// A flat container of MissionData records under tag 1.
/// </summary>
[System.Serializable, ProtoContract(Name=@"MissionList")]
public class MissionList : IExtensible
{
	private MissionData[] _missions = new MissionData[0];
	[ProtoMember(1, Name=@"missions", DataFormat = DataFormat.Default)]
	public MissionData[] missions
	{
		get { return _missions; }
		set { System.Array.Resize(ref _missions, value.Length); value.CopyTo(_missions, 0); }
	}
	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
	{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
}

/// <summary>
/// Describes one mission. It holds scalar settings, enum-typed region, era, mood, kind and
/// objective type, localization keys, nested mission and goal messages, and string payloads for
/// mission and log file contents.
/// </summary>
[System.Serializable, ProtoContract(Name=@"MissionData")]
public class MissionData : IExtensible
{
	private string _fullName = "";
	[System.ComponentModel.DefaultValue("")]
	[ProtoMember(1, IsRequired = false, Name=@"fullName", DataFormat = DataFormat.Default)]
	public string fullName
	{
		get { return _fullName; }
		set { _fullName = value; }
	}
	private string _baseName = "";
	[System.ComponentModel.DefaultValue("")]
	[ProtoMember(2, IsRequired = false, Name=@"baseName", DataFormat = DataFormat.Default)]
	public string baseName
	{
		get { return _baseName; }
		set { _baseName = value; }
	}
	/// <summary>
	/// Enum fields are encoded by their numeric values as varints. The initializer and DefaultValue
	/// name the same member, so a record missing tag 3 decodes with region Animus. Likewise,
	/// missing tags 4, 5, 11 and 12 give era EEra_None, mood Daytime, missionKind
	/// Escort_EMissionKind and baseObjectiveType Deliver_EObjectiveType.
	/// </summary>
	private ERegion _region = ERegion.Animus;
	[System.ComponentModel.DefaultValue(ERegion.Animus)]
	[ProtoMember(3, IsRequired = false, Name=@"region", DataFormat = DataFormat.TwosComplement)]
	public ERegion region
	{
		get { return _region; }
		set { _region = value; }
	}
	private EEra _era = EEra.EEra_None;
	[System.ComponentModel.DefaultValue(EEra.EEra_None)]
	[ProtoMember(4, IsRequired = false, Name=@"era", DataFormat = DataFormat.TwosComplement)]
	public EEra era
	{
		get { return _era; }
		set { _era = value; }
	}
	private EMood _mood = EMood.Daytime;
	[System.ComponentModel.DefaultValue(EMood.Daytime)]
	[ProtoMember(5, IsRequired = false, Name=@"mood", DataFormat = DataFormat.TwosComplement)]
	public EMood mood
	{
		get { return _mood; }
		set { _mood = value; }
	}
	private string _objective = "";
	[System.ComponentModel.DefaultValue("")]
	[ProtoMember(6, IsRequired = false, Name=@"objective", DataFormat = DataFormat.Default)]
	public string objective
	{
		get { return _objective; }
		set { _objective = value; }
	}
	/// <summary>
	/// budget, difficulty, rank and seed all default to 0 and are omitted when 0, so a decoded 0
	/// cannot be told apart from a value that was never set.
	/// </summary>
	private int _budget = default(int);
	[System.ComponentModel.DefaultValue(default(int))]
	[ProtoMember(7, IsRequired = false, Name=@"budget", DataFormat = DataFormat.TwosComplement)]
	public int budget
	{
		get { return _budget; }
		set { _budget = value; }
	}
	private int _difficulty = default(int);
	[System.ComponentModel.DefaultValue(default(int))]
	[ProtoMember(8, IsRequired = false, Name=@"difficulty", DataFormat = DataFormat.TwosComplement)]
	public int difficulty
	{
		get { return _difficulty; }
		set { _difficulty = value; }
	}
	private int _rank = default(int);
	[System.ComponentModel.DefaultValue(default(int))]
	[ProtoMember(9, IsRequired = false, Name=@"rank", DataFormat = DataFormat.TwosComplement)]
	public int rank
	{
		get { return _rank; }
		set { _rank = value; }
	}
	private int _seed = default(int);
	[System.ComponentModel.DefaultValue(default(int))]
	[ProtoMember(10, IsRequired = false, Name=@"seed", DataFormat = DataFormat.TwosComplement)]
	public int seed
	{
		get { return _seed; }
		set { _seed = value; }
	}

	private EMissionKind _missionKind = EMissionKind.Escort_EMissionKind;
	[System.ComponentModel.DefaultValue(EMissionKind.Escort_EMissionKind)]
	[ProtoMember(11, IsRequired = false, Name=@"missionKind", DataFormat = DataFormat.TwosComplement)]
	public EMissionKind missionKind
	{
		get { return _missionKind; }
		set { _missionKind = value; }
	}

	private EObjectiveType _baseObjectiveType = EObjectiveType.Deliver_EObjectiveType;
	[System.ComponentModel.DefaultValue(EObjectiveType.Deliver_EObjectiveType)]
	[ProtoMember(12, IsRequired = false, Name=@"baseObjectiveType", DataFormat = DataFormat.TwosComplement)]
	public EObjectiveType baseObjectiveType
	{
		get { return _baseObjectiveType; }
		set { _baseObjectiveType = value; }
	}
	/// <summary>
	/// The four LangKey members start null and are written only when set, so code that shows this
	/// text must check each one for null.
	/// </summary>
	private LangKey _objectiveLangKey = null;
	[System.ComponentModel.DefaultValue(null)]
	[ProtoMember(13, IsRequired = false, Name=@"objectiveLangKey", DataFormat = DataFormat.Default)]
	public LangKey objectiveLangKey
	{
		get { return _objectiveLangKey; }
		set { _objectiveLangKey = value; }
	}
	private LangKey _missionDescription = null;
	[System.ComponentModel.DefaultValue(null)]
	[ProtoMember(14, IsRequired = false, Name=@"missionDescription", DataFormat = DataFormat.Default)]
	public LangKey missionDescription
	{
		get { return _missionDescription; }
		set { _missionDescription = value; }
	}
	private LangKey _missionShortDescription = null;
	[System.ComponentModel.DefaultValue(null)]
	[ProtoMember(15, IsRequired = false, Name=@"missionShortDescription", DataFormat = DataFormat.Default)]
	public LangKey missionShortDescription
	{
		get { return _missionShortDescription; }
		set { _missionShortDescription = value; }
	}
	private LangKey _missionFlavorTextLoca = null;
	[System.ComponentModel.DefaultValue(null)]
	[ProtoMember(16, IsRequired = false, Name=@"missionFlavorTextLoca", DataFormat = DataFormat.Default)]
	public LangKey missionFlavorTextLoca
	{
		get { return _missionFlavorTextLoca; }
		set { _missionFlavorTextLoca = value; }
	}
	/// <summary>
	/// mission and missionGoals are nested messages carried whole inside this record; a null member
	/// is left off the wire.
	/// </summary>
	private MissionFile _mission = null;
	[System.ComponentModel.DefaultValue(null)]
	[ProtoMember(17, IsRequired = false, Name=@"mission", DataFormat = DataFormat.Default)]
	public MissionFile mission
	{
		get { return _mission; }
		set { _mission = value; }
	}
	private MissionGoals _missionGoals = null;
	[System.ComponentModel.DefaultValue(null)]
	[ProtoMember(18, IsRequired = false, Name=@"missionGoals", DataFormat = DataFormat.Default)]
	public MissionGoals missionGoals
	{
		get { return _missionGoals; }
		set { _missionGoals = value; }
	}
	/// <summary>
	/// Tags jump from 18 to 50 and later to 70. Protobuf only needs each number to be unique within
	/// the message, so new fields must take unused numbers, and reassigning an existing number
	/// would misread data already encoded.
	/// </summary>
	private string _campaignId = "";
	[System.ComponentModel.DefaultValue("")]
	[ProtoMember(50, IsRequired = false, Name=@"campaignId", DataFormat = DataFormat.Default)]
	public string campaignId
	{
		get { return _campaignId; }
		set { _campaignId = value; }
	}
	private int _storyMissionSortIndex = default(int);
	[System.ComponentModel.DefaultValue(default(int))]
	[ProtoMember(51, IsRequired = false, Name=@"storyMissionSortIndex", DataFormat = DataFormat.TwosComplement)]
	public int storyMissionSortIndex
	{
		get { return _storyMissionSortIndex; }
		set { _storyMissionSortIndex = value; }
	}
	/// <summary>
	/// Same copy-on-set rule as the other arrays; assigning an empty array clears the list.
	/// </summary>
	private string[] _reqEntitlements = new string[0];
	[ProtoMember(52, Name=@"reqEntitlements", DataFormat = DataFormat.Default)]
	public string[] reqEntitlements
	{
		get { return _reqEntitlements; }
		set { System.Array.Resize(ref _reqEntitlements, value.Length); value.CopyTo(_reqEntitlements, 0); }
	}
	private string _regionAppearanceOption = "";
	[System.ComponentModel.DefaultValue("")]
	[ProtoMember(53, IsRequired = false, Name=@"regionAppearanceOption", DataFormat = DataFormat.Default)]
	public string regionAppearanceOption
	{
		get { return _regionAppearanceOption; }
		set { _regionAppearanceOption = value; }
	}
	/// <summary>
	/// missionFileContent and logFileContent hold whole file contents as strings, encoded as UTF-8
	/// length-prefixed fields, so their size adds directly to each encoded MissionData.
	/// </summary>
	private string _missionFileContent = "";
	[System.ComponentModel.DefaultValue("")]
	[ProtoMember(70, IsRequired = false, Name=@"missionFileContent", DataFormat = DataFormat.Default)]
	public string missionFileContent
	{
		get { return _missionFileContent; }
		set { _missionFileContent = value; }
	}
	private string _logFileContent = "";
	[System.ComponentModel.DefaultValue("")]
	[ProtoMember(71, IsRequired = false, Name=@"logFileContent", DataFormat = DataFormat.Default)]
	public string logFileContent
	{
		get { return _logFileContent; }
		set { _logFileContent = value; }
	}
	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
	{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
}

/// <summary>
/// Carries a list of ints under tag 1 and nothing else.
/// </summary>
[System.Serializable, ProtoContract(Name=@"RandomNumberBlob")]
public class RandomNumberBlob : IExtensible
{
	private int[] _randomData = new int[0];
	/// <summary>
	/// Each int is a varint, so small non-negative values take one or two bytes while negatives
	/// take ten. IsPacked is not set here, so each element is written with its own tag.
	/// </summary>
	[ProtoMember(1, Name=@"randomData", DataFormat = DataFormat.TwosComplement)]
	public int[] randomData
	{
		get { return _randomData; }
		set { System.Array.Resize(ref _randomData, value.Length); value.CopyTo(_randomData, 0); }
	}
	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
	{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
}

/// <summary>
/// Holds a list of mission name strings; the class does no lookup or matching against them.
/// </summary>
[System.Serializable, ProtoContract(Name=@"MissionBlackList")]
public class MissionBlackList : IExtensible
{
	private string[] _missions = new string[0];
	[ProtoMember(1, Name=@"missions", DataFormat = DataFormat.Default)]
	public string[] missions
	{
		get { return _missions; }
		set { System.Array.Resize(ref _missions, value.Length); value.CopyTo(_missions, 0); }
	}
	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
	{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
}

/// <summary>
/// Carries only the word list under tag 1; this class performs no matching itself.
/// </summary>
[System.Serializable, ProtoContract(Name=@"ProfanityFilter")]
public class ProfanityFilter : IExtensible
{
	private string[] _profanityList = new string[0];
	[ProtoMember(1, Name=@"profanityList", DataFormat = DataFormat.Default)]
	public string[] profanityList
	{
		get { return _profanityList; }
		set { System.Array.Resize(ref _profanityList, value.Length); value.CopyTo(_profanityList, 0); }
	}
	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
	{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
}

/// <summary>
/// Pairs levels with friend limits as a list of Entry records; nothing here sorts them or enforces
/// one entry per level.
/// </summary>
[System.Serializable, ProtoContract(Name=@"MaxFriendsMapping")]
public class MaxFriendsMapping : IExtensible
{
	[System.Serializable, ProtoContract(Name=@"Entry")]
	public class Entry : IExtensible
	{
		/// <summary>
		/// level and maxFriends both default to 0 and are omitted when 0, so an Entry with level 0
		/// and maxFriends 0 encodes as an empty message.
		/// </summary>
		private int _level = default(int);
		[System.ComponentModel.DefaultValue(default(int))]
		[ProtoMember(1, IsRequired = false, Name=@"level", DataFormat = DataFormat.TwosComplement)]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}
		private int _maxFriends = default(int);
		[System.ComponentModel.DefaultValue(default(int))]
		[ProtoMember(2, IsRequired = false, Name=@"maxFriends", DataFormat = DataFormat.TwosComplement)]
		public int maxFriends
		{
			get { return _maxFriends; }
			set { _maxFriends = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	private Entry[] _entries = new Entry[0];
	[ProtoMember(1, Name=@"entries", DataFormat = DataFormat.Default)]
	public Entry[] entries
	{
		get { return _entries; }
		set { System.Array.Resize(ref _entries, value.Length); value.CopyTo(_entries, 0); }
	}
	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
	{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
}

/// <summary>
/// Lists Entry records, each tying a mission name string to a list of entitlement strings.
/// </summary>
[System.Serializable, ProtoContract(Name=@"MissionUnlockMapping")]
public class MissionUnlockMapping : IExtensible
{
	[System.Serializable, ProtoContract(Name=@"Entry")]
	public class Entry : IExtensible
	{
		private string _mission = "";
		[System.ComponentModel.DefaultValue("")]
		[ProtoMember(1, IsRequired = false, Name=@"mission", DataFormat = DataFormat.Default)]
		public string mission
		{
			get { return _mission; }
			set { _mission = value; }
		}
		/// <summary>
		/// An entry with no entitlements keeps an empty array and encodes only its mission string.
		/// </summary>
		private string[] _reqEntitlements = new string[0];
		[ProtoMember(2, Name=@"reqEntitlements", DataFormat = DataFormat.Default)]
		public string[] reqEntitlements
		{
			get { return _reqEntitlements; }
			set { System.Array.Resize(ref _reqEntitlements, value.Length); value.CopyTo(_reqEntitlements, 0); }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	private Entry[] _entries = new Entry[0];
	[ProtoMember(1, Name=@"entries", DataFormat = DataFormat.Default)]
	public Entry[] entries
	{
		get { return _entries; }
		set { System.Array.Resize(ref _entries, value.Length); value.CopyTo(_entries, 0); }
	}
	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
	{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
}

/// <summary>
/// Nests three levels. dailyRewards holds DailyRewardTable records, each table lists WeightedLoot
/// options, and each option lists LootTemplate items plus display data.
/// </summary>
[System.Serializable, ProtoContract(Name=@"DailyRewardMapping")]
public class DailyRewardMapping : IExtensible
{
	[System.Serializable, ProtoContract(Name=@"WeightedLoot")]
	public class WeightedLoot : IExtensible
	{
		/// <summary>
		/// FixedSize sends the float as four raw bytes, so every non-zero weight costs the same
		/// space; 0.0 matches the default and is omitted.
		/// </summary>
		private float _weight = default(float);
		[System.ComponentModel.DefaultValue(default(float))]
		[ProtoMember(1, IsRequired = false, Name=@"weight", DataFormat = DataFormat.FixedSize)]
		public float weight
		{
			get { return _weight; }
			set { _weight = value; }
		}
		private LootTemplate[] _lootTemplates = new LootTemplate[0];
		[ProtoMember(2, Name=@"lootTemplates", DataFormat = DataFormat.Default)]
		public LootTemplate[] lootTemplates
		{
			get { return _lootTemplates; }
			set { System.Array.Resize(ref _lootTemplates, value.Length); value.CopyTo(_lootTemplates, 0); }
		}
		private string _id = "";
		[System.ComponentModel.DefaultValue("")]
		[ProtoMember(3, IsRequired = false, Name=@"id", DataFormat = DataFormat.Default)]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// itemDefGuid and colorDefGuid are held as strings rather than Guid values; nothing here
		/// parses or checks their format.
		/// </summary>
		private string _itemDefGuid = "";
		[System.ComponentModel.DefaultValue("")]
		[ProtoMember(4, IsRequired = false, Name=@"itemDefGuid", DataFormat = DataFormat.Default)]
		public string itemDefGuid
		{
			get { return _itemDefGuid; }
			set { _itemDefGuid = value; }
		}
		private string _colorDefGuid = "";
		[System.ComponentModel.DefaultValue("")]
		[ProtoMember(5, IsRequired = false, Name=@"colorDefGuid", DataFormat = DataFormat.Default)]
		public string colorDefGuid
		{
			get { return _colorDefGuid; }
			set { _colorDefGuid = value; }
		}
		private LangKey _nameLangKey = null;
		[System.ComponentModel.DefaultValue(null)]
		[ProtoMember(6, IsRequired = false, Name=@"nameLangKey", DataFormat = DataFormat.Default)]
		public LangKey nameLangKey
		{
			get { return _nameLangKey; }
			set { _nameLangKey = value; }
		}
		private LangKey _descLangKey = null;
		[System.ComponentModel.DefaultValue(null)]
		[ProtoMember(7, IsRequired = false, Name=@"descLangKey", DataFormat = DataFormat.Default)]
		public LangKey descLangKey
		{
			get { return _descLangKey; }
			set { _descLangKey = value; }
		}
		/// <summary>
		/// Mundane is both the initializer and the declared default, so a loot entry without tag 8
		/// reads back as Mundane.
		/// </summary>
		private Quality.EQuality _quality = Quality.EQuality.Mundane;
		[System.ComponentModel.DefaultValue(Quality.EQuality.Mundane)]
		[ProtoMember(8, IsRequired = false, Name=@"quality", DataFormat = DataFormat.TwosComplement)]
		public Quality.EQuality quality
		{
			get { return _quality; }
			set { _quality = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	[System.Serializable, ProtoContract(Name=@"DailyRewardTable")]
	public class DailyRewardTable : IExtensible
	{
		/// <summary>
		/// day defaults to 0 and is omitted when 0. Nothing here checks that days are unique or in
		/// order within dailyRewards.
		/// </summary>
		private int _day = default(int);
		[System.ComponentModel.DefaultValue(default(int))]
		[ProtoMember(1, IsRequired = false, Name=@"day", DataFormat = DataFormat.TwosComplement)]
		public int day
		{
			get { return _day; }
			set { _day = value; }
		}
		private WeightedLoot[] _lootTable = new WeightedLoot[0];
		[ProtoMember(2, Name=@"lootTable", DataFormat = DataFormat.Default)]
		public WeightedLoot[] lootTable
		{
			get { return _lootTable; }
			set { System.Array.Resize(ref _lootTable, value.Length); value.CopyTo(_lootTable, 0); }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
	}
	
	/// <summary>
	/// Starts empty, so a mapping decoded without tag 1 still yields a zero-length array.
	/// </summary>
	private DailyRewardTable[] _dailyRewards = new DailyRewardTable[0];
	[ProtoMember(1, Name=@"dailyRewards", DataFormat = DataFormat.Default)]
	public DailyRewardTable[] dailyRewards
	{
		get { return _dailyRewards; }
		set { System.Array.Resize(ref _dailyRewards, value.Length); value.CopyTo(_dailyRewards, 0); }
	}
	private IExtension extensionObject;
	IExtension IExtensible.GetExtensionObject(bool createIfMissing)
	{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
}

}
