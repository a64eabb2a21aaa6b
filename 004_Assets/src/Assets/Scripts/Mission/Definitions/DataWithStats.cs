/*
 * Adds stat values to definitions. Each definition owns a StatValueCollection built from the stats
 * helpers and, when the definition has a template, the template's collection. Serialization also
 * passes the template's collection. The class implements IStatValueCollection by forwarding every
 * get, set, add and lookup to that collection. IDefinitionWithStats gives other code a read-only
 * view of it.
 */
using Assets.Scripts.Mission.Logic.Stats;
using SharedBaseLib.Serialization;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Definitions
{
    using StatTypes = global::Assets.Scripts.Mission.Logic.Stats.StatTypes;

    public static class DataWithStats
    {
        public interface IDefinitionWithStats : Data.IDefinition, IReadonlyStatValueCollection
        {
            IReadonlyStatValueCollection StatValueCollection { get; }

        }

        public abstract class DefinitionWithStats : Data.Definition, IDefinitionWithStats, IStatValueCollection
        {
            /// <summary>
            /// Created in the constructor and never replaced; subclasses read their stats from it.
            /// </summary>
            protected readonly StatValueCollection m_StatValueCollection;

            protected DefinitionWithStats(IStatsHelper[] _statsHelpers, AssetBundleData.AssetBundleInfo _assetBundleInfo, bool _addToDefinitionManager)
                : base(_assetBundleInfo, _addToDefinitionManager)
            {
                // The template is looked up through the virtual DefaultTemplateDefinition at this
                // point, so an override must work before the subclass constructor body has run.
                m_StatValueCollection = new StatValueCollection(_statsHelpers, this, DefinitionWithStatsTemplate == null ? null : DefinitionWithStatsTemplate.StatValueCollection);
            }

            public override void Serialize(DataSerializerBase _s)
            {
                base.Serialize(_s);

                // The template's collection, or null when there is no template, is passed along
                // with the serializer.
                m_StatValueCollection.Serialize(_s, DefinitionWithStatsTemplate == null ? null : DefinitionWithStatsTemplate.m_StatValueCollection);
            }

            /// <summary>
            /// Returns the same collection through a read-only interface, not a copy.
            /// </summary>
            public IReadonlyStatValueCollection StatValueCollection { get { return m_StatValueCollection; } }

            #region IStatValueCollection Editor stuff
            /// <summary>
            /// Every member in this region forwards directly to the collection, with no checks of
            /// its own.
            /// </summary>
            public void Copy(StatTypes.EStatType _src, StatTypes.EStatType _dst)
            {
                m_StatValueCollection.Copy(_src, _dst);
            }

            public void Set_float(StatTypes.EStatType _dst, float _value)
            {
                m_StatValueCollection.Set_float(_dst, _value);
            }
            public void Set_int(StatTypes.EStatType _dst, int _value)
            {
                m_StatValueCollection.Set_int(_dst, _value);
            }
            public void Set_EntityId(StatTypes.EStatType _dst, Assets.Scripts.Mission.Logic.EntityId _value)
            {
                m_StatValueCollection.Set_EntityId(_dst, _value);
            }
            public void Set_bool(StatTypes.EStatType _dst, bool _value)
            {
                m_StatValueCollection.Set_bool(_dst, _value);
            }
            public void Set_string(StatTypes.EStatType _dst, string _value)
            {
                m_StatValueCollection.Set_string(_dst, _value);
            }
            public void Set_Vector3(StatTypes.EStatType _dst, UnityEngine.Vector3 _value)
            {
                m_StatValueCollection.Set_Vector3(_dst, _value);
            }

            public float Get_float(StatTypes.EStatType _src)
            {
                return m_StatValueCollection.Get_float(_src);
            }
            public int Get_int(StatTypes.EStatType _src)
            {
                return m_StatValueCollection.Get_int(_src);
            }
            public Assets.Scripts.Mission.Logic.EntityId Get_EntityId(StatTypes.EStatType _src)
            {
                return m_StatValueCollection.Get_EntityId(_src);
            }
            public bool Get_bool(StatTypes.EStatType _src)
            {
                return m_StatValueCollection.Get_bool(_src);
            }
            public UnityEngine.Vector3 Get_Vector3(StatTypes.EStatType _src)
            {
                return m_StatValueCollection.Get_Vector3(_src);
            }
            public string Get_String(StatTypes.EStatType _src)
            {
                return m_StatValueCollection.Get_String(_src);
            }

            /// <summary>
            /// Two overloads: one adds another stat's value and one adds a literal; each returns
            /// what the collection returns.
            /// </summary>
            public float AddFloat(StatTypes.EStatType _dst, StatTypes.EStatType _src)
            {
                return m_StatValueCollection.AddFloat(_dst, _src);
            }
            public float AddFloat(StatTypes.EStatType _dst, float _value)
            {
                return m_StatValueCollection.AddFloat(_dst, _value);
            }
            public int AddInt(StatTypes.EStatType _dst, StatTypes.EStatType _src)
            {
                return m_StatValueCollection.AddInt(_dst, _src);
            }
            public int AddInt(StatTypes.EStatType _dst, int _value)
            {
                return m_StatValueCollection.AddInt(_dst, _value);
            }

            public IReadonlyStatValueBase GetReadonlyStatValueBase(StatTypes.EStatType _statType)
            {
                return m_StatValueCollection.GetReadonlyStatValueBase(_statType);
            }

            public IReadonlyStatValue GetReadonlyStatValue(StatTypes.EStatType _statType)
            {
                return m_StatValueCollection.GetReadonlyStatValue(_statType);
            }

            public IReadonlyStatCollectionValue GetReadonlyStatCollectionValue(StatTypes.EStatType _statType)
            {
                return m_StatValueCollection.GetReadonlyStatCollectionValue(_statType);
            }

            public IStatValueBase GetStatValueBase(StatTypes.EStatType _statType)
            {
                return m_StatValueCollection.GetStatValueBase(_statType);
            }

            public IStatValue GetStatValue(StatTypes.EStatType _statType)
            {
                return m_StatValueCollection.GetStatValue(_statType);
            }

            public IStatCollectionValue GetStatCollectionValue(StatTypes.EStatType _statType)
            {
                return m_StatValueCollection.GetStatCollectionValue(_statType);
            }

            public bool HasStat(StatTypes.EStatType _type)
            {
                return m_StatValueCollection.HasStat(_type);
            }

            public bool IsWritingAllowed(StatTypes.EStatType _type)
            {
                return m_StatValueCollection.IsWritingAllowed(_type);
            }
            #endregion

            /// <summary>
            /// The definition itself is passed to InitializeMutable as the stats; a definition has
            /// no instance carrier.
            /// </summary>
            protected void InitializeMutables()
            {
                m_StatValueCollection.InitializeMutable(this, null);
            }

            /// <summary>
            /// A template must itself be a DefinitionWithStats, or this cast throws
            /// InvalidCastException.
            /// </summary>
            private DefinitionWithStats DefinitionWithStatsTemplate { get { return (DefinitionWithStats)TemplateDefinition; } }
        }


    }

}
