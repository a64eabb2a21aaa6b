/*
 * Keeps one patrol definition for each EPatrolType in an array indexed by the enum value. On read,
 * PatrolDefinition.Serialize parses its patrol type from its own Name, copies formation, count,
 * spread and interaction settings from stats, and registers itself with the PatrolData singleton.
 * Registration only works while DefinitionManager is loading a bundle, and a later definition of
 * the same type replaces the earlier one. The audio source prefab is serialized in both read and
 * write modes.
 */
using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.AI.Formations;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using Assets.Scripts.Mission.Logic.Stats;
using Database;
using SharedBaseLib;
using SharedBaseLib.Core;
using SharedBaseLib.Serialization;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Definitions
{
    public class PatrolData : Singleton<PatrolData>
    {
        public PatrolData()
        {
        }

        /// <summary>
        /// Sized by the number of EPatrolType values and indexed by each value cast to int; slots
        /// with no loaded definition stay null.
        /// </summary>
        private readonly PatrolDefinition[] m_Definitions = new PatrolDefinition[Enum.GetValues(typeof(AcierProtocol.EPatrolType)).Length];

        /// <summary>
        /// Returns null for Count, and also for a type whose slot was never filled.
        /// </summary>
        public IPatrolDefinition GetDefinition(AcierProtocol.EPatrolType _type)
        {
            if (_type == AcierProtocol.EPatrolType.Count)
                return null;
            else
                return m_Definitions[(int)_type];
        }

        /// <summary>
        /// Returns false when MissionResult cannot turn the patrol type into a tracked limit type;
        /// otherwise MissionResult decides using that limit type.
        /// </summary>
        public static bool WillHidingLimitFailOnIncrease(AcierProtocol.EPatrolType _patrolType)
        {
            AcierProtocol.EHotspot patrolHotspot;
            AcierProtocol.ELimitType unculMsgLimitType;

            return MissionResult.ConvertTrackedHotspotType(_patrolType, out patrolHotspot, out unculMsgLimitType) &&
                   MissionResult.WillHidingLimitFailOnIncrease(unculMsgLimitType);
        }

        private void AddDefinition(PatrolDefinition _definition)
        {
            // Only add new definition while loading an asset bundle
            if (DefinitionManager.Instance.Status != DefinitionManager.EStatus.LoadingBundle)
                return;

            // Overwrites any definition already in the slot; there is no duplicate check.
            m_Definitions[(int)_definition.Type] = _definition;
        }

        [DatabaseAttribute("PatrolDefinition")]
        public class PatrolDefinition : EntityData.EntityDefinition, IPatrolDefinition
        {
            /// <summary>
            /// Taken from the definition's Name in Serialize, not from a serialized field.
            /// </summary>
            private AcierProtocol.EPatrolType m_type;
            private EFormationType m_formationType;
            private int m_maxCount;

            /// <summary>
            /// Size of the zone in which formation members can evolve when members state update
            /// </summary>
            private float m_maxExtend;

            /// <summary>
            /// Small deviation to be added to the position depending on member id
            /// </summary>
            private float m_maxRandomDeviation;

            /// <summary>
            /// Read from the Patrol_InteractionReason stat as an int and cast.
            /// </summary>
            private EInteractionReason m_interactionReason;

            private UnityResource m_audioSourcePrefab;

            public PatrolDefinition(AssetBundleData.AssetBundleInfo _assetBundleInfo) : base(PatrolStats.StatsHelpers, _assetBundleInfo)
            {
                // Created here with the bundle info so that Serialize has an object to fill in
                // both modes.
                m_audioSourcePrefab = new UnityResource(_assetBundleInfo);
            }

            public override void Serialize(DataSerializerBase _s)
            {
                base.Serialize(_s);
                
                // Only a read sets the derived fields and registers; a write leaves them
                // untouched.
                if (_s.Mode == EMode.Read)
                {
                    // Enum.Parse needs Name to match an EPatrolType member name exactly, or else
                    // be a numeric string; any other name throws, and the definition is then not
                    // registered.
                    m_type = (AcierProtocol.EPatrolType)Enum.Parse(typeof(AcierProtocol.EPatrolType), Name);
                    m_formationType = (EFormationType)m_StatValueCollection.Get_int(StatTypes.EStatType.Patrol_FormationType);
                    m_maxCount = m_StatValueCollection.Get_int(StatTypes.EStatType.Patrol_MaxCount);
                    m_maxExtend = m_StatValueCollection.Get_float(StatTypes.EStatType.Patrol_MaxExtend);
                    m_maxRandomDeviation = m_StatValueCollection.Get_float(StatTypes.EStatType.Patrol_MaxRandomDeviation);
                    m_interactionReason = (EInteractionReason)m_StatValueCollection.Get_int(StatTypes.EStatType.Patrol_InteractionReason);

                    // Notify PatrolData that this definition is available
                    if (PatrolData.IsAvailable)
                        PatrolData.Instance.AddDefinition(this);
                }

                // Runs after the read branch in both modes, so the prefab is written back on save
                // as well.
                AudioSourcePrefab.Serialize("AudioSourcePrefab", _s, AssetBundleInfo);
            }

            public AcierProtocol.EPatrolType Type
            {
                get { return m_type; }
            }

            public EFormationType FormationType
            {
                get { return m_formationType; }
            }

            public float MaxExtend
            {
                get { return m_maxExtend; }
            }

            public float MaxRandomDeviation
            {
                get { return m_maxRandomDeviation; }
            }

            public int MaxCount
            {
                get { return m_maxCount; }
            }

            public EInteractionReason InteractionReason
            {
                get { return m_interactionReason; }
            }

            public UnityResource AudioSourcePrefab
            {
                get { return m_audioSourcePrefab; }
            }

            public override Type InstanceType
            {
                // The runtime entity class created from a patrol definition.
                get { return typeof (Logic.Entities.Patrol); }
            }

            public override EType EntityType
            {
                get { return EType.Patrol; }
            }
        }

        /// <summary>
        /// Read-only view that GetDefinition hands out.
        /// </summary>
        public interface IPatrolDefinition : EntityData.IEntityDefinition
        {
            AcierProtocol.EPatrolType Type { get; }
            EFormationType FormationType { get; }
            float MaxExtend { get; }
            float MaxRandomDeviation { get; }
            int MaxCount { get; }
            EInteractionReason InteractionReason { get; }
            UnityResource AudioSourcePrefab { get; }
        }
    }
}
