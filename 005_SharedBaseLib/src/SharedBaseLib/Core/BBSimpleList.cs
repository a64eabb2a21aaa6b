using System;
using System.Collections;
using System.Collections.Generic;

namespace SharedBaseLib.Core
{
    /// <summary>
    /// A list over a plain array: Data is the array itself, valid up to Count (TrimExcess makes it
    /// exactly Count long).
    /// </summary>
    public class BBSimpleList<T> : IEnumerable<T>
    {
        public T[] Data;
        public int Count { get; private set; }

        public BBSimpleList() : this(4) { }
        public BBSimpleList(int capacity) { Data = new T[capacity]; }
        public BBSimpleList(IEnumerable<T> _items) : this(4) { AddRange(_items); }

        public T this[int _index]
        {
            get { if ((uint)_index >= (uint)Count) throw new ArgumentOutOfRangeException("_index"); return Data[_index]; }
            set { if ((uint)_index >= (uint)Count) throw new ArgumentOutOfRangeException("_index"); Data[_index] = value; }
        }

        public int Capacity
        {
            get { return Data.Length; }
            set { if (value >= Count) Array.Resize(ref Data, value); }
        }

        public void Add(T _item)
        {
            Insert(Count, _item);
        }

        public void AddRange(IEnumerable<T> _items)
        {
            foreach (T item in _items)
                Add(item);
        }

        public void Insert(int _index, T _item)
        {
            if ((uint)_index > (uint)Count) throw new ArgumentOutOfRangeException("_index");
            if (Count == Data.Length)
                Array.Resize(ref Data, Math.Max(4, Data.Length * 2));
            Array.Copy(Data, _index, Data, _index + 1, Count - _index);
            Data[_index] = _item;
            ++Count;
        }

        public void RemoveAt(int _index)
        {
            if ((uint)_index >= (uint)Count) throw new ArgumentOutOfRangeException("_index");
            --Count;
            Array.Copy(Data, _index + 1, Data, _index, Count - _index);
            Data[Count] = default(T);
        }

        /// <summary>
        /// Removes the first occurrence; false when the item is not in the list.
        /// </summary>
        public bool Remove(T _item)
        {
            int index = Array.IndexOf(Data, _item, 0, Count);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public void Clear()
        {
            Array.Clear(Data, 0, Count);
            Count = 0;
        }

        public bool Contains(T _item)
        {
            return Array.IndexOf(Data, _item, 0, Count) >= 0;
        }

        public void TrimExcess()
        {
            Array.Resize(ref Data, Count);
        }

        public T[] ToArray()
        {
            T[] result = new T[Count];
            Array.Copy(Data, result, Count);
            return result;
        }

        public void Sort(Comparison<T> _comparison)
        {
            Array.Sort(Data, 0, Count, Comparer<T>.Create(_comparison));
        }

        public BBSimpleList<TResult> Select<TResult>(Func<T, TResult> _selector)
        {
            var result = new BBSimpleList<TResult>(Count);
            for (int i = 0; i < Count; ++i)
                result.Add(_selector(Data[i]));
            return result;
        }

        public bool SequenceEqual(BBSimpleList<T> _other)
        {
            if (_other.Count != Count)
                return false;
            for (int i = 0; i < Count; ++i)
                if (!EqualityComparer<T>.Default.Equals(Data[i], _other.Data[i]))
                    return false;
            return true;
        }

        public int FindIndex(Predicate<T> _match)
        {
            for (int i = 0; i < Count; ++i)
                if (_match(Data[i])) return i;
            return -1;
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; ++i)
                yield return Data[i];
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
