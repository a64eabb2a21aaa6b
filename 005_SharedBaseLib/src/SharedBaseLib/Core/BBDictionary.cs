using System.Collections.Generic;

namespace SharedBaseLib.Core
{
    public class BBDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public BBDictionary() { }
        public BBDictionary(int _capacity) : base(_capacity) { }
        public BBDictionary(IEqualityComparer<TKey> _comparer) : base(_comparer) { }
        public BBDictionary(IDictionary<TKey, TValue> _items) : base(_items) { }
    }
}
