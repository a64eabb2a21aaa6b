/*
 * Maps each key to a set of distinct values, using a Dictionary of HashSets. Add creates the set
 * on a key's first use, and adding a duplicate value to a key changes nothing. For example,
 * Add(a,1), Add(a,1), Add(b,2) gives GetValueItemCount() == 2, the sum of all set sizes.
 */
using System.Collections.Generic;

namespace Database
{
    public class MultiMap<TKey, TValue>
    {
        private Dictionary<TKey, HashSet<TValue>>   m_dictionary    = new Dictionary<TKey, HashSet<TValue>>();

        public MultiMap()
        {
        }

        public bool
        ContainsKey(TKey _key)
        {
            return m_dictionary.ContainsKey(_key);
        }

        public IEnumerable<TKey>
        Keys
        {
            get
            {
                return m_dictionary.Keys;
            }
        }
        
        /// <summary>
        /// Unlike Dictionary, reading a missing key does not throw. It stores and returns a new
        /// empty set, so ContainsKey and Keys then include that key.
        /// </summary>
        public HashSet<TValue>
        this[TKey _key]
        {
            get
            {
                HashSet<TValue> hashSet;

                if(m_dictionary.TryGetValue(_key, out hashSet))
                {
                    return hashSet;
                }
                else
                {
                    hashSet = new HashSet<TValue>();

                    m_dictionary[_key] = hashSet;

                    return hashSet;
                }
            }
        }

        public void
        Add(TKey _key, TValue _value)
        {
            HashSet<TValue> hashSet;

            if(m_dictionary.TryGetValue(_key, out hashSet))
            {
                hashSet.Add(_value);
            }
            else
            {
                hashSet = new HashSet<TValue>();

                hashSet.Add(_value);

                m_dictionary[_key] = hashSet;
            }
        }

        public int
        GetValueItemCount()
        {
            int count = 0;

            foreach(var hashSet in m_dictionary.Values)
            {
                count += hashSet.Count;
            }

            return count;
        }
    }
}
