/*
 * Defines protobuf-net message contracts for static game configuration. Statics is the root
 * message and holds one optional sub-table per tag; the other classes here describe skill point
 * requirements, skill points per level, second skill tree unlock costs, and event templates with
 * typed property definitions. Each class only holds data: scalar properties read and write a
 * backing field, and array properties copy the incoming array into their own storage. protobuf-net
 * reads and writes these objects by the tag numbers in ProtoMember and leaves out any optional
 * value equal to its DefaultValue. It keeps fields it does not recognise in each object's
 * extension store, so they survive a round trip. No member validates values or relates them to
 * each other.
 */
namespace AcierProtocol
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequiredSkillPointsMapping")]
	public partial class RequiredSkillPointsMapping : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Holds two independent Class records under tags 1 and 2. Either may be null and a null
		/// one is left off the wire, so readers must check it before using unlockClass or tiers.
		/// </summary>
		private RequiredSkillPointsMapping.Class _primary;
		/// <summary>
		/// IsRequired = false together with DefaultValue(null) means protobuf-net writes tag 1 only
		/// when it holds an object. After reading a message without tag 1, primary stays null.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"primary", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public RequiredSkillPointsMapping.Class primary
		{
			get { return _primary; }
			set { _primary = value; }
		}
		/// <summary>
		/// secondary uses the same nested Class type as primary but under tag 2. Swapping the two
		/// tag numbers would swap the records for any data already encoded.
		/// </summary>
		private RequiredSkillPointsMapping.Class _secondary;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"secondary", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public RequiredSkillPointsMapping.Class secondary
		{
			get { return _secondary; }
			set { _secondary = value; }
		}
		/// <summary>
		/// Store for fields read from the wire whose tags this class does not declare. It stays
		/// null until protobuf-net asks for it with createIfMissing set.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Implemented explicitly, so it is reachable only through the IExtensible interface. The
		/// ref lets the library create the store lazily in the field and hand back the same
		/// instance on later calls.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Class")]
		public partial class Class : global::ProtoBuf.IExtensible
		{
			/// <summary>
			/// unlockClass is a plain int sent as a varint under tag 1. A value of 0 equals its
			/// default and is not written, and reading a message without tag 1 leaves it at 0.
			/// </summary>
			private int _unlockClass = default(int);
			/// <summary>
			/// TwosComplement writes the int as an ordinary varint. Small non-negative values take
			/// one byte, while any negative value takes ten because it is sign-extended to 64 bits.
			/// </summary>
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"unlockClass", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int unlockClass
			{
				get { return _unlockClass; }
				set { _unlockClass = value; }
			}
			/// <summary>
			/// Starts as an empty array rather than null, so tiers has Length 0 on a fresh object
			/// or after reading a message with no tier entries.
			/// </summary>
			private RequiredSkillPointsMapping.Class.Tier[] _tiers = new RequiredSkillPointsMapping.Class.Tier[0];
			/// <summary>
			/// Repeated field with no DefaultValue; an empty array writes nothing under tag 2.
			/// </summary>
			[global::ProtoBuf.ProtoMember(2, Name=@"tiers", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public RequiredSkillPointsMapping.Class.Tier[] tiers
			{
				// The getter hands out the internal array itself, so writing into its slots
				// changes this object directly, unlike assigning through the setter.
				get { return _tiers; }
				set
				{
					// The setter copies rather than stores the caller's array. Array.Resize first
					// gives _tiers the new length (going from 0 to 3 allocates a fresh 3-slot
					// array), then CopyTo fills it, so later changes to the caller's array slots
					// don't reach this object. The Tier objects themselves are shared, not cloned.
					// A null value throws on value.Length.
					global::System.Array.Resize<RequiredSkillPointsMapping.Class.Tier>(ref _tiers, value.Length);
					// When the old and new lengths match, Resize keeps the existing array, so a
					// reference taken earlier from the getter sees the new elements. When the
					// lengths differ, that old reference keeps the old contents.
					value.CopyTo(_tiers, 0);
				}
			}
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
			[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Tier")]
			public partial class Tier : global::ProtoBuf.IExtensible
			{
				/// <summary>
				/// idx and unlockTier are two independent ints under tags 1 and 2. Nothing here
				/// checks that idx values are unique or ordered within a tiers array.
				/// </summary>
				private int _idx = default(int);
				/// <summary>
				/// DefaultValue sits above ProtoMember here; the order of attributes has no effect
				/// on how protobuf-net treats the member.
				/// </summary>
				[global::System.ComponentModel.DefaultValue(default(int))]
				[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"idx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
				public int idx
				{
					get { return _idx; }
					set { _idx = value; }
				}
				/// <summary>
				/// As with idx, a value of 0 equals the default and is omitted when written, so a
				/// stored 0 and an absent field read back the same.
				/// </summary>
				private int _unlockTier = default(int);
				[global::System.ComponentModel.DefaultValue(default(int))]
				[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"unlockTier", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
				public int unlockTier
				{
					get { return _unlockTier; }
					set { _unlockTier = value; }
				}
				private global::ProtoBuf.IExtension extensionObject;
				global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
			}
		}
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LevelSkillPointMapping")]
	public partial class LevelSkillPointMapping : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Holds one repeated list of level/skillPoint pairs under tag 1. The array keeps whatever
		/// order it is set or read in, and there is no lookup by level.
		/// </summary>
		private LevelSkillPointMapping.LevelSkillPointEntry[] _skillPointsPerLevel = new LevelSkillPointMapping.LevelSkillPointEntry[0];
		[global::ProtoBuf.ProtoMember(1, Name=@"skillPointsPerLevel", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public LevelSkillPointMapping.LevelSkillPointEntry[] skillPointsPerLevel
		{
			get { return _skillPointsPerLevel; }
			set
			{
				// Same copy-on-set pattern as tiers: the array is resized to value.Length and
				// filled element by element. The caller keeps its own array, and a null value
				// throws.
				global::System.Array.Resize<LevelSkillPointMapping.LevelSkillPointEntry>(ref _skillPointsPerLevel, value.Length);
				value.CopyTo(_skillPointsPerLevel, 0);
			}
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LevelSkillPointEntry")]
		public partial class LevelSkillPointEntry : global::ProtoBuf.IExtensible
		{
			/// <summary>
			/// level and skillPoint are both varint ints with default 0. An entry for level 0 with
			/// 0 points therefore encodes as an empty nested message, yet it still counts as one
			/// element of the array.
			/// </summary>
			private int _level = default(int);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int level
			{
				get { return _level; }
				set { _level = value; }
			}
			/// <summary>
			/// Nothing ties skillPoint to level, so duplicate levels or gaps across entries pass
			/// through unchanged.
			/// </summary>
			private int _skillPoint = default(int);
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"skillPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int skillPoint
			{
				get { return _skillPoint; }
				set { _skillPoint = value; }
			}
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SecondSkillTreeCostMapping")]
	public partial class SecondSkillTreeCostMapping : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Each cost entry pairs an unlock number with a Resources object. The list is repeated
		/// under tag 1 and starts empty.
		/// </summary>
		private SecondSkillTreeCostMapping.SecondSkillTreeCostEntry[] _secondSkillTreeUnlockCosts = new SecondSkillTreeCostMapping.SecondSkillTreeCostEntry[0];
		[global::ProtoBuf.ProtoMember(1, Name=@"secondSkillTreeUnlockCosts", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public SecondSkillTreeCostMapping.SecondSkillTreeCostEntry[] secondSkillTreeUnlockCosts
		{
			get { return _secondSkillTreeUnlockCosts; }
			set
			{
				// Resize must run before CopyTo, because CopyTo throws if the destination is
				// shorter than the source; after Resize the two lengths match exactly.
				global::System.Array.Resize<SecondSkillTreeCostMapping.SecondSkillTreeCostEntry>(ref _secondSkillTreeUnlockCosts, value.Length);
				value.CopyTo(_secondSkillTreeUnlockCosts, 0);
			}
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SecondSkillTreeCostEntry")]
		public partial class SecondSkillTreeCostEntry : global::ProtoBuf.IExtensible
		{
			/// <summary>
			/// unlockNumber is a varint int defaulting to 0, which is not written.
			/// </summary>
			private int _unlockNumber = default(int);
			[global::System.ComponentModel.DefaultValue(default(int))]
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"unlockNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public int unlockNumber
			{
				get { return _unlockNumber; }
				set { _unlockNumber = value; }
			}
			/// <summary>
			/// costOptions starts null, and when it is null tag 2 is omitted. An entry can
			/// therefore carry an unlock number with no cost object at all.
			/// </summary>
			private Resources _costOptions = null;
			[global::System.ComponentModel.DefaultValue(null)]
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"costOptions", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public Resources costOptions
			{
				get { return _costOptions; }
				set { _costOptions = value; }
			}
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EventTemplate")]
	public partial class EventTemplate : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// The enum is written under tag 1 as its numeric value in varint form. To decide whether
		/// to omit tag 1, protobuf-net compares against the member named in DefaultValue, not
		/// against the field initializer.
		/// </summary>
		private EEventType _type = default(EEventType);
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(EEventType.Event_Shop_Category_Visibility)]
		public EEventType type
		{
			get { return _type; }
			set { _type = value; }
		}
		/// <summary>
		/// Strings start as "" and "" is also the declared default. An empty name is not written
		/// and reads back as "" rather than null.
		/// </summary>
		private string _name = "";
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>
		/// Same empty-string handling as name, under tag 3.
		/// </summary>
		private string _description = "";
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string description
		{
			get { return _description; }
			set { _description = value; }
		}
		/// <summary>
		/// Each PropertyDefinition describes one parameter of this template. The array starts empty
		/// and is copied on set like the other repeated members.
		/// </summary>
		private EventTemplate.PropertyDefinition[] _propertyDefinitions = new EventTemplate.PropertyDefinition[0];
		[global::ProtoBuf.ProtoMember(4, Name=@"propertyDefinitions", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public EventTemplate.PropertyDefinition[] propertyDefinitions
		{
			get { return _propertyDefinitions; }
			set
			{
				global::System.Array.Resize<EventTemplate.PropertyDefinition>(ref _propertyDefinitions, value.Length);
				value.CopyTo(_propertyDefinitions, 0);
			}
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PropertyDefinition")]
		public partial class PropertyDefinition : global::ProtoBuf.IExtensible
		{
			/// <summary>
			/// The ProtoEnum values fix the numbers used on the wire. Reordering the members keeps
			/// data compatible, while changing a Value does not.
			/// </summary>
			[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EParameterType")]
			public enum EParameterType
			{
				/// <summary>
				/// PARAM_FLOAT has value 0, which is both the C# default and the DefaultValue of
				/// type, so a float property omits tag 1 entirely.
				/// </summary>
				[global::ProtoBuf.ProtoEnum(Name=@"PARAM_FLOAT", Value=0)]
				PARAM_FLOAT = 0,
				[global::ProtoBuf.ProtoEnum(Name=@"PARAM_STRING", Value=1)]
				PARAM_STRING = 1,
				[global::ProtoBuf.ProtoEnum(Name=@"PARAM_INT", Value=2)]
				PARAM_INT = 2,
				[global::ProtoBuf.ProtoEnum(Name=@"PARAM_DATETIME", Value=3)]
				PARAM_DATETIME = 3,
				[global::ProtoBuf.ProtoEnum(Name=@"PARAM_BOOLEAN", Value=4)]
				PARAM_BOOLEAN = 4,
				[global::ProtoBuf.ProtoEnum(Name=@"PARAM_DATE", Value=5)]
				PARAM_DATE = 5,
				[global::ProtoBuf.ProtoEnum(Name=@"PARAM_ENUM", Value=6)]
				PARAM_ENUM = 6
			}
			/// <summary>
			/// Three levels numbered 0 to 2. USAGE_PROHIBITED at 0 is both the enum default and the
			/// usage field's DefaultValue, so a prohibited property omits tag 2.
			/// </summary>
			[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EUsageType")]
			public enum EUsageType
			{
				[global::ProtoBuf.ProtoEnum(Name=@"USAGE_PROHIBITED", Value=0)]
				USAGE_PROHIBITED = 0,
				[global::ProtoBuf.ProtoEnum(Name=@"USAGE_OPTIONAL", Value=1)]
				USAGE_OPTIONAL = 1,
				[global::ProtoBuf.ProtoEnum(Name=@"USAGE_REQUIRED", Value=2)]
				USAGE_REQUIRED = 2
			}
			/// <summary>
			/// The initializer and DefaultValue both resolve to PARAM_FLOAT (value 0), so a freshly
			/// created definition and one read without tag 1 agree.
			/// </summary>
			private EventTemplate.PropertyDefinition.EParameterType _type = default(EventTemplate.PropertyDefinition.EParameterType);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(EventTemplate.PropertyDefinition.EParameterType.PARAM_FLOAT)]
			public EventTemplate.PropertyDefinition.EParameterType type
			{
				get { return _type; }
				set { _type = value; }
			}
			private EventTemplate.PropertyDefinition.EUsageType _usage = default(EventTemplate.PropertyDefinition.EUsageType);
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"usage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(EventTemplate.PropertyDefinition.EUsageType.USAGE_PROHIBITED)]
			public EventTemplate.PropertyDefinition.EUsageType usage
			{
				get { return _usage; }
				set { _usage = value; }
			}
			/// <summary>
			/// changeable is written as a varint 0 or 1 under tag 3; false is the default and is
			/// omitted.
			/// </summary>
			private bool _changeable = default(bool);
			[global::System.ComponentModel.DefaultValue(default(bool))]
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"changeable", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public bool changeable
			{
				get { return _changeable; }
				set { _changeable = value; }
			}
			/// <summary>
			/// Property name under tag 4; an empty name is left off the wire.
			/// </summary>
			private string _name = "";
			[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string name
			{
				get { return _name; }
				set { _name = value; }
			}
			/// <summary>
			/// defaultValue is carried as a string whatever the parameter type is. No conversion,
			/// and no check against type, minValue or maxValue, happens here.
			/// </summary>
			private string _defaultValue = "";
			[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"defaultValue", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string defaultValue
			{
				get { return _defaultValue; }
				set { _defaultValue = value; }
			}
			/// <summary>
			/// minValue, maxValue and stepSize all start at -1 and declare -1 as their
			/// DefaultValue. So -1 is never written and reads back when the tag is absent, while 0
			/// is a real value that is written. For example, minValue = 0 goes out as tag 6 with
			/// value 0, but minValue = -1 goes out as nothing.
			/// </summary>
			private long _minValue = (long)-1;
			[global::System.ComponentModel.DefaultValue((long)-1)]
			[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"minValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public long minValue
			{
				get { return _minValue; }
				set { _minValue = value; }
			}
			/// <summary>
			/// Stored as a long. Any other negative value set explicitly is written under tag 7 as
			/// a ten-byte varint.
			/// </summary>
			private long _maxValue = (long)-1;
			[global::System.ComponentModel.DefaultValue((long)-1)]
			[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"maxValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public long maxValue
			{
				get { return _maxValue; }
				set { _maxValue = value; }
			}
			/// <summary>
			/// Same -1 default as minValue and maxValue. Nothing here checks that stepSize is
			/// positive or that maxValue is at least minValue.
			/// </summary>
			private long _stepSize = (long)-1;
			[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"stepSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue((long)-1)]
			public long stepSize
			{
				get { return _stepSize; }
				set { _stepSize = value; }
			}
			/// <summary>
			/// Repeated string list under tag 9. It starts empty, is copied on set, and an empty
			/// list writes nothing.
			/// </summary>
			private string[] _validValues = new string[0];
			[global::ProtoBuf.ProtoMember(9, Name=@"validValues", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string[] validValues
			{
				// Like the other array getters, this returns the live internal array.
				get { return _validValues; }
				set
				{
					global::System.Array.Resize<string>(ref _validValues, value.Length);
					value.CopyTo(_validValues, 0);
				}
			}
			/// <summary>
			/// Free-text description under tag 10, omitted when empty.
			/// </summary>
			private string _description = "";
			[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string description
			{
				get { return _description; }
				set { _description = value; }
			}
			/// <summary>
			/// Repeated string list under tag 11, handled the same way as validValues. The two
			/// lists are independent, and nothing keeps their lengths equal.
			/// </summary>
			private string[] _validIds = new string[0];
			[global::ProtoBuf.ProtoMember(11, Name=@"validIds", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public string[] validIds
			{
				get { return _validIds; }
				set
				{
					global::System.Array.Resize<string>(ref _validIds, value.Length);
					value.CopyTo(_validIds, 0);
				}
			}
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Statics")]
	public partial class Statics : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Root message collecting all static tables. staticsVersion uses tag 99, apart from the
		/// rest, but only the tag number matters on the wire, so its place in the class is free. A
		/// version of 0 is the default and is omitted.
		/// </summary>
		private long _staticsVersion = default(long);
		[global::ProtoBuf.ProtoMember(99, IsRequired = false, Name=@"staticsVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long staticsVersion
		{
			get { return _staticsVersion; }
			set { _staticsVersion = value; }
		}
		/// <summary>
		/// Each table below is an optional message reference that starts null and is written only
		/// when set. A Statics read from data lacking a tag leaves that table null, so every table
		/// must be null-checked before use.
		/// </summary>
		private XpPerLevelTable _xpPerLevelTable = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"xpPerLevelTable", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public XpPerLevelTable xpPerLevelTable
		{
			get { return _xpPerLevelTable; }
			set { _xpPerLevelTable = value; }
		}
		private AvatarClassDefinitions _avatarClassDefinitions = null;
		/// <summary>
		/// Tags here are not contiguous (1, 2, 4, 5, 8 and so on). The numbers are the wire
		/// identity, so renaming a property keeps existing data readable, while changing its tag
		/// does not.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"avatarClassDefinitions", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public AvatarClassDefinitions avatarClassDefinitions
		{
			get { return _avatarClassDefinitions; }
			set { _avatarClassDefinitions = value; }
		}
		private LocationUnlockMappings _locationUnlockMappings = null;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"locationUnlockMappings", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public LocationUnlockMappings locationUnlockMappings
		{
			get { return _locationUnlockMappings; }
			set { _locationUnlockMappings = value; }
		}
		private ItemSellMapping _itemSellMapping = null;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"itemSellMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public ItemSellMapping itemSellMapping
		{
			get { return _itemSellMapping; }
			set { _itemSellMapping = value; }
		}
		private TimeToHardCurrencyMapping _timeToHardCurrencyMapping = null;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"timeToHardCurrencyMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public TimeToHardCurrencyMapping timeToHardCurrencyMapping
		{
			get { return _timeToHardCurrencyMapping; }
			set { _timeToHardCurrencyMapping = value; }
		}
		private ShopTable _shopTable = null;
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"shopTable", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public ShopTable shopTable
		{
			get { return _shopTable; }
			set { _shopTable = value; }
		}
		private InventorySlotCostsMapping _inventorySlotCostsMapping = null;
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"inventorySlotCostsMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public InventorySlotCostsMapping inventorySlotCostsMapping
		{
			get { return _inventorySlotCostsMapping; }
			set { _inventorySlotCostsMapping = value; }
		}
		private AssassinSlotCostsMapping _assassinSlotCostsMapping = null;
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"assassinSlotCostsMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public AssassinSlotCostsMapping assassinSlotCostsMapping
		{
			get { return _assassinSlotCostsMapping; }
			set { _assassinSlotCostsMapping = value; }
		}
		private Globals _globals = null;
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"globals", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public Globals globals
		{
			get { return _globals; }
			set { _globals = value; }
		}
		/// <summary>
		/// hcShopTable uses the same ShopTable type as shopTable, but under tag 22 instead of 9.
		/// The two are separate objects, and data under one tag never fills the other.
		/// </summary>
		private ShopTable _hcShopTable = null;
		[global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"hcShopTable", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public ShopTable hcShopTable
		{
			get { return _hcShopTable; }
			set { _hcShopTable = value; }
		}
		private AchievementCategoryMapping _achievementCategoryMapping = null;
		[global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"achievementCategoryMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public AchievementCategoryMapping achievementCategoryMapping
		{
			get { return _achievementCategoryMapping; }
			set { _achievementCategoryMapping = value; }
		}
		private AchievementMapping _achievementMapping = null;
		[global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"achievementMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public AchievementMapping achievementMapping
		{
			get { return _achievementMapping; }
			set { _achievementMapping = value; }
		}
		private StoryMissionRewardMapping _storyMissionRewardMapping = null;
		[global::ProtoBuf.ProtoMember(26, IsRequired = false, Name=@"storyMissionRewardMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public StoryMissionRewardMapping storyMissionRewardMapping
		{
			get { return _storyMissionRewardMapping; }
			set { _storyMissionRewardMapping = value; }
		}
		private DailyRewardBuyBackMapping _dailyRewardBuyBackMapping = null;
		[global::ProtoBuf.ProtoMember(28, IsRequired = false, Name=@"dailyRewardBuyBackMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public DailyRewardBuyBackMapping dailyRewardBuyBackMapping
		{
			get { return _dailyRewardBuyBackMapping; }
			set { _dailyRewardBuyBackMapping = value; }
		}
		private ResourceCostMapping _resourceCostMapping = null;
		[global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"resourceCostMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public ResourceCostMapping resourceCostMapping
		{
			get { return _resourceCostMapping; }
			set { _resourceCostMapping = value; }
		}
		private SkillTrainingTimeMapping _skillTrainingTimeMapping = null;
		[global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"skillTrainingTimeMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public SkillTrainingTimeMapping skillTrainingTimeMapping
		{
			get { return _skillTrainingTimeMapping; }
			set { _skillTrainingTimeMapping = value; }
		}
		/// <summary>
		/// Holds an EventTemplates message under tag 31; its type is distinct from the
		/// EventTemplate class declared above.
		/// </summary>
		private EventTemplates _eventTemplates = null;
		[global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"eventTemplates", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public EventTemplates eventTemplates
		{
			get { return _eventTemplates; }
			set { _eventTemplates = value; }
		}
		private ForgeMapping _forgeMapping = null;
		[global::ProtoBuf.ProtoMember(33, IsRequired = false, Name=@"forgeMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public ForgeMapping forgeMapping
		{
			get { return _forgeMapping; }
			set { _forgeMapping = value; }
		}
		private MysteryBoxMapping _mysteryBoxMapping = null;
		[global::ProtoBuf.ProtoMember(34, IsRequired = false, Name=@"mysteryBoxMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public MysteryBoxMapping mysteryBoxMapping
		{
			get { return _mysteryBoxMapping; }
			set { _mysteryBoxMapping = value; }
		}
		private CampaignCatalog _campaignCatalog = null;
		[global::ProtoBuf.ProtoMember(35, IsRequired = false, Name=@"campaignCatalog", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public CampaignCatalog campaignCatalog
		{
			get { return _campaignCatalog; }
			set { _campaignCatalog = value; }
		}
		private HeroicRankMapping _heroicRankMapping = null;
		[global::ProtoBuf.ProtoMember(36, IsRequired = false, Name=@"heroicRankMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public HeroicRankMapping heroicRankMapping
		{
			get { return _heroicRankMapping; }
			set { _heroicRankMapping = value; }
		}
		private MissionLootScalingMapping _missionLootScalingMapping = null;
		[global::ProtoBuf.ProtoMember(37, IsRequired = false, Name=@"missionLootScalingMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public MissionLootScalingMapping missionLootScalingMapping
		{
			get { return _missionLootScalingMapping; }
			set { _missionLootScalingMapping = value; }
		}
		private MissionTypeLootMapping _missionTypeLootMapping = null;
		[global::ProtoBuf.ProtoMember(41, IsRequired = false, Name=@"missionTypeLootMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public MissionTypeLootMapping missionTypeLootMapping
		{
			get { return _missionTypeLootMapping; }
			set { _missionTypeLootMapping = value; }
		}
		private TutorialCategoryMapping _tutorialCategoryMapping = null;
		[global::ProtoBuf.ProtoMember(42, IsRequired = false, Name=@"tutorialCategoryMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public TutorialCategoryMapping tutorialCategoryMapping
		{
			get { return _tutorialCategoryMapping; }
			set { _tutorialCategoryMapping = value; }
		}
		private MailBoxMapping _mailBoxMapping = null;
		[global::ProtoBuf.ProtoMember(43, IsRequired = false, Name=@"mailBoxMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public MailBoxMapping mailBoxMapping
		{
			get { return _mailBoxMapping; }
			set { _mailBoxMapping = value; }
		}
		/// <summary>
		/// levelSkillPointMapping and secondSkillTreeCostMapping, under tags 44 and 45, hold the
		/// LevelSkillPointMapping and SecondSkillTreeCostMapping types declared in this file.
		/// </summary>
		private LevelSkillPointMapping _levelSkillPointMapping = null;
		[global::ProtoBuf.ProtoMember(44, IsRequired = false, Name=@"levelSkillPointMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public LevelSkillPointMapping levelSkillPointMapping
		{
			get { return _levelSkillPointMapping; }
			set { _levelSkillPointMapping = value; }
		}
		private SecondSkillTreeCostMapping _secondSkillTreeCostMapping = null;
		[global::ProtoBuf.ProtoMember(45, IsRequired = false, Name=@"secondSkillTreeCostMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public SecondSkillTreeCostMapping secondSkillTreeCostMapping
		{
			get { return _secondSkillTreeCostMapping; }
			set { _secondSkillTreeCostMapping = value; }
		}
		private CounterTypeLocaKeyMapping _counterTypeLocaKeyMapping = null;
		[global::ProtoBuf.ProtoMember(47, IsRequired = false, Name=@"counterTypeLocaKeyMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public CounterTypeLocaKeyMapping counterTypeLocaKeyMapping
		{
			get { return _counterTypeLocaKeyMapping; }
			set { _counterTypeLocaKeyMapping = value; }
		}
		private ResourcePropertiesMapping _resourcePropertiesMapping = null;
		[global::ProtoBuf.ProtoMember(48, IsRequired = false, Name=@"resourcePropertiesMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public ResourcePropertiesMapping resourcePropertiesMapping
		{
			get { return _resourcePropertiesMapping; }
			set { _resourcePropertiesMapping = value; }
		}
		private EventsUserFriendlyMapping _eventsUserFriendlyMapping = null;
		[global::ProtoBuf.ProtoMember(50, IsRequired = false, Name=@"eventsUserFriendlyMapping", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public EventsUserFriendlyMapping eventsUserFriendlyMapping
		{
			get { return _eventsUserFriendlyMapping; }
			set { _eventsUserFriendlyMapping = value; }
		}
		/// <summary>
		/// Unknown tags in a Statics payload land here when read and are written back out on
		/// serialize, so passing a Statics through this class keeps tables it does not declare.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
