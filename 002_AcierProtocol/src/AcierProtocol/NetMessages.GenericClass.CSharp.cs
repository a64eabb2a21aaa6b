/*
 * Protocol Buffers contracts, mapped by the protobuf-net library, that describe avatar classes and
 * missions as they travel over the wire. AvatarClassDefinitions is the root of one tree: it holds
 * AvatarClass entries, each with head options, secondary-class skill lists and AvatarTier entries,
 * whose AvatarSkill slots carry per-level TrainingData. A separate MissionsAtLocation message
 * pairs one location with its MissionInfo list. Every array property copies incoming elements into
 * its own backing array, and every type implements IExtensible so fields it does not declare are
 * kept in a lazily created extension object. On the wire each value is identified by its
 * ProtoMember number, not by its C# or Name text.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using static AcierProtocol.Assassin;

namespace AcierProtocol
{
    /// <summary>
    /// Root message of the avatar class tree. Tags 1 to 4 are declared, and a serializer handles
    /// each property according to its ProtoMember number and DataFormat. Changing or reusing a
    /// number breaks compatibility with data already encoded, while renaming a property does not
    /// change the binary form.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"AvatarClassDefinitions")]
    public class AvatarClassDefinitions : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts as an empty array rather than null, and the setter dereferences its argument
        /// before assigning, so the getter never returns null. Callers can iterate it without a
        /// null check.
        /// </summary>
        private AvatarClassDefinitions.AvatarClass[] _classes = new AvatarClassDefinitions.AvatarClass[0];
        /// <summary>
        /// Repeated field: it has no IsRequired or DefaultValue, so each element is written as its
        /// own tag 1 entry and an empty array writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"classes", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public AvatarClassDefinitions.AvatarClass[] classes
        {
            get { return _classes; }
            // Copies rather than keeps the caller's array. Passing a null value throws at
            // value.Length before _classes is touched, so the old contents survive a failed set.
            set
            {
                // Array.Resize grows or shrinks the backing array to the new length, and CopyTo
                // then overwrites every slot. For example, setting three entries on an object
                // holding five leaves exactly three, and later replacing a slot in the caller's
                // array does not change this object. The element objects themselves are shared,
                // not cloned.
                System.Array.Resize(ref _classes, value.Length);
                value.CopyTo(_classes, 0);
            }
        }
        /// <summary>
        /// 64-bit value that defaults to 0.
        /// </summary>
        private long _version = default(long);
        /// <summary>
        /// TwosComplement writes a plain varint, and the DefaultValue of 0 means protobuf-net omits
        /// the field when it equals 0. A reader that finds no tag 2 leaves the value at 0, so 0 and
        /// absent cannot be told apart.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(long))]
        public long version
        {
            get { return _version; }
            set { _version = value; }
        }
        /// <summary>
        /// Sub-message that stays null unless the payload contains tag 3. Readers of this property
        /// must handle null, because an empty message and an absent one are different states.
        /// </summary>
        private Resources _skilltreeResetCosts = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"skilltreeResetCosts", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue(null)]
        public Resources skilltreeResetCosts
        {
            get { return _skilltreeResetCosts; }
            set { _skilltreeResetCosts = value; }
        }
        /// <summary>
        /// Optional nested list of name ids, null when tag 4 is absent.
        /// </summary>
        private AvatarClassDefinitions.AvatarNameSettings _avatarNameSettings = null;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"avatarNameSettings", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue(null)]
        public AvatarClassDefinitions.AvatarNameSettings avatarNameSettings
        {
            get { return _avatarNameSettings; }
            set { _avatarNameSettings = value; }
        }
        /// <summary>
        /// Holds the raw bytes of any field whose number this class does not declare. When the
        /// object is written back out, those bytes are emitted again, so newer data passes through
        /// unchanged.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface implementation, reachable only through an IExtensible reference.
        /// Extensible.GetExtensionObject creates the store on first use when createIfMissing is
        /// true and otherwise may return null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        /// <summary>
        /// One avatar class entry in the root's classes array. It combines scalar stats, asset
        /// identifiers held as strings, and three repeated child lists (tiers, secondaryClassInfos
        /// and the string lists). Tag 5 is not declared here, so an incoming field 5 goes to the
        /// extension object rather than to a property.
        /// </summary>
        [global::System.Serializable]
        [global::ProtoBuf.ProtoContract(Name = @"AvatarClass")]
        public class AvatarClass : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Defaults to EClassTypeId.None, and the matching DefaultValue means None is never
            /// written. A message without tag 1 decodes back to None.
            /// </summary>
            private Assassin.EClassTypeId _classTypeId = Assassin.EClassTypeId.None;
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"classTypeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(Assassin.EClassTypeId.None)]
            public Assassin.EClassTypeId classTypeId
            {
                get { return _classTypeId; }
                set { _classTypeId = value; }
            }

            /// <summary>
            /// Strings default to the empty string, and the matching DefaultValue suppresses
            /// writing "". An absent field therefore reads back as "" rather than null.
            /// </summary>
            private string _humanoidGuid = "";
            [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"humanoidGuid", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue("")]
            public string humanoidGuid
            {
                get { return _humanoidGuid; }
                set { _humanoidGuid = value; }
            }

            private string _weaponGuid = "";
            [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"weaponGuid", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue("")]
            public string weaponGuid
            {
                get { return _weaponGuid; }
                set { _weaponGuid = value; }
            }

            /// <summary>
            /// Optional head configuration, null unless tag 4 arrives.
            /// </summary>
            private AvatarClassDefinitions.AvatarClass.AvatarHeadSettings _heads = null;
            [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"heads", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue(null)]
            public AvatarClassDefinitions.AvatarClass.AvatarHeadSettings heads
            {
                get { return _heads; }
                set { _heads = value; }
            }

            /// <summary>
            /// Initialised empty so the getter never yields null, matching the other array
            /// properties.
            /// </summary>
            private AvatarClassDefinitions.AvatarClass.AvatarTier[] _tiers = new AvatarClassDefinitions.AvatarClass.AvatarTier[0];
            /// <summary>
            /// Uses tag 6; numbering jumps over 5, which this class leaves to the extension object.
            /// </summary>
            [global::ProtoBuf.ProtoMember(6, Name = @"tiers", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public AvatarClassDefinitions.AvatarClass.AvatarTier[] tiers
            {
                get { return _tiers; }
                set
                {
                    System.Array.Resize(ref _tiers, value.Length);
                    value.CopyTo(_tiers, 0);
                }
            }
            /// <summary>
            /// Strings are written one entry per element under tag 7. Elements may repeat, and
            /// their order is kept.
            /// </summary>
            private string[] _hirelingAbilityGuids = new string[0];
            [global::ProtoBuf.ProtoMember(7, Name = @"hirelingAbilityGuids", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string[] hirelingAbilityGuids
            {
                get { return _hirelingAbilityGuids; }
                set
                {
                    System.Array.Resize(ref _hirelingAbilityGuids, value.Length);
                    value.CopyTo(_hirelingAbilityGuids, 0);
                }
            }
            /// <summary>
            /// Optional string, omitted from the output when empty.
            /// </summary>
            private string _colorSetting = "";
            [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"colorSetting", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue("")]
            public string colorSetting
            {
                get { return _colorSetting; }
                set { _colorSetting = value; }
            }
            /// <summary>
            /// Stat value stored as a 64-bit integer that defaults to 0.
            /// </summary>
            private long _hitPoints = default(long);
            /// <summary>
            /// Worked encoding: a value of 300 is written as key byte 0x48, which is (9 &lt;&lt; 3)
            /// | 0, followed by varint bytes 0xAC 0x02. A negative number under TwosComplement
            /// always takes ten varint bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"hitPoints", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(long))]
            public long hitPoints
            {
                get { return _hitPoints; }
                set { _hitPoints = value; }
            }
            /// <summary>
            /// Same varint encoding and zero-omission rule as hitPoints, under tag 10.
            /// </summary>
            private long _strength = default(long);
            [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"strength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(long))]
            public long strength
            {
                get { return _strength; }
                set { _strength = value; }
            }
            private long _precision = default(long);
            [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"precision", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(long))]
            public long precision
            {
                get { return _precision; }
                set { _precision = value; }
            }
            /// <summary>
            /// The property keeps the spelling armoreRating. Only tag 12 reaches the binary form,
            /// so the C# name and the Name text can change without breaking stored data.
            /// </summary>
            private long _armoreRating = default(long);
            [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"armoreRating", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(long))]
            public long armoreRating
            {
                get { return _armoreRating; }
                set { _armoreRating = value; }
            }
            /// <summary>
            /// Another varint stat that defaults to 0 and is omitted when 0.
            /// </summary>
            private long _incognito = default(long);
            [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"incognito", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(long))]
            public long incognito
            {
                get { return _incognito; }
                set { _incognito = value; }
            }
            private long _evasion = default(long);
            [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"evasion", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(long))]
            public long evasion
            {
                get { return _evasion; }
                set { _evasion = value; }
            }
            /// <summary>
            /// Second humanoid reference with the same empty-string default rule as humanoidGuid.
            /// </summary>
            private string _noviceHumanoidGuid = "";
            [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"noviceHumanoidGuid", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue("")]
            public string noviceHumanoidGuid
            {
                get { return _noviceHumanoidGuid; }
                set { _noviceHumanoidGuid = value; }
            }

            private string _noviceColorSetting = "";
            [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"noviceColorSetting", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue("")]
            public string noviceColorSetting
            {
                get { return _noviceColorSetting; }
                set { _noviceColorSetting = value; }
            }

            /// <summary>
            /// 32-bit counter that defaults to 0. Tags from 16 upward need a two-byte key; here it
            /// is (17 &lt;&lt; 3) | 0 = 136, written 0x88 0x01.
            /// </summary>
            private int _killTokensRequiredForKill = default(int);
            [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"killTokensRequiredForKill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(int))]
            public int killTokensRequiredForKill
            {
                get { return _killTokensRequiredForKill; }
                set { _killTokensRequiredForKill = value; }
            }
            /// <summary>
            /// Defaults to 0.0f, which is not written. Any nonzero value, including -0.0f, compares
            /// unequal or equal under float rules, so -0.0f counts as equal to 0 and is skipped
            /// too.
            /// </summary>
            private float _criticalMultiplier = default(float);
            /// <summary>
            /// FixedSize makes the float a 4-byte fixed32 value with wire type 5. Its key is (18
            /// &lt;&lt; 3) | 5 = 149, encoded 0x95 0x01, followed by exactly four little-endian
            /// bytes.
            /// </summary>
            [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"criticalMultiplier", DataFormat = global::ProtoBuf.DataFormat.FixedSize)][global::System.ComponentModel.DefaultValue(default(float))]
            public float criticalMultiplier
            {
                get { return _criticalMultiplier; }
                set { _criticalMultiplier = value; }
            }
            /// <summary>
            /// Optional sub-message, null when tag 19 is absent.
            /// </summary>
            private EarlyAccessInfo _earlyAccessInfo = null;
            [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"earlyAccessInfo", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue(null)]
            public EarlyAccessInfo earlyAccessInfo
            {
                get { return _earlyAccessInfo; }
                set { _earlyAccessInfo = value; }
            }
            /// <summary>
            /// List of per-secondary-class skill sets under tag 20, copied in the same way as the
            /// other array setters.
            /// </summary>
            private AvatarClassDefinitions.AvatarClass.SecondaryClassData[] _secondaryClassInfos = new AvatarClassDefinitions.AvatarClass.SecondaryClassData[0];
            [global::ProtoBuf.ProtoMember(20, Name = @"secondaryClassInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public AvatarClassDefinitions.AvatarClass.SecondaryClassData[] secondaryClassInfos
            {
                get { return _secondaryClassInfos; }
                set
                {
                    // Resizing before the copy keeps the backing array exactly as long as the
                    // value passed in.
                    System.Array.Resize(ref _secondaryClassInfos, value.Length);
                    value.CopyTo(_secondaryClassInfos, 0);
                }
            }
            /// <summary>
            /// String list under tag 21, independent of the list of the same name in MissionInfo.
            /// </summary>
            private string[] _reqEntitlements = new string[0];
            [global::ProtoBuf.ProtoMember(21, Name = @"reqEntitlements", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string[] reqEntitlements
            {
                get { return _reqEntitlements; }
                set
                {
                    System.Array.Resize(ref _reqEntitlements, value.Length);
                    value.CopyTo(_reqEntitlements, 0);
                }
            }
            /// <summary>
            /// Integer id that defaults to 0 and is omitted when 0, like defaultLastNameLocaId
            /// below.
            /// </summary>
            private int _defaultFirstNameLocaId = default(int);
            [global::ProtoBuf.ProtoMember(22, IsRequired = false, Name = @"defaultFirstNameLocaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(int))]
            public int defaultFirstNameLocaId
            {
                get { return _defaultFirstNameLocaId; }
                set { _defaultFirstNameLocaId = value; }
            }
            private int _defaultLastNameLocaId = default(int);
            [global::ProtoBuf.ProtoMember(23, IsRequired = false, Name = @"defaultLastNameLocaId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(int))]
            public int defaultLastNameLocaId
            {
                get { return _defaultLastNameLocaId; }
                set { _defaultLastNameLocaId = value; }
            }

            /// <summary>
            /// Separate unknown-field store for each AvatarClass instance, not shared with the root
            /// or with sibling entries.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            /// <summary>
            /// Pairs a class type id with a list of SkillData entries. Like the parent, it carries
            /// an enum defaulting to None under tag 1.
            /// </summary>
            [global::System.Serializable]
            [global::ProtoBuf.ProtoContract(Name = @"SecondaryClassData")]
            public class SecondaryClassData : global::ProtoBuf.IExtensible
            {
                private Assassin.EClassTypeId _classTypeId = Assassin.EClassTypeId.None;
                [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"classTypeId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(Assassin.EClassTypeId.None)]
                public Assassin.EClassTypeId classTypeId
                {
                    get { return _classTypeId; }
                    set { _classTypeId = value; }
                }

                /// <summary>
                /// Empty by default, so a secondary class with no skills writes only its type id,
                /// or nothing at all when that is None.
                /// </summary>
                private AvatarClassDefinitions.AvatarClass.SecondaryClassData.SkillData[] _skills = new AvatarClassDefinitions.AvatarClass.SecondaryClassData.SkillData[0];
                [global::ProtoBuf.ProtoMember(2, Name = @"skills", DataFormat = global::ProtoBuf.DataFormat.Default)]
                public AvatarClassDefinitions.AvatarClass.SecondaryClassData.SkillData[] skills
                {
                    get { return _skills; }
                    set
                    {
                        // A null value throws here, before _skills is replaced, so the previous
                        // list stays intact.
                        System.Array.Resize(ref _skills, value.Length);
                        value.CopyTo(_skills, 0);
                    }
                }

                /// <summary>
                /// Extension store for SecondaryClassData, kept per instance.
                /// </summary>
                private global::ProtoBuf.IExtension extensionObject;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
                /// <summary>
                /// Leaf entry: a string identifier with one float parameter.
                /// </summary>
                [global::System.Serializable]
                [global::ProtoBuf.ProtoContract(Name = @"SkillData")]
                public class SkillData : global::ProtoBuf.IExtensible
                {
                    /// <summary>
                    /// Empty-string default, omitted on write when empty.
                    /// </summary>
                    private string _guid = "";
                    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"guid", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue("")]
                    public string guid
                    {
                        get { return _guid; }
                        set { _guid = value; }
                    }
                    /// <summary>
                    /// Fixed 4-byte float under tag 2. A key byte of (2 &lt;&lt; 3) | 5 = 0x15
                    /// precedes its four bytes, and 0.0f is not written at all.
                    /// </summary>
                    private float _parameter = default(float);
                    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"parameter", DataFormat = global::ProtoBuf.DataFormat.FixedSize)][global::System.ComponentModel.DefaultValue(default(float))]
                    public float parameter
                    {
                        get { return _parameter; }
                        set { _parameter = value; }
                    }
                    /// <summary>
                    /// Unknown fields of a SkillData entry are kept here and written back out with
                    /// it.
                    /// </summary>
                    private global::ProtoBuf.IExtension extensionObject;
                    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
                }

            }

            /// <summary>
            /// Groups one selected head identifier with the list of alternatives offered.
            /// </summary>
            [global::System.Serializable]
            [global::ProtoBuf.ProtoContract(Name = @"AvatarHeadSettings")]
            public class AvatarHeadSettings : global::ProtoBuf.IExtensible
            {
                /// <summary>
                /// Omitted on write when empty, like the other string fields.
                /// </summary>
                private string _headGuid = "";
                [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"headGuid", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue("")]
                public string headGuid
                {
                    get { return _headGuid; }
                    set { _headGuid = value; }
                }
                /// <summary>
                /// Repeated strings under tag 2, starting empty so the getter never returns null.
                /// </summary>
                private string[] _headOptions = new string[0];
                [global::ProtoBuf.ProtoMember(2, Name = @"headOptions", DataFormat = global::ProtoBuf.DataFormat.Default)]
                public string[] headOptions
                {
                    get { return _headOptions; }
                    set
                    {
                        // The copy isolates this object from later changes to the caller's array
                        // slots.
                        System.Array.Resize(ref _headOptions, value.Length);
                        value.CopyTo(_headOptions, 0);
                    }
                }

                /// <summary>
                /// Extension store for AvatarHeadSettings.
                /// </summary>
                private global::ProtoBuf.IExtension extensionObject;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
            }

            /// <summary>
            /// One tier of an avatar class. It holds up to three skill slots, a flag and two
            /// optional cost sub-messages, all of them omitted when they hold their defaults.
            /// </summary>
            [global::System.Serializable]
            [global::ProtoBuf.ProtoContract(Name = @"AvatarTier")]
            public class AvatarTier : global::ProtoBuf.IExtensible
            {
                /// <summary>
                /// Integer id that defaults to 0, so a tier whose id is 0 writes no tag 1.
                /// </summary>
                private int _id = default(int);
                [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(int))]
                public int id
                {
                    get { return _id; }
                    set { _id = value; }
                }
                /// <summary>
                /// The three skill slots share the AvatarSkill type but use tags 2, 3 and 4, so
                /// their order on the wire does not matter. Any slot may stay null.
                /// </summary>
                private AvatarClassDefinitions.AvatarClass.AvatarTier.AvatarSkill _activeSkill = null;
                [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"activeSkill", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue(null)]
                public AvatarClassDefinitions.AvatarClass.AvatarTier.AvatarSkill activeSkill
                {
                    get { return _activeSkill; }
                    set { _activeSkill = value; }
                }
                private AvatarClassDefinitions.AvatarClass.AvatarTier.AvatarSkill _passiveSkillOne = null;
                [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"passiveSkillOne", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue(null)]
                public AvatarClassDefinitions.AvatarClass.AvatarTier.AvatarSkill passiveSkillOne
                {
                    get { return _passiveSkillOne; }
                    set { _passiveSkillOne = value; }
                }
                private AvatarClassDefinitions.AvatarClass.AvatarTier.AvatarSkill _passiveSkillTwo = null;
                [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"passiveSkillTwo", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue(null)]
                public AvatarClassDefinitions.AvatarClass.AvatarTier.AvatarSkill passiveSkillTwo
                {
                    get { return _passiveSkillTwo; }
                    set { _passiveSkillTwo = value; }
                }
                /// <summary>
                /// Bools use a varint of 0 or 1. True is written as 0x28 0x01, which is (5 &lt;&lt;
                /// 3) | 0 followed by 1, and false is skipped because it matches the default.
                /// </summary>
                private bool _passiveOneConnected = default(bool);
                [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"passiveOneConnected", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue(default(bool))]
                public bool passiveOneConnected
                {
                    get { return _passiveOneConnected; }
                    set { _passiveOneConnected = value; }
                }
                /// <summary>
                /// Two separate cost sub-messages, each null unless its tag arrives.
                /// </summary>
                private Resources _tierPayUnlockCosts = null;
                [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"tierPayUnlockCosts", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue(null)]
                public Resources tierPayUnlockCosts
                {
                    get { return _tierPayUnlockCosts; }
                    set { _tierPayUnlockCosts = value; }
                }
                private Resources _secondPassivePayUnlockCosts = null;
                [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"secondPassivePayUnlockCosts", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue(null)]
                public Resources secondPassivePayUnlockCosts
                {
                    get { return _secondPassivePayUnlockCosts; }
                    set { _secondPassivePayUnlockCosts = value; }
                }

                /// <summary>
                /// Extension store for AvatarTier, kept per instance.
                /// </summary>
                private global::ProtoBuf.IExtension extensionObject;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
                /// <summary>
                /// A named skill with an identifier and a list of per-level training entries.
                /// </summary>
                [global::System.Serializable]
                [global::ProtoBuf.ProtoContract(Name = @"AvatarSkill")]
                public class AvatarSkill : global::ProtoBuf.IExtensible
                {
                    /// <summary>
                    /// Both strings default to "" and are omitted on write when empty.
                    /// </summary>
                    private string _name = "";
                    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue("")]
                    public string name
                    {
                        get { return _name; }
                        set { _name = value; }
                    }
                    private string _guid = "";
                    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"guid", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue("")]
                    public string guid
                    {
                        get { return _guid; }
                        set { _guid = value; }
                    }
                    /// <summary>
                    /// Empty by default, so a skill without training data writes only its strings.
                    /// </summary>
                    private AvatarClassDefinitions.AvatarClass.AvatarTier.AvatarSkill.TrainingData[] _trainingData = new AvatarClassDefinitions.AvatarClass.AvatarTier.AvatarSkill.TrainingData[0];
                    /// <summary>
                    /// Tag 5; numbers 3 and 4 are not declared in this class, so such fields end up
                    /// in the extension object.
                    /// </summary>
                    [global::ProtoBuf.ProtoMember(5, Name = @"trainingData", DataFormat = global::ProtoBuf.DataFormat.Default)]
                    public AvatarClassDefinitions.AvatarClass.AvatarTier.AvatarSkill.TrainingData[] trainingData
                    {
                        get { return _trainingData; }
                        set
                        {
                            // Resize followed by CopyTo keeps the backing array the same length as
                            // the value and copies the element references into it.
                            System.Array.Resize(ref _trainingData, value.Length);
                            value.CopyTo(_trainingData, 0);
                        }
                    }
                    /// <summary>
                    /// Extension store for AvatarSkill.
                    /// </summary>
                    private global::ProtoBuf.IExtension extensionObject;
                    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
                    /// <summary>
                    /// One training step, carrying a level number and two optional cost
                    /// sub-messages.
                    /// </summary>
                    [global::System.Serializable]
                    [global::ProtoBuf.ProtoContract(Name = @"TrainingData")]
                    public class TrainingData : global::ProtoBuf.IExtensible
                    {
                        /// <summary>
                        /// Level defaults to 0, and a level of 0 is not written.
                        /// </summary>
                        private int _level = default(int);
                        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(int))]
                        public int level
                        {
                            get { return _level; }
                            set { _level = value; }
                        }
                        /// <summary>
                        /// Tag 3; tag 2 is not declared in this class and goes to the extension
                        /// object if present.
                        /// </summary>
                        private Resources _costs = null;
                        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"costs", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue(null)]
                        public Resources costs
                        {
                            get { return _costs; }
                            set { _costs = value; }
                        }
                        /// <summary>
                        /// Optional second cost sub-message under tag 4, null when absent.
                        /// </summary>
                        private Resources _quickFinishCosts = null;
                        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"quickFinishCosts", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue(null)]
                        public Resources quickFinishCosts
                        {
                            get { return _quickFinishCosts; }
                            set { _quickFinishCosts = value; }
                        }

                        /// <summary>
                        /// Extension store for TrainingData.
                        /// </summary>
                        private global::ProtoBuf.IExtension extensionObject;
                        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
                    }

                }

            }

        }

        /// <summary>
        /// Holds two independent integer lists. Nothing in this class ties their lengths or orders
        /// to each other.
        /// </summary>
        [global::System.Serializable]
        [global::ProtoBuf.ProtoContract(Name = @"AvatarNameSettings")]
        public class AvatarNameSettings : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Starts empty; like every array here, it is never null after construction.
            /// </summary>
            private int[] _firstNameLocaIds = new int[0];
            /// <summary>
            /// No packed option is set, so each integer is written with its own tag 1 key. For
            /// example, three ids cost three key bytes plus their varints, and negative ids take
            /// ten varint bytes each.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, Name = @"firstNameLocaIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int[] firstNameLocaIds
            {
                get { return _firstNameLocaIds; }
                set
                {
                    // A null value throws before the backing array is replaced.
                    System.Array.Resize(ref _firstNameLocaIds, value.Length);
                    value.CopyTo(_firstNameLocaIds, 0);
                }
            }
            /// <summary>
            /// Same unpacked varint layout as firstNameLocaIds, under tag 2.
            /// </summary>
            private int[] _lastNameLocaIds = new int[0];
            [global::ProtoBuf.ProtoMember(2, Name = @"lastNameLocaIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int[] lastNameLocaIds
            {
                get { return _lastNameLocaIds; }
                set
                {
                    System.Array.Resize(ref _lastNameLocaIds, value.Length);
                    value.CopyTo(_lastNameLocaIds, 0);
                }
            }
            /// <summary>
            /// Extension store for AvatarNameSettings.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

    }

    /// <summary>
    /// Describes one mission through enums, text, integer ids and an entitlement list. It is used
    /// as the element type of MissionsAtLocation.missions.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"MissionInfo")]
    public class MissionInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Default is Deliver_EObjectiveType, so a Deliver value is never written and a message
        /// without tag 1 decodes as Deliver.
        /// </summary>
        private EObjectiveType _objectiveBaseType = EObjectiveType.Deliver_EObjectiveType;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"objectiveBaseType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(EObjectiveType.Deliver_EObjectiveType)]
        public EObjectiveType objectiveBaseType
        {
            get { return _objectiveBaseType; }
            set { _objectiveBaseType = value; }
        }
        /// <summary>
        /// Both strings default to "" and are omitted when empty.
        /// </summary>
        private string _baseName = "";
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"baseName", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue("")]
        public string baseName
        {
            get { return _baseName; }
            set { _baseName = value; }
        }
        private string _objective = "";
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"objective", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue("")]
        public string objective
        {
            get { return _objective; }
            set { _objective = value; }
        }
        /// <summary>
        /// Optional sub-message under tag 4, null when absent.
        /// </summary>
        private LangKey _objectiveLangKey = null;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"objectiveLangKey", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue(null)]
        public LangKey objectiveLangKey
        {
            get { return _objectiveLangKey; }
            set { _objectiveLangKey = value; }
        }
        /// <summary>
        /// Integer field that defaults to 0, as do missionFlavorTextLoca, sortIndex, rank and
        /// difficulty; each one is omitted on write when 0.
        /// </summary>
        private int _missionDescription = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"missionDescription", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(int))]
        public int missionDescription
        {
            get { return _missionDescription; }
            set { _missionDescription = value; }
        }
        private int _missionFlavorTextLoca = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"missionFlavorTextLoca", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(int))]
        public int missionFlavorTextLoca
        {
            get { return _missionFlavorTextLoca; }
            set { _missionFlavorTextLoca = value; }
        }
        /// <summary>
        /// Repeated strings under tag 7, copied by the setter like every other array property.
        /// </summary>
        private string[] _reqEntitlements = new string[0];
        [global::ProtoBuf.ProtoMember(7, Name = @"reqEntitlements", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string[] reqEntitlements
        {
            get { return _reqEntitlements; }
            set
            {
                System.Array.Resize(ref _reqEntitlements, value.Length);
                value.CopyTo(_reqEntitlements, 0);
            }
        }
        /// <summary>
        /// A sortIndex of 0 and a missing sortIndex decode to the same value.
        /// </summary>
        private int _sortIndex = default(int);
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"sortIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(int))]
        public int sortIndex
        {
            get { return _sortIndex; }
            set { _sortIndex = value; }
        }
        private int _rank = default(int);
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(int))]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; }
        }
        private int _difficulty = default(int);
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"difficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(default(int))]
        public int difficulty
        {
            get { return _difficulty; }
            set { _difficulty = value; }
        }
        /// <summary>
        /// Default is Escort_EMissionKind, so that kind is never written and absent data reads back
        /// as Escort.
        /// </summary>
        private EMissionKind _missionKind = EMissionKind.Escort_EMissionKind;
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"missionKind", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)][global::System.ComponentModel.DefaultValue(EMissionKind.Escort_EMissionKind)]
        public EMissionKind missionKind
        {
            get { return _missionKind; }
            set { _missionKind = value; }
        }
        /// <summary>
        /// Omitted on write when empty.
        /// </summary>
        private string _regionAppearanceOption = "";
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"regionAppearanceOption", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue("")]
        public string regionAppearanceOption
        {
            get { return _regionAppearanceOption; }
            set { _regionAppearanceOption = value; }
        }
        /// <summary>
        /// Extension store for MissionInfo, so fields with numbers above 12 that are not declared
        /// here survive a read and write.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Pairs one location sub-message with the missions available there. The location may be null
    /// while the missions array is never null.
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name = @"MissionsAtLocation")]
    public class MissionsAtLocation : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null unless tag 1 arrives.
        /// </summary>
        private LocationSet _location = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"location", DataFormat = global::ProtoBuf.DataFormat.Default)][global::System.ComponentModel.DefaultValue(null)]
        public LocationSet location
        {
            get { return _location; }
            set { _location = value; }
        }
        /// <summary>
        /// Empty by default, so a location without missions writes only its location.
        /// </summary>
        private MissionInfo[] _missions = new MissionInfo[0];
        [global::ProtoBuf.ProtoMember(2, Name = @"missions", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public MissionInfo[] missions
        {
            get { return _missions; }
            set
            {
                // Resize then CopyTo. For example, assigning two missions to an object holding
                // four leaves exactly two, and both stay the same objects the caller holds.
                System.Array.Resize(ref _missions, value.Length);
                value.CopyTo(_missions, 0);
            }
        }
        /// <summary>
        /// Extension store for MissionsAtLocation.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
