/*
 * Defines the protobuf-net messages for product prices, the energy bar and the player inventory.
 * An Inventory holds InventoryElement entries. Each element has a category, plus five optional
 * payloads: item, module, blueprint, mystery box and custom loot data. Item and module payloads
 * carry lists of Modification entries. Inventory adds two queries: one filters elements down to
 * mystery boxes of one type and quality, and the other totals their stack sizes. InventoryElements
 * is a bare element list with no size field or helpers.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace AcierProtocol
{    
    #region Messages
    [global::System.Serializable, ProtoContract(Name=@"ProductPricing")]
    public class ProductPricing : global::ProtoBuf.IExtensible
    {        
        /// <summary>
        /// Both strings start empty, matching their DefaultValue, so an empty id or price is left
        /// off the wire and reads back as empty rather than null.
        /// </summary>
        private string _productId = "";
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"productId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string productId
        {
            get { return _productId; }
            set { _productId = value; }
        }

        /// <summary>
        /// The price is kept as text, so this message does no arithmetic or rounding on it;
        /// anything that compares or totals prices must parse it first.
        /// </summary>
        private string _productPrice = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"productPrice", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string productPrice
        {
            get { return _productPrice; }
            set { _productPrice = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, ProtoContract(Name=@"EnergyBar")]
    public class EnergyBar : global::ProtoBuf.IExtensible
    {        
        /// <summary>
        /// Unsigned fields marked TwosComplement are written as plain varints. Zero is the default
        /// and is not written, so an empty bar and a message missing tag 1 read the same.
        /// </summary>
        private uint _currentEnergy = default(uint);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"currentEnergy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint currentEnergy
        {
            get { return _currentEnergy; }
            set { _currentEnergy = value; }
        }

        /// <summary>
        /// Zero is both the default and the value that is never written, so a reader cannot tell an
        /// unset timestamp from one that is really 0.
        /// </summary>
        private ulong _updatedSinceTimeStamp = default(ulong);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"updatedSinceTimeStamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(ulong))]
        public ulong updatedSinceTimeStamp
        {
            get { return _updatedSinceTimeStamp; }
            set { _updatedSinceTimeStamp = value; }
        }

        /// <summary>
        /// Extension store for unknown tags, created only on request like in every message here.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }   
    [global::System.Serializable, ProtoContract(Name=@"Inventory")]
    public class Inventory : global::ProtoBuf.IExtensible
    {        
        /// <summary>
        /// Uses tag 3 even though it is declared first; only tag numbers matter on the wire, not
        /// field order. Starts as an empty array, so the query methods below work on a freshly
        /// built Inventory.
        /// </summary>
        private InventoryElement[] _elements = new InventoryElement[0];
        [global::ProtoBuf.ProtoMember(3, Name = @"elements", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public InventoryElement[] elements
        {
            get { return _elements; }
            // Resizes the private array to value.Length and copies into it, so the message owns
            // its array while the element objects stay shared with the caller. A null value throws
            // at value.Length.
            set
            {
                global::System.Array.Resize(ref _elements, value.Length);
                value.CopyTo(_elements, 0);
            }
        }

        /// <summary>
        /// Nothing in this class compares elements.Length with maxSize. Zero is the default and is
        /// not written.
        /// </summary>
        private int _maxSize = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"maxSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int maxSize
        {
            get { return _maxSize; }
            set { _maxSize = value; }
        }

        /// <summary>
        /// The mystery boxes of the given type and quality, in inventory order.
        /// </summary>
        public InventoryElement[] GetAllMysteryBoxesOfTypeAndQuality(EMysteryBoxType _type, Quality.EQuality _quality)
        {
            // Array.FindAll returns a new array in inventory order, empty when nothing matches.
            // IsMysteryBox runs first and also checks mysteryBoxData for null, so the &&
            // short-circuit never reads the type from a missing payload; a null slot in elements
            // would still throw. Example: boxes (T, Q), (T, other quality) and (U, Q), searched
            // with T and Q, give only the first.
            return global::System.Array.FindAll(elements, _e => _e.IsMysteryBox() && _e.mysteryBoxData.mysteryBoxType == _type && _e.quality == _quality);
        }

        /// <summary>
        /// The number of mystery boxes of the given type and quality, stacks counted by their size.
        /// </summary>
        public int GetAmountOfBoxesByTypeAndQuality(EMysteryBoxType _type, Quality.EQuality _quality)
        {
            // Sums stackSize over the filtered boxes. Example: two matching boxes with stackSize 3
            // and 2 give 5. An element whose stackSize was never set counts 0, not 1, because 0 is
            // the field's default.
            int amount = 0;
            foreach (InventoryElement box in GetAllMysteryBoxesOfTypeAndQuality(_type, _quality))
            {
                amount += box.stackSize;
            }
            return amount;
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, ProtoContract(Name=@"InventoryElement")]
    public class InventoryElement : global::ProtoBuf.IExtensible
    {        
        /// <summary>
        /// The only member marked IsRequired, so protobuf-net writes it even when other fields are
        /// left at defaults. Unlike the other strings it has no initializer, so a new element
        /// starts with a null id.
        /// </summary>
        private string _id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Defaults to InventoryItem, so a freshly built element, or one read without tag 2,
        /// reports IsItem() as true. Storing the item category costs no bytes on the wire.
        /// </summary>
        private EInventoryElementCategory _category = EInventoryElementCategory.InventoryItem;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"category", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EInventoryElementCategory.InventoryItem)]
        public EInventoryElementCategory category
        {
            get { return _category; }
            set { _category = value; }
        }

        /// <summary>
        /// Mundane is the default and is not written. Quality is one of the two keys the Inventory
        /// mystery-box queries match on.
        /// </summary>
        private Quality.EQuality _quality = Quality.EQuality.Mundane;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"quality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Quality.EQuality.Mundane)]
        public Quality.EQuality quality
        {
            get { return _quality; }
            set { _quality = value; }
        }

        /// <summary>
        /// A separate string from id; nothing here links or validates the two.
        /// </summary>
        private string _guid = "";
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"guid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        /// <summary>
        /// Both language keys are nested messages that default to null and are written only when
        /// set, so display code must null-check them.
        /// </summary>
        private LangKey _langKey;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"langKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public LangKey langKey
        {
            get { return _langKey; }
            set { _langKey = value; }
        }

        private LangKey _descriptionlangKey;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"descriptionlangKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public LangKey descriptionlangKey
        {
            get { return _descriptionlangKey; }
            set { _descriptionlangKey = value; }
        }

        /// <summary>
        /// A signed varint where 0 is the default, so an element with no creation time and one
        /// stamped 0 look the same after a round trip.
        /// </summary>
        private long _createdAt = default(long);
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"createdAt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long createdAt
        {
            get { return _createdAt; }
            set { _createdAt = value; }
        }

        private string _templateName = "";
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"templateName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string templateName
        {
            get { return _templateName; }
            set { _templateName = value; }
        }

        /// <summary>
        /// Inventory sums this value per mystery box. Because it defaults to 0, an element must
        /// have it set to count toward those totals.
        /// </summary>
        private int _stackSize = default(int);
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"stackSize", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int stackSize
        {
            get { return _stackSize; }
            set { _stackSize = value; }
        }

        /// <summary>
        /// Empty by default and then left off the wire, like the other optional strings in this
        /// class.
        /// </summary>
        private string _debugRollCode = "";
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"debugRollCode", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string debugRollCode
        {
            get { return _debugRollCode; }
            set { _debugRollCode = value; }
        }

        /// <summary>
        /// False is the default and is not written; nothing in this class ties it to category.
        /// </summary>
        private bool _isEquipable = default(bool);
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"isEquipable", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isEquipable
        {
            get { return _isEquipable; }
            set { _isEquipable = value; }
        }

        private string _technicalName = "";
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"technicalName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string technicalName
        {
            get { return _technicalName; }
            set { _technicalName = value; }
        }

        /// <summary>
        /// Tags 20 to 24 hold the five category payloads. Each defaults to null and is written only
        /// when set. This class does not enforce that the set payload matches category, and only
        /// IsMysteryBox looks at a payload at all.
        /// </summary>
        private ItemData _itemData;
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"itemData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ItemData itemData
        {
            get { return _itemData; }
            set { _itemData = value; }
        }

        private ModuleData _moduleData;
        [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"moduleData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ModuleData moduleData
        {
            get { return _moduleData; }
            set { _moduleData = value; }
        }

        private BlueprintData _blueprintData;
        [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name = @"blueprintData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public BlueprintData blueprintData
        {
            get { return _blueprintData; }
            set { _blueprintData = value; }
        }

        private MysteryBoxData _mysteryBoxData;
        [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name = @"mysteryBoxData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public MysteryBoxData mysteryBoxData
        {
            get { return _mysteryBoxData; }
            set { _mysteryBoxData = value; }
        }

        private CustomLootData _customLootData;
        [global::ProtoBuf.ProtoMember(24, IsRequired = false, Name = @"customLootData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public CustomLootData customLootData
        {
            get { return _customLootData; }
            set { _customLootData = value; }
        }

        /// <summary>
        /// IsItem, IsModule, IsBlueprint and IsCustomLoot look only at category, so they can return
        /// true while the matching payload is null; code that reads that payload after one of these
        /// checks still needs its own null check.
        /// </summary>
        public bool IsItem() { return category == EInventoryElementCategory.InventoryItem; }

        public bool IsModule() { return category == EInventoryElementCategory.InventoryModule; }

        public bool IsBlueprint() { return category == EInventoryElementCategory.InventoryBlueprint; }

        /// <summary>
        /// A mystery box element that carries its box data.
        /// </summary>
        public bool IsMysteryBox() { return category == EInventoryElementCategory.InventoryMysteryBox && mysteryBoxData != null; }

        public bool IsCustomLoot() { return category == EInventoryElementCategory.InventoryCustom; }

        /// <summary>
        /// Holds unknown tags so an element read and written again keeps fields this contract does
        /// not declare.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, ProtoContract(Name=@"Modification")]
    public class Modification : global::ProtoBuf.IExtensible
    {        
        /// <summary>
        /// A signed int sent as a varint; negative values are allowed but take ten bytes on the
        /// wire.
        /// </summary>
        private int _effectValue = default(int);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"effectValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int effectValue
        {
            get { return _effectValue; }
            set { _effectValue = value; }
        }

        /// <summary>
        /// Refers to a skill by guid text. It is empty by default and then not written, so a
        /// missing tag 2 reads back as empty.
        /// </summary>
        private string _skillGuid = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"skillGuid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string skillGuid
        {
            get { return _skillGuid; }
            set { _skillGuid = value; }
        }

        /// <summary>
        /// ClientModifier is the default, so a modification read without tag 3 counts as a
        /// ClientModifier.
        /// </summary>
        private EModuleModifier _moduleModifier = EModuleModifier.ClientModifier;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"moduleModifier", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EModuleModifier.ClientModifier)]
        public EModuleModifier moduleModifier
        {
            get { return _moduleModifier; }
            set { _moduleModifier = value; }
        }

        /// <summary>
        /// False is the default and is not written; this class gives the flag no further meaning.
        /// </summary>
        private bool _plainItemPower = default(bool);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"plainItemPower", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool plainItemPower
        {
            get { return _plainItemPower; }
            set { _plainItemPower = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, ProtoContract(Name=@"ItemData")]
    public class ItemData : global::ProtoBuf.IExtensible
    {        
        /// <summary>
        /// Uses Item.EItemCategory, a different enum from the element's own category. None is the
        /// default and is not written.
        /// </summary>
        private Item.EItemCategory _category = Item.EItemCategory.None;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"category", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(Item.EItemCategory.None)]
        public Item.EItemCategory category
        {
            get { return _category; }
            set { _category = value; }
        }

        private int _level = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }

        private int _baseValue = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"baseValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int baseValue
        {
            get { return _baseValue; }
            set { _baseValue = value; }
        }

        /// <summary>
        /// A repeated field with no DefaultValue; an empty array writes nothing. The setter copies
        /// into the private array like the other array setters here, and throws on null.
        /// </summary>
        private Modification[] _modifications = new Modification[0];
        [global::ProtoBuf.ProtoMember(4, Name = @"modifications", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Modification[] modifications
        {
            get { return _modifications; }
            set
            {
                global::System.Array.Resize(ref _modifications, value.Length);
                value.CopyTo(_modifications, 0);
            }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, ProtoContract(Name=@"ModuleData")]
    public class ModuleData : global::ProtoBuf.IExtensible
    {        
        /// <summary>
        /// DamageAlgorithm is the default, so it is never written explicitly, and a missing tag 1
        /// reads back as DamageAlgorithm.
        /// </summary>
        private EModuleType _moduleType = EModuleType.DamageAlgorithm;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"moduleType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EModuleType.DamageAlgorithm)]
        public EModuleType moduleType
        {
            get { return _moduleType; }
            set { _moduleType = value; }
        }

        /// <summary>
        /// Time is the default. Nothing here derives expireTimeStamp from duration or the reverse,
        /// so the sender must set both consistently.
        /// </summary>
        private EDurationType _durationType = EDurationType.Time;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"durationType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EDurationType.Time)]
        public EDurationType durationType
        {
            get { return _durationType; }
            set { _durationType = value; }
        }

        /// <summary>
        /// Unsigned, so a duration cannot be negative; 0 is the default and is not written.
        /// </summary>
        private uint _duration = default(uint);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"duration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(uint))]
        public uint duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        private long _expireTimeStamp = default(long);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"expireTimeStamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long expireTimeStamp
        {
            get { return _expireTimeStamp; }
            set { _expireTimeStamp = value; }
        }

        /// <summary>
        /// Same copy-on-set rules as ItemData.modifications, but under tag 5 instead of 4.
        /// </summary>
        private Modification[] _modifications = new Modification[0];
        [global::ProtoBuf.ProtoMember(5, Name = @"modifications", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Modification[] modifications
        {
            get { return _modifications; }
            set
            {
                global::System.Array.Resize(ref _modifications, value.Length);
                value.CopyTo(_modifications, 0);
            }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, ProtoContract(Name=@"BlueprintData")]
    public class BlueprintData : global::ProtoBuf.IExtensible
    {        
        /// <summary>
        /// BlueprintWeapon is the default, so a blueprint payload read without tag 1 is treated as
        /// a weapon blueprint.
        /// </summary>
        private EBlueprintType _type = EBlueprintType.BlueprintWeapon;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EBlueprintType.BlueprintWeapon)]
        public EBlueprintType type
        {
            get { return _type; }
            set { _type = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, ProtoContract(Name=@"MysteryBoxData")]
    public class MysteryBoxData : global::ProtoBuf.IExtensible
    {        
        /// <summary>
        /// This is the type that Inventory's mystery-box queries compare against.
        /// MysteryBoxItemType is the default, so boxes of that type leave tag 1 empty.
        /// </summary>
        private EMysteryBoxType _mysteryBoxType = EMysteryBoxType.MysteryBoxItemType;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"mysteryBoxType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(EMysteryBoxType.MysteryBoxItemType)]
        public EMysteryBoxType mysteryBoxType
        {
            get { return _mysteryBoxType; }
            set { _mysteryBoxType = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    [global::System.Serializable, ProtoContract(Name=@"CustomLootData")]
    public class CustomLootData : global::ProtoBuf.IExtensible
    {        
        /// <summary>
        /// LockPick is the default and is not written, so a payload read without tag 1 is a
        /// LockPick.
        /// </summary>
        private ECustomLootTemplateType _customLootType = ECustomLootTemplateType.LockPick;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"customLootType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(ECustomLootTemplateType.LockPick)]
        public ECustomLootTemplateType customLootType
        {
            get { return _customLootType; }
            set { _customLootType = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Holds the same kind of element list as Inventory, but under tag 1 and without maxSize or the
    /// query methods. Because the tags differ, the two messages do not decode as each other.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name=@"InventoryElements")]
    public class InventoryElements : global::ProtoBuf.IExtensible
    {        
        private InventoryElement[] _elements = new InventoryElement[0];
        [global::ProtoBuf.ProtoMember(1, Name = @"elements", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public InventoryElement[] elements
        {
            get { return _elements; }
            // Copies into a private array sized to value.Length; the elements themselves stay
            // shared, and a null value throws.
            set
            {
                global::System.Array.Resize(ref _elements, value.Length);
                value.CopyTo(_elements, 0);
            }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    #endregion

    #region Services
    #endregion
}
