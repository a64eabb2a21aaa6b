/*
 * Stores float elements keyed by an enum type TKey, serialized as a single enum map named Value in
 * place of the base class's counted list; cloning goes through CopyFrom.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using System;
    using SharedBaseLib.Core;
    using SharedBaseLib.System.Extensions;
    using Assets.Scripts.Mission.Utilities;

    public class StatEnumMapValue_Float<TKey> : StatCollectionValue<StatValueWrapper_Float>, IStatEnumMapValue where TKey : struct
    {
        public StatEnumMapValue_Float(StatTypes.EStatType _statType, StatValueCollection _statValueCollection)
            : base(_statType, _statValueCollection)
        { }

        #region IStatEnumMapValue

        public Type KeyType { get { return typeof(TKey); } }

        #endregion

        public override void Serialize(string _name, SharedBaseLib.Serialization.DataSerializerBase _s, object _customData = null)
        {
            if (_s.Mode == SharedBaseLib.Serialization.EMode.Read)
            {
                m_Collection.Clear();
                // Reading replaces the contents with one float wrapper per map entry, in the order
                // the map returns them.
                var buffer = XmlHelpers.SerializeEnumMap<TKey, float>("Value", _s, null, null);
                m_Collection.AddRange(buffer.Select(floatValue => new StatValueWrapper_Float(){Float = floatValue}));
            }
            else
            {
                // Writing emits the Float field of each element in list order under the same Value
                // name.
                XmlHelpers.SerializeEnumMap<TKey, float>("Value", _s, m_Collection.Select(wrapper => wrapper.Float), null);
            }
        }

        public override IReadonlyStatValueBase Clone(StatValueCollection _newStatValueCollection)
        {
            var clone = new StatEnumMapValue_Float<TKey>(StatType, _newStatValueCollection);
            clone.CopyFrom(this);
            return clone;
        }
    }
}
