using System;
using System.Collections.Generic;
using SharedBaseLib.System;

namespace SharedBaseLib.Core
{
    /// <summary>
    /// The studio's list: a List&lt;T&gt; under its own name, so serializers can tell it apart.
    /// </summary>
    public class BBList<T> : List<T>
    {
        public BBList() { }
        public BBList(int _capacity) : base(_capacity) { }
        public BBList(IEnumerable<T> _items) : base(_items) { }

        public BBList<TResult> Select<TResult>(Func<T, TResult> _selector)
        {
            var result = new BBList<TResult>(Count);
            foreach (T item in this)
                result.Add(_selector(item));
            return result;
        }

        public T FirstOrDefault(Func<T, bool> _predicate)
        {
            return Find(_item => _predicate(_item));
        }

        /// <summary>
        /// Cuts the list to _count items, or fills it up to _count with _value.
        /// </summary>
        public void Resize(int _count, T _value)
        {
            if (_count < Count)
                RemoveRange(_count, Count - _count);
            while (Count < _count)
                Add(_value);
        }

        /// <summary>
        /// Fisher-Yates shuffle driven by the given generator, so a seed gives a repeatable order.
        /// </summary>
        public void Shuffle(Random32 _random)
        {
            for (int i = Count - 1; i > 0; --i)
            {
                int j = (int)_random.Rand((uint)i);
                T swap = this[i];
                this[i] = this[j];
                this[j] = swap;
            }
        }
    }
}
