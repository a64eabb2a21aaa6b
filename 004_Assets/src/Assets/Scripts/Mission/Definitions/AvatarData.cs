/*
 * Keeps the registry of avatar definitions for the player and the hireling, and builds those
 * definitions at runtime from embedded XML templates filled in from an assassin's profile.
 * AvatarDefinition deserializes through the character definition base and, on read, registers
 * itself with the AvatarData singleton through PostConstructor. AvatarData indexes definitions by
 * GameID and by name, and keeps read-only type lists split by entity type. PrepareMission with a
 * player and hireling runs SetPlayerInternal and SetHireling, each of which uses ReadAvatar to
 * parse a template, fill it through a callback and register it; the definitions then go through
 * InitializePass1, InitializePass2 and BuildRulesCollection in that order. Static helpers turn
 * outfit items and color-variation modifiers into humanoid and color IDs.
 */
namespace Assets.Scripts.Mission.Definitions
{
    using AcierProtocol;
    using System.Linq;
    using Assets.Scripts.Animation;
    using Assets.Scripts.Engine;
    using Assets.Scripts.Mission.Logic;
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.RuleSystem;
    using Assets.Scripts.Mission.Logic.Stats;
    using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using Assets.Scripts.Mission.Utilities;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Types;
    using Assets.Scripts.UI.Utils.Extensions;
    using global::Database;
    using SharedBaseLib.Core;
    using SharedBaseLib.Serialization;
    using SharedBaseLib.System;
    using SharedBaseLib.System.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using SolraDor.Logging;
    using SolraDor.Utils;

    /// <summary>
    /// Singleton data manager that maps AvatarType keys to avatar definitions. Lookups go through
    /// two dictionaries, one by GameID and one by name, while three type lists are exposed only
    /// through read-only wrappers.
    /// </summary>
    public class AvatarData : Singleton<AvatarData>, IDataManager<AvatarData.AvatarType, AvatarData.IAvatarDefinition>
    {
        /// <summary>
        /// Typed key wrapping a GameID. Its DataManager routes every resolution back to the
        /// AvatarData singleton, so a type resolves only once that singleton exists and holds the
        /// definition.
        /// </summary>
        public class AvatarType : DataType<AvatarType, IAvatarDefinition>
        {
            public AvatarType(GameID _gameID)
                : base(_gameID)
            {
            }

            protected override IDataManager<AvatarType, IAvatarDefinition> DataManager
            {
                get
                {
                    return Singleton<AvatarData>.Instance;
                }
            }
        }

        /// <summary>
        /// Avatar record stored under the "AvatarDefinition" database entry. It builds on the
        /// character definition and uses PlayerStats.StatsHelpers for its stats, so player and
        /// hireling avatars share the player stat set.
        /// </summary>
        [global::Database.Database("AvatarDefinition")]
        public class AvatarDefinition : CharacterData.CharacterDefinition, IAvatarDefinition, CharacterData.ICharacterDefinition, Data.IDefinition, DataWithStats.IDefinitionWithStats, EntityData.IEntityDefinition, IRulesCollectionCarrier, IReadonlyStatValueCollection
        {
            /// <summary>
            /// Backing field for EntityType, written only by Serialize. AddDefinition reads it to
            /// decide whether the type goes into the player list, the hireling list or neither.
            /// </summary>
            private EntityTypes.EType m_EntityType;

            /// <summary>
            /// All three look IDs start as GameID.Invalid, so any ID that is neither read from data
            /// nor assigned later stays invalid rather than holding a default value.
            /// </summary>
            public AvatarDefinition(AssetBundleData.AssetBundleInfo _assetBundleInfo)
                : base(PlayerStats.StatsHelpers, _assetBundleInfo)
            {
                WeaponGameID = GameID.Invalid;
                HeadGameID = GameID.Invalid;
                HeadAccessoireGameID = GameID.Invalid;
            }
            /// <summary>
            /// Base fields are serialized first so that GameID and Name exist before
            /// PostConstructor runs. After that come the entity type, the portrait name and its
            /// loca key, and the weapon and head IDs. PostConstructor runs only when reading, which
            /// builds Type and registers the definition with AvatarData.
            /// </summary>
            public override void Serialize(DataSerializerBase _s)
            {
                base.Serialize(_s);
                // The enum travels as an int together with its runtime type, then is cast back to
                // EntityTypes.EType.
                m_EntityType = (EntityTypes.EType)_s.SerializeEnum("EntityType", m_EntityType.GetType(), (int)m_EntityType);
                PortraitDisplayName = _s.SerializeString("PortraitDisplayName", PortraitDisplayName);
                PortraitDisplayNameLocaKey = _s.SerializeInt("PortraitDisplayNameLocaKey", PortraitDisplayNameLocaKey);
                // Both trailing arguments are the template definition's weapon ID, or null when
                // AvatarTemplateDefinition is null; the head ID on the next line follows the same
                // pattern.
                WeaponGameID = SerializeGameID("WeaponGameID", _s, this, WeaponGameID, (AvatarTemplateDefinition != null) ? AvatarTemplateDefinition.WeaponGameID : null, (AvatarTemplateDefinition == null) ? null : AvatarTemplateDefinition.WeaponGameID);
                HeadGameID = SerializeGameID("HeadGameID", _s, this, HeadGameID, (AvatarTemplateDefinition != null) ? AvatarTemplateDefinition.HeadGameID : null, (AvatarTemplateDefinition == null) ? null : AvatarTemplateDefinition.HeadGameID);
                if (_s.Mode == EMode.Read)
                {
                    PostConstructor();
                }
            }

            /// <summary>
            /// Reads the Character_Skills collection and returns its non-empty entries in order.
            /// The count comes from the length of a copy of the values, and a missing collection
            /// gives a count of zero, so the result is then an empty list. Example: stored entries
            /// "A", "", "B" give the list "A", "B". The blank entries are the padding slots that
            /// SetPlayerInternal inserts for the skill wheel.
            /// </summary>
            public BBList<string> GetSkillNames()
            {
                IStatCollectionValue _values = m_StatValueCollection.GetStatCollectionValue(StatTypes.EStatType.Character_Skills);
                BBList<string> _skillNames = new BBList<string>();
                int _count = null != _values ? _values.GetValuesCopy_string().Length : 0;
                for (int _i = 0; _i < _count; ++_i)
                {
                    string _skill = _values.Get_string(_i);
                    if (string.IsNullOrEmpty(_skill))
                        continue;
                    _skillNames.Add(_values.Get_string(_i));
                }
                return _skillNames;
            }


            /// <summary>
            /// Walks the same Character_Skills entries as GetSkillNames and skips blanks. Each name
            /// is converted with ToEnum to SkillTypes and looked up in SkillData, so every stored
            /// name is expected to match a SkillTypes member.
            /// </summary>
            public BBList<SkillData.ISkillDefinition> GetSkillDefinitions()
            {
                IStatCollectionValue _values = m_StatValueCollection.GetStatCollectionValue(StatTypes.EStatType.Character_Skills);
                BBList<SkillData.ISkillDefinition> _skillNames = new BBList<SkillData.ISkillDefinition>();
                int _count = null != _values ? _values.GetValuesCopy_string().Length : 0;
                for (int _i = 0; _i < _count; ++_i)
                {
                    string _skill = _values.Get_string(_i);
                    if (string.IsNullOrEmpty(_skill))
                        continue;
                    _skillNames.Add(Singleton<SkillData>.Instance.GetDefinition(_skill.ToEnum<SkillTypes>()));
                }
                return _skillNames;
            }

            /// <summary>
            /// Assigned in PostConstructor from this definition's GameID.
            /// </summary>
            public AvatarData.AvatarType Type { get; private set; }
            public string PortraitDisplayName { get; private set; }
            public int PortraitDisplayNameLocaKey { get; private set; }
            /// <summary>
            /// Settable so that SetPlayerInternal and SetHireling can override the template's looks
            /// from the assassin profile.
            /// </summary>
            public GameID WeaponGameID { get; set; }
            public GameID HeadGameID { get; set; }
            public GameID HeadAccessoireGameID { get; set; }

            public override EntityTypes.EType EntityType { get { return m_EntityType; } }

            /// <summary>
            /// Avatars always idle in the high-profile state. TransitionIdleType and GetIdleType
            /// return this same value whatever category is asked for.
            /// </summary>
            public override IdleType DefaultIdleType
            {
                get { return IdleType.HighProfile; }
            }

            public override IdleType TransitionIdleType
            {
                get { return DefaultIdleType; }
            }

            public override IdleType GetIdleType(ENpcIdleCategory _category)
            {
                return DefaultIdleType;
            }

            /// <summary>
            /// Both player and hireling avatar definitions spawn a PlayerCharacter instance.
            /// </summary>
            public override Type InstanceType
            {
                get { return typeof(PlayerCharacter); }
            }


            /// <summary>
            /// The base runs first, then Type is built from the now-known GameID. Registration
            /// passes replacing as false, so AddDefinition stores the definition only while
            /// DefinitionManager is in Preparation. Nothing is registered when the AvatarData
            /// singleton is not yet available.
            /// </summary>
            protected override void PostConstructor()
            {
                base.PostConstructor();
                Type = new AvatarData.AvatarType(GameID);

                if (Singleton<AvatarData>.IsAvailable)
                {
                    Singleton<AvatarData>.Instance.AddDefinition(this, false);
                }
            }

            /// <summary>
            /// Skills with the PassiveHireling activation type never enter this definition's own
            /// rule collection. When this definition is the current hireling, matched by Name, the
            /// skill is moved onto the player. Otherwise it is not added anywhere. Every other
            /// activation type goes to the base behaviour.
            /// </summary>
            protected override void AddToComplementedRuleCollection(string _skillStr, SkillData.ISkillDefinition _skillDefinition, IList<float> _parameter)
            {
                if (_skillDefinition.ActivationType == ESkillActivationType.PassiveHireling)
                {
                    IAvatarDefinition _hireling = Singleton<AvatarData>.Instance.GetHirelingDefinition();
                    if (null != _hireling && this.Name == _hireling.Name)
                    {
                        MoveToPlayerDefinition(_skillStr, _skillDefinition, _parameter);
                    }
                }
                else
                {
                    base.AddToComplementedRuleCollection(_skillStr, _skillDefinition, _parameter);
                }
            }

            /// <summary>
            /// Exposes the mutable stat collection to AvatarData's builder callbacks. Those callers
            /// switch AccessMode to Initialization before editing and set it back to WriteMutable
            /// afterwards.
            /// </summary>
            public StatValueCollection StatValueCollectionWriteAccess
            {
                get { return m_StatValueCollection; }
            }

            /// <summary>
            /// Returns null when the AvatarData singleton is unavailable; otherwise it returns the
            /// "__DefaultTemplate" entry or null if that entry is not registered.
            /// </summary>
            protected override Data.Definition DefaultTemplateDefinition
            {
                get
                {
                    return Singleton<AvatarData>.IsAvailable ? Singleton<AvatarData>.Instance.DefaultTemplateDefinition : null;
                }
            }

            /// <summary>
            /// Adds the skill string to the player's Character_Skills and applies its rules to the
            /// player, then removes the string from this definition's own list. Each list edit is
            /// bracketed by Initialization and WriteMutable, and the player is back in WriteMutable
            /// before AddToComplementedRuleCollectionInternal runs. When there is no player
            /// definition the method returns early and this definition keeps the string.
            /// </summary>
            internal void MoveToPlayerDefinition(string _skillStr, SkillData.ISkillDefinition _skillDefinition, IList<float> _parameter)
            {
                AvatarDefinition _player = (AvatarDefinition)Singleton<AvatarData>.Instance.GetPlayerDefinition();
                if (null == _player)
                    return;

                _player.m_StatValueCollection.AccessMode = global::Assets.Scripts.Mission.Logic.Stats.StatValueCollection.EAccessMode.Initialization;
                IStatCollectionValue _skills = _player.m_StatValueCollection.GetStatCollectionValue(StatTypes.EStatType.Character_Skills);
                _skills.Add_string(_skillStr);
                _player.m_StatValueCollection.AccessMode = global::Assets.Scripts.Mission.Logic.Stats.StatValueCollection.EAccessMode.WriteMutable;
                _player.AddToComplementedRuleCollectionInternal(_skillDefinition, _parameter);

                m_StatValueCollection.AccessMode = global::Assets.Scripts.Mission.Logic.Stats.StatValueCollection.EAccessMode.Initialization;
                _skills = m_StatValueCollection.GetStatCollectionValue(StatTypes.EStatType.Character_Skills);
                _skills.Remove_string(_skillStr);
                m_StatValueCollection.AccessMode = global::Assets.Scripts.Mission.Logic.Stats.StatValueCollection.EAccessMode.WriteMutable;
            }

            /// <summary>
            /// Explicit cast of the inherited template: a null template gives null, and a template
            /// of another definition type throws InvalidCastException.
            /// </summary>
            private AvatarDefinition AvatarTemplateDefinition
            {
                get
                {
                    return (AvatarDefinition)TemplateDefinition;
                }
            }
        }

        /// <summary>
        /// Read-only view handed to callers. Setters and the write-access stat collection stay on
        /// the concrete AvatarDefinition.
        /// </summary>
        public interface IAvatarDefinition : CharacterData.ICharacterDefinition, Data.IDefinition, DataWithStats.IDefinitionWithStats, EntityData.IEntityDefinition, IRulesCollectionCarrier, IReadonlyStatValueCollection
        {
            AvatarType Type { get; }
            string PortraitDisplayName { get; }
            int PortraitDisplayNameLocaKey { get; }
            GameID WeaponGameID { get; }
            GameID HeadGameID { get; }
            GameID HeadAccessoireGameID { get; }
            BBList<string> GetSkillNames();

            BBList<SkillData.ISkillDefinition> GetSkillDefinitions();
        }

        /// <summary>
        /// Prefix that marks a modification's skill guid as a list of bracketed color guids rather
        /// than a real skill. TryGetOutfitModification parses it, and the equipment loop in
        /// SetPlayerInternal skips it.
        /// </summary>
        public const string ColorVariationPseudoSkillGuid = "_ColorVariation";
        /// <summary>
        /// Embedded serialized definition with one variation, parsed by ReadAvatar as the starting
        /// point of the player avatar. Because the same text is parsed every time, each rebuild
        /// yields the same GameID, and the entry keyed by that GameID is overwritten.
        /// </summary>
        private const string MainPlayer = "<root AssetBundleAvailable=\"False\">\r\n  <Variations ItemCount=\"1\">\r\n    <RuntimeAsset Type=\"Assets.Scripts.Mission.Definitions.AvatarData+AvatarDefinition, Assembly-CSharp, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null\" GameID=\"7AF4277F-6863-92B0-9298-30F1DED155CA\" Name=\"7AF4277F-6863-92B0-9298-30F1DED155CA\" Status=\"Production\" HumanoidGameID=\"2183e8fb-3d3e-4f20-bd68-1ed2657dba9c\" ColorSet=\"\" EntityType=\"PlayerCharacter\" WeaponGameID=\"7d63cb2a-eecd-4e8c-bf8d-cdfe658d3faf\" HeadGameID=\"77d5f907-1c42-41bd-a94e-283d1a274fff\">\r\n      <StatValueCollection ItemCount=\"0\">\r\n      </StatValueCollection>\r\n    </RuntimeAsset>    \r\n  </Variations>\r\n</root>";
        /// <summary>
        /// Embedded starting point for the hireling avatar, with base stat values and empty
        /// Character_Rules and Character_Skills collections that SetHireling fills from the
        /// hireling's class.
        /// </summary>
        private const string MainHireling = "<root AssetBundleAvailable=\"False\">\r\n  <Variations ItemCount=\"1\">\r\n    <RuntimeAsset Type=\"Assets.Scripts.Mission.Definitions.AvatarData+AvatarDefinition, Assembly-CSharp, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null\" GameID=\"7BC3176F-6562-31A0-9498-30F1EE2032DC\" Name=\"7BC3176F-6562-31A0-9498-30F1EE2032DC\" Status=\"Production\" HumanoidGameID=\"cebf5513-4796-46df-8de8-728e5280a916\" ColorSet=\"\" EntityType=\"HirelingCharacter\" WeaponGameID=\"7d63cb2a-eecd-4e8c-bf8d-cdfe658d3faf\" HeadGameID=\"77d5f907-1c42-41bd-a94e-283d1a274fff\">\r\n      <StatValueCollection ItemCount=\"9\">\r\n        <Element StatType=\"Character_Rules\" Type=\"StatCollectionValue`1\">\r\n          <CollectionValues ItemCount=\"0\" />\r\n        </Element>\r\n\t\t<Element StatType=\"Character_Skills\" Type=\"StatCollectionValue`1\">\r\n          <CollectionValues ItemCount=\"0\" />\r\n        </Element>\r\n        <Element StatType=\"Character_Conflict_BaseHealth\" Type=\"StatValue`1\">\r\n            <Value\r\n                value=\"90\"\r\n                levelIncrement=\"0\" />\r\n        </Element>\r\n\t\t<Element StatType=\"Character_Conflict_BaseStrength\" Type=\"StatValue`1\">\r\n            <Value\r\n                value=\"25\"\r\n                levelIncrement=\"0\" />\r\n        </Element>\r\n\t\t<Element StatType=\"Character_Conflict_BasePrecision\" Type=\"StatValue`1\">\r\n            <Value\r\n                value=\"25\"\r\n                levelIncrement=\"0\" />\r\n        </Element>\r\n\t\t<Element StatType=\"Character_Conflict_BaseWeaponDamage\" Type=\"StatValue`1\">\r\n            <Value\r\n                value=\"23\"\r\n                levelIncrement=\"0\" />\r\n        </Element>\r\n\t\t<Element StatType=\"Character_Conflict_BaseArmourRating\" Type=\"StatValue`1\">\r\n            <Value\r\n                value=\"13\"\r\n                levelIncrement=\"0\" />\r\n        </Element>\r\n\t\t<Element StatType=\"Player_BaseIncognito\" Type=\"StatValue`1\">\r\n            <Value\r\n                value=\"20\"\r\n                levelIncrement=\"0\" />\r\n        </Element>\r\n\t\t<Element StatType=\"Player_Level\" Type=\"StatValue`1\">\r\n            <Value\r\n                value=\"1\"\r\n                levelIncrement=\"0\" />\r\n        </Element>\r\n      </StatValueCollection>\r\n    </RuntimeAsset>    \r\n  </Variations>\r\n</root>";

        //!Type Collection
        private readonly ReadOnlyCollection<AvatarType> m_TypesAccess;
        private readonly ReadOnlyCollection<AvatarType> m_PlayerTypesAccess;
        private readonly ReadOnlyCollection<AvatarType> m_HirelingTypesAccess;

        //!Definition Collection
        private readonly BBDictionary<GameID, AvatarDefinition> m_DefinitionsByGameID = new BBDictionary<GameID, AvatarDefinition>();
        /// <summary>
        /// Keyed by Name, which SetPlayerInternal and SetHireling set from the assassin and
        /// hireling names. This dictionary also holds the "__DefaultTemplate" entry.
        /// </summary>
        private readonly BBDictionary<string, AvatarDefinition> m_DefinitionsByName = new BBDictionary<string, AvatarDefinition>();

        /// <summary>
        /// Holds each registered type once, except the default template's type. The player and
        /// hireling lists are subsets chosen by EntityType.
        /// </summary>
        private readonly BBList<AvatarType> m_Types = new BBList<AvatarType>();
        private readonly BBList<AvatarType> m_PlayerTypes = new BBList<AvatarType>();
        private readonly BBList<AvatarType> m_HirelingTypes = new BBList<AvatarType>();

        /// <summary>
        /// Set by SetPlayerInternal to the parsed template's GameID and used by GetPlayerDefinition
        /// when the build definition does not force an avatar by name.
        /// </summary>
        private GameID m_PlayerId;
        /// <summary>
        /// Set to GameID.Invalid by SetHireling when there is no hireling.
        /// </summary>
        private GameID m_HirelingId;

        public AvatarData()
            : base()
        {
            // ReadOnlyCollection wraps the list rather than copying it, so later additions and
            // Clear calls show through Types, PlayerTypes and HirelingTypes.
            m_TypesAccess = new ReadOnlyCollection<AvatarData.AvatarType>(m_Types);
            m_PlayerTypesAccess = new ReadOnlyCollection<AvatarType>(m_PlayerTypes);
            m_HirelingTypesAccess = new ReadOnlyCollection<AvatarType>(m_HirelingTypes);
        }

        #region Public member functions
        /// <summary>
        /// A build definition that names an avatar takes priority when AvatarFixed is set or when
        /// no player ID has been assigned yet. Example: Avatar is "X", AvatarFixed is false and
        /// m_PlayerId is valid, so the lookup goes by m_PlayerId. With no build avatar and an
        /// invalid ID, GetDefinition returns null.
        /// </summary>
        public IAvatarDefinition GetPlayerDefinition()
        {
            if (global::Main.IsInitialized && !string.IsNullOrEmpty(global::Main.Instance.BuildDefinition.Avatar))
            {
                if (global::Main.Instance.BuildDefinition.AvatarFixed || !GameID.IsValid(m_PlayerId))
                {
                    return GetDefinitionByName(global::Main.Instance.BuildDefinition.Avatar);
                }
            }

            return GetDefinition(m_PlayerId);
        }

        /// <summary>
        /// Same priority rules as GetPlayerDefinition, using the Hireling name from the build
        /// definition. An invalid m_HirelingId returns null before any lookup, so a mission without
        /// a hireling yields null.
        /// </summary>
        public IAvatarDefinition GetHirelingDefinition()
        {
            if (global::Main.IsInitialized && !string.IsNullOrEmpty(global::Main.Instance.BuildDefinition.Hireling))
            {
                if (global::Main.Instance.BuildDefinition.AvatarFixed || !GameID.IsValid(m_HirelingId))
                {
                    return GetDefinitionByName(global::Main.Instance.BuildDefinition.Hireling);
                }
            }

            if (m_HirelingId == GameID.Invalid)
            {
                return null;
            }

            return GetDefinition(m_HirelingId);
        }

        /// <summary>
        /// IsValid is checked first so that a missing template returns null instead of going
        /// through the failing-lookup report in GetDefinitionByName.
        /// </summary>
        AvatarDefinition DefaultTemplateDefinition
        {
            get
            {
                return IsValid("__DefaultTemplate") ? (AvatarDefinition)GetDefinitionByName("__DefaultTemplate") : null;
            }
        }

        /// <summary>
        /// An invalid ID returns null quietly. A valid ID that is not registered is reported
        /// through VerifyOrExit on the Definitions channel with a fatal-error message, and null is
        /// returned when VerifyOrExit yields false.
        /// </summary>
        public IAvatarDefinition GetDefinition(GameID _gameId)
        {
            if (!GameID.IsValid(_gameId)) { return null; }

            AvatarDefinition _definition;
            if (global::Assets.Scripts.Engine.Helpers.VerifyOrExit(m_DefinitionsByGameID.TryGetValue(_gameId, out _definition), ChannelLogger.EChannel.Definitions, "FATAL ERROR: Lookup for avatar with game ID {0} failed.", _gameId.Guid)) { return _definition; }
            return null;
        }

        /// <summary>
        /// Resolves through the explicit conversion of the type to its GameID.
        /// </summary>
        public IAvatarDefinition GetDefinition(AvatarType _type)
        {
            return GetDefinition((GameID)_type);
        }

        /// <summary>
        /// Unlike DefaultTemplateDefinition, there is no IsValid guard here, so an unknown name
        /// always goes through the VerifyOrExit failure report.
        /// </summary>
        public IAvatarDefinition GetDefinitionByName(string _name)
        {
            AvatarDefinition _definition;
            if (global::Assets.Scripts.Engine.Helpers.VerifyOrExit(m_DefinitionsByName.TryGetValue(_name, out _definition), ChannelLogger.EChannel.Definitions, "FATAL ERROR: Lookup for avatar with name {0} failed.", _name)) { return _definition; }
            return null;
        }

        public bool IsValid(AvatarType _type)
        {
            return m_DefinitionsByGameID.ContainsKey((GameID)_type);
        }

        public bool IsValid(string _name)
        {
            return m_DefinitionsByName.ContainsKey(_name);
        }
        #endregion

        #region Public member functions

        //! Access to the collection of avatar types, which are registered.
        public ReadOnlyCollection<AvatarType> Types
        {
            get
            {
                return m_TypesAccess;
            }
        }

        //! Access to the collection of avatar types representing the player, which are registered.
        public ReadOnlyCollection<AvatarType> PlayerTypes
        {
            get
            {
                return m_PlayerTypesAccess;
            }
        }

        //! Access to the collection of avatar types representing the hireling, which are registered.
        public ReadOnlyCollection<AvatarType> HirelingTypes
        {
            get
            {
                return m_HirelingTypesAccess;
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds only the rule collections of the definitions already registered, without
        /// re-reading the profile. The player definition is used without a null check, so a player
        /// must resolve; the hireling is optional.
        /// </summary>
        public void PrepareMission()
        {
            AvatarDefinition _player = (AvatarDefinition)GetPlayerDefinition();
            AvatarDefinition _hireling = (AvatarDefinition)GetHirelingDefinition();

            _player.BuildRulesCollection();
            if (null != _hireling)
                _hireling.BuildRulesCollection();
        }

        /// <summary>
        /// Rebuilds both definitions from the profiles. SetPlayerInternal is told not to run its
        /// own init passes, so each pass runs once here. The order is pass 1 for both, then pass 2
        /// for both, then rule collections. Passing a null hireling clears the hireling ID, so the
        /// hireling steps are skipped unless the build definition names a hireling.
        /// </summary>
        public void PrepareMission(Assassin _player, HirelingAssassin _hireling, InventoryElement _module)
        {
            SetPlayerInternal(_player, false, _module);
            SetHireling(_hireling);

            AvatarDefinition _avatarDefinition = (AvatarDefinition)GetPlayerDefinition();
            AvatarDefinition _hirelingDefinition = (AvatarDefinition)GetHirelingDefinition();
            _avatarDefinition.InitializePass1();
            if (null != _hirelingDefinition)
                _hirelingDefinition.InitializePass1();

            _avatarDefinition.InitializePass2();
            if (null != _hirelingDefinition)
                _hirelingDefinition.InitializePass2();

            _avatarDefinition.BuildRulesCollection();
            if (null != _hirelingDefinition)
                _hirelingDefinition.BuildRulesCollection();
        }

        /// <summary>
        /// Takes the module from the player's Module inventory slot and rebuilds the player
        /// definition with its init passes run immediately. The rule collection is not built here.
        /// </summary>
        public void SetPlayer(Assassin _player)
        {
            InventoryElement _module = _player.GetElementForSlot(EInventorySlot.Module);
            SetPlayerInternal(_player, true, _module);
        }

        /// <summary>
        /// Parses the player template and fills it from the assassin profile: identity, level and
        /// item power, looks, base stats from the profile and its class, the skill list, equipment
        /// effects, module skills and secondary-class skills. It is then registered through
        /// ReadAvatar.
        /// </summary>
        private void SetPlayerInternal(Assassin _player, bool _initDefinitions, InventoryElement _module)
        {
            AvatarDefinition _playerDefinition = ReadAvatar(MainPlayer, (AvatarDefinition _avatarDefinition) =>
            {
                // The primary class definition supplies the critical multiplier, kill-token count
                // and skill tier guids used below.
                AvatarClassDefinitions.AvatarClass _avatarClassDefinition = Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition.GetDefinitionByType(_player.classTypeId);

                m_PlayerId = _avatarDefinition.GameID;

                _avatarDefinition.StatValueCollectionWriteAccess.AccessMode = StatValueCollection.EAccessMode.Initialization;
                _avatarDefinition.Name = _player.GetAssassinName();
                _avatarDefinition.Set_int(EStatType.Player_Level, _player.level);
                _avatarDefinition.Set_int(EStatType.Player_ItemPower, _player.TotalItemPower());

                _avatarDefinition.HumanoidGameID = global::Main.SafeGameDb.FindGameIdFromGuid(_player.humanoidGuid);
                _avatarDefinition.HeadGameID = global::Main.SafeGameDb.FindGameIdFromGuid(_player.headGuid);
                _avatarDefinition.WeaponGameID = global::Main.SafeGameDb.FindGameIdFromGuid(_player.weaponGuid);

                // The profile's color replaces the template's ColorSet only when its guid resolves
                // to a valid ID; otherwise the template value stays.
                if (!string.IsNullOrEmpty(_player.colorSetting))
                {
                    GameID _id = global::Main.SafeGameDb.FindGameIdFromGuid(_player.colorSetting);
                    if (GameID.IsValid(_id))
                        _avatarDefinition.ColorSet = _id;
                }

                // Weapon damage and armour rating set here are only starting values: the equipment
                // loop below overwrites the weapon damage and adds item armour on top of the
                // profile value.
                _avatarDefinition.Set_float(EStatType.Character_Conflict_BaseArmourRating, _player.armoreRating);
                _avatarDefinition.Set_float(EStatType.Character_Conflict_BaseWeaponDamage, _player.baseWeapon);
                _avatarDefinition.Set_float(EStatType.Character_Conflict_BaseEvasion, _player.evasion);
                _avatarDefinition.Set_float(EStatType.Character_Conflict_BaseHealth, _player.hitPoints);
                _avatarDefinition.Set_float(EStatType.Player_BaseIncognito, _player.incognito);
                _avatarDefinition.Set_float(EStatType.Character_Conflict_BasePrecision, _player.precision);
                _avatarDefinition.Set_float(EStatType.Character_Conflict_BaseStrength, _player.strength);
                _avatarDefinition.Set_float(EStatType.Character_Conflict_BaseCriticalMultiplier, _avatarClassDefinition.criticalMultiplier);
                _avatarDefinition.Set_int(EStatType.Player_KillTokenRequiredForKill, _avatarClassDefinition.killTokensRequiredForKill);

                IStatCollectionValue _definitionSkills = _avatarDefinition.StatValueCollectionWriteAccess.GetStatCollectionValue(EStatType.Character_Skills);

                // The skill list is rebuilt only when the profile has base or extended skill
                // tiers; otherwise the template's Character_Skills entries are kept as they are.
                bool _hasSkills = null != _player.baseClassskillTiers || null != _player.extendedClassskillTiers;
                if (_hasSkills)
                {
                    Assets.Scripts.UI.Utils.Extensions.SkillData[][][] _assassinSkills = _player.GetSkills();
                    // The template's entries are saved and the list is cleared, so these reserved
                    // skills end up after the passive skills and the wheel slots.
                    string[] _reservedSkills = _definitionSkills.GetValuesCopy_string();
                    _definitionSkills.Clear();


                    BBList<int> _activeSkills = new BBList<int>();

                    // Walks tier, then position, then level, skipping null arrays and entries.
                    // HasEquipped returns an index of -1 for learned passive skills, which are
                    // added at once by skill ID and level. Active skills found on the wheel give
                    // their wheel index, which is collected for ordering.
                    for (int _tier = 0; _tier < _assassinSkills.Length; ++_tier)
                    {
                        if (null == _assassinSkills[_tier])
                            continue;

                        for (int _position = 0; _position < _assassinSkills[_tier].Length; ++_position)
                        {
                            if (null == _assassinSkills[_tier][_position])
                                continue;

                            for (int _level = 0; _level < _assassinSkills[_tier][_position].Length; ++_level)
                            {
                                if (null == _assassinSkills[_tier][_position][_level])
                                    continue;

                                var _skill = _assassinSkills[_tier][_position][_level];
                                int _idx;
                                if (HasEquipped(_player, _skill, out _idx))
                                {
                                    if (_idx < 0)
                                    {
                                        SkillData.ISkillDefinition _skillData = Singleton<SkillData>.Instance.GetDefinition((string)(UIStringType)_skill.SkillId, _skill.Level);
                                        if (null != _skillData)
                                            _definitionSkills.Add_string(_skillData.Type.Name);
                                    }
                                    else
                                    {
                                        _activeSkills.Add(_idx);
                                    }
                                }
                            }
                        }
                    }

                    // Sorts the collected wheel indices by wheel position, so the active skills
                    // are written in slot order.
                    _activeSkills.Sort((int l, int r) =>
                    {
                        return _player.skillWheel.entries[l].position.CompareTo(_player.skillWheel.entries[r].position);
                    });

                    // Null when the player has no extended class; only entries whose class is not
                    // the primary one read from it.
                    AvatarClassDefinitions.AvatarClass _extendedClassDefinition = _player.extendedClassTypeId == Assassin.EClassTypeId.None ? null : Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition.GetDefinitionByType(_player.extendedClassTypeId);
                    // The padding below keeps each active skill at its wheel position. Example:
                    // active entries at positions 1 and 3 add the skill for slot 1, then one blank
                    // for slot 2, then the skill for slot 3, and the final loop adds one blank for
                    // slot 4.
                    int _last = 0;
                    for (int _i = 0; _i < _activeSkills.Count; ++_i)
                    {
                        SkillWheelEntry _entry = _player.skillWheel.entries[_activeSkills[_i]];
                        int _tierId = _entry.tierId;
                        bool _isPrimary = _entry.classType == _avatarClassDefinition.classTypeId;
                        // The skill guid comes from the class definition's tier, while the level
                        // comes from the player's own tier. Only tiers with a level above zero
                        // take a slot.
                        string _skillGuid = (_isPrimary ? _avatarClassDefinition : _extendedClassDefinition).GetSkillTier(_tierId).activeSkill.guid;

                        AssassinSkills _tierSkills = _player.GetSkillTier(_tierId, _isPrimary);
                        if (0 < _tierSkills.activeSkill.level)
                        {
                            for (int _tmp = _last + 1; _tmp < _entry.position; ++_tmp)
                                _definitionSkills.Add_string(string.Empty);

                            _last = _entry.position;

                            SkillData.ISkillDefinition _skillData = Singleton<SkillData>.Instance.GetDefinition(_skillGuid, _tierSkills.activeSkill.level);
                            if (null != _skillData)
                                _definitionSkills.Add_string(_skillData.Type.Name);
                        }
                    }
                    // Pads the remaining wheel slots up to position 4 with blanks, which
                    // GetSkillNames and GetSkillDefinitions skip.
                    for (int _tmp = _last + 1; _tmp < 5; ++_tmp)
                        _definitionSkills.Add_string(string.Empty);

                    // Re-appends the reserved template skills. "Call_Hireling" and "Eagle_Vision"
                    // are dropped while their entitlement is not unlocked.
                    for (int _i = 0; _i < _reservedSkills.Length; ++_i)
                    {
                        if (_reservedSkills[_i] == "Call_Hireling" && !EntitlementExtensions.IsHirelingUnlocked())
                        {
                            continue;
                        }
                        if (_reservedSkills[_i] == "Eagle_Vision" && !EntitlementExtensions.IsEagleVisionUnlocked())
                        {
                            continue;
                        }
                        _definitionSkills.Add_string(_reservedSkills[_i]);
                    }
                }


                // Each equipped item may set the weapon damage (so the last weapon wins), add to
                // the armour rating, set the head accessory, change the outfit and color, and add
                // skill strings from its modifications. Elements that are not items are skipped.
                foreach (EquippedElement _element in _player.equippedElements)
                {
                    InventoryElement _item = _element.element;
                    if (!_item.IsItem()) continue;

                    ItemData _itemData = _item.itemData;
                    if (_itemData.category.IsWeaponCategory())
                    {
                        _avatarDefinition.Set_float(EStatType.Character_Conflict_BaseWeaponDamage, _itemData.baseValue);
                    }
                    else if (_itemData.category.IsArmorCategory())
                    {
                        _avatarDefinition.AddFloat(EStatType.Character_Conflict_BaseArmourRating, _itemData.baseValue);
                    }

                    // Modify Head Accessoire
                    GameID _headAccessoireId;
                    // Only Insignia items whose guid resolves in the game database are considered,
                    // and the head accessory is set only when the item's prefab has a resource
                    // path.
                    if (_itemData.category == Item.EItemCategory.Insignia && !String.IsNullOrEmpty(_item.guid) && global::Main.Instance.GameDB.TryFindGameIdFromGuid(_item.guid, out _headAccessoireId))
                    {
                        ItemDef _prefab = global::Main.Instance.GameDB.GetItem<ItemDef>(_headAccessoireId);
                        if (!string.IsNullOrEmpty(_prefab.ItemPrefab.GetResourcePath()))
                        {
                            _avatarDefinition.HeadAccessoireGameID = _headAccessoireId;
                        }
                    }

                    // Modify Humanoid
                    // Modify ColorDef
                    GameID _humanoidId;
                    GameID _colorDefId;
                    // Outfit items can change the humanoid, and color-variation modifiers can
                    // change the color set. Each result is applied only when it is a valid ID.
                    TryGetOutfitModification(_item, out _humanoidId, out _colorDefId);
                    if (GameID.IsValid(_humanoidId))
                    {
                        _avatarDefinition.HumanoidGameID = _humanoidId;
                    }
                    if (GameID.IsValid(_colorDefId))
                    {
                        _avatarDefinition.ColorSet = _colorDefId;
                    }


                    // Color-variation modifiers are skipped here; every other modification with a
                    // skill guid becomes a skill string built with its effect value.
                    foreach (Modification _modification in _itemData.modifications)
                    {
                        if (_modification.skillGuid.StartsWith(ColorVariationPseudoSkillGuid))
                        {
                            // Handled in TryGetOutfitModification() above.
                            continue;
                        }

                        if (!string.IsNullOrEmpty(_modification.skillGuid))
                        {
                            string _str = Singleton<SkillData>.Instance.MakeSkillString(_modification.skillGuid, _modification.effectValue);
                            // Verify flags an empty skill string, and only non-empty strings are
                            // added.
                            if (global::Assets.Scripts.Engine.Helpers.Verify(!string.IsNullOrEmpty(_str)))
                            {
                                _definitionSkills.Add_string(_str);
                            }
                        }
                    }
                }

                // Only Skill-type modifiers of a real module add skill strings; a null element or
                // one that is not a module is ignored.
                if (null != _module && _module.IsModule())
                {
                    ModuleData _moduleData = _module.moduleData;
                    for (int _i = 0; _i < _moduleData.modifications.Length; ++_i)
                    {
                        Modification _mod = _moduleData.modifications[_i];
                        if (_mod.moduleModifier == EModuleModifier.Skill)
                        {
                            string _str = Singleton<SkillData>.Instance.MakeSkillString(_mod.skillGuid, _mod.effectValue);
                            if (global::Assets.Scripts.Engine.Helpers.Verify(!string.IsNullOrEmpty(_str)))
                            {
                                _definitionSkills.Add_string(_str);
                            }
                        }
                    }
                }

                // Looks up the extended class among the primary class's secondary class entries
                // and adds each of its skills with its parameter. No match adds nothing.
                if (Assassin.EClassTypeId.None != _player.extendedClassTypeId)
                {
                    AvatarClassDefinitions.AvatarClass.SecondaryClassData _secondaryClassData = _avatarClassDefinition.secondaryClassInfos.FirstOrDefault((AvatarClassDefinitions.AvatarClass.SecondaryClassData info) => { return info.classTypeId == _player.extendedClassTypeId; });
                    if (null != _secondaryClassData)
                    {
                        for (int _i = 0; _i < _secondaryClassData.skills.Length; ++_i)
                        {
                            string _str = Singleton<SkillData>.Instance.MakeSkillString(_secondaryClassData.skills[_i].guid, _secondaryClassData.skills[_i].parameter);
                            if (global::Assets.Scripts.Engine.Helpers.Verify(!string.IsNullOrEmpty(_str)))
                            {
                                _definitionSkills.Add_string(_str);
                            }
                        }
                    }
                }

                _avatarDefinition.StatValueCollectionWriteAccess.AccessMode = StatValueCollection.EAccessMode.WriteMutable;
            });

            // PrepareMission passes false so that it can run these passes itself, in order, across
            // both player and hireling.
            if (_initDefinitions)
            {
                _playerDefinition.InitializePass1();
                _playerDefinition.InitializePass2();
            }
        }

        /// <summary>
        /// A null hireling only clears the ID, so GetHirelingDefinition falls back to the build
        /// definition's hireling name or returns null.
        /// </summary>
        private void SetHireling(HirelingAssassin _hireling)
        {
            if (null == _hireling)
            {
                m_HirelingId = GameID.Invalid;
                return;
            }

            ReadAvatar(MainHireling, (AvatarDefinition _avatarDefinition) =>
            {
                m_HirelingId = _avatarDefinition.GameID;
                _avatarDefinition.StatValueCollectionWriteAccess.AccessMode = StatValueCollection.EAccessMode.Initialization;
                _avatarDefinition.Name = _hireling.GetHirelingName();
                _avatarDefinition.Set_int(EStatType.Player_Level, _hireling.level);
                _avatarDefinition.Set_int(EStatType.Player_ItemPower, _hireling.itemPower);

                _avatarDefinition.HumanoidGameID = global::Main.SafeGameDb.FindGameIdFromGuid(_hireling.humanoidGuid);
                _avatarDefinition.HeadGameID = global::Main.SafeGameDb.FindGameIdFromGuid(_hireling.headGuid);
                _avatarDefinition.WeaponGameID = global::Main.SafeGameDb.FindGameIdFromGuid(_hireling.weaponGuid);

                if (!string.IsNullOrEmpty(_hireling.colorSetting))
                {
                    GameID _id = global::Main.SafeGameDb.FindGameIdFromGuid(_hireling.colorSetting);
                    if (GameID.IsValid(_id))
                        _avatarDefinition.ColorSet = _id;
                }
                // The hireling's abilities are split between the rules and skills collections of
                // the parsed template.
                IStatCollectionValue _statCollectionRule = _avatarDefinition.StatValueCollectionWriteAccess.GetStatCollectionValue(StatTypes.EStatType.Character_Rules);
                IStatCollectionValue _statCollectionSkill = _avatarDefinition.StatValueCollectionWriteAccess.GetStatCollectionValue(StatTypes.EStatType.Character_Skills);
                // First throws InvalidOperationException when no class matches the hireling's
                // class type.
                AvatarClassDefinitions.AvatarClass _classDefinition = Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition.classes.First((AvatarClassDefinitions.AvatarClass c) => { return c.classTypeId == _hireling.classTypeId; });
                // Each ability guid is tried as a rule first and only then as a level 0 skill. A
                // guid that matches neither is ignored.
                foreach (string _skl in _classDefinition.hirelingAbilityGuids)
                {
                    RuleData.IRuleDefinition _rule = Singleton<RuleData>.Instance.GetDefinition(_skl);
                    if (null != _rule)
                    {
                        _statCollectionRule.Add_string(_rule.Type.Name);
                    }
                    else
                    {
                        SkillData.ISkillDefinition _skill = Singleton<SkillData>.Instance.GetDefinition(_skl, 0);
                        if (null != _skill)
                        {
                            _statCollectionSkill.Add_string(_skill.Type.Name);
                        }
                    }
                }

                _avatarDefinition.StatValueCollectionWriteAccess.AccessMode = StatValueCollection.EAccessMode.WriteMutable;
            });
        }

        /// <summary>
        /// Parsing runs Serialize in read mode, whose PostConstructor may already register the
        /// entry under the template's name during Preparation. The callback then sets the real name
        /// and stats. Passing replacing as true here stores the entry under the new name whatever
        /// the DefinitionManager status is, and the DefinitionManager's own entry is registered or
        /// replaced. Only the first parsed entry is used.
        /// </summary>
        private AvatarDefinition ReadAvatar(string _definition, Action<AvatarDefinition> _initAction)
        {
            AssetBundleData.AssetBundleInfo _info;
            List<DBEntry> _dbEntries;
            GameDBSerializer.ReadGameDBFromString(_definition, out _dbEntries, out _info);

            AvatarDefinition _avatarDefinition = (AvatarDefinition)_dbEntries[0];

            _initAction(_avatarDefinition);

            AddDefinition(_avatarDefinition, true);
            Singleton<DefinitionManager>.Instance.RegisterOrReplaceDefinition(_avatarDefinition);
            return _avatarDefinition;
        }

        /// <summary>
        /// When not replacing, it does nothing unless DefinitionManager is in Preparation. Both
        /// dictionaries are overwritten by key. The default template is kept out of every type
        /// list, and other types are added once, then to the player or hireling list by EntityType.
        /// </summary>
        private void AddDefinition(AvatarDefinition _definition, bool _replacing)
        {
            if (!_replacing && DefinitionManager.EStatus.Preparation != Singleton<DefinitionManager>.Instance.Status)
                return;

            m_DefinitionsByGameID[_definition.GameID] = _definition;
            m_DefinitionsByName[_definition.Name] = _definition;
            if (_definition.Name != "__DefaultTemplate")
            {
                if (!m_Types.Contains(_definition.Type))
                    m_Types.Add(_definition.Type);
                switch (_definition.EntityType)
                {
                    case EntityTypes.EType.PlayerCharacter:
                        if (!m_PlayerTypes.Contains(_definition.Type))
                            m_PlayerTypes.Add(_definition.Type);
                        break;
                    case EntityTypes.EType.HirelingCharacter:
                        if (!m_HirelingTypes.Contains(_definition.Type))
                            m_HirelingTypes.Add(_definition.Type);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Empties every dictionary and type list. m_PlayerId and m_HirelingId keep their values.
        /// </summary>
        private void Clear()
        {
            m_DefinitionsByGameID.Clear();
            m_DefinitionsByName.Clear();
            m_Types.Clear();
            m_PlayerTypes.Clear();
            m_HirelingTypes.Clear();
        }

        /// <summary>
        /// Resolves a loot template's guid to a GameID and returns Invalid when the guid is empty
        /// or does not resolve.
        /// </summary>
        public static GameID TryGetItemModification(LootTemplate _lootTemplate)
        {
            GameID _id = GameID.Invalid;
            if (!string.IsNullOrEmpty(_lootTemplate.guid))
            {
                GameID _tmp = global::Main.SafeGameDb.FindGameIdFromGuid(_lootTemplate.guid);
                if (_tmp != GameID.Invalid)
                {
                    _id = _tmp;
                }
            }
            return _id;
        }

        /// <summary>
        /// Checks the preset mods in order and returns the first one that decodes to a color, using
        /// each mod's minValue as the index. Each failed attempt resets the output to Invalid, so
        /// no match, or a null template or item template, gives Invalid.
        /// </summary>
        public static GameID TryGetItemColorModification(LootTemplate _lootTemplate)
        {
            GameID _id = GameID.Invalid;
            if (null != _lootTemplate && null != _lootTemplate.itemTemplate)
            {
                for (int _i = 0; _i < _lootTemplate.itemTemplate.presetMods.Length; ++_i)
                {
                    LootTemplate.ItemTemplate.ModStaticTemplate _mod = _lootTemplate.itemTemplate.presetMods[_i];
                    if (TryGetOutfitModification(_mod.skillGuid, _mod.minValue, out _id))
                    {
                        break;
                    }
                }
            }

            return _id;
        }

        /// <summary>
        /// String outputs start empty and stay empty for elements that are not items.
        /// </summary>
        public static void TryGetOutfitModification(InventoryElement _item, out string _humanoidGuid, out string _colorDefGuid)
        {
            _humanoidGuid = String.Empty;
            _colorDefGuid = String.Empty;
            if (_item.IsItem())
            {
                TryGetOutfitModification(_item.itemData, _item.guid, out _humanoidGuid, out _colorDefGuid);
            }
        }

        /// <summary>
        /// GameID outputs start invalid and stay invalid for elements that are not items.
        /// </summary>
        public static void TryGetOutfitModification(InventoryElement _item, out GameID _humanoidId, out GameID _colorDefId)
        {
            _humanoidId = GameID.Invalid;
            _colorDefId = GameID.Invalid;
            if (_item.IsItem())
            {
                TryGetOutfitModification(_item.itemData, _item.guid, out _humanoidId, out _colorDefId);
            }
        }

        /// <summary>
        /// The humanoid guid is set only for Outfit items whose guid is a HumanoidDef in the game
        /// database. The color guid comes from the first modification of any item category that
        /// decodes to a color.
        /// </summary>
        public static void TryGetOutfitModification(ItemData _item, string _guid, out string _humanoidGuid, out string _colorDefGuid)
        {
            _humanoidGuid = string.Empty;
            _colorDefGuid = string.Empty;

            if (_item.category == Item.EItemCategory.Outfit)
            {
                GameID _tmp = global::Main.SafeGameDb.FindGameIdFromGuid(_guid);
                HumanoidDef _outfit = global::Main.SafeGameDb.GetItem<HumanoidDef>(_tmp);
                if (_outfit != null)
                {
                    _humanoidGuid = _guid;
                }
            }

            for (int _i = 0; _i < _item.modifications.Length; ++_i)
            {
                Modification _mod = _item.modifications[_i];
                if (TryGetOutfitModification(_mod.skillGuid, _mod.effectValue, out _colorDefGuid))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Same as the string overload, but returns the resolved GameIDs instead of guids.
        /// </summary>
        public static void TryGetOutfitModification(ItemData _item, string _guid, out GameID _humanoidId, out GameID _colorDefId)
        {
            _humanoidId = GameID.Invalid;
            _colorDefId = GameID.Invalid;

            if (_item.category == Item.EItemCategory.Outfit)
            {
                GameID _tmp = global::Main.SafeGameDb.FindGameIdFromGuid(_guid);
                HumanoidDef _outfit = global::Main.SafeGameDb.GetItem<HumanoidDef>(_tmp);
                if (_outfit != null)
                {
                    _humanoidId = _tmp;
                }
            }

            for (int _i = 0; _i < _item.modifications.Length; ++_i)
            {
                Modification _mod = _item.modifications[_i];
                if (TryGetOutfitModification(_mod.skillGuid, _mod.effectValue, out _colorDefId))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Parses a guid of the form prefix followed by bracketed color guids and picks the
        /// non-empty entry whose zero-based index equals the effect value. Example:
        /// "_ColorVariation[a][][b]" with effect value 1 counts a as 0, skips the empty brackets
        /// and counts b as 1, so b is looked up. It returns true only when that entry is a
        /// ColorDef. A non-ColorDef entry, too few entries, or a negative effect value all return
        /// false.
        /// </summary>
        public static bool TryGetOutfitModification(string _skillGuid, int _effectValue, out string _colorDefGuid)
        {
            _colorDefGuid = string.Empty;
            if (_skillGuid.StartsWith(ColorVariationPseudoSkillGuid))
            {
                int _which = -1;
                int _startIdx = ColorVariationPseudoSkillGuid.Length;
                int _bracketIdx = _skillGuid.IndexOf('[', _startIdx);
                // Stops once the counter passes the requested index or no further opening bracket
                // exists.
                while (_bracketIdx >= 0 && _which <= _effectValue)
                {
                    int _endIdx = _skillGuid.IndexOf(']', _bracketIdx + 1);
                    string _colorGuid = _skillGuid.Substring(_bracketIdx + 1, _endIdx - _bracketIdx - 1);
                    if (!string.IsNullOrEmpty(_colorGuid))
                    {
                        _which++;
                        if (_which == _effectValue)
                        {
                            GameID _colorId = global::Main.SafeGameDb.FindGameIdFromGuid(_colorGuid);
                            ColorDef _colorDef = global::Main.SafeGameDb.GetItem<ColorDef>(_colorId);
                            if (_colorDef != null)
                            {
                                _colorDefGuid = _colorGuid;
                                return true;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    // The next search starts from the closing bracket, so each bracketed entry is
                    // read once.
                    _startIdx = _endIdx;
                    _bracketIdx = _skillGuid.IndexOf('[', _startIdx);
                }
            }

            return false;
        }

        /// <summary>
        /// Same parsing as the string overload, but on success returns the resolved GameID of the
        /// ColorDef.
        /// </summary>
        public static bool TryGetOutfitModification(string _skillGuid, int _effectValue, out GameID _colorDefId)
        {
            _colorDefId = GameID.Invalid;
            if (_skillGuid.StartsWith(ColorVariationPseudoSkillGuid))
            {
                int _which = -1;
                int _startIdx = ColorVariationPseudoSkillGuid.Length;
                int _bracketIdx = _skillGuid.IndexOf('[', _startIdx);
                while (_bracketIdx >= 0 && _which <= _effectValue)
                {
                    int _endIdx = _skillGuid.IndexOf(']', _bracketIdx + 1);
                    string _colorGuid = _skillGuid.Substring(_bracketIdx + 1, _endIdx - _bracketIdx - 1);
                    if (!string.IsNullOrEmpty(_colorGuid))
                    {
                        _which++;
                        if (_which == _effectValue)
                        {
                            GameID _colorId = global::Main.SafeGameDb.FindGameIdFromGuid(_colorGuid);
                            ColorDef _colorDef = global::Main.SafeGameDb.GetItem<ColorDef>(_colorId);
                            if (_colorDef != null)
                            {
                                _colorDefId = _colorId;
                                return true;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    _startIdx = _endIdx;
                    _bracketIdx = _skillGuid.IndexOf('[', _startIdx);
                }
            }

            return false;
        }

        /// <summary>
        /// A skill with level 0 or below is not equipped. A passive skill counts as equipped with
        /// an index of -1. An active skill counts only when a skill wheel entry matches both its
        /// class and its tier, and the index of that entry is returned. No wheel, or no match,
        /// gives false.
        /// </summary>
        private bool HasEquipped(Assassin _assassin, Assets.Scripts.UI.Utils.Extensions.SkillData _skillData, out int _idx)
        {
            _idx = -1;
            if (_skillData.Level <= 0)
                return false;

            if (!_skillData.Active)
                return true;

            if (null == _assassin.skillWheel)
                return false;

            for (int i = 0; i < _assassin.skillWheel.entries.Length; ++i)
            {
                SkillWheelEntry _entry = _assassin.skillWheel.entries[i];
                if (_skillData.AvatarType == _entry.classType && _skillData.TierId == _entry.tierId)
                {
                    _idx = i;
                    return true;
                }
            }

            return false;
        }
    }
}
