using System.Collections.Generic;

namespace SharedBaseLib.Core
{
    public class BBHashSet<T> : HashSet<T>
    {
        public BBHashSet() { }
        public BBHashSet(IEnumerable<T> _items) : base(_items) { }
    }
}
