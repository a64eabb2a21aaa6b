/*
 * Keeps the NPC definitions loaded from asset bundles and lets callers find them by NpcType or by
 * name. When NpcDefinition.Serialize reads, it fills category, entity type, idle map and weapon
 * and prefab IDs, taking template values where a template exists. It then calls PostConstructor,
 * which copies behavior, detection, interaction and hiding-spot settings out of the stat
 * collection and registers the definition with the NpcData singleton. Registration only works
 * while DefinitionManager is loading a bundle. Each definition is indexed by GameID and by name,
 * and its type is added to Types unless it is the default template.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using AcierProtocol;
using Assets.Scripts.Animation;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using Assets.Scripts.Mission.Logic.RuleSystem;
using Assets.Scripts.Mission.Logic.Stats;
using Database;
using SharedBaseLib.Core;
using SharedBaseLib.Serialization;
using SharedBaseLib.System.Extensions;
using SolraDor.Utils;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.Mission.Definitions
{
    /// <summary>
    /// Singleton registry that both NpcType and NpcDefinition reach through NpcData.Instance; it is
    /// filled only by definitions calling AddDefinition on themselves.
    /// </summary>
    public class NpcData : Singleton<NpcData>, IDataManager<NpcData.NpcType, NpcData.INpcDefinition>
    {
        /// <summary>
        /// A definition with this name is indexed like any other but is kept out of Types, and it
        /// is served to every NpcDefinition as its default template.
        /// </summary>
        private const string s_DefaultTemplateName = "__DefaultTemplate";

        /// <summary>
        /// Read-only wrapper over m_Types, built once in the constructor, so Types shows types
        /// added later while callers cannot change the list.
        /// </summary>
        private readonly ReadOnlyCollection<NpcType> m_TypesAccess;
        /// <summary>
        /// Filled together with m_DefinitionsByName in AddDefinition, so a definition that can be
        /// found by GameID can also be found by name.
        /// </summary>
        private readonly BBDictionary<GameID, NpcDefinition> m_DefinitionsByGameID = new BBDictionary<GameID, NpcDefinition>();
        private readonly BBDictionary<string, NpcDefinition> m_DefinitionsByName = new BBDictionary<string, NpcDefinition>();
        /// <summary>
        /// Holds every registered type except the default template's, in registration order.
        /// </summary>
        private readonly BBList<NpcType> m_Types = new BBList<NpcType>();

        public NpcData()
        {
            m_TypesAccess = new ReadOnlyCollection<NpcType>(m_Types);
        }

        /// <summary>
        /// Stat helpers handed to each NpcDefinition: the NpcStats helpers come first, then the
        /// enemy, conflict and detection helpers, which supply the Enemy_ and CharacterDetection_
        /// stats read in PostConstructor.
        /// </summary>
        public static readonly IStatsHelper[] StatsHelpers = new BBList<IStatsHelper>(NpcStats.StatsHelpers).Concat(new IStatsHelper[]
        {
            StatsHelper<EnemyStatsHelper>.Instance,
            StatsHelper<CharacterConflictStatsHelper>.Instance,
            StatsHelper<CharacterDetectionStatsHelper>.Instance
        }).ToArray();

        /// <summary>
        /// Runs the lookup result through VerifyOrExit and returns null for an unknown name; use
        /// IsValid first when a missing name is expected.
        /// </summary>
        public INpcDefinition GetDefinitionByName(string _name)
        {
            NpcDefinition definition;
            if (!global::Assets.Scripts.Engine.Helpers.VerifyOrExit(m_DefinitionsByName.TryGetValue(_name, out definition)))
                return null;

            return definition;
        }

        public INpcDefinition GetDefinition(NpcType _type)
        {
            NpcDefinition definition;
            // The type is cast to the GameID it was built from, which is the same key
            // AddDefinition stored under.
            if (!global::Assets.Scripts.Engine.Helpers.VerifyOrExit(m_DefinitionsByGameID.TryGetValue((GameID)_type, out definition)))
                return null;

            return definition;
        }

        /// <summary>
        /// Plain key check that does not go through VerifyOrExit.
        /// </summary>
        public bool IsValid(NpcType _type)
        {
            return m_DefinitionsByGameID.ContainsKey((GameID)_type);
        }

        public bool IsValid(string _name)
        {
            return m_DefinitionsByName.ContainsKey(_name);
        }

        public ReadOnlyCollection<NpcType> Types
        {
            get
            {
                return m_TypesAccess;
            }
        }

        /// <summary>
        /// Called from NpcDefinition.PostConstructor. Outside the LoadingBundle status the call
        /// does nothing, so definitions read at other times are never indexed.
        /// </summary>
        private void AddDefinition(NpcDefinition _definition)
        {
            if (DefinitionManager.Instance.Status != DefinitionManager.EStatus.LoadingBundle)
                return;

            m_DefinitionsByGameID.Add(_definition.GameID, _definition);
            m_DefinitionsByName.Add(_definition.Name, _definition);
            // The template only supplies defaults to other definitions, so it must not show up
            // when callers enumerate Types.
            if (_definition.Name != s_DefaultTemplateName)
            {
                m_Types.Add(_definition.Type);
            }
        }

        /// <summary>
        /// Checks IsValid before the lookup, so a missing template yields null without passing
        /// through GetDefinitionByName's VerifyOrExit path.
        /// </summary>
        private NpcDefinition DefaultTemplateDefinition
        {
            get 
            { 
                if (IsValid(s_DefaultTemplateName))
                    return (NpcDefinition)GetDefinitionByName(s_DefaultTemplateName);
                return null;
            }
        }

        /// <summary>
        /// Typed handle over a GameID; the DataManager override points the DataType base at this
        /// registry to resolve the definition.
        /// </summary>
        public class NpcType : DataType<NpcType, INpcDefinition>
        {
            public NpcType(GameID _gameID) : base(_gameID) { }

            protected override IDataManager<NpcType, INpcDefinition> DataManager
            {
                get { return NpcData.Instance; }
            }
        }

        /// <summary>
        /// Database entry name under which these definitions are stored.
        /// </summary>
        [DatabaseAttribute("NpcDefinition")]
        public class NpcDefinition : CharacterData.CharacterDefinition, INpcDefinition, MapGeneratorData.IMapGeneratorEntityDefinition, MapGeneratorData.IMapGeneratorEntityDefinitionAccess
        {
            /// <summary>
            /// QuestGiver is an alias with the same value as Mission: Invalid is 0, Merchant 1,
            /// Mission and QuestGiver both 2.
            /// </summary>
            public enum ENpcInteractionType
            {
                Invalid,
                Merchant,
                Mission,
                QuestGiver = Mission
            }

            protected string m_behaviorTreePath;
            protected string m_combatBehaviorTreePath;
            protected NpcType m_Type;

            protected EType m_entityType;

            protected ENpcInteractionType m_interactionType;
            protected IconMaterial m_interactionIcon;
            /// <summary>
            /// Indexed by the int value of ENpcIdleCategory; it starts empty, and GetIdleType
            /// treats any index past its end as unset.
            /// </summary>
            protected BBSimpleList<IdleType> m_idleTypes = new BBSimpleList<IdleType>(0);
            /// <summary>
            /// These detection and notoriety arrays are filled from stats in PostConstructor and
            /// stay null until it runs.
            /// </summary>
            protected float[] m_detectionDistances;
            protected float[] m_detectionAngles;
            protected float[] m_detectionAnglesVertical;
            protected float[] m_notoritiesContinuous;
            protected float[] m_notoritiesInteractions;

            public NpcDefinition(AssetBundleData.AssetBundleInfo _assetBundleInfo) : base(StatsHelpers, _assetBundleInfo)
            {

            }

            /// <summary>
            /// The base data is read first because the stat collection and TemplateDefinition used
            /// below come from it.
            /// </summary>
            public override void Serialize(DataSerializerBase _s)
            {
                base.Serialize(_s);

                Category = (ENpcCategory)_s.SerializeEnum("Category", Category.GetType(), (int)Category);
                m_entityType = (EType)_s.SerializeEnum("EntityType", m_entityType.GetType(), (int)m_entityType);

                // When a template exists, its idle map is passed in as the fallback for categories
                // this definition leaves out.
                m_idleTypes = XmlHelpers.SerializeEnumMap<ENpcIdleCategory, IdleType>("IdleTypes", _s, m_idleTypes, NpcTemplateDefinition == null ? null : NpcTemplateDefinition.m_idleTypes);
                // When a template exists its weapon ID is passed in both fallback arguments;
                // without a template both are null. The two lines after follow the same pattern.
                WeaponGameID = SerializeGameID("WeaponGameId", _s, this, WeaponGameID, NpcTemplateDefinition != null ? NpcTemplateDefinition.WeaponGameID : null, NpcTemplateDefinition == null ? null : NpcTemplateDefinition.WeaponGameID);
                RangedWeaponGameID = SerializeGameID("RangedWeaponGameId", _s, this, RangedWeaponGameID, NpcTemplateDefinition != null ? NpcTemplateDefinition.RangedWeaponGameID : null, NpcTemplateDefinition == null ? null : NpcTemplateDefinition.RangedWeaponGameID);
                HumanoidPrefabOverride = SerializeGameID("HumanoidPrefabOverrideGameId", _s, this, HumanoidPrefabOverride, NpcTemplateDefinition != null ? NpcTemplateDefinition.HumanoidPrefabOverride : null, NpcTemplateDefinition == null ? null : NpcTemplateDefinition.HumanoidPrefabOverride);

                // Runs only on read, after every serialized field is set, because PostConstructor
                // derives more values from that data and then registers the definition.
                if (_s.Mode == EMode.Read)
                    PostConstructor();
            }

            /// <summary>
            ///     all NPCd should have an idle that can be used as transition to reach the default idle
            ///
            ///     if such a dedicated transition idle is missing then we use the default idle 
            /// </summary>
            public override IdleType DefaultIdleType
            {
                // Does not recurse, because GetIdleType returns Invalid for an unset
                // NpcTypeDefault instead of falling back.
                get { return GetIdleType(ENpcIdleCategory.NpcTypeDefault); }
            }

            public override IdleType TransitionIdleType
            {
                // An unset transition idle resolves to DefaultIdleType through GetIdleType.
                get { return GetIdleType(ENpcIdleCategory.Transition); }
            }

            public string BehaviorTreePath
            {
                get { return m_behaviorTreePath; }
            }

            public string CombatBehaviorTreePath
            {
                get { return m_combatBehaviorTreePath; }
            }

            public NpcType Type
            {
                get { return m_Type; }
            }
            public ENpcCategory Category { get; protected set; }
            public int ThreatLevel { get; protected set; }

            public int MapWeight { get; set; }
            public int UnlockLevel { get; set; }

            public ENpcInteractionType InteractionType
            {
                get { return m_interactionType; }
            }
            public IconMaterial InteractionIcon
            {
                get { return m_interactionIcon; }
            }
            public BBSimpleList<IdleType> IdleTypes
            {
                get { return m_idleTypes; }
            }
            public override EType EntityType
            {
                get { return m_entityType; }
            }

            /// <summary>
            /// Looks up the category's enum value as an index. A missing or Invalid entry falls
            /// back to DefaultIdleType, except for NpcTypeDefault itself. Example: with an empty
            /// m_idleTypes, Transition gets Invalid and falls back to DefaultIdleType. That in turn
            /// asks for NpcTypeDefault, which returns Invalid at once.
            /// </summary>
            public override IdleType GetIdleType(ENpcIdleCategory _category)
            {
                int index = (int)_category;
                IdleType idleType = IdleType.Invalid;
                if (index < m_idleTypes.Count)
                {
                    idleType = m_idleTypes[index];
                }

                // This early return ends the chain DefaultIdleType → GetIdleType(NpcTypeDefault) →
                // DefaultIdleType, which would otherwise never finish.
                if (idleType == IdleType.Invalid && _category == ENpcIdleCategory.NpcTypeDefault)
                    return idleType;

                return idleType == IdleType.Invalid ? DefaultIdleType : idleType;
            }

            public float RunSpeedOverwrite { get; protected set; }

            // BehaviorTree settings
            public float[] DetectionDistances { get { return m_detectionDistances; } }
            public float[] DetectionAngles { get { return m_detectionAngles; } }
            public float[] DetectionAnglesVertical { get { return m_detectionAnglesVertical; } }
            public float CloseRangeDistanceStalking { get; protected set; }
            public float CloseRangeFactorStrikingAssasination { get; protected set; }
            public float CloseRangeFactorStealthAssasination { get; protected set; }
            public float CloseRangeFactorCombat { get; protected set; }
            public float CloseRangeFactorStalking { get; protected set; }
            public float CloseRangeAudioDistance { get; protected set; }
            public float[] NotoritiesContinuous { get { return m_notoritiesContinuous; } }
            public float[] NotoritiesInteractions { get { return m_notoritiesInteractions; } }
            public float StayAlarmedMinTime { get; protected set; }
            public float MomentOfChaosTime { get; protected set; }

            public GameID WeaponGameID { get; protected set; }
            public GameID RangedWeaponGameID { get; protected set; }
            public GameID HumanoidPrefabOverride { get; protected set; }

            // Hiding spot checks parameters
            public float HidingSpotInspectionDistance { get; protected set; }
            public EHidingSpotFlags HidingSpotInspectionMask { get; protected set; }


            /// <summary>
            /// The runtime entity class created from this definition.
            /// </summary>
            public override Type InstanceType
            {
                get { return typeof (NpcCharacter); }
            }

            /// <summary>
            /// Sealed, so every NPC definition follows this order: base setup, then the type
            /// handle, then stat reads, then registration last, so the definition is complete
            /// before it can be looked up.
            /// </summary>
            protected sealed override void PostConstructor()
            {
                base.PostConstructor();
                // Type stays null until this runs, so it is only available after a read.
                m_Type = new NpcType(GameID);

                // NPC
                m_behaviorTreePath = m_StatValueCollection.Get_String(StatTypes.EStatType.Npc_BehaviorTreePath);
                m_combatBehaviorTreePath = m_StatValueCollection.Get_String(StatTypes.EStatType.Npc_CombatBehaviorTreePath);
                // The interaction type and icon are stored as int stats and cast to their enums,
                // so an int that matches no enum member still goes through unchanged.
                m_interactionType = (ENpcInteractionType)m_StatValueCollection.Get_int(StatTypes.EStatType.Npc_InteractionType);
                m_interactionIcon = (IconMaterial)m_StatValueCollection.Get_int(StatTypes.EStatType.Npc_InteractionIcon);
                // Read as stored. Nothing here checks it against zero or treats zero specially.
                RunSpeedOverwrite = m_StatValueCollection.Get_float(StatTypes.EStatType.Npc_RunSpeedOverwrite);

                // Enemy
                ThreatLevel = m_StatValueCollection.Get_int(StatTypes.EStatType.Enemy_ThreatLevel);

                // MapGeneration
                MapGeneratorData.FillFromStats(this, m_StatValueCollection);

                // Detection
                m_detectionDistances = m_StatValueCollection.GetReadonlyStatCollectionValue(StatTypes.EStatType.CharacterDetection_DetectionDistances).GetValuesCopy_float();
                // Each detection array comes from its own stat collection entry.
                m_detectionAngles = m_StatValueCollection.GetReadonlyStatCollectionValue(StatTypes.EStatType.CharacterDetection_DetectionAngles).GetValuesCopy_float();
                m_detectionAnglesVertical = m_StatValueCollection.GetReadonlyStatCollectionValue(StatTypes.EStatType.CharacterDetection_DetectionAnglesVertical).GetValuesCopy_float();
                m_notoritiesContinuous = m_StatValueCollection.GetReadonlyStatCollectionValue(StatTypes.EStatType.CharacterDetection_NotoritiesContinuous).GetValuesCopy_float();
                m_notoritiesInteractions = m_StatValueCollection.GetReadonlyStatCollectionValue(StatTypes.EStatType.CharacterDetection_NotoritiesInteractions).GetValuesCopy_float();

                // Single-value detection tuning read straight from stats, with no checks on range.
                CloseRangeAudioDistance = m_StatValueCollection.Get_float(StatTypes.EStatType.CharacterDetection_CloseRangeAudioDistance);
                CloseRangeFactorStrikingAssasination = m_StatValueCollection.Get_float(StatTypes.EStatType.CharacterDetection_CloseRangeFactorStrikingAssassination);
                CloseRangeFactorStealthAssasination = m_StatValueCollection.Get_float(StatTypes.EStatType.CharacterDetection_CloseRangeFactorStealthAssassination);
                CloseRangeFactorCombat = m_StatValueCollection.Get_float(StatTypes.EStatType.CharacterDetection_CloseRangeFactorCombat);
                CloseRangeFactorStalking = m_StatValueCollection.Get_float(StatTypes.EStatType.CharacterDetection_CloseRangeFactorStalking);
                CloseRangeDistanceStalking = m_StatValueCollection.Get_float(StatTypes.EStatType.CharacterDetection_CloseRangeDistanceStalking);
                StayAlarmedMinTime = m_StatValueCollection.Get_float(StatTypes.EStatType.CharacterDetection_StayAlarmedMinTime);
                MomentOfChaosTime = m_StatValueCollection.Get_float(StatTypes.EStatType.CharacterDetection_MomentOfChaosTime);

                // Hiding spot
                HidingSpotInspectionDistance = m_StatValueCollection.Get_float(StatTypes.EStatType.Enemy_HidingSpotInspectionDistance);
                // Stored as an int stat and cast to the flags enum, so several flags can be set in
                // one value.
                HidingSpotInspectionMask = (EHidingSpotFlags)m_StatValueCollection.Get_int(StatTypes.EStatType.Enemy_HidingSpotInspectionMask);

                // Notify NpcData that this definition is available
                if (NpcData.IsAvailable)
                    NpcData.Instance.AddDefinition(this);
            }

            /// <summary>
            /// Null when the NpcData singleton is not available; otherwise the "__DefaultTemplate"
            /// definition, or null if it is not loaded yet.
            /// </summary>
            protected override Data.Definition DefaultTemplateDefinition
            {
                get { return NpcData.IsAvailable ? NpcData.Instance.DefaultTemplateDefinition : null; }
            }

            /// <summary>
            /// Explicit cast: a null template stays null, and a template of another definition type
            /// throws InvalidCastException.
            /// </summary>
            private NpcDefinition NpcTemplateDefinition
            {
                get { return (NpcDefinition)TemplateDefinition; }
            }
            /// <summary>
            /// Read-only map-generator view that forwards to the inherited Age.
            /// </summary>
            EEra MapGeneratorData.IMapGeneratorEntityDefinition.Age
            {
                get
                {
                    return Age;
                }
            }

            /// <summary>
            /// Writable map-generator view of Age; the setter writes the inherited property
            /// directly.
            /// </summary>
            EEra MapGeneratorData.IMapGeneratorEntityDefinitionAccess.Age
            {
                get
                {
                    return Age;
                }
                set
                {
                    Age = value;
                }
            }
        }

        /// <summary>
        /// Read-only view that NpcData lookups hand out, so callers cannot reach the protected
        /// setters.
        /// </summary>
        public interface INpcDefinition : CharacterData.ICharacterDefinition
        {
            string BehaviorTreePath { get; }
            string CombatBehaviorTreePath { get; }
            NpcType Type { get; }
            int ThreatLevel { get; }
            ENpcCategory Category { get; }

            NpcDefinition.ENpcInteractionType InteractionType { get; }
            IconMaterial InteractionIcon { get; }
            float RunSpeedOverwrite { get; }

            // BehaviorTree settings
            float[] DetectionDistances { get; }
            float[] DetectionAngles { get; }
            float[] DetectionAnglesVertical { get; }
            float CloseRangeDistanceStalking { get; }
            float CloseRangeFactorStrikingAssasination { get; }
            float CloseRangeFactorStealthAssasination { get; }
            float CloseRangeFactorCombat { get; }
            float CloseRangeFactorStalking { get; }
            float CloseRangeAudioDistance { get; }
            float[] NotoritiesContinuous { get; }
            float[] NotoritiesInteractions { get; }
            float StayAlarmedMinTime { get; }
            float MomentOfChaosTime { get; }

            GameID WeaponGameID { get; }
            GameID RangedWeaponGameID { get; }
            GameID HumanoidPrefabOverride { get; }


            float HidingSpotInspectionDistance { get; }
            EHidingSpotFlags HidingSpotInspectionMask { get; }
        }
    }
}
