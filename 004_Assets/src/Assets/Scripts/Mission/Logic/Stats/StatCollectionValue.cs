/*
 * Holds a stat whose value is an ordered list of wrapper objects, each carrying an int, float,
 * bool or string field. Typed Add, Remove, Set, Get and Contains calls work on that list by value
 * or by index. Most writes check IsWritingAllowed and return without change when it is false,
 * while Clear, CopyFrom and the read path of Serialize write without that check. Clone and
 * CopyFrom build new wrappers rather than sharing this list, and Serialize writes or reads the
 * list as a counted sequence of Value nodes inside a CollectionValues node.
 */
namespace Assets.Scripts.Mission.Logic.Stats
{
    using System.Text;
    using SharedBaseLib.Core;
    using SharedBaseLib.System.Extensions;
    using System.Linq;
    using Assets.Scripts.Mission.Utilities;

    public class StatCollectionValue<T> : StatValueBase<T>, IStatCollectionValue, IManagedStatValueBase where T : class, IStatValueWrapper, new()
    {
        /// <summary>
        /// Starts empty; the position of each element is the index used by the Get_, Set_ and
        /// CopyTo methods.
        /// </summary>
        protected BBSimpleList<T> m_Collection = new BBSimpleList<T>(0);

        public StatCollectionValue(StatTypes.EStatType _statType, StatValueCollection _statValueCollection)
            : base(_statType, _statValueCollection)
        { }

        /// <summary>
        /// Apply a buff on the stat.
        /// </summary>
        /// <param name="_buff">Buff to be applied</param>
        /// <param name="_entity">Entity holding the buff</param>
        /// <param name="_payload">Payload for this buff</param>
        public override void ApplyBuff(IBuff _buff, IEntity _entity, float _payload)
        {
            // When writes are blocked the buff is not applied at all; otherwise it is applied to
            // each wrapper in list order.
            if (!this.IsWritingAllowed)
            {
                return;
            }
            var count = m_Collection.Count;
            for (int i = 0; i < count; i++)
            {
                var wrapper = m_Collection[i];
                _buff.Apply(_entity, wrapper, _payload);
            }
        }

        public override bool HasDefaultValue
        {
            // An empty list counts as the default value.
            get { return this.Count == 0; }
        }

        public override bool HasEqualValue(IReadonlyStatValueBase _other)
        {
            // Any other stat value type, including a collection with a different wrapper type, is
            // never equal; elements are compared pairwise with T's equality, so length and order
            // must both match.
            var otherCollection = _other as StatCollectionValue<T>;
            if (otherCollection == null)
            {
                return false;
            }
            return m_Collection.SequenceEqual(otherCollection.m_Collection);
        }

        public override IReadonlyStatValueBase Clone(StatValueCollection _newStatValueCollection)
        {
            // The clone is bound to the new StatValueCollection and holds the result of
            // wrapper.Clone() for each element instead of the same wrapper objects.
            var clone = new StatCollectionValue<T>(StatType, _newStatValueCollection);
            for (int i = 0; i < m_Collection.Count; i++)
            {
                var wrapper = m_Collection[i];
                clone.m_Collection.Add((T)wrapper.Clone());
            }

            return clone;
        }

        #region IStatCollectionValue

        public bool Contains_int(int _value)
        {
            // Each Contains check tests that one field of every wrapper with ==, so a float must
            // match exactly.
            return m_Collection.Any(el => el.Int == _value);
        }

        public bool Contains_float(float _value)
        {
            return m_Collection.Any(el => el.Float == _value);
        }

        public bool Contains_bool(bool _value)
        {
            return m_Collection.Any(el => el.Bool == _value);
        }

        public bool Contains_string(string _value)
        {
            return m_Collection.Any(el => el.String == _value);
        }

        /// <summary>
        /// Empties the list without the IsWritingAllowed check that Reset performs.
        /// </summary>
        public void Clear()
        {
            m_Collection.Clear();
        }

        /// <summary>
        /// Each Add appends a new T with only that one field set and returns this for chaining;
        /// when writes are blocked it returns this with the list untouched.
        /// </summary>
        public IStatCollectionValue Add_int(int _value)
        {
            if (!this.IsWritingAllowed)
            {
                return this;
            }

            m_Collection.Add(new T
                {
                    Int = _value
                });
            return this;
        }

        public IStatCollectionValue Add_float(float _value)
        {
            if (!this.IsWritingAllowed)
            {
                return this;
            }

            m_Collection.Add(new T
                {
                    Float = _value
                });
            return this;
        }

        public IStatCollectionValue Add_bool(bool _value)
        {
            if (!this.IsWritingAllowed)
            {
                return this;
            }

            m_Collection.Add(new T
                {
                    Bool = _value
                });
            return this;
        }

        public IStatCollectionValue Add_string(string _value)
        {
            if (!this.IsWritingAllowed)
            {
                return this;
            }

            m_Collection.Add(new T
                {
                    String = _value
                });
            return this;
        }

        public IStatCollectionValue Remove_int(int _value)
        {
            if (!this.IsWritingAllowed)
            {
                return this;
            }

            // Only the first matching element is removed; with no match the list is left
            // unchanged.
            var idx = m_Collection.FindIndex(el => el.Int == _value);
            if (idx >= 0)
            {
                m_Collection.RemoveAt(idx);
            }
            return this;
        }

        public IStatCollectionValue Remove_float(float _value)
        {
            if (!this.IsWritingAllowed)
            {
                return this;
            }

            var idx = m_Collection.FindIndex(el => el.Float == _value);
            if (idx >= 0)
            {
                m_Collection.RemoveAt(idx);
            }
            return this;
        }

        public IStatCollectionValue Remove_bool(bool _value)
        {
            if (!this.IsWritingAllowed)
            {
                return this;
            }

            var idx = m_Collection.FindIndex(el => el.Bool == _value);
            if (idx >= 0)
            {
                m_Collection.RemoveAt(idx);
            }
            return this;
        }

        public IStatCollectionValue Remove_string(string _value)
        {
            if (!this.IsWritingAllowed)
            {
                return this;
            }

            var idx = m_Collection.FindIndex(el => el.String == _value);
            if (idx >= 0)
            {
                m_Collection.RemoveAt(idx);
            }
            return this;
        }

        #endregion

        #region IReadonlyStatCollectionValue

        /// <summary>
        /// Reads the raw wrapper field at _idx; virtual so a derived type can add scaling on read.
        /// </summary>
        public virtual int Get_int(int _idx)
        {
            var wrapper = m_Collection[_idx];
            return wrapper.Int;
        }

        public virtual float Get_float(int _idx)
        {
            var wrapper = m_Collection[_idx];
            return wrapper.Float;
        }

        public bool Get_bool(int _idx)
        {
            var wrapper = m_Collection[_idx];
            return wrapper.Bool;
        }

        public string Get_string(int _idx)
        {
            var wrapper = m_Collection[_idx];
            return wrapper.String;
        }

        public IStatCollectionValue Set_int(int _value, int _idx)
        {
            if (!this.IsWritingAllowed)
            {
                return this;
            }

            // Overwrites only that field of the wrapper already at _idx, so the index has to
            // exist.
            var wrapper = m_Collection[_idx];
            wrapper.Int = _value;
            return this;
        }

        public IStatCollectionValue Set_float(float _value, int _idx)
        {
            if (!this.IsWritingAllowed)
            {
                return this;
            }

            var wrapper = m_Collection[_idx];
            wrapper.Float = _value;
            return this;
        }

        public IStatCollectionValue Set_bool(bool _value, int _idx)
        {
            if (!this.IsWritingAllowed)
            {
                return this;
            }

            var wrapper = m_Collection[_idx];
            wrapper.Bool = _value;
            return this;
        }

        public IStatCollectionValue Set_string(string _value, int _idx)
        {
            if (!this.IsWritingAllowed)
            {
                return this;
            }

            var wrapper = m_Collection[_idx];
            wrapper.String = _value;
            return this;
        }

        public int Count
        {
            get { return m_Collection.Count; }
        }

        /// <summary>
        /// Same effect as Clear, but honours IsWritingAllowed.
        /// </summary>
        public void Reset()
        {
            if (!IsWritingAllowed) { return; }

            m_Collection.Clear();
        }

        public virtual int[] GetValuesCopy_int()
        {
            // Builds a new array, so changing it does not touch the collection.
            return m_Collection.Select(el => el.Int).ToArray();
        }

        public virtual float[] GetValuesCopy_float()
        {
            return m_Collection.Select(el => el.Float).ToArray();
        }

        public bool[] GetValuesCopy_bool()
        {
            return m_Collection.Select(el => el.Bool).ToArray();
        }

        public string[] GetValuesCopy_string()
        {
            return m_Collection.Select(el => el.String).ToArray();
        }

        #endregion

        public virtual void Serialize(string _name, SharedBaseLib.Serialization.DataSerializerBase _s, object _customData = null)
        {
            _s.SerializeBeginNode("CollectionValues");
            // When writing, the list length is passed in and used as the loop count; when reading,
            // the returned count sets how many elements are rebuilt.
            var valueCount = _s.SerializeItemCount(m_Collection.Count);
            if (_s.Mode == SharedBaseLib.Serialization.EMode.Read)
            {
                m_Collection.Clear();
                for (int i = 0; i < valueCount; i++)
                {
                    _s.SerializeBeginNode("Value");
                    // Each element starts as a clone of s_DefaultValue, is added to the list, then
                    // filled from its own Value node.
                    var collectionValue = (T)s_DefaultValue.Clone();
                    m_Collection.Add(collectionValue);
                    collectionValue.Serialize(_name, _s, _customData);
                    _s.SerializeEndNode();
                }

            }
            else
            {
                for (int i = 0; i < valueCount; i++)
                {
                    _s.SerializeBeginNode("Value");
                    m_Collection[i].Serialize(_name, _s, _customData);
                    _s.SerializeEndNode();
                }
            }
            _s.SerializeEndNode();
        }

        public override void CopyFrom(IReadonlyStatValueBase _other)
        {
            this.Clear();
            // The cast throws InvalidCastException if _other is not a collection value. Existing
            // elements are dropped first, and each new element is filled through the other
            // collection's CopyTo.
            var otherColl = (IReadonlyStatCollectionValue)_other;
            for (int i = 0; i < otherColl.Count; i++)
            {
                var tmp = (T)s_DefaultValue.Clone();
                m_Collection.Add(tmp);
                otherColl.CopyTo(tmp, i);
            }
        }

        /// <summary>
        /// Copies the element at _idx into the given wrapper through the wrapper's own CopyFrom.
        /// </summary>
        public void CopyTo(IStatValueWrapper _wrapper, int _idx)
        {
            _wrapper.CopyFrom(m_Collection[_idx]);
        }

        public override string ToString()
        {
            // Two elements printing as a and b give "{ a; b;  }"; an empty list gives "{  }".
            var sb = new StringBuilder();
            sb.Append("{ ");
            for (int i = 0; i < m_Collection.Count; i++)
            {
                sb.Append(m_Collection[i].ToString());
                sb.Append("; ");
            }
            sb.Append(" }");
            return sb.ToString();
        }
    }
}
