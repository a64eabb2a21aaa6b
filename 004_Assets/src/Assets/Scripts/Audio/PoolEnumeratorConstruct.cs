/*
 * Object pool with fixed or unlimited capacity whose new items come from an optional enumerator,
 * falling back to new T(). TryGet first hands out a freed item, then creates one while below
 * capacity. Otherwise a caller-supplied SwapCondition can pick an item that is already in use, to
 * hand out again. Free marks an item available by reference; objects the pool never created are
 * ignored.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Audio
{
    public class PoolEnumeratorConstruct<T> where T : class, new()
    {
        #region Classes

        class ObjIsPooledPair
        {
            public bool IsPooled;
            public T Obj;
        }

        public delegate IEnumerator<T> Construct();

        public class SwapCondition
        {
            public delegate bool SwapConditionDelegate(List<T> _list, out T _tSwap);

            public SwapConditionDelegate Condition;
            public object CompareObj;
        }

        #endregion

        #region Properties

        private int m_capacity;
        private readonly List<ObjIsPooledPair> m_objects = new List<ObjIsPooledPair>();
        private IEnumerator<T> m_constructEnumerator;

        #endregion

        public PoolEnumeratorConstruct(int _capacity, Construct _construct = null)
        {
            // Any negative capacity is stored as -1, meaning unlimited; a capacity of 0 never
            // creates objects, so only the swap path can return anything.
            if (_capacity < 0)
                m_capacity = -1;
            else
                m_objects.Capacity = m_capacity = _capacity;

            if (_construct != null)
            {
                // The delegate is invoked once here; later objects come from successive MoveNext
                // calls on the same enumerator.
                m_constructEnumerator = _construct();
            }
        }

        public int Capacity
        {
            get
            {
                return m_capacity;
            }
        }

        public bool TryGet(out T _tOut, SwapCondition _swapCondition = null)
        {
            foreach (var o in m_objects)
            {
                if (o.IsPooled)
                {
                    o.IsPooled = false;
                    _tOut = o.Obj;
                    return true;
                }
            }

            if (m_objects.Count < m_capacity
                || m_capacity == -1) // -1 means unlimited.
            {
                var pair = new ObjIsPooledPair();
                m_objects.Add(pair);
                pair.IsPooled = false;
                // Once the enumerator is exhausted MoveNext returns false and new T() is used
                // instead.
                var tOut = pair.Obj = m_constructEnumerator != null
                                      && m_constructEnumerator.MoveNext()
                                          ? m_constructEnumerator.Current
                                          : new T();
                _tOut = tOut;
                return true;
            }

            // Reached only when every object is in use and capacity is full; the chosen object is
            // returned while another user still holds it. If the delegate names an object not in
            // the pool, TryGet fails with null; e.g. capacity 2, both taken, no swap condition.
            if (_swapCondition != null && _swapCondition.Condition != null)
            {
                var list = new List<T>();
                for (int i = 0; i < m_objects.Count; ++i)
                {
                    list.Add(m_objects[i].Obj);
                }

                T tSwap;

                if (_swapCondition.Condition(list, out tSwap))
                {
                    foreach (var o in m_objects)
                    {
                        if (o.Obj != tSwap) continue;
                        o.IsPooled = false;
                        _tOut = o.Obj;
                        return true;
                    }
                }
            }

            _tOut = null;
            return false;
        }

        public void Free(T _objToPool)
        {
            var item = m_objects.Find(_o => _o.Obj == _objToPool);
            if (item != null) item.IsPooled = true;
        }
    }
}
