/*
 * Holds placeholder values for LocalizationManager.Get, keyed by the CRC32 of the lowercased name,
 * so "Count" and "count" reach the same entry and the names themselves aren't stored. Every add
 * overwrites an existing entry, and each string-keyed member hashes the name the same way before
 * touching the dictionary. A collection initializer such as { "EMPTY", string.Empty } calls
 * Add(string, object).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.Localization
{
    public class StringMapper : IEnumerable
    {
        private readonly BBDictionary<UInt32,object> m_dict = new BBDictionary<UInt32, object>();

        #region IEnumerable implementation

        public IEnumerator GetEnumerator()
        {
            return m_dict.GetEnumerator();
        }

        #endregion

        public void Append(StringMapper _other)
        {
            // Like the string overloads, an existing key has its value replaced.
            foreach (KeyValuePair<UInt32, object> p in _other.m_dict)
            {
                // Hashes are copied as they are, with no rehashing of names.
                if (m_dict.ContainsKey(p.Key))
                {
                    m_dict[p.Key] = p.Value;
                }
                else
                {
                    m_dict.Add(p.Key, p.Value);
                }
            }
        }

        public void Add(KeyValuePair<string, object> item)
        {
            // Same hashing and overwrite rule as Add(string, object); two names whose lowercase
            // forms hash alike share one entry.
            UInt32 key = StringCRC32.ComputeLowerCase(item.Key);
            if (!m_dict.ContainsKey(key))
            {
                m_dict.Add(key, item.Value);
            }
            else
            {
                m_dict[key] = item.Value;   
            }
        }

        public void Clear()
        {
            m_dict.Clear();
        }

        public bool Remove(KeyValuePair<string, object> item)
        {
            // Only the key is used; the value in item is ignored.
            return m_dict.Remove(StringCRC32.ComputeLowerCase(item.Key));
        }

        public int Count
        {
            get { return m_dict.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Adding a name that is already present replaces its value. Returns this mapper, so adds
        /// can be chained.
        /// </summary>
        public StringMapper Add(string key, object value)
        {
            // Lowercasing happens inside ComputeLowerCase, so callers may pass names in any case.
            UInt32 hash = StringCRC32.ComputeLowerCase(key);
            if (m_dict.ContainsKey(hash))
            {
                m_dict[hash] = value;
            }
            else
            {
                m_dict.Add(hash, value);
            }
            return this;
        }

        public bool ContainsKey(string key)
        {
            return m_dict.ContainsKey(StringCRC32.ComputeLowerCase(key));
        }

        public bool Remove(string key)
        {
            return m_dict.Remove(StringCRC32.ComputeLowerCase(key));
        }

        public bool TryGetValue(string key, out object value)
        {
            // Get calls this once per placeholder; false when the name was never added.
            return m_dict.TryGetValue(StringCRC32.ComputeLowerCase(key), out value);
        }

        public object this[string key]
        {
            get { return m_dict[StringCRC32.ComputeLowerCase(key)]; }
            set { m_dict[StringCRC32.ComputeLowerCase(key)] = value; }
        }
    }
}
