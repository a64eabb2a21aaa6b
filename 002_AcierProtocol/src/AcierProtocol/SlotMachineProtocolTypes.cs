/*
 * Defines protobuf-net message contracts for an assassin roster: full `Assassin` records, the
 * smaller `FriendAssassin` and `HirelingAssassin` views, the `Assassins` and `HirelingAssassins`
 * list wrappers, and a `MissionCollection` that nests missions by assassin and then by rank. The
 * classes hold only state. Each property is a plain get/set over a backing field whose initializer
 * matches its `DefaultValue`, so a member left out of the stream reads back with the same value it
 * would have had if written. Classes nest through properties, for example `Assassin` holds
 * `EquippedElement[]`, `HirelingAssassins` and `AssassinName`. Every class implements
 * `IExtensible`, so fields with tags it does not declare are stored rather than lost.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace AcierProtocol
{
	/// <summary>
	/// A compact assassin record. Its tags do not line up with `Assassin`: `headGuid` is tag 5 here
	/// but tag 17 there, and `itemPower` is 9 here but 31 there. Bytes written for one class
	/// therefore cannot be read as the other even where the member names match.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FriendAssassin")]
	public class FriendAssassin : global::ProtoBuf.IExtensible
	{
		public FriendAssassin() {}
		
		private string _id;
		/// <summary>
		/// Because it is required, protobuf-net writes this member even when it holds an empty
		/// string. It has no initializer, so a new instance starts with null until it is set.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}
		private Assassin.EClassTypeId _classTypeId = Assassin.EClassTypeId.None;
		/// <summary>
		/// The initializer and `DefaultValue` both use `None` (numeric 1). When the value is still
		/// `None` the member is left out of the output, and a stream without tag 2 reads back as
		/// `None`.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"classTypeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(Assassin.EClassTypeId.None)]
		public Assassin.EClassTypeId classTypeId
		{
			get { return _classTypeId; }
			set { _classTypeId = value; }
		}
		private Assassin.EClassTypeId _extendedClassTypeId = Assassin.EClassTypeId.None;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"extendedClassTypeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(Assassin.EClassTypeId.None)]
		public Assassin.EClassTypeId extendedClassTypeId
		{
			get { return _extendedClassTypeId; }
			set { _extendedClassTypeId = value; }
		}
		/// <summary>
		/// There is no initializer, so this starts as null, which also matches the `DefaultValue`.
		/// A null reference is simply not written, and a stream without tag 4 leaves it null.
		/// </summary>
		private AssassinName _assassinName;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"assassinName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public AssassinName assassinName
		{
			get { return _assassinName; }
			set { _assassinName = value; }
		}
		/// <summary>
		/// When the value is the empty string the member is skipped on write. The initializer makes
		/// the read side restore that same empty string, so readers never see null here unless code
		/// assigns null.
		/// </summary>
		private string _headGuid = "";
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"headGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string headGuid
		{
			get { return _headGuid; }
			set { _headGuid = value; }
		}
		private string _humanoidGuid = "";
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"humanoidGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string humanoidGuid
		{
			get { return _humanoidGuid; }
			set { _humanoidGuid = value; }
		}
		private string _colorSetting = "";
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"colorSetting", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string colorSetting
		{
			get { return _colorSetting; }
			set { _colorSetting = value; }
		}
		private string _insigniaGuid = "";
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"insigniaGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string insigniaGuid
		{
			get { return _insigniaGuid; }
			set { _insigniaGuid = value; }
		}
		/// <summary>
		/// `TwosComplement` writes the raw varint. A value such as 300 takes 2 bytes, while any
		/// negative value takes 10 bytes because it is sign-extended to 64 bits. A value of 0
		/// matches the default and is not written at all.
		/// </summary>
		private long _itemPower = default(long);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"itemPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long itemPower
		{
			get { return _itemPower; }
			set { _itemPower = value; }
		}
		/// <summary>
		/// Holds data for tags this class does not declare. It stays null until protobuf-net, or a
		/// caller passing true, asks for it to be created.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Delegates to `Extensible.GetExtensionObject`. With `createIfMissing` false it returns
		/// the current extension object, which may be null. With true it first creates one in
		/// `extensionObject` if none exists.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Name data shared by `FriendAssassin`, `Assassin` and `HirelingAssassin`: an override string
	/// plus two integer ids. All three members are optional, and each one is skipped on write while
	/// it equals its default.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AssassinName")]
	public class AssassinName : global::ProtoBuf.IExtensible
	{
		public AssassinName() {}
		private string _overrideName = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"overrideName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string overrideName
		{
			get { return _overrideName; }
			set { _overrideName = value; }
		}
		/// <summary>
		/// 0 is both the initializer and the `DefaultValue`, so an id of 0 is never written. A
		/// reader cannot tell an explicit 0 from a missing field.
		/// </summary>
		private int _firstNameLocaId = default(int);
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"firstNameLocaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int firstNameLocaId
		{
			get { return _firstNameLocaId; }
			set { _firstNameLocaId = value; }
		}
		private int _lastNameLocaId = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"lastNameLocaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int lastNameLocaId
		{
			get { return _lastNameLocaId; }
			set { _lastNameLocaId = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Wraps a repeated `Assassin` field so the list can travel as one message.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Assassins")]
	public class Assassins : global::ProtoBuf.IExtensible
	{
		public Assassins() {}
		
		/// <summary>
		/// This starts as an empty array, never null, so the getter can be enumerated safely on a
		/// new instance.
		/// </summary>
		private Assassin[] _assassins = new Assassin[0];
		[global::ProtoBuf.ProtoMember(1, Name=@"assassins", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public Assassin[] assassins
		{
			get { return _assassins; }
			// The setter copies elements into the backing array instead of keeping the caller's
			// array. If the length is unchanged, `Array.Resize` keeps the same array and
			// overwrites it, so an array read earlier through the getter sees the new elements.
			// For example, going from 3 to 5 elements allocates a new array. Only references are
			// copied, so `Assassin` objects stay shared. Passing null throws at `value.Length`.
			set { Array.Resize(ref _assassins, value.Length); value.CopyTo(_assassins, 0); }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The full assassin record: stats, appearance ids, equipment, skill data, hirelings and name.
	/// Tags 2, 19, 26 and 28 are not declared, so incoming data with those tags goes to the
	/// extension object.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Assassin")]
	public class Assassin : global::ProtoBuf.IExtensible
	{
		public Assassin() {}
		
		/// <summary>
		/// This is the only required member of the class. It is written even when empty, and a new
		/// instance starts with null.
		/// </summary>
		private string _id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// The tags start at 3 because tag 2 is not declared in this class.
		/// </summary>
		private int _skillPoints = default(int);
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"skillPoints", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int skillPoints
		{
			get { return _skillPoints; }
			set { _skillPoints = value; }
		}
		private EClassTypeId _classTypeId = EClassTypeId.None;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"classTypeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(EClassTypeId.None)]
		public EClassTypeId classTypeId
		{
			get { return _classTypeId; }
			set { _classTypeId = value; }
		}
		private EClassTypeId _extendedClassTypeId = EClassTypeId.None;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"extendedClassTypeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(EClassTypeId.None)]
		public EClassTypeId extendedClassTypeId
		{
			get { return _extendedClassTypeId; }
			set { _extendedClassTypeId = value; }
		}
		/// <summary>
		/// This is an `int`, while `xp` and the combat stats below are `long`. Both are varint on
		/// the wire, but a value above `int.MaxValue` cannot be held here.
		/// </summary>
		private int _level = default(int);
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}
		/// <summary>
		/// From here through `evasion` every stat is a `long` with default 0, written as a plain
		/// varint. A zero stat is omitted, and a negative one costs 10 bytes.
		/// </summary>
		private long _xp = default(long);
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"xp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long xp
		{
			get { return _xp; }
			set { _xp = value; }
		}
		private long _hitPoints = default(long);
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"hitPoints", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long hitPoints
		{
			get { return _hitPoints; }
			set { _hitPoints = value; }
		}
		private long _strength = default(long);
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"strength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long strength
		{
			get { return _strength; }
			set { _strength = value; }
		}
		private long _precision = default(long);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"precision", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long precision
		{
			get { return _precision; }
			set { _precision = value; }
		}
		private long _baseWeapon = default(long);
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"baseWeapon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long baseWeapon
		{
			get { return _baseWeapon; }
			set { _baseWeapon = value; }
		}
		private long _armoreRating = default(long);
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"armoreRating", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long armoreRating
		{
			get { return _armoreRating; }
			set { _armoreRating = value; }
		}
		private long _incognito = default(long);
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"incognito", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long incognito
		{
			get { return _incognito; }
			set { _incognito = value; }
		}
		private long _evasion = default(long);
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"evasion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long evasion
		{
			get { return _evasion; }
			set { _evasion = value; }
		}
		private string _humanoidGuid = "";
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"humanoidGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string humanoidGuid
		{
			get { return _humanoidGuid; }
			set { _humanoidGuid = value; }
		}
		private string _weaponGuid = "";
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"weaponGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string weaponGuid
		{
			get { return _weaponGuid; }
			set { _weaponGuid = value; }
		}
		private string _headGuid = "";
		[global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"headGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string headGuid
		{
			get { return _headGuid; }
			set { _headGuid = value; }
		}
		/// <summary>
		/// This works like `Assassins.assassins`. It starts empty, the getter hands out the live
		/// backing array, and the setter copies into it.
		/// </summary>
		private EquippedElement[] _equippedElements = new EquippedElement[0];
		[global::ProtoBuf.ProtoMember(18, Name=@"equippedElements", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public EquippedElement[] equippedElements
		{
			get { return _equippedElements; }
			// This setter reuses the backing array when the length matches. Code holding the old
			// array reference will see the new `EquippedElement` references, and a null value
			// throws.
			set { Array.Resize(ref _equippedElements, value.Length); value.CopyTo(_equippedElements, 0); }
		}
		/// <summary>
		/// The base and extended skill tiers are separate optional sub-messages of the same type.
		/// Either one can be null, and a null value is not written.
		/// </summary>
		private AssassinSkillTiers _baseClassskillTiers = null;
		[global::ProtoBuf.ProtoMember(20, IsRequired = false, Name=@"baseClassskillTiers", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public AssassinSkillTiers baseClassskillTiers
		{
			get { return _baseClassskillTiers; }
			set { _baseClassskillTiers = value; }
		}
		private AssassinSkillTiers _extendedClassskillTiers = null;
		[global::ProtoBuf.ProtoMember(21, IsRequired = false, Name=@"extendedClassskillTiers", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public AssassinSkillTiers extendedClassskillTiers
		{
			get { return _extendedClassskillTiers; }
			set { _extendedClassskillTiers = value; }
		}
		private AssassinSkillInTraining _assassinSkillInTraining = null;
		[global::ProtoBuf.ProtoMember(22, IsRequired = false, Name=@"assassinSkillInTraining", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public AssassinSkillInTraining assassinSkillInTraining
		{
			get { return _assassinSkillInTraining; }
			set { _assassinSkillInTraining = value; }
		}
		/// <summary>
		/// There is no explicit initializer, but reference fields default to null, which agrees
		/// with `DefaultValue(null)`.
		/// </summary>
		private SkillWheel _skillWheel;
		[global::ProtoBuf.ProtoMember(23, IsRequired = false, Name=@"skillWheel", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public SkillWheel skillWheel
		{
			get { return _skillWheel; }
			set { _skillWheel = value; }
		}
		/// <summary>
		/// This is an `int` with default 0. A value of 0 is not written, so a reader sees 0 whether
		/// or not the sender set it.
		/// </summary>
		private int _pointsToSpendForExtendedClass = default(int);
		[global::ProtoBuf.ProtoMember(24, IsRequired = false, Name=@"pointsToSpendForExtendedClass", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int pointsToSpendForExtendedClass
		{
			get { return _pointsToSpendForExtendedClass; }
			set { _pointsToSpendForExtendedClass = value; }
		}
		private string _colorSetting = "";
		[global::ProtoBuf.ProtoMember(25, IsRequired = false, Name=@"colorSetting", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string colorSetting
		{
			get { return _colorSetting; }
			set { _colorSetting = value; }
		}
		/// <summary>
		/// Tag 27. The class does not declare tag 26, so this tag stays distinct from anything
		/// stored there.
		/// </summary>
		private HirelingAssassins _hirelingAssassins = null;
		[global::ProtoBuf.ProtoMember(27, IsRequired = false, Name=@"hirelingAssassins", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public HirelingAssassins hirelingAssassins
		{
			get { return _hirelingAssassins; }
			set { _hirelingAssassins = value; }
		}
		/// <summary>
		/// Tag 29, which follows the undeclared tag 28.
		/// </summary>
		private EnergyBar _energyBar = null;
		[global::ProtoBuf.ProtoMember(29, IsRequired = false, Name=@"energyBar", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public EnergyBar energyBar
		{
			get { return _energyBar; }
			set { _energyBar = value; }
		}
		/// <summary>
		/// This shares the `AssassinName` contract used by `FriendAssassin` and `HirelingAssassin`,
		/// but its tag here is 30.
		/// </summary>
		private AssassinName _assassinName;
		[global::ProtoBuf.ProtoMember(30, IsRequired = false, Name=@"assassinName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public AssassinName assassinName
		{
			get { return _assassinName; }
			set { _assassinName = value; }
		}
		/// <summary>
		/// This is a `long` here and in `FriendAssassin`, but an `int` in `HirelingAssassin`.
		/// </summary>
		private long _itemPower = default(long);
		[global::ProtoBuf.ProtoMember(31, IsRequired = false, Name=@"itemPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(long))]
		public long itemPower
		{
			get { return _itemPower; }
			set { _itemPower = value; }
		}
		/// <summary>
		/// This holds this record's undeclared tags 2, 19, 26 and 28 when they appear in incoming
		/// data.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		/// <summary>
		/// Class ids shared by all three assassin views. Each numeric value has one name with a
		/// `ProtoEnum` mapping, and the rest are C# aliases that hold the same number.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"EClassTypeId")]
		public enum EClassTypeId
		{
			
			/// <summary>
			/// No member has the value 0. Every field of this type is therefore given `None` (1)
			/// explicitly rather than relying on `default(EClassTypeId)`, which would be 0.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name=@"None", Value=1)]
			None = 1,
			/// <summary>
			/// These aliases all equal `None`, so comparing against any of them is the same as
			/// comparing against `None`. With several names on one value, `Enum.ToString` and
			/// `Enum.GetName` may return any of them, so code should not compare on the text.
			/// </summary>
			Admin = None,
			Base = None,
			C0_Grenadier = None,
			CLASS_TYPE_INVALID = None,
			ECLASS_1 = None,
			EClassTypeId_None = None,
			AssaGunner = None,
			Empty = None,
			NONE = None,
			e4_Secondary = None,
			
			/// <summary>
			/// `Berserk` and `EClassTypeId_Berserker` are the same value, 2. Only `Berserker`
			/// carries the mapping attribute.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name=@"Berserker", Value=2)]
			Berserker = 2,
			Berserk = Berserker,
			EClassTypeId_Berserker = Berserker,
			
			[global::ProtoBuf.ProtoEnum(Name=@"Shadowblade", Value=3)]
			Shadowblade = 3,
			ASSASSIN_TYPE3 = Shadowblade,
			EClassTypeId_ShadowBlade = Shadowblade,
			
			[global::ProtoBuf.ProtoEnum(Name=@"Trickster", Value=4)]
			Trickster = 4,
			EClassTypeId_Trickster = Trickster,
			
			/// <summary>
			/// `Thief` (5) is the highest value. There is no gap between 1 and 5, so the named
			/// range is exactly 1 to 5.
			/// </summary>
			[global::ProtoBuf.ProtoEnum(Name=@"Thief", Value=5)]
			Thief = 5,
			EClassTypeId_Thief = Thief,
		}
	}

	
	/// <summary>
	/// Pairs one `InventoryElement` with the `EInventorySlot` it occupies.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EquippedElement")]
	public class EquippedElement : global::ProtoBuf.IExtensible
	{
		public EquippedElement() {}
		
		private InventoryElement _element = null;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"element", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public InventoryElement element
		{
			get { return _element; }
			set { _element = value; }
		}
		/// <summary>
		/// The slot starts at `SlotWeapon`, and because that is also the `DefaultValue`, a weapon
		/// slot is never written. A reader with no tag 2 gets `SlotWeapon` back from the
		/// initializer.
		/// </summary>
		private EInventorySlot _slot = EInventorySlot.SlotWeapon;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"slot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(EInventorySlot.SlotWeapon)]
		public EInventorySlot slot
		{
			get { return _slot; }
			set { _slot = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// A list wrapper for `HirelingAssassin`. It is held by `Assassin.hirelingAssassins` at tag 27.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HirelingAssassins")]
	public class HirelingAssassins : global::ProtoBuf.IExtensible
	{
		public HirelingAssassins() {}
		
		/// <summary>
		/// The array setter below follows the same copy-into-backing-array rule as the other array
		/// properties in this file.
		/// </summary>
		private HirelingAssassin[] _hirelingAssassins = new HirelingAssassin[0];
		[global::ProtoBuf.ProtoMember(1, Name=@"hirelingAssassins", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public HirelingAssassin[] hirelingAssassins
		{
			get { return _hirelingAssassins; }
			set { Array.Resize(ref _hirelingAssassins, value.Length); value.CopyTo(_hirelingAssassins, 0); }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// A lighter assassin view with owner data (`userIdHash`, `userName`) and a required
	/// `hirelingType`. Tags 2 and 5 are not declared here.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HirelingAssassin")]
	public class HirelingAssassin : global::ProtoBuf.IExtensible
	{
		public HirelingAssassin() {}
		
		/// <summary>
		/// Each value from 1 to 4 has one mapped name. `RECRUIT` and `ASSASSIN` equal `Random`,
		/// `CONTRACT` equals `RandomGenerated`, and `FRIEND` equals `Friend`. As with
		/// `EClassTypeId`, there is no member with value 0.
		/// </summary>
		[global::ProtoBuf.ProtoContract(Name=@"EHirelingType")]
		public enum EHirelingType
		{
			[ProtoBuf.ProtoEnum(Name=@"Random", Value=1)]
			Random = 1,
			RECRUIT = Random,
			ASSASSIN = Random,
			[ProtoBuf.ProtoEnum(Name=@"RandomGenerated", Value=2)]
			RandomGenerated = 2,
			CONTRACT = RandomGenerated,
			[ProtoBuf.ProtoEnum(Name=@"Friend", Value=3)]
			Friend = 3,
			FRIEND = Friend,
			/// <summary>
			/// This is the only value with no alias, and the mapped name matches the member name.
			/// </summary>
			[ProtoBuf.ProtoEnum(Name=@"FRIEND_BOUGHT", Value=4)]
			FRIEND_BOUGHT = 4,
		}

		private string _userIdHash = "";
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"userIdHash", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string userIdHash
		{
			get { return _userIdHash; }
			set { _userIdHash = value; }
		}
		/// <summary>
		/// This is required and has no initializer, so a new instance holds 0, which is not any
		/// named member, until it is set.
		/// </summary>
		private EHirelingType _hirelingType;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"hirelingType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public EHirelingType hirelingType
		{
			get { return _hirelingType; }
			set { _hirelingType = value; }
		}
		private string _userName = "";
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"userName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string userName
		{
			get { return _userName; }
			set { _userName = value; }
		}
		/// <summary>
		/// Tag 6, which follows the undeclared tag 5.
		/// </summary>
		private string _humanoidGuid = "";
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"humanoidGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string humanoidGuid
		{
			get { return _humanoidGuid; }
			set { _humanoidGuid = value; }
		}
		private string _headGuid = "";
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"headGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string headGuid
		{
			get { return _headGuid; }
			set { _headGuid = value; }
		}
		/// <summary>
		/// This uses the `EClassTypeId` enum nested in `Assassin`, with the same `None` default.
		/// </summary>
		private Assassin.EClassTypeId _classTypeId = Assassin.EClassTypeId.None;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"classTypeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(Assassin.EClassTypeId.None)]
		public Assassin.EClassTypeId classTypeId
		{
			get { return _classTypeId; }
			set { _classTypeId = value; }
		}
		private string _hirelingId = "";
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"hirelingId", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string hirelingId
		{
			get { return _hirelingId; }
			set { _hirelingId = value; }
		}
		private int _level = default(int);
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}
		private string _weaponGuid = "";
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"weaponGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string weaponGuid
		{
			get { return _weaponGuid; }
			set { _weaponGuid = value; }
		}
		private string _colorSetting = "";
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"colorSetting", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string colorSetting
		{
			get { return _colorSetting; }
			set { _colorSetting = value; }
		}
		/// <summary>
		/// An `int` with default 0, so a rank index of 0 is never written and reads back as 0.
		/// </summary>
		private int _rankIdx = default(int);
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"rankIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int rankIdx
		{
			get { return _rankIdx; }
			set { _rankIdx = value; }
		}
		private AssassinName _assassinName;
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"assassinName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public AssassinName assassinName
		{
			get { return _assassinName; }
			set { _assassinName = value; }
		}
		/// <summary>
		/// Unlike the `long` `itemPower` in `Assassin` and `FriendAssassin`, this one is an `int`.
		/// </summary>
		private int _itemPower = default(int);
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"itemPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int itemPower
		{
			get { return _itemPower; }
			set { _itemPower = value; }
		}
		private string _insigniaGuid = "";
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"insigniaGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string insigniaGuid
		{
			get { return _insigniaGuid; }
			set { _insigniaGuid = value; }
		}
		/// <summary>
		/// This holds incoming data with tags 2 and 5, or any other tag this class does not
		/// declare.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Groups missions in three levels. The collection holds one `AssassinMissions` per entry, each
	/// entry holds `RankMissions` per rank, and each rank holds `Mission` records. The two inner
	/// types are nested classes, so outside code refers to them as
	/// `MissionCollection.AssassinMissions` and `MissionCollection.RankMissions`.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionCollection")]
	public class MissionCollection : global::ProtoBuf.IExtensible
	{
		public MissionCollection() {}
		
		/// <summary>
		/// This uses the same empty-array start and copy-on-set rule as the other array properties.
		/// </summary>
		private AssassinMissions[] _assassinMissions = new AssassinMissions[0];
		[global::ProtoBuf.ProtoMember(1, Name=@"assassinMissions", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public AssassinMissions[] assassinMissions
		{
			get { return _assassinMissions; }
			set { Array.Resize(ref _assassinMissions, value.Length); value.CopyTo(_assassinMissions, 0); }
		}
		
  	/// <summary>
  	/// Missions for one rank index. It is nested only for scope, and its contract name does not
  	/// include the outer class.
  	/// </summary>
  	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RankMissions")]
		public class RankMissions : global::ProtoBuf.IExtensible
		{
			public RankMissions() {}
			
			/// <summary>
			/// A rank index of 0 is the default and is left out on write, so rank 0 is identified
			/// only by the missing tag.
			/// </summary>
			private int _rankIdx = default(int);
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rankIdx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
			public int rankIdx
			{
				get { return _rankIdx; }
				set { _rankIdx = value; }
			}
			/// <summary>
			/// The `Mission` elements are copied by reference into the backing array. Setting an
			/// array of the same length overwrites the existing array in place.
			/// </summary>
			private Mission[] _missions = new Mission[0];
			[global::ProtoBuf.ProtoMember(2, Name=@"missions", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public Mission[] missions
			{
				get { return _missions; }
				set { Array.Resize(ref _missions, value.Length); value.CopyTo(_missions, 0); }
			}
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}

		/// <summary>
		/// Ties an assassin id to that assassin's per-rank mission lists.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AssassinMissions")]
		public class AssassinMissions : global::ProtoBuf.IExtensible
		{
			public AssassinMissions() {}
		
			/// <summary>
			/// This defaults to the empty string, which is also not written. An entry without an id
			/// reads back as empty, not null.
			/// </summary>
			private string _assassinId = "";
			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
			public string assassinId
			{
				get { return _assassinId; }
				set { _assassinId = value; }
			}
			/// <summary>
			/// This array is separate from `RankMissions.missions`. Setting it copies only the
			/// `RankMissions` references, so their mission arrays stay shared with the caller.
			/// </summary>
			private RankMissions[] _rankMissions = new RankMissions[0];
			[global::ProtoBuf.ProtoMember(2, Name=@"rankMissions", DataFormat = global::ProtoBuf.DataFormat.Default)]
			public RankMissions[] rankMissions
			{
				get { return _rankMissions; }
				set { Array.Resize(ref _rankMissions, value.Length); value.CopyTo(_rankMissions, 0); }
			}
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
		}
	
		/// <summary>
		/// This extension object belongs to `MissionCollection` itself. Each nested class keeps its
		/// own separate extension object.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
