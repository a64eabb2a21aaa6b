/*
 * Stores float elements keyed by an enum type TKey, where each element can also carry a level
 * increment. When IsScaled is true, reads add IncrementFactor times the element's increment to its
 * stored value, and the array copies go through those reads so they hold the scaled values.
 * Serialization stores the values and the increments as two enum maps in place of the counted list
 * used by the base class.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using System;
    using SharedBaseLib.Core;
    using SharedBaseLib.System.Extensions;
    using Assets.Scripts.Mission.Utilities;

    public class StatEnumMapValueScalable_Float<TKey> : StatCollectionValue<StatValueWrapperScalable_Float>, IScalableStatCollectionValue, IStatEnumMapValue where TKey : struct
    {
        public StatEnumMapValueScalable_Float(StatTypes.EStatType _statType, StatValueCollection _statValueCollection)
            : base(_statType, _statValueCollection)
        { }

        #region IStatEnumMapValue

        public Type KeyType { get { return typeof(TKey); } }

        #endregion

        #region IReadonlyStatCollectionValue

        public override int Get_int(int _idx)
        {
            if (this.IsScaled)
            {
                var wrapper = m_Collection[_idx];
                // Stored 5, IncrementFactor 1.5 and increment 1 give 6.5, which the cast truncates
                // toward zero to 6.
                return (int)(wrapper.Int + StatValueCollection.IncrementFactor * wrapper.LevelIncrement);
            }
            else
            {
                return base.Get_int(_idx);
            }
        }

        public override float Get_float(int _idx)
        {
            if (this.IsScaled)
            {
                var wrapper = m_Collection[_idx];
                // Stored 10, IncrementFactor 3 and increment 2 give 16; when not scaled the raw 10
                // comes from the base class.
                return wrapper.Float + (StatValueCollection.IncrementFactor * wrapper.LevelIncrement);
            }
            else
            {
                return base.Get_float(_idx);
            }
        }

        public override int[] GetValuesCopy_int()
        {
            var result = new int[m_Collection.Count];
            for (int i = 0; i < m_Collection.Count; i++)
            {
                // Goes through Get_int so the copy holds scaled values, unlike the base version,
                // which reads raw fields.
                result[i] = this.Get_int(i);
            }
            return result;
        }

        public override float[] GetValuesCopy_float()
        {
            var result = new float[m_Collection.Count];
            for (int i = 0; i < m_Collection.Count; i++)
            {
                result[i] = this.Get_float(i);
            }
            return result;
        }

        #endregion

        #region IScalableStatCollectionValue

        public void SetLevelIncrement(int _idx, float _levelIncrement)
        {
            // Writes without the IsWritingAllowed check used by the base class's setters.
            m_Collection[_idx].LevelIncrement = _levelIncrement;
        }

        public float GetLevelIncrement(int _idx)
        {
            return m_Collection[_idx].LevelIncrement;
        }

        #endregion

        public override void Serialize(string _name, SharedBaseLib.Serialization.DataSerializerBase _s, object _customData = null)
        {
            if (_s.Mode == SharedBaseLib.Serialization.EMode.Read)
            {
                m_Collection.Clear();
                var components = XmlHelpers.SerializeEnumMap<TKey, float>("Value", _s, null, null);
                m_Collection.AddRange(components.Select(floatValue => new StatValueWrapperScalable_Float(){Float = floatValue}));
                // The increment map is read after the values and applied by index, so it needs at
                // least as many entries as the value map produced.
                components = XmlHelpers.SerializeEnumMap<TKey, float>("LevelIncrement", _s, null, null);
                for (int i = 0; i < m_Collection.Count; i++)
                {
                    m_Collection[i].LevelIncrement = components[i];
                }
            }
            else
            {
                // Writes the two maps in the same order that the read path expects them.
                XmlHelpers.SerializeEnumMap<TKey, float>("Value", _s, m_Collection.Select(wrapper => wrapper.Float), null);
                XmlHelpers.SerializeEnumMap<TKey, float>("LevelIncrement", _s, m_Collection.Select(wrapper => wrapper.LevelIncrement), null);
            }
        }

        public override IReadonlyStatValueBase Clone(StatValueCollection _newStatValueCollection)
        {
            var clone = new StatEnumMapValueScalable_Float<TKey>(StatType, _newStatValueCollection);
            // CopyFrom rebuilds the elements from this collection into the new instance.
            clone.CopyFrom(this);
            return clone;
        }
    }
}
