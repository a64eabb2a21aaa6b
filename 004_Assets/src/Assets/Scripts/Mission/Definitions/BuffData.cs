/*
 * Reads buff definitions from the "BuffDefinition" database table and keeps them in the BuffData
 * singleton, one array slot per EBuffType. After a read, each definition gets its EBuffType by
 * parsing its own Name. It then stores itself in that slot, but only while DefinitionManager
 * reports Initializing. Other code fetches a definition by type through GetDefinition.
 */
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using SharedBaseLib.Serialization;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Definitions
{
    public class BuffData : Singleton<BuffData>
    {
        [global::Database.Database("BuffDefinition")]
        public class BuffDefinition : Data.Definition, IBuffDefinition
        {
            /// <summary>
            /// Passing true makes the base constructor ask DefinitionManager for an Id when the
            /// manager is available; otherwise the Id is -1.
            /// </summary>
            public BuffDefinition(AssetBundleData.AssetBundleInfo _assetBundleInfo)
                : base(_assetBundleInfo, true)
            {

            }

            public override void Serialize(DataSerializerBase _s)
            {
                base.Serialize(_s);

                // SerializeEnum works on int, so the current value is cast to int for writing and
                // the result is cast back to EStatType. The same key strings are used when reading
                // and writing.
                StatType = (EStatType)_s.SerializeEnum("StatType", StatType.GetType(), (int)StatType);
                StatusEffectNames = _s.SerializeArrayGeneric("StatusEffectNames", StatusEffectNames);
                StartEffectNames = _s.SerializeArrayGeneric("StartEffectNames", StartEffectNames);
                EndEffectNames = _s.SerializeArrayGeneric("EndEffectNames", EndEffectNames);
                DisplayName = _s.SerializeString("DisplayName", DisplayName);
                IconSpriteIndex = _s.SerializeInt("IconSpriteIndex", IconSpriteIndex);
                TriggerCharacterConditionChange = _s.SerializeBool("TriggerCharacterConditionChange", TriggerCharacterConditionChange);
                CancelOnEnterCombat = _s.SerializeBool("CancelOnEnterCombat", CancelOnEnterCombat);
                CancelOnDeath = _s.SerializeBool("CancelOnDeath", CancelOnDeath);

                // Only after a read are Name and the fields filled, and Type is derived from Name,
                // so PostConstructor must not run on a write.
                if (_s.Mode == EMode.Read)
                {
                    PostConstructor();
                }
            }

            public override System.Type InstanceType
            {
                get
                {
                    // Buff definitions report no instance type.
                    return null;
                }
            }

            /// <summary>
            /// Type is not serialized; PostConstructor sets it by parsing Name.
            /// </summary>
            public EBuffType Type { get; protected set; }

            public EStatType StatType { get; protected set; }
            public string[] StatusEffectNames { get; protected set; }
            public string[] StartEffectNames { get; protected set; }
            public string[] EndEffectNames { get; protected set; }

            public string DisplayName { get; protected set; }
            public int IconSpriteIndex { get; protected set; }

            public bool TriggerCharacterConditionChange { get; protected set; }

            public bool CancelOnEnterCombat { get; protected set; }

            public bool CancelOnDeath { get; protected set; }


            protected void PostConstructor()
            {
                // Enum.Parse is case-sensitive here and throws if Name is not exactly an EBuffType
                // member name.
                Type = (EBuffType)System.Enum.Parse(typeof(EBuffType), Name);

                // When the singleton does not exist yet, the definition is not stored, and
                // GetDefinition will not find it.
                if (Singleton<BuffData>.IsAvailable)
                {
                    Singleton<BuffData>.Instance.AddDefinition(this);
                }
            }
        }

        public interface IBuffDefinition : Data.IDefinition
        {
            EBuffType Type { get; }

            EStatType StatType { get; }
            string[] StatusEffectNames { get; }
            string[] StartEffectNames { get; }
            string[] EndEffectNames { get; }

            string DisplayName { get; }
            int IconSpriteIndex { get; }

            bool TriggerCharacterConditionChange { get; }

            bool CancelOnEnterCombat { get; }

            bool CancelOnDeath { get; }

        }

        public BuffData()
        {

        }

        /// <summary>
        /// Invalid gives null; any other value indexes the array directly and gives null if no
        /// definition was stored for that type.
        /// </summary>
        public IBuffDefinition GetDefinition(EBuffType _type)
        {
            if (_type == EBuffType.Invalid)
            {
                return null;
            }

            return m_Definitions[(int)_type];
        }

        private void AddDefinition(BuffDefinition _definition)
        {
            // Outside initialization the call returns without storing anything.
            if (DefinitionManager.Instance.Status != DefinitionManager.EStatus.Initializing)
            {
                return;
            }
            // A later definition with the same Type replaces the earlier one.
            m_Definitions[(int)_definition.Type] = _definition;

        }

        /// <summary>
        /// The array has EBuffType.Count slots, so only type values from 0 to Count - 1 can be
        /// stored or fetched.
        /// </summary>
        private readonly BuffDefinition[] m_Definitions = new BuffDefinition[(int)EBuffType.Count];
    }
}
