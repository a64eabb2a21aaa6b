/*
 * Defines protobuf-net messages for objective settings; the classes only hold data and have no
 * logic. Each public property carries the tag number, wire format and default that protobuf-net
 * uses to read and write it. Every message nests one shared part at tag 10:
 * ObjectiveTargetContent, ObjectiveBaseContent or, for the two range variants,
 * ObjectiveStayInRangeContent. Common settings are therefore reached by following that reference,
 * not through inheritance. Values equal to their DefaultValue are left off the wire, so field
 * initializers must agree with those defaults for a round trip to restore the same object. Unknown
 * fields read from the wire are kept in each instance's extension object, so they survive being
 * written back.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	/// <summary>
	/// Nests ObjectiveTargetContent at tag 10 plus settings of its own.
	/// ObjectiveInteractionContent, ObjectiveKillContent and ObjectiveSelectTargetContent nest that
	/// same part, while the remaining messages nest ObjectiveBaseContent or the range part instead.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveIdentifyContent")]
	[global::System.Serializable]
	public class ObjectiveIdentifyContent : IExtensible
	{
		/// <summary>
		/// Null until it is set or read from the wire. Because DefaultValue(null) keeps a null from
		/// being written, a message read back without tag 10 leaves this null, so readers must
		/// check it before use.
		/// </summary>
		private ObjectiveTargetContent _ObjectiveTargetContent;

		private bool _FailIfTargetDies;

		private bool _UsePlainSight;

		private int _Minimum;

		/// <summary>
		/// Starts as an empty array rather than null, so the getter returns an empty array on a new
		/// message, or on a read message that carried no areas.
		/// </summary>
		private long[] _TargetAreas = new long[0];

		/// <summary>
		/// Holds fields read from the wire that this class has no property for. The extension
		/// helper below creates it only when asked with createIfMissing, so it stays null for
		/// messages without unknown fields.
		/// </summary>
		private IExtension extensionObject;

		/// <summary>
		/// Tag numbers, not property names or source order, identify each field on the wire. Here
		/// the shared part is tag 10 and the class's own fields use 9, 8, 7 and 1. Renumbering any
		/// of them makes old data land in the wrong field or in the extension object.
		/// </summary>
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveTargetContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveTargetContent ObjectiveTargetContent
		{
			get
			{
				return this._ObjectiveTargetContent;
			}
			set
			{
				this._ObjectiveTargetContent = value;
			}
		}

		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = "FailIfTargetDies", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		public bool FailIfTargetDies
		{
			get
			{
				return this._FailIfTargetDies;
			}
			set
			{
				this._FailIfTargetDies = value;
			}
		}

		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = "UsePlainSight", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		public bool UsePlainSight
		{
			get
			{
				return this._UsePlainSight;
			}
			set
			{
				this._UsePlainSight = value;
			}
		}

		/// <summary>
		/// TwosComplement writes the int as a plain varint, not zigzag: 5 takes one byte, while -1
		/// is sign-extended to 64 bits and takes ten. A value of 0 matches the default and is not
		/// written at all.
		/// </summary>
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = "Minimum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int Minimum
		{
			get
			{
				return this._Minimum;
			}
			set
			{
				this._Minimum = value;
			}
		}

		/// <summary>
		/// A repeated field with no IsRequired or DefaultValue. An empty array writes nothing, and
		/// a read with no tag-1 entries leaves the empty initial array in place.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, Name = "TargetAreas", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long[] TargetAreas
		{
			get
			{
				return this._TargetAreas;
			}
			set
			{
				// Array.Resize keeps the same instance when the length is unchanged and otherwise
				// allocates a new one. For example, setting a 5-element array over a 3-element one
				// swaps in a new backing array, while setting 3 over 3 overwrites the array that
				// earlier getter callers still hold. A null value throws at value.Length before
				// anything changes.
				global::System.Array.Resize<long>(ref this._TargetAreas, value.Length);
				// Copies the elements in, so later changes to the caller's array do not reach this
				// message. The getter, though, hands out the internal array itself, and writes
				// through it do change the message.
				value.CopyTo(this._TargetAreas, 0);
			}
		}

		/// <summary>
		/// Explicit IExtensible implementation that protobuf-net calls to store and fetch unknown
		/// fields. When createIfMissing is true, the helper creates the extension object on first
		/// need and stores it back through the ref field.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Carries only the shared ObjectiveTargetContent and the extension object, so when that part
	/// is null the message writes nothing of its own.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveInteractionContent")]
	[global::System.Serializable]
	public class ObjectiveInteractionContent : IExtensible
	{
		private ObjectiveTargetContent _ObjectiveTargetContent;

		private IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveTargetContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveTargetContent ObjectiveTargetContent
		{
			get
			{
				return this._ObjectiveTargetContent;
			}
			set
			{
				this._ObjectiveTargetContent = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Like the identify message but with its own fields at tags 9 and 8. Tag numbers are scoped
	/// per message, so reusing 8 here for Minimum does not clash with tag 8 in
	/// ObjectiveIdentifyContent.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveKillContent")]
	[global::System.Serializable]
	public class ObjectiveKillContent : IExtensible
	{
		private ObjectiveTargetContent _ObjectiveTargetContent;

		private bool _DoNotKill;

		private int _Minimum;

		private IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveTargetContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveTargetContent ObjectiveTargetContent
		{
			get
			{
				return this._ObjectiveTargetContent;
			}
			set
			{
				this._ObjectiveTargetContent = value;
			}
		}

		/// <summary>
		/// Bool fields like this one are written only when true; a false value and an absent tag
		/// both read back as false.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = "DoNotKill", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		public bool DoNotKill
		{
			get
			{
				return this._DoNotKill;
			}
			set
			{
				this._DoNotKill = value;
			}
		}

		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = "Minimum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int Minimum
		{
			get
			{
				return this._Minimum;
			}
			set
			{
				this._Minimum = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// The first of the messages built on ObjectiveBaseContent instead of ObjectiveTargetContent,
	/// still at tag 10. Its own fields take tags 1 to 3.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveKillEnemyTypeContent")]
	[global::System.Serializable]
	public class ObjectiveKillEnemyTypeContent : IExtensible
	{
		private ObjectiveBaseContent _ObjectiveBaseContent;

		private bool _ForbidToKill;

		/// <summary>
		/// Starts as an empty string, matching DefaultValue(""), so an empty value is not written
		/// and an absent field reads back as empty. Assigning null is accepted, but protobuf-net
		/// writes nothing for it, so after a round trip the property holds the empty string, not
		/// null.
		/// </summary>
		private string _TypeGuid = "";

		private int _KillAmount;

		private IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveBaseContent ObjectiveBaseContent
		{
			get
			{
				return this._ObjectiveBaseContent;
			}
			set
			{
				this._ObjectiveBaseContent = value;
			}
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "ForbidToKill", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		public bool ForbidToKill
		{
			get
			{
				return this._ForbidToKill;
			}
			set
			{
				this._ForbidToKill = value;
			}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "TypeGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string TypeGuid
		{
			get
			{
				return this._TypeGuid;
			}
			set
			{
				this._TypeGuid = value;
			}
		}

		/// <summary>
		/// A signed varint like the other TwosComplement ints, so a negative amount is written
		/// sign-extended in ten bytes.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "KillAmount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int KillAmount
		{
			get
			{
				return this._KillAmount;
			}
			set
			{
				this._KillAmount = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// The base part at tag 10 plus a single int at tag 1. A MaximumCasualties of 0 is the default,
	/// which leaves the message carrying only the base part.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveFreeCaptivesContent")]
	[global::System.Serializable]
	public class ObjectiveFreeCaptivesContent : IExtensible
	{
		private ObjectiveBaseContent _ObjectiveBaseContent;

		private int _MaximumCasualties;

		private IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveBaseContent ObjectiveBaseContent
		{
			get
			{
				return this._ObjectiveBaseContent;
			}
			set
			{
				this._ObjectiveBaseContent = value;
			}
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "MaximumCasualties", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int MaximumCasualties
		{
			get
			{
				return this._MaximumCasualties;
			}
			set
			{
				this._MaximumCasualties = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Groups a float threshold with a limit kind and three flags at tags 1 to 5.
	/// PreventFailingOnIncrease is the only field here whose default is true.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveLimitContent")]
	[global::System.Serializable]
	public class ObjectiveLimitContent : IExtensible
	{
		private ObjectiveBaseContent _ObjectiveBaseContent;

		/// <summary>
		/// Initialized to true to match DefaultValue(true). protobuf-net writes this field only
		/// when it is false, so a message without tag 5 must read back as true; dropping the
		/// initializer would turn every absent value into false.
		/// </summary>
		private bool _PreventFailingOnIncrease = true;

		private float _Limit;

		private ELimitType _LimitType;

		private bool _Invert;

		private bool _InvertedResult;

		private IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveBaseContent ObjectiveBaseContent
		{
			get
			{
				return this._ObjectiveBaseContent;
			}
			set
			{
				this._ObjectiveBaseContent = value;
			}
		}

		/// <summary>
		/// FixedSize stores the float as four raw bytes under tag 1, so every non-zero limit costs
		/// the same space. A value of 0f is the default and is skipped.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "Limit", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[DefaultValue(0f)]
		public float Limit
		{
			get
			{
				return this._Limit;
			}
			set
			{
				this._Limit = value;
			}
		}

		/// <summary>
		/// A LimitType equal to ELimitType.Roof counts as the default and is left off the wire.
		/// Other values are written as a varint of the enum's number.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "LimitType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(ELimitType.Roof)]
		public ELimitType LimitType
		{
			get
			{
				return this._LimitType;
			}
			set
			{
				this._LimitType = value;
			}
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "Invert", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		public bool Invert
		{
			get
			{
				return this._Invert;
			}
			set
			{
				this._Invert = value;
			}
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = "InvertedResult", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		public bool InvertedResult
		{
			get
			{
				return this._InvertedResult;
			}
			set
			{
				this._InvertedResult = value;
			}
		}

		/// <summary>
		/// Declared last in source but tag 5 on the wire; only a false value is ever written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = "PreventFailingOnIncrease", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(true)]
		public bool PreventFailingOnIncrease
		{
			get
			{
				return this._PreventFailingOnIncrease;
			}
			set
			{
				this._PreventFailingOnIncrease = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Holds an int limit at tag 9 and a skill name at tag 1. Unlike ObjectiveLimitContent, this
	/// Limit is an int encoded as a varint rather than a fixed four-byte float, so the two messages
	/// are not interchangeable on the wire even though both have a Limit field.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveSkillLimitContent")]
	[global::System.Serializable]
	public class ObjectiveSkillLimitContent : IExtensible
	{
		private ObjectiveBaseContent _ObjectiveBaseContent;

		private bool _Invert;

		private IExtension extensionObject;

		private int _Limit;

		/// <summary>
		/// Empty by default like TypeGuid in the kill message, so a null assigned here comes back
		/// as an empty string after a round trip.
		/// </summary>
		private string _SkillName = "";

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveBaseContent ObjectiveBaseContent
		{
			get
			{
				return this._ObjectiveBaseContent;
			}
			set
			{
				this._ObjectiveBaseContent = value;
			}
		}

		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = "Limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int Limit
		{
			get
			{
				return this._Limit;
			}
			set
			{
				this._Limit = value;
			}
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "SkillName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string SkillName
		{
			get
			{
				return this._SkillName;
			}
			set
			{
				this._SkillName = value;
			}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "Invert", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		public bool Invert
		{
			get
			{
				return this._Invert;
			}
			set
			{
				this._Invert = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// The smallest of the skill messages: the base part and one skill name, which is not written
	/// when empty.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveCanTriggerSkillContent")]
	[global::System.Serializable]
	public class ObjectiveCanTriggerSkillContent : IExtensible
	{
		private ObjectiveBaseContent _ObjectiveBaseContent;

		private string _SkillName = "";

		private IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveBaseContent ObjectiveBaseContent
		{
			get
			{
				return this._ObjectiveBaseContent;
			}
			set
			{
				this._ObjectiveBaseContent = value;
			}
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "SkillName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string SkillName
		{
			get
			{
				return this._SkillName;
			}
			set
			{
				this._SkillName = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Both enum fields have defaults given by DefaultValue, and the Comparer initializer keeps its
	/// field in step with DefaultValue(ECompare.Less).
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveNotorietyContent")]
	[global::System.Serializable]
	public class ObjectiveNotorietyContent : IExtensible
	{
		private ObjectiveBaseContent _ObjectiveBaseContent;

		/// <summary>
		/// Initialized to ECompare.Less because that value is never written. Without the
		/// initializer, an absent tag 3 would leave the enum's zero value, which differs from Less
		/// unless Less is that zero value.
		/// </summary>
		private ECompare _Comparer = ECompare.Less;

		private bool _FailOnTransgression;

		private EAlertLevel _MaxNotoriety;

		private int _StayBelowSec;

		private bool _ResetIfInvalidated;

		private IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveBaseContent ObjectiveBaseContent
		{
			get
			{
				return this._ObjectiveBaseContent;
			}
			set
			{
				this._ObjectiveBaseContent = value;
			}
		}

		/// <summary>
		/// Tag 9 on the wire, although it is the first property declared after the base part. A
		/// value equal to EAlertLevel.Anonymous is not written, and an absent tag leaves whatever
		/// the field held after construction.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = "MaxNotoriety", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(EAlertLevel.Anonymous)]
		public EAlertLevel MaxNotoriety
		{
			get
			{
				return this._MaxNotoriety;
			}
			set
			{
				this._MaxNotoriety = value;
			}
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "FailOnTransgression", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		public bool FailOnTransgression
		{
			get
			{
				return this._FailOnTransgression;
			}
			set
			{
				this._FailOnTransgression = value;
			}
		}

		/// <summary>
		/// Whole seconds as a plain varint at tag 2; 0 is the default and is not written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "StayBelowSec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int StayBelowSec
		{
			get
			{
				return this._StayBelowSec;
			}
			set
			{
				this._StayBelowSec = value;
			}
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "Comparer", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(ECompare.Less)]
		public ECompare Comparer
		{
			get
			{
				return this._Comparer;
			}
			set
			{
				this._Comparer = value;
			}
		}

		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = "ResetIfInvalidated", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		public bool ResetIfInvalidated
		{
			get
			{
				return this._ResetIfInvalidated;
			}
			set
			{
				this._ResetIfInvalidated = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Two repeated id lists at tags 9 and 1 sit beside a waiting duration and a type string. Both
	/// lists use the same copy-in setter as TargetAreas in the identify message.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveParkourContent")]
	[global::System.Serializable]
	public class ObjectiveParkourContent : IExtensible
	{
		private ObjectiveBaseContent _ObjectiveBaseContent;

		private string _TypeGuid = "";

		private int _WaypointWaitingDuration;

		private IExtension extensionObject;

		/// <summary>
		/// Both id arrays start empty, so the getters return an empty array rather than null when
		/// nothing was sent.
		/// </summary>
		private long[] _Challengers = new long[0];

		private long[] _Waypoints = new long[0];

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveBaseContent ObjectiveBaseContent
		{
			get
			{
				return this._ObjectiveBaseContent;
			}
			set
			{
				this._ObjectiveBaseContent = value;
			}
		}

		[global::ProtoBuf.ProtoMember(9, Name = "Challengers", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long[] Challengers
		{
			get
			{
				return this._Challengers;
			}
			set
			{
				// Resize then copy, as in the TargetAreas setter. The same length keeps the
				// instance earlier callers hold, a different length swaps in a new array, and null
				// throws before any change.
				global::System.Array.Resize<long>(ref this._Challengers, value.Length);
				value.CopyTo(this._Challengers, 0);
			}
		}

		[global::ProtoBuf.ProtoMember(1, Name = "Waypoints", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long[] Waypoints
		{
			get
			{
				return this._Waypoints;
			}
			set
			{
				// The same copy-in pattern. Waypoints uses tag 1 and Challengers tag 9, so their
				// order on the wire differs from their order in source.
				global::System.Array.Resize<long>(ref this._Waypoints, value.Length);
				value.CopyTo(this._Waypoints, 0);
			}
		}

		/// <summary>
		/// A plain int varint at tag 2; 0 is the default and is not written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "WaypointWaitingDuration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int WaypointWaitingDuration
		{
			get
			{
				return this._WaypointWaitingDuration;
			}
			set
			{
				this._WaypointWaitingDuration = value;
			}
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "TypeGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		public string TypeGuid
		{
			get
			{
				return this._TypeGuid;
			}
			set
			{
				this._TypeGuid = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// The target part at tag 10 with two flags at tags 1 and 2. Both flags default to false, so a
	/// message with both false writes only the target part.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveSelectTargetContent")]
	[global::System.Serializable]
	public class ObjectiveSelectTargetContent : IExtensible
	{
		private ObjectiveTargetContent _ObjectiveTargetContent;

		private bool _ForceSelection;

		private bool _FailOnUnselect;

		private IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveTargetContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveTargetContent ObjectiveTargetContent
		{
			get
			{
				return this._ObjectiveTargetContent;
			}
			set
			{
				this._ObjectiveTargetContent = value;
			}
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "ForceSelection", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		public bool ForceSelection
		{
			get
			{
				return this._ForceSelection;
			}
			set
			{
				this._ForceSelection = value;
			}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "FailOnUnselect", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		public bool FailOnUnselect
		{
			get
			{
				return this._FailOnUnselect;
			}
			set
			{
				this._FailOnUnselect = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// The shared range part, nested by both the mobile and static messages below, and itself
	/// nesting ObjectiveBaseContent at tag 10. Range messages therefore reach the base settings two
	/// references deep, and either reference may be null.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveStayInRangeContent")]
	[global::System.Serializable]
	public class ObjectiveStayInRangeContent : IExtensible
	{
		private ObjectiveBaseContent _ObjectiveBaseContent;

		private long _TargetID;

		private int _TimerSeconds;

		private int _StayTimerSeconds;

		private bool _MaintainLineOfSight;

		private IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveBaseContent ObjectiveBaseContent
		{
			get
			{
				return this._ObjectiveBaseContent;
			}
			set
			{
				this._ObjectiveBaseContent = value;
			}
		}

		/// <summary>
		/// The id is a long varint at tag 9; 0L is the default and is left out.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = "TargetID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0L)]
		public long TargetID
		{
			get
			{
				return this._TargetID;
			}
			set
			{
				this._TargetID = value;
			}
		}

		/// <summary>
		/// TimerSeconds (tag 1) and StayTimerSeconds (tag 2) are separate ints, and each is skipped
		/// when it is 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "TimerSeconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int TimerSeconds
		{
			get
			{
				return this._TimerSeconds;
			}
			set
			{
				this._TimerSeconds = value;
			}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "StayTimerSeconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int StayTimerSeconds
		{
			get
			{
				return this._StayTimerSeconds;
			}
			set
			{
				this._StayTimerSeconds = value;
			}
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "MaintainLineOfSight", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		public bool MaintainLineOfSight
		{
			get
			{
				return this._MaintainLineOfSight;
			}
			set
			{
				this._MaintainLineOfSight = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Adds a second target id and a float range to the nested range part. The shared values, such
	/// as TargetID, are read through ObjectiveStayInRangeContent, not from this class.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveStayInRangeMobileContent")]
	[global::System.Serializable]
	public class ObjectiveStayInRangeMobileContent : IExtensible
	{
		private ObjectiveStayInRangeContent _ObjectiveStayInRangeContent;

		private long _ToTargetID;

		private float _Range;

		private IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveStayInRangeContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveStayInRangeContent ObjectiveStayInRangeContent
		{
			get
			{
				return this._ObjectiveStayInRangeContent;
			}
			set
			{
				this._ObjectiveStayInRangeContent = value;
			}
		}

		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = "ToTargetID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0L)]
		public long ToTargetID
		{
			get
			{
				return this._ToTargetID;
			}
			set
			{
				this._ToTargetID = value;
			}
		}

		/// <summary>
		/// A four-byte fixed float at tag 1; 0f matches the default and is not written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "Range", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[DefaultValue(0f)]
		public float Range
		{
			get
			{
				return this._Range;
			}
			set
			{
				this._Range = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Wraps the range part with nothing of its own, so on the wire it differs from the mobile
	/// message only by lacking tags 9 and 1.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveStayInRangeStaticContent")]
	[global::System.Serializable]
	public class ObjectiveStayInRangeStaticContent : IExtensible
	{
		private ObjectiveStayInRangeContent _ObjectiveStayInRangeContent;

		private IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveStayInRangeContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveStayInRangeContent ObjectiveStayInRangeContent
		{
			get
			{
				return this._ObjectiveStayInRangeContent;
			}
			set
			{
				this._ObjectiveStayInRangeContent = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Holds only the base part; like ObjectiveInteractionContent, it writes nothing of its own
	/// when that part is null.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveStayAliveContent")]
	[global::System.Serializable]
	public class ObjectiveStayAliveContent : IExtensible
	{
		private ObjectiveBaseContent _ObjectiveBaseContent;

		private IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveBaseContent ObjectiveBaseContent
		{
			get
			{
				return this._ObjectiveBaseContent;
			}
			set
			{
				this._ObjectiveBaseContent = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Holds an Invert flag at tag 9, a wait flag at tag 1 and two int second counts at tags 2 and
	/// 3, all defaulting to false or 0.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name = "ObjectiveTimeLimitContent")]
	[global::System.Serializable]
	public class ObjectiveTimeLimitContent : IExtensible
	{
		private ObjectiveBaseContent _ObjectiveBaseContent;

		private bool _Invert;

		private bool _WaitForTimerEnd;

		private int _TimeInSeconds;

		private int _TimeForRetry;

		private IExtension extensionObject;

		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = "ObjectiveBaseContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(null)]
		public ObjectiveBaseContent ObjectiveBaseContent
		{
			get
			{
				return this._ObjectiveBaseContent;
			}
			set
			{
				this._ObjectiveBaseContent = value;
			}
		}

		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = "Invert", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		public bool Invert
		{
			get
			{
				return this._Invert;
			}
			set
			{
				this._Invert = value;
			}
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "WaitForTimerEnd", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		public bool WaitForTimerEnd
		{
			get
			{
				return this._WaitForTimerEnd;
			}
			set
			{
				this._WaitForTimerEnd = value;
			}
		}

		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "TimeInSeconds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int TimeInSeconds
		{
			get
			{
				return this._TimeInSeconds;
			}
			set
			{
				this._TimeInSeconds = value;
			}
		}

		/// <summary>
		/// Kept separate from TimeInSeconds on the wire. Both are plain varints, so a negative
		/// value takes ten bytes each.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = "TimeForRetry", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(0)]
		public int TimeForRetry
		{
			get
			{
				return this._TimeForRetry;
			}
			set
			{
				this._TimeForRetry = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			// The same extension hookup as every message here. Each instance keeps its own unknown
			// fields in a private field, so copying the public properties to a new instance does
			// not carry them over.
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
