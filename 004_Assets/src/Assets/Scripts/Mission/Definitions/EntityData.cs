/*
 * Defines the shared base class and interface for entity definitions. These add an entity kind and
 * a logic-update skip flag on top of stat-backed definition data.
 */
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using Assets.Scripts.Mission.Logic.Stats;
using AssetBundleData;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Mission.Definitions
{
    public static class EntityData
    {
        public abstract class EntityDefinition : DataWithStats.DefinitionWithStats, IEntityDefinition
        {
            /// <summary>
            /// Every entity definition passes true as the last base-constructor argument, along
            /// with its own stats helpers and bundle info.
            /// </summary>
            protected EntityDefinition(IStatsHelper[] _statsHelpers, AssetBundleInfo _assetBundleInfo) : base(_statsHelpers, _assetBundleInfo, true)
            {
            }

            /// <summary>
            /// Each concrete definition reports its entity kind here.
            /// </summary>
            public abstract EType EntityType { get; }

            public override void Serialize(DataSerializerBase _s)
            {
                base.Serialize(_s);
            }

            /// <summary>
            /// Defaults to false; subclasses such as the interactable object definition override it
            /// to true.
            /// </summary>
            public virtual bool SkipLogicUpdateAllowed { get { return false; } }
        }

        public interface IEntityDefinition : Data.IDefinition, DataWithStats.IDefinitionWithStats, IReadonlyStatValueCollection
        {
            EType EntityType { get; }
            bool SkipLogicUpdateAllowed { get; }
        }
    }
}
