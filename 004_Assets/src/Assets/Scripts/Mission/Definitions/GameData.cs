/*
 * Holds the single game-wide tuning definition, a set of timing, distance, speed and angle values
 * read from its stat collection. When a GameDefinition is read from the database, it copies those
 * stats into plain properties and hands itself to the GameData singleton. The singleton keeps it
 * only while the definition manager is still Fresh. Game logic reads the values through the
 * Definition property and the read-only IGameDefinition interface.
 */
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Database;
using Assets.Scripts.Mission.Logic.Components;
using SharedBaseLib.Serialization;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Definitions
{
    public class GameData : Singleton<GameData>
    {
        /// <summary>
        /// The database attribute links this class to the GameDefinition records. InstanceType
        /// names GameEntity as the runtime object this definition describes.
        /// </summary>
        [Database("GameDefinition")]
        public class GameDefinition : EntityData.EntityDefinition, IGameDefinition
        {
            public GameDefinition(AssetBundleData.AssetBundleInfo _assetBundleInfo)
                : base(GameStats.StatsHelpers, _assetBundleInfo)
            {
            }

            /// <summary>
            /// In Write mode only the base stats are serialized. The properties below are derived
            /// from those stats, so they are refreshed only when reading.
            /// </summary>
            public override void Serialize(DataSerializerBase _s)
            {
                base.Serialize(_s);
                // All property assignments happen after base.Serialize so that
                // m_StatValueCollection already holds the freshly read stats.
                if (_s.Mode == EMode.Read)
                {
                    // The notoriety values come from a stat collection rather than a single stat,
                    // so this property is an array instead of a float.
                    NotoritiesContinuous = m_StatValueCollection.GetReadonlyStatCollectionValue(EStatType.Game_NotoritiesContinuous).GetValuesCopy_float();
                    MaxWaitAfterStareDuration = m_StatValueCollection.Get_float(EStatType.Game_MaxWaitAfterStareDuration);
                    MaxPushDelay = m_StatValueCollection.Get_float(EStatType.Game_MaxPushDelay);
                    MinNotorietyInterval = m_StatValueCollection.Get_float(EStatType.Game_MinNotorietyInterval);
                    MaxNotorietyInterval = m_StatValueCollection.Get_float(EStatType.Game_MaxNotorietyInterval);
                    SlopeNotorietyInterval = m_StatValueCollection.Get_float(EStatType.Game_SlopeNotorietyInterval);
                    MinNotorietyDecreaseInterval = m_StatValueCollection.Get_float(EStatType.Game_MinNotorietyDecreaseInterval);
                    MaxNotorietyDecreaseInterval = m_StatValueCollection.Get_float(EStatType.Game_MaxNotorietyDecreaseInterval);
                    SlopeNotorietyDecreaseInterval = m_StatValueCollection.Get_float(EStatType.Game_SlopeNotorietyDecreaseInterval);
                    NotorietyDecreaseDelay = m_StatValueCollection.Get_float(EStatType.Game_NotorietyDecreaseDelay);
                    CrowdFleeDistance = m_StatValueCollection.Get_float(EStatType.Game_CrowdFleeDistance);
                    CrowdFleeDefaultExtensionTime = m_StatValueCollection.Get_float(EStatType.Game_CrowdFleeDefaultExtensionTime);
                    CrowdFleeAfterStrikingAssasinationExtensionTime = m_StatValueCollection.Get_float(EStatType.Game_CrowdFleeAfterStrikingAssasinationExtensionTime);
                    CrowdFleeFromBombExplosionMinTime = m_StatValueCollection.Get_float(EStatType.Game_CrowdFleeFromBombExplosionMinTime);
                    EnemyFleeFromCombatDistance = m_StatValueCollection.Get_float(EStatType.Game_EnemyFleeFromCombatDistance);
                    EnemyFleeFromCombatDuration = m_StatValueCollection.Get_float(EStatType.Game_EnemyFleeFromCombatDuration);
                    EnemyFleeFromCombatViralDistance = m_StatValueCollection.Get_float(EStatType.Game_EnemyFleeFromCombatViralDistance);
                    EnemyFleeFromCombatViralDuration = m_StatValueCollection.Get_float(EStatType.Game_EnemyFleeFromCombatViralDuration);
                    EnemyWalkFromCombatDuration = m_StatValueCollection.Get_float(EStatType.Game_EnemyWalkFromCombatDuration);
                    BowArrowSpeed = m_StatValueCollection.Get_float(EStatType.Game_BowArrowSpeed);
                    DefaultDaggerSpeed = m_StatValueCollection.Get_float(EStatType.Game_DefaultDaggerSpeed);
                    NpcFleeFromCaptureMinTime = m_StatValueCollection.Get_float(EStatType.Game_NpcFleeFromCaptureMinTime);
                    EnemyChaseSpeedFactor = m_StatValueCollection.Get_float(EStatType.Game_EnemyChaseSpeedFactor);
                    EnemySearchSweepAngle = m_StatValueCollection.Get_float(EStatType.Game_EnemySearchSweepAngle);
                    KillMoveDeflectDamageMultiplier = m_StatValueCollection.Get_float(EStatType.Game_KillMoveDeflectDamageMultiplier);

                    // The availability check lets a definition be read without the GameData
                    // singleton set up; in that case the values are filled but the definition is
                    // not stored anywhere.
                    if (Singleton<GameData>.IsAvailable)
                    {
                        Singleton<GameData>.Instance.SetGameDefinition(this);
                    }
                }
            }
            /// <summary>
            /// Game logic creates a GameEntity for this definition.
            /// </summary>
            public override System.Type InstanceType
            {
                get { return typeof(GameEntity); }
            }

            /// <summary>
            /// Marks this definition as the game-logic entity kind.
            /// </summary>
            public override EType EntityType
            {
                get { return EType.GameLogic; }
            }

            /// <summary>
            /// Each property holds 0 or null until a Read-mode Serialize assigns it.
            /// </summary>
            public float[] NotoritiesContinuous { get; private set; }
            public float MaxWaitAfterStareDuration { get; private set; }
            public float MaxPushDelay { get; private set; }
            public float MinNotorietyInterval { get; private set; }
            public float MaxNotorietyInterval { get; private set; }
            public float SlopeNotorietyInterval { get; private set; }
            public float MinNotorietyDecreaseInterval { get; private set; }
            public float MaxNotorietyDecreaseInterval { get; private set; }
            public float SlopeNotorietyDecreaseInterval { get; private set; }
            public float NotorietyDecreaseDelay { get; private set; }
            public float CrowdFleeDistance { get; private set; }
            public float CrowdFleeDefaultExtensionTime { get; private set; }
            public float CrowdFleeAfterStrikingAssasinationExtensionTime { get; private set; }
            public float CrowdFleeFromBombExplosionMinTime { get; private set; }
            public float EnemyFleeFromCombatDistance { get; set; }
            public float EnemyFleeFromCombatDuration { get; private set; }
            public float EnemyFleeFromCombatViralDistance { get; private set; }
            public float EnemyFleeFromCombatViralDuration { get; private set; }
            public float EnemyWalkFromCombatDuration { get; private set; }
            public float CharacterDetectionSearchingAngleOverride { get; private set; }
            public float BowArrowSpeed { get; private set; }
            public float DefaultDaggerSpeed { get; private set; }
            public float NpcFleeFromCaptureMinTime { get; private set; }
            public float EnemyChaseSpeedFactor { get; private set; }
            public float EnemySearchSweepAngle { get; private set; }
            public float KillMoveDeflectDamageMultiplier { get; private set; }
        }
        /// <summary>
        /// Consumers get only getters through this interface, so they cannot change the values read
        /// from the stats.
        /// </summary>
        public interface IGameDefinition : EntityData.IEntityDefinition
        {
            float[] NotoritiesContinuous { get; }
            float MaxWaitAfterStareDuration { get; }
            float MaxPushDelay { get; }
            float MinNotorietyInterval { get; }
            float MaxNotorietyInterval { get; }
            float SlopeNotorietyInterval { get; }
            float MinNotorietyDecreaseInterval { get; }
            float MaxNotorietyDecreaseInterval { get; }
            float SlopeNotorietyDecreaseInterval { get; }
            float NotorietyDecreaseDelay { get; }
            float CrowdFleeDistance { get; }
            float CrowdFleeDefaultExtensionTime { get; }
            float CrowdFleeAfterStrikingAssasinationExtensionTime { get; }
            float CrowdFleeFromBombExplosionMinTime { get; }
            float EnemyFleeFromCombatDistance { get; }
            float EnemyFleeFromCombatDuration { get; }
            float EnemyFleeFromCombatViralDistance { get; }
            float EnemyFleeFromCombatViralDuration { get; }
            float EnemyWalkFromCombatDuration { get; }
            float BowArrowSpeed { get; }
            float DefaultDaggerSpeed { get; }
            float NpcFleeFromCaptureMinTime { get; }
            float EnemyChaseSpeedFactor { get; }
            float EnemySearchSweepAngle { get; }
            float KillMoveDeflectDamageMultiplier { get; }
        }

        /// <summary>
        /// Stays null until a GameDefinition is read while the manager is Fresh; if several are
        /// read before closing, the last one is kept.
        /// </summary>
        private GameDefinition m_GameDefinition;
        
        /// <summary>
        /// Returns null when no definition has been accepted yet.
        /// </summary>
        public IGameDefinition Definition { get { return m_GameDefinition; } }

        /// <summary>
        /// Reads DefinitionManager.Instance, so the definition manager must be initialized before a
        /// GameDefinition is read; DefinitionManager.Initialize sets up both singletons.
        /// </summary>
        private void SetGameDefinition(GameDefinition _definition)
        {
            // After InitializeDefinitions closes the manager, later definitions are silently
            // ignored and the stored one stays in place.
            if (Singleton<DefinitionManager>.Instance.Status != DefinitionManager.EStatus.Fresh)
            {
                return;
            }

            m_GameDefinition = _definition;
        }
    }
}
