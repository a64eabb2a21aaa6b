using System.Collections;
using System.Collections.Generic;

namespace SharedBaseLib.Core
{
    /// <summary>
    /// Pairs kept in key order; equal keys are allowed and keep the order they were added in.
    /// </summary>
    public class BBSortedList<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private readonly List<KeyValuePair<TKey, TValue>> m_items = new List<KeyValuePair<TKey, TValue>>();
        private readonly IComparer<TKey> m_comparer = Comparer<TKey>.Default;

        public int Count { get { return m_items.Count; } }

        public void Add(TKey _key, TValue _value)
        {
            int lo = 0, hi = m_items.Count;
            while (lo < hi)
            {
                int mid = (lo + hi) / 2;
                if (m_comparer.Compare(m_items[mid].Key, _key) <= 0) lo = mid + 1; else hi = mid;
            }
            m_items.Insert(lo, new KeyValuePair<TKey, TValue>(_key, _value));
        }

        public void RemoveAt(int _index) { m_items.RemoveAt(_index); }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
