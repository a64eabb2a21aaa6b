/*
 * Defines the protobuf-net message contracts for one request/response exchange per game action,
 * such as sharing or refreshing missions, reviving, equipping items, creating or training
 * assassins, and fetching statics. Each class is a plain data holder: private fields with
 * initializers, exposed through pass-through properties tagged with a field number, wire format
 * and default value. On serialization, protobuf-net writes each member under its number and omits
 * members equal to their DefaultValue. On deserialization, absent members keep their initializer
 * value. Every class also implements IExtensible, so unrecognised fields read from the wire are
 * kept in extensionObject and written back out when the object is reserialized.
 */
using System.ComponentModel;
using System;

namespace AcierProtocol
{
    /// <summary>
    /// Request carrying three string fields, numbered 1 to 3. Only the numbers travel on the wire,
    /// so the numbers must match the peer's schema. Renaming the C# property does not change the
    /// wire format, but renumbering does.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"ShareMissionRequest")]
    public class ShareMissionRequest : ProtoBuf.IExtensible
    {
        /// <summary>
        /// Holds field data that no member of this contract recognises, so a round trip through an
        /// older or newer peer keeps those bytes. It stays null until protobuf-net asks for it with
        /// createIfMissing set.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Starts as "", matching the DefaultValue below, so an unset id and an empty id are both
        /// omitted from the output. For example, missionId "abc" is written as tag 0x0A (field 1,
        /// length-delimited), then length 0x03, then the three bytes.
        /// </summary>
        private string _missionId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"missionId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string missionId
        {
            get { return _missionId; }
            // The setter does no validation. If null is assigned, protobuf-net writes nothing for
            // the member, and the receiving side sees the initializer value "".
            set { _missionId = value; }
        }
        private string _receiverId = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"receiverId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string receiverId
        {
            get { return _receiverId; }
            set { _receiverId = value; }
        }
        /// <summary>
        /// Field 3 follows the same rule as fields 1 and 2: an empty name is not sent, so the
        /// receiver cannot tell an empty name from a missing one.
        /// </summary>
        private string _missionFullName = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"missionFullName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string missionFullName
        {
            get { return _missionFullName; }
            set { _missionFullName = value; }
        }
        /// <summary>
        /// Implemented explicitly, so it is reachable only through an IExtensible reference. It
        /// passes the backing field by ref so that Extensible.GetExtensionObject can create and
        /// store the extension object on first demand.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  
    /// <summary>
    /// Has no members of its own, so it serializes to zero bytes unless retained extension data is
    /// present. The message type itself is the reply.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"ShareMissionResponse")]
    public class ShareMissionResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Request carrying an assassin id and a numeric rank.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"RefreshMissionListRequest")]
    public class RefreshMissionListRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        private string _assassinId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string assassinId
        {
            get { return _assassinId; }
            set { _assassinId = value; }
        }
        /// <summary>
        /// TwosComplement writes rank as a plain varint. For example, rank 5 becomes tag 0x10
        /// (field 2, varint) followed by 0x05, and rank 0 is omitted entirely. A negative rank
        /// still round-trips, but it takes ten bytes of varint.
        /// </summary>
        private int _rank = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Empty reply. Any body bytes are field data unknown to this contract and land in
    /// extensionObject.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"RefreshMissionListResponse")]
    public class RefreshMissionListResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Request carrying a token string and the resource type to pay with.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"ReviveRequest")]
    public class ReviveRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Empty by default and omitted when empty, so a receiver can only tell that no token was
        /// supplied by comparing against "".
        /// </summary>
        private string _missionToken = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"missionToken", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string missionToken
        {
            get { return _missionToken; }
            set { _missionToken = value; }
        }
        /// <summary>
        /// Enum written as a varint of its underlying value. Because the initializer and
        /// DefaultValue are both HardCurrency, choosing HardCurrency writes nothing, and the reader
        /// restores it from the initializer. Changing either side alone would make the two ends
        /// disagree about an absent field.
        /// </summary>
        private EResourceType _paymentResource = EResourceType.HardCurrency;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"paymentResource", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EResourceType.HardCurrency)]
        public EResourceType paymentResource
        {
            get { return _paymentResource; }
            set { _paymentResource = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

 
    /// <summary>
    /// Empty reply. Its bytes carry only extension data, if any.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"ReviveResponse")]
    public class ReviveResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Request pairing an assassin id (field 1) with an element id (field 2). It has the same
    /// layout as UnequipElementRequest, so the bytes alone do not tell the two apart. The contract
    /// type the caller picks decides the meaning.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"EquipElementRequest")]
    public class EquipElementRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Omitted from the output when "" or null. The reader then sees "".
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
        /// Field 2, length-delimited. Tag byte 0x12 precedes its length and UTF-8 bytes whenever
        /// the value is non-empty.
        /// </summary>
        private string _elementId = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"elementId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string elementId
        {
            get { return _elementId; }
            set { _elementId = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  
    /// <summary>
    /// Empty reply with only the extension hook.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"EquipElementResponse")]
    public class EquipElementResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Same numbering and types as EquipElementRequest, so the two are wire-compatible and
    /// interchangeable at the byte level.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"UnequipElementRequest")]
    public class UnequipElementRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        private string _assassinId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string assassinId
        {
            get { return _assassinId; }
            set { _assassinId = value; }
        }
        /// <summary>
        /// An empty elementId is not sent. A receiver has to treat "" as "not specified".
        /// </summary>
        private string _elementId = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"elementId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string elementId
        {
            get { return _elementId; }
            set { _elementId = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  
    /// <summary>
    /// Empty reply. Serializes to nothing unless extension data was captured on read.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"UnequipElementResponse")]
    public class UnequipElementResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Request naming a single item by string id in field 1.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"SellItemRequest")]
    public class SellItemRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Unset and empty ids produce the same zero-length body, because "" is the declared
        /// default.
        /// </summary>
        private string _itemId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"itemId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string itemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Empty reply.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"SellItemResponse")]
    public class SellItemResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Request with six members numbered 1 to 6, mixing enum, int and string fields. Every member
    /// is optional, so a default-constructed request serializes to zero bytes.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"CreateAssassinRequest")]
    public class CreateAssassinRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Defaults to EClassTypeId.None, and sending None writes nothing. A reader that gets no
        /// field 1 also ends up with None.
        /// </summary>
        private Assassin.EClassTypeId _classType = Assassin.EClassTypeId.None;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"classType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Assassin.EClassTypeId.None)]
        public Assassin.EClassTypeId classType
        {
            get { return _classType; }
            set { _classType = value; }
        }
        /// <summary>
        /// Zero is the default and is not written. For example, firstNameLocaId 7 becomes tag 0x10
        /// followed by 0x07, while 0 adds no bytes.
        /// </summary>
        private int _firstNameLocaId = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"firstNameLocaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int firstNameLocaId
        {
            get { return _firstNameLocaId; }
            set { _firstNameLocaId = value; }
        }
        /// <summary>
        /// Field 3 with the same varint and zero-default rules as field 2. Tag byte 0x18 precedes
        /// the value when it is non-zero.
        /// </summary>
        private int _lastNameLocaId = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"lastNameLocaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int lastNameLocaId
        {
            get { return _lastNameLocaId; }
            set { _lastNameLocaId = value; }
        }
        /// <summary>
        /// Length-delimited string under field 4, omitted when empty.
        /// </summary>
        private string _headGuid = "";
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"headGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string headGuid
        {
            get { return _headGuid; }
            set { _headGuid = value; }
        }
        /// <summary>
        /// Plain int with default 0. A negative count would still be encoded, using a ten-byte
        /// varint, because nothing here checks the range.
        /// </summary>
        private int _numAssassins = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"numAssassins", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int numAssassins
        {
            get { return _numAssassins; }
            set { _numAssassins = value; }
        }
        /// <summary>
        /// Field 6 string, omitted when empty, so an empty custom name and an absent one look
        /// identical to the receiver.
        /// </summary>
        private string _customName = "";
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"customName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string customName
        {
            get { return _customName; }
            set { _customName = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  
    /// <summary>
    /// Empty reply.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"CreateAssassinResponse")]
    public class CreateAssassinResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
 
    /// <summary>
    /// Request identifying an assassin plus a skill class, a tier and a skill type.
    /// TrainAssassinDuringTutorialRequest uses the same four numbers and types, so their encodings
    /// are interchangeable.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"TrainAssassinRequest")]
    public class TrainAssassinRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        private string _assassinId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string assassinId
        {
            get { return _assassinId; }
            set { _assassinId = value; }
        }
        /// <summary>
        /// Nested enum defaulting to None_SkillClass. That value is omitted on write and restored
        /// from the initializer on read.
        /// </summary>
        private AssassinSkillInTraining.SkillClass _skillClass = AssassinSkillInTraining.SkillClass.None_SkillClass;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"skillClass", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(AssassinSkillInTraining.SkillClass.None_SkillClass)]
        public AssassinSkillInTraining.SkillClass skillClass
        {
            get { return _skillClass; }
            set { _skillClass = value; }
        }
        /// <summary>
        /// Tier as a varint. Zero is the default, so tier 0 is never sent explicitly.
        /// </summary>
        private int _tierId = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"tierId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int tierId
        {
            get { return _tierId; }
            set { _tierId = value; }
        }
        /// <summary>
        /// The default here is Active, not a "none" member, so a request that omits field 4 is read
        /// as Active. Sending Active also omits it.
        /// </summary>
        private AssassinSkillInTraining.SkillType _skillType = AssassinSkillInTraining.SkillType.Active;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"skillType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(AssassinSkillInTraining.SkillType.Active)]
        public AssassinSkillInTraining.SkillType skillType
        {
            get { return _skillType; }
            set { _skillType = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  
    /// <summary>
    /// Empty reply.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"TrainAssassinResponse")]
    public class TrainAssassinResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
 
    /// <summary>
    /// Field-for-field copy of TrainAssassinRequest (numbers 1 to 4, same types and defaults). Only
    /// the chosen contract type separates the two on the receiving side.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"TrainAssassinDuringTutorialRequest")]
    public class TrainAssassinDuringTutorialRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        private string _assassinId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string assassinId
        {
            get { return _assassinId; }
            set { _assassinId = value; }
        }
        /// <summary>
        /// Omitted when None_SkillClass, which is also what the reader falls back to.
        /// </summary>
        private AssassinSkillInTraining.SkillClass _skillClass = AssassinSkillInTraining.SkillClass.None_SkillClass;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"skillClass", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(AssassinSkillInTraining.SkillClass.None_SkillClass)]
        public AssassinSkillInTraining.SkillClass skillClass
        {
            get { return _skillClass; }
            set { _skillClass = value; }
        }
        /// <summary>
        /// Zero tier is omitted, and a non-zero tier is written as tag 0x18 plus its varint.
        /// </summary>
        private int _tierId = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"tierId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int tierId
        {
            get { return _tierId; }
            set { _tierId = value; }
        }
        /// <summary>
        /// An absent field 4 reads back as Active, the same rule as in TrainAssassinRequest.
        /// </summary>
        private AssassinSkillInTraining.SkillType _skillType = AssassinSkillInTraining.SkillType.Active;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"skillType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(AssassinSkillInTraining.SkillType.Active)]
        public AssassinSkillInTraining.SkillType skillType
        {
            get { return _skillType; }
            set { _skillType = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  
    /// <summary>
    /// Empty reply.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"TrainAssassinDuringTutorialResponse")]
    public class TrainAssassinDuringTutorialResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Request that marks its assassin id as required, unlike most sibling requests, and adds an
    /// optional skill class.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"ResetSkillTreeRequest")]
    public class ResetSkillTreeRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Has no initializer and no DefaultValue, so a fresh instance holds null rather than "".
        /// IsRequired = true stops the serializer from treating any value as a default to skip.
        /// </summary>
        private string _assassinId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string assassinId
        {
            get { return _assassinId; }
            set { _assassinId = value; }
        }
        /// <summary>
        /// Optional enum. Leaving it at None_SkillClass writes nothing for field 2.
        /// </summary>
        private AssassinSkillInTraining.SkillClass _skillClass = AssassinSkillInTraining.SkillClass.None_SkillClass;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"skillClass", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(AssassinSkillInTraining.SkillClass.None_SkillClass)]
        public AssassinSkillInTraining.SkillClass skillClass
        {
            get { return _skillClass; }
            set { _skillClass = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  
    /// <summary>
    /// Empty reply.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"ResetSkillTreeResponse")]
    public class ResetSkillTreeResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Request carrying an assassin id and an embedded SkillWheel message.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"UpdateSkillWheelRequest")]
    public class UpdateSkillWheelRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        private string _assassinId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string assassinId
        {
            get { return _assassinId; }
            set { _assassinId = value; }
        }
        /// <summary>
        /// Null by default and not written while null. When set, the SkillWheel is serialized as a
        /// length-delimited sub-message under tag 0x12. The reader then creates a new SkillWheel
        /// instance rather than receiving this reference.
        /// </summary>
        private SkillWheel _skillWheel = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"skillWheel", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public SkillWheel skillWheel
        {
            get { return _skillWheel; }
            set { _skillWheel = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  
    /// <summary>
    /// Empty reply.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"UpdateSkillWheelResponse")]
    public class UpdateSkillWheelResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Request with a required assassin id, a target class type and the resource used to pay for
    /// it.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"SetExtendedClassTypeRequest")]
    public class SetExtendedClassTypeRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Starts null and carries no DefaultValue, the same rule as
        /// ResetSkillTreeRequest.assassinId. Callers are expected to assign it before sending.
        /// </summary>
        private string _assassinId;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string assassinId
        {
            get { return _assassinId; }
            set { _assassinId = value; }
        }
        /// <summary>
        /// Omitted when None. Because the reader restores None for a missing field, "no class
        /// chosen" and "None sent" are the same on arrival.
        /// </summary>
        private Assassin.EClassTypeId _extendedClassType = Assassin.EClassTypeId.None;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"extendedClassType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Assassin.EClassTypeId.None)]
        public Assassin.EClassTypeId extendedClassType
        {
            get { return _extendedClassType; }
            set { _extendedClassType = value; }
        }
        /// <summary>
        /// Defaults to HardCurrency, like ReviveRequest.paymentResource, so paying with
        /// HardCurrency produces no bytes for field 3.
        /// </summary>
        private EResourceType _costType = EResourceType.HardCurrency;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"costType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EResourceType.HardCurrency)]
        public EResourceType costType
        {
            get { return _costType; }
            set { _costType = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

   
    /// <summary>
    /// Empty reply.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"SetExtendedClassTypeResponse")]
    public class SetExtendedClassTypeResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Request carrying one assassin id. An empty id produces an empty message body.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"DeleteAssassinRequest")]
    public class DeleteAssassinRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        private string _assassinId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string assassinId
        {
            get { return _assassinId; }
            set { _assassinId = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  
    /// <summary>
    /// Empty reply.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"DeleteAssassinResponse")]
    public class DeleteAssassinResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Request carrying a version number and a shop portal filter.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"GetStaticsRequest")]
    public class GetStaticsRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// 64-bit varint with default 0. A version of 0 is never written, so the receiver cannot
        /// tell it apart from a request that set no version at all.
        /// </summary>
        private long _staticsVersion = default(long);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"staticsVersion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long staticsVersion
        {
            get { return _staticsVersion; }
            set { _staticsVersion = value; }
        }
        /// <summary>
        /// Defaults to EShopPortal.All. That value is omitted on write and restored on read, so
        /// only other portals add bytes to the message.
        /// </summary>
        private EShopPortal _shopPortalId = EShopPortal.All;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"shopPortalId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EShopPortal.All)]
        public EShopPortal shopPortalId
        {
            get { return _shopPortalId; }
            set { _shopPortalId = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  
    /// <summary>
    /// Reply wrapping a single Statics message.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"GetStaticsResponse")]
    public class GetStaticsResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Null unless filled. A reply built without it serializes to nothing, and the reader's
        /// property stays null, so consumers must null-check.
        /// </summary>
        private Statics _statics = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"statics", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Statics statics
        {
            get { return _statics; }
            set { _statics = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
 
    /// <summary>
    /// Request with a single boolean flag.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"GetStaticsMissionGeneratorRequest")]
    public class GetStaticsMissionGeneratorRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// False is the default and is not written. True is written as tag 0x08 followed by 0x01.
        /// </summary>
        private bool _resetCatalog = default(bool);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"resetCatalog", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool resetCatalog
        {
            get { return _resetCatalog; }
            set { _resetCatalog = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

  
    /// <summary>
    /// Reply wrapping a single StaticsMissionGenerator message.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"GetStaticsMissionGeneratorResponse")]
    public class GetStaticsMissionGeneratorResponse : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Embedded message under field 1. It stays null on the reader when the sender left it
        /// null.
        /// </summary>
        private StaticsMissionGenerator _staticsMissionGenerator = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"staticsMissionGenerator", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public StaticsMissionGenerator staticsMissionGenerator
        {
            get { return _staticsMissionGenerator; }
            set { _staticsMissionGenerator = value; }
        }
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
 
    /// <summary>
    /// Request carrying an assassin id and an integer price under field 2.
    /// </summary>
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"QuickFinishTrainingRequest")]
    public class QuickFinishTrainingRequest : ProtoBuf.IExtensible
    {
        private ProtoBuf.IExtension extensionObject;
        
        private string _assassinId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"assassinId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string assassinId
        {
            get { return _assassinId; }
            set { _assassinId = value; }
        }
        /// <summary>
        /// Zero is omitted. A price of 0 and a missing price both read back as 0.
        /// </summary>
        private int _calculatedPrice = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"calculatedPrice", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int calculatedPrice
        {
            get { return _calculatedPrice; }
            set { _calculatedPrice = value; }
        }
        /// <summary>
        /// Same explicit IExtensible hook as every other contract here. Unknown fields in this
        /// request survive a read-then-write cycle.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
