/*
 * Keeps one projectile definition for each EProjectileType in an array indexed by the enum value.
 * On read, ProjectileDefinition.Serialize fills its type and effect ID and then registers itself,
 * but only while DefinitionManager is loading a bundle. GetDefinition returns null for Invalid and
 * for types with no loaded definition.
 */
using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using Database;
using SharedBaseLib.Serialization;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Definitions
{
    public class ProjectileData : Singleton<ProjectileData>
    {

        public ProjectileData()
        {
        }

        #region enums

        /// <summary>
        /// List of projectils available in the game
        /// </summary>
        public enum EProjectileType
        {
            Invalid = 0,
            Dagger,
            SplinterBomb,
            SmokeBomb,
            StickyBomb,
            TripwireBomb,
            JackInTheBox,
            FanOfKnivesKnive,
            BowArrow,
            Count
        }

        #endregion

        /// <summary>
        /// Length is Count, which is 9, so valid slots are 0 to 8; slot 0 (Invalid) is never
        /// returned by GetDefinition.
        /// </summary>
        private readonly ProjectileDefinition[] m_Definitions = new ProjectileDefinition[(int) EProjectileType.Count];

        /// <summary>
        /// Callers must pass a value below Count; Count itself is past the end of the array.
        /// Example: Dagger is 1 and reads slot 1.
        /// </summary>
        public IProjectileDefinition GetDefinition(EProjectileType _type)
        {
            if (_type == EProjectileType.Invalid)
                return null;
            else
                return m_Definitions[(int)_type];
        }

        private void AddDefinition(ProjectileDefinition _definition)
        {
            // Only add new definition while loading an asset bundle
            if (DefinitionManager.Instance.Status != DefinitionManager.EStatus.LoadingBundle)
                return;

            // A later definition with the same Type replaces the earlier one; a definition whose
            // Type is Invalid lands in slot 0, which GetDefinition never returns.
            m_Definitions[(int)_definition.Type] = _definition;
        }

        [DatabaseAttribute("ProjectileDefinition")]
        public class ProjectileDefinition : EntityData.EntityDefinition, IProjectileDefinition
        {
            public ProjectileDefinition(AssetBundleData.AssetBundleInfo _assetBundleInfo) : base(ProjectileStats.StatsHelpers, _assetBundleInfo)
            {
            }

            public override void Serialize(DataSerializerBase _s)
            {
                base.Serialize(_s);

                // The current Type is passed in as the value to write, and on read it is replaced
                // by the stored "ProjectileType" entry.
                Type = (EProjectileType)_s.SerializeEnum("ProjectileType", Type.GetType(), (int)Type);
                // Unlike NPC weapon IDs, no template fallback is given here, so both fallback
                // arguments are null.
                EffectGameID = SerializeGameID("EffectgameID", _s, this, EffectGameID, null, null);

                // Registration needs both a read and a live ProjectileData singleton; on write
                // nothing is re-registered.
                if (_s.Mode == EMode.Read && ProjectileData.IsAvailable)
                    ProjectileData.Instance.AddDefinition(this);
            }

            public override Type InstanceType
            {
                get { return typeof(Logic.Entities.Projectile); }
            }

            public EProjectileType Type { get; private set; }
            public GameID EffectGameID { get; private set; }

            public override EType EntityType
            {
                get { return EType.Projectile; }
            }
        }

        public interface IProjectileDefinition : EntityData.IEntityDefinition
        {
             EProjectileType Type { get; }
             GameID EffectGameID { get; }
        }
    }
}
