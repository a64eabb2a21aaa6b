/*
 * Describes a loot template as a protobuf-net message. It has shared fields (name, level, quality,
 * guid, id, an item-power override and two int key arrays) plus seven optional nested sub-messages
 * for item, module, resource, blueprint, mystery box, entitlement and custom loot. Several
 * sub-templates carry a min/max amount pair, and ItemTemplate holds a further list of
 * ModStaticTemplate entries. Scalars at their declared default and sub-messages left null are
 * omitted from the output, and arrays are written one element per tag. Each class keeps unknown
 * fields in its own extension store so they round-trip.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{

    /// <summary>
    /// Tags run 1 to 8 and 10 to 16, with no member on 9. A value arriving under tag 9 is kept in
    /// extensionObject rather than lost.
    /// </summary>
    [Serializable, ProtoContract(Name=@"LootTemplate")]
    public class LootTemplate : IExtensible
    {
        private string _name = "";
		[ProtoMember(1, IsRequired = false, Name=@"name", DataFormat = DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private int _level = default(int);
		[global::System.ComponentModel.DefaultValue(default(int))]
		[ProtoMember(2, IsRequired = false, Name=@"level", DataFormat = DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        /// <summary>
        /// Mundane is both the initializer and the DefaultValue, so a template of that quality
        /// writes no tag 3. Any other EQuality value is written as its number.
        /// </summary>
        private Quality.EQuality _quality = Quality.EQuality.Mundane;
		[global::System.ComponentModel.DefaultValue(Quality.EQuality.Mundane)]
		[ProtoMember(3, IsRequired = false, Name=@"quality", DataFormat = DataFormat.TwosComplement)]
        public Quality.EQuality quality
        {
            get { return _quality; }
            set { _quality = value; }
        }
        private string _guid = "";
		[ProtoMember(4, IsRequired = false, Name=@"guid", DataFormat = DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
        public string guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
        /// <summary>
        /// Starts as an empty array, not null, so readers can take Length without checking for
        /// null. An empty array writes nothing.
        /// </summary>
        private int[] _nameKeys = new int[0];
		/// <summary>
		/// This field is repeated and not packed, so each element gets its own key: [3, 7] under
		/// tag 5 encodes as 28 03 28 07. There is no DefaultValue because a repeated field has no
		/// single default.
		/// </summary>
		[ProtoMember(5, Name=@"nameKeys", DataFormat = DataFormat.TwosComplement)]
        public int[] nameKeys
        {
            get { return _nameKeys; }
            // The setter resizes the field's own array and copies the caller's elements into it,
            // so later changes to a freshly assigned array don't reach this object. The getter
            // returns the internal array itself, so edits made through it do. The value must be
            // non-null because its Length is read first; assign an empty array to clear the field.
            set { Array.Resize(ref _nameKeys, value.Length); value.CopyTo(_nameKeys, 0); }
        }
        private int[] _descKeys = new int[0];
		[ProtoMember(6, Name=@"descKeys", DataFormat = DataFormat.TwosComplement)]
        public int[] descKeys
        {
            get { return _descKeys; }
            // Uses the same copy-in setter as nameKeys. Assigning a fresh array leaves the
            // caller's array and the stored one separate, holding equal values.
            set { Array.Resize(ref _descKeys, value.Length); value.CopyTo(_descKeys, 0); }
        }
        /// <summary>
        /// Zero is the default and isn't written, so a reader cannot tell a zero that was sent from
        /// one that wasn't.
        /// </summary>
        private int _itemPowerOverride = default(int);
		[global::System.ComponentModel.DefaultValue(default(int))]
		[ProtoMember(7, IsRequired = false, Name=@"itemPowerOverride", DataFormat = DataFormat.TwosComplement)]
        public int itemPowerOverride
        {
            get { return _itemPowerOverride; }
            set { _itemPowerOverride = value; }
        }
        /// <summary>
        /// Tag 8. This is a different field from guid at tag 4; both start empty and are omitted
        /// while empty.
        /// </summary>
        private string _id = "";
		[ProtoMember(8, IsRequired = false, Name=@"id", DataFormat = DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Tags 10 to 16 hold the sub-templates. This class doesn't stop several from being set at
        /// once, and each null one is left out of the output.
        /// </summary>
        private LootTemplate.ItemTemplate _itemTemplate = null;
		[global::System.ComponentModel.DefaultValue(null)]
		[ProtoMember(10, IsRequired = false, Name=@"itemTemplate", DataFormat = DataFormat.Default)]
        public LootTemplate.ItemTemplate itemTemplate
        {
            get { return _itemTemplate; }
            set { _itemTemplate = value; }
        }
        private LootTemplate.ModuleTemplate _moduleTemplate = null;
		[global::System.ComponentModel.DefaultValue(null)]
		[ProtoMember(11, IsRequired = false, Name=@"moduleTemplate", DataFormat = DataFormat.Default)]
        public LootTemplate.ModuleTemplate moduleTemplate
        {
            get { return _moduleTemplate; }
            set { _moduleTemplate = value; }
        }
        private LootTemplate.ResourceTemplate _resourceTemplate = null;
		[global::System.ComponentModel.DefaultValue(null)]
		[ProtoMember(12, IsRequired = false, Name=@"resourceTemplate", DataFormat = DataFormat.Default)]
        public LootTemplate.ResourceTemplate resourceTemplate
        {
            get { return _resourceTemplate; }
            set { _resourceTemplate = value; }
        }
        private LootTemplate.BlueprintTemplate _blueprintTemplate = null;
		[global::System.ComponentModel.DefaultValue(null)]
		[ProtoMember(13, IsRequired = false, Name=@"blueprintTemplate", DataFormat = DataFormat.Default)]
        public LootTemplate.BlueprintTemplate blueprintTemplate
        {
            get { return _blueprintTemplate; }
            set { _blueprintTemplate = value; }
        }
        private LootTemplate.MysteryBoxTemplate _mysteryBoxTemplate = null;
		[global::System.ComponentModel.DefaultValue(null)]
		[ProtoMember(14, IsRequired = false, Name=@"mysteryBoxTemplate", DataFormat = DataFormat.Default)]
        public LootTemplate.MysteryBoxTemplate mysteryBoxTemplate
        {
            get { return _mysteryBoxTemplate; }
            set { _mysteryBoxTemplate = value; }
        }
        private LootTemplate.EntitlementTemplate _entitlementTemplate = null;
		[global::System.ComponentModel.DefaultValue(null)]
		[ProtoMember(15, IsRequired = false, Name=@"entitlementTemplate", DataFormat = DataFormat.Default)]
        public LootTemplate.EntitlementTemplate entitlementTemplate
        {
            get { return _entitlementTemplate; }
            set { _entitlementTemplate = value; }
        }
        private LootTemplate.CustomTemplate _customTemplate = null;
		[global::System.ComponentModel.DefaultValue(null)]
		[ProtoMember(16, IsRequired = false, Name=@"customTemplate", DataFormat = DataFormat.Default)]
        public LootTemplate.CustomTemplate customTemplate
        {
            get { return _customTemplate; }
            set { _customTemplate = value; }
        }
        /// <summary>
        /// Keeps fields read under unmapped tags, including 9, and writes them back on
        /// serialization.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
        /// <summary>
        /// Tags in this message begin at 6. Values arriving under tags 1 to 5 of this message go
        /// into its extension store.
        /// </summary>
        [Serializable, ProtoContract(Name=@"ItemTemplate")]
        public class ItemTemplate : IExtensible
        {
            /// <summary>
            /// Each element is a ModStaticTemplate, written as its own length-delimited tag-6
            /// entry. The property uses the same copy-in setter and non-null rule as nameKeys.
            /// </summary>
            private LootTemplate.ItemTemplate.ModStaticTemplate[] _presetMods = new LootTemplate.ItemTemplate.ModStaticTemplate[0];
			[ProtoMember(6, Name=@"presetMods", DataFormat = DataFormat.Default)]
            public LootTemplate.ItemTemplate.ModStaticTemplate[] presetMods
            {
                get { return _presetMods; }
                set { Array.Resize(ref _presetMods, value.Length); value.CopyTo(_presetMods, 0); }
            }
            /// <summary>
            /// Each string is a separate tag-7 entry, so even an empty string element is written,
            /// as 3A 00. This differs from single string fields, which are skipped when empty.
            /// </summary>
            private string[] _modTableNames = new string[0];
			[ProtoMember(7, Name=@"modTableNames", DataFormat = DataFormat.Default)]
            public string[] modTableNames
            {
                get { return _modTableNames; }
                set { Array.Resize(ref _modTableNames, value.Length); value.CopyTo(_modTableNames, 0); }
            }
            /// <summary>
            /// Zero is the default and isn't written.
            /// </summary>
            private int _maxModCount = default(int);
			[global::System.ComponentModel.DefaultValue(default(int))]
			[ProtoMember(8, IsRequired = false, Name=@"maxModCount", DataFormat = DataFormat.TwosComplement)]
            public int maxModCount
            {
                get { return _maxModCount; }
                set { _maxModCount = value; }
            }
            /// <summary>
            /// This string and the two base-stat bounds below are stored as given. Nothing here
            /// orders the bounds or checks that min does not exceed max.
            /// </summary>
            private string _baseStatStr = "";
			[ProtoMember(9, IsRequired = false, Name=@"baseStatStr", DataFormat = DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
            public string baseStatStr
            {
                get { return _baseStatStr; }
                set { _baseStatStr = value; }
            }
            private int _minBaseStatValue = default(int);
			[ProtoMember(10, IsRequired = false, Name=@"minBaseStatValue", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
            public int minBaseStatValue
            {
                get { return _minBaseStatValue; }
                set { _minBaseStatValue = value; }
            }
            private int _maxBaseStatValue = default(int);
			[ProtoMember(11, IsRequired = false, Name=@"maxBaseStatValue", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(int))]
            public int maxBaseStatValue
            {
                get { return _maxBaseStatValue; }
                set { _maxBaseStatValue = value; }
            }
            /// <summary>
            /// Item.EItemCategory.None is the default, so it is not written and is what an absent
            /// tag 12 reads as.
            /// </summary>
            private Item.EItemCategory _category = Item.EItemCategory.None;
			[ProtoMember(12, IsRequired = false, Name=@"category", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(Item.EItemCategory.None)]
            public Item.EItemCategory category
            {
                get { return _category; }
                set { _category = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }

            /// <summary>
            /// Nested one level deeper, with its own tags starting at 1. Each element of presetMods
            /// is one of these.
            /// </summary>
            [Serializable, ProtoContract(Name=@"ModStaticTemplate")]
            public class ModStaticTemplate : IExtensible
            {
                private string _skillGuid = "";
				[ProtoMember(1, IsRequired = false, Name=@"skillGuid", DataFormat = DataFormat.Default)]
				[global::System.ComponentModel.DefaultValue("")]
                public string skillGuid
                {
                    get { return _skillGuid; }
                    set { _skillGuid = value; }
                }
                /// <summary>
                /// minValue and maxValue are independent optional ints with a default of 0; this
                /// class applies no range rule between them.
                /// </summary>
                private int _minValue = default(int);
				[ProtoMember(2, IsRequired = false, Name=@"minValue", DataFormat = DataFormat.TwosComplement)]
				[global::System.ComponentModel.DefaultValue(default(int))]
                public int minValue
                {
                    get { return _minValue; }
                    set { _minValue = value; }
                }
                private int _maxValue = default(int);
				[ProtoMember(3, IsRequired = false, Name=@"maxValue", DataFormat = DataFormat.TwosComplement)]
				[global::System.ComponentModel.DefaultValue(default(int))]
                public int maxValue
                {
                    get { return _maxValue; }
                    set { _maxValue = value; }
                }
                /// <summary>
                /// False is the default and is not written.
                /// </summary>
                private bool _plainItemPower = default(bool);
				[global::System.ComponentModel.DefaultValue(default(bool))]
				[ProtoMember(4, IsRequired = false, Name=@"plainItemPower", DataFormat = DataFormat.Default)]
                public bool plainItemPower
                {
                    get { return _plainItemPower; }
                    set { _plainItemPower = value; }
                }
                /// <summary>
                /// ClientModifier is both the initializer and the DefaultValue, so only other
                /// EModuleModifier values reach the wire.
                /// </summary>
                private EModuleModifier _moduleModifier = EModuleModifier.ClientModifier;
				[global::System.ComponentModel.DefaultValue(EModuleModifier.ClientModifier)]
				[ProtoMember(5, IsRequired = false, Name=@"moduleModifier", DataFormat = DataFormat.TwosComplement)]
                public EModuleModifier moduleModifier
                {
                    get { return _moduleModifier; }
                    set { _moduleModifier = value; }
                }
                private IExtension extensionObject;
                IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                {
                    return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
                }
            }
        }

        [Serializable, ProtoContract(Name=@"ModuleTemplate")]
        public class ModuleTemplate : IExtensible
        {
            /// <summary>
            /// Tags in this message also begin at 6. Time is the default duration type and is what
            /// an absent tag 6 reads as.
            /// </summary>
            private EDurationType _durationType = EDurationType.Time;
			[global::System.ComponentModel.DefaultValue(EDurationType.Time)]
			[ProtoMember(6, IsRequired = false, Name=@"durationType", DataFormat = DataFormat.TwosComplement)]
            public EDurationType durationType
            {
                get { return _durationType; }
                set { _durationType = value; }
            }
            /// <summary>
            /// A uint with TwosComplement is a plain varint: a duration of 300 under tag 7 encodes
            /// as 38 AC 02.
            /// </summary>
            private uint _duration = default(uint);
			[global::System.ComponentModel.DefaultValue(default(uint))]
			[ProtoMember(7, IsRequired = false, Name=@"duration", DataFormat = DataFormat.TwosComplement)]
            public uint duration
            {
                get { return _duration; }
                set { _duration = value; }
            }
            /// <summary>
            /// Modification is a message type used as the element type. The array uses the copy-in
            /// setter and non-null rule described on nameKeys.
            /// </summary>
            private Modification[] _skills = new Modification[0];
			[ProtoMember(8, Name=@"skills", DataFormat = DataFormat.Default)]
            public Modification[] skills
            {
                get { return _skills; }
                set { Array.Resize(ref _skills, value.Length); value.CopyTo(_skills, 0); }
            }
            /// <summary>
            /// DamageAlgorithm is the default module type and isn't written.
            /// </summary>
            private EModuleType _type = EModuleType.DamageAlgorithm;
			[ProtoMember(9, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(EModuleType.DamageAlgorithm)]
            public EModuleType type
            {
                get { return _type; }
                set { _type = value; }
            }
            /// <summary>
            /// minAmount and maxAmount go under tags 10 and 11, with key bytes 0x50 and 0x58. Both
            /// default to 0, so an amount range of 0 to 0 writes neither field.
            /// </summary>
            private uint _minAmount = default(uint);
			[ProtoMember(10, IsRequired = false, Name=@"minAmount", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(uint))]
            public uint minAmount
            {
                get { return _minAmount; }
                set { _minAmount = value; }
            }
            private uint _maxAmount = default(uint);
			[ProtoMember(11, IsRequired = false, Name=@"maxAmount", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(uint))]
            public uint maxAmount
            {
                get { return _maxAmount; }
                set { _maxAmount = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        [Serializable, ProtoContract(Name=@"ResourceTemplate")]
        public class ResourceTemplate : IExtensible
        {
            /// <summary>
            /// Both bounds are nested Resource messages. Either may be null, in which case it isn't
            /// written and reads back as null.
            /// </summary>
            private Resource _minResource = null;
			[global::System.ComponentModel.DefaultValue(null)]
			[ProtoMember(1, IsRequired = false, Name=@"minResource", DataFormat = DataFormat.Default)]
            public Resource minResource
            {
                get { return _minResource; }
                set { _minResource = value; }
            }
            private Resource _maxResource = null;
			[global::System.ComponentModel.DefaultValue(null)]
			[ProtoMember(2, IsRequired = false, Name=@"maxResource", DataFormat = DataFormat.Default)]
            public Resource maxResource
            {
                get { return _maxResource; }
                set { _maxResource = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        [Serializable, ProtoContract(Name=@"BlueprintTemplate")]
        public class BlueprintTemplate : IExtensible
        {
            /// <summary>
            /// BlueprintWeapon is the default blueprint type, so it is what a reader sees when tag
            /// 1 is absent.
            /// </summary>
            private EBlueprintType _type = EBlueprintType.BlueprintWeapon;
			[ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(EBlueprintType.BlueprintWeapon)]
            public EBlueprintType type
            {
                get { return _type; }
                set { _type = value; }
            }
            /// <summary>
            /// As with the other amount pairs, min and max are stored as written; nothing here
            /// orders or clamps them.
            /// </summary>
            private uint _minAmount = default(uint);
			[ProtoMember(2, IsRequired = false, Name=@"minAmount", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(uint))]
            public uint minAmount
            {
                get { return _minAmount; }
                set { _minAmount = value; }
            }
            private uint _maxAmount = default(uint);
			[ProtoMember(3, IsRequired = false, Name=@"maxAmount", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(uint))]
            public uint maxAmount
            {
                get { return _maxAmount; }
                set { _maxAmount = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        [Serializable, ProtoContract(Name=@"MysteryBoxTemplate")]
        public class MysteryBoxTemplate : IExtensible
        {
            /// <summary>
            /// MysteryBoxItemType is the default and is what an absent tag 1 reads as.
            /// </summary>
            private EMysteryBoxType _type = EMysteryBoxType.MysteryBoxItemType;
			[ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(EMysteryBoxType.MysteryBoxItemType)]
            public EMysteryBoxType type
            {
                get { return _type; }
                set { _type = value; }
            }
            /// <summary>
            /// Zero is the default for both amounts, and a zero amount is not written.
            /// </summary>
            private uint _minAmount = default(uint);
			[global::System.ComponentModel.DefaultValue(default(uint))]
			[ProtoMember(2, IsRequired = false, Name=@"minAmount", DataFormat = DataFormat.TwosComplement)]
            public uint minAmount
            {
                get { return _minAmount; }
                set { _minAmount = value; }
            }
            private uint _maxAmount = default(uint);
			[ProtoMember(3, IsRequired = false, Name=@"maxAmount", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(uint))]
            public uint maxAmount
            {
                get { return _maxAmount; }
                set { _maxAmount = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        [Serializable, ProtoContract(Name=@"EntitlementTemplate")]
        public class EntitlementTemplate : IExtensible
        {
            /// <summary>
            /// This is the message's only mapped field. An empty string is the default, so an unset
            /// entitlement serializes to an empty message.
            /// </summary>
            private string _gameIdGuid = "";
			[ProtoMember(1, IsRequired = false, Name=@"gameIdGuid", DataFormat = DataFormat.Default)]
			[global::System.ComponentModel.DefaultValue("")]
            public string gameIdGuid
            {
                get { return _gameIdGuid; }
                set { _gameIdGuid = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }

        [Serializable, ProtoContract(Name=@"CustomTemplate")]
        public class CustomTemplate : IExtensible
        {
            /// <summary>
            /// LockPick is the default custom type, so a CustomTemplate of that type with zero
            /// amounts serializes to zero bytes.
            /// </summary>
            private ECustomLootTemplateType _type = ECustomLootTemplateType.LockPick;
			[ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(ECustomLootTemplateType.LockPick)]
            public ECustomLootTemplateType type
            {
                get { return _type; }
                set { _type = value; }
            }
            private uint _minAmount = default(uint);
			[ProtoMember(2, IsRequired = false, Name=@"minAmount", DataFormat = DataFormat.TwosComplement)]
			[global::System.ComponentModel.DefaultValue(default(uint))]
            public uint minAmount
            {
                get { return _minAmount; }
                set { _minAmount = value; }
            }
            private uint _maxAmount = default(uint);
			[global::System.ComponentModel.DefaultValue(default(uint))]
			[ProtoMember(3, IsRequired = false, Name=@"maxAmount", DataFormat = DataFormat.TwosComplement)]
            public uint maxAmount
            {
                get { return _maxAmount; }
                set { _maxAmount = value; }
            }
            /// <summary>
            /// Each sub-template class keeps its own unknown-field store, separate from the
            /// enclosing LootTemplate's.
            /// </summary>
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
    }

}
