using System;
using System.Collections.Generic;

namespace SharedBaseLib.System.Extensions
{
    /// <summary>
    /// List helpers that return new lists rather than lazy sequences.
    /// </summary>
    public static class IListExtensions
    {
        public static List<T> Where<T>(this IList<T> _list, Func<T, bool> _predicate)
        {
            var result = new List<T>();
            for (int i = 0; i < _list.Count; ++i)
                if (_predicate(_list[i]))
                    result.Add(_list[i]);
            return result;
        }

        public static bool Any<T>(this IList<T> _list, Func<T, bool> _predicate)
        {
            for (int i = 0; i < _list.Count; ++i)
                if (_predicate(_list[i]))
                    return true;
            return false;
        }

        /// <summary>
        /// The first element that matches; none matching throws, as LINQ's First does.
        /// </summary>
        public static T First<T>(this IList<T> _list, Func<T, bool> _predicate)
        {
            for (int i = 0; i < _list.Count; ++i)
                if (_predicate(_list[i]))
                    return _list[i];
            throw new InvalidOperationException("No element matches");
        }

        public static List<T> Concat<T>(this IList<T> _first, IList<T> _second)
        {
            var result = new List<T>(_first);
            result.AddRange(_second);
            return result;
        }

        public static List<T> ToList<T>(this IEnumerable<T> _items)
        {
            return new List<T>(_items);
        }

        public static List<TResult> Select<T, TResult>(this IEnumerable<T> _items, Func<T, TResult> _selector)
        {
            var result = new List<TResult>();
            foreach (var item in _items)
                result.Add(_selector(item));
            return result;
        }

        public static T FirstOrDefault<T>(this IList<T> _list, Func<T, bool> _predicate)
        {
            for (int i = 0; i < _list.Count; ++i)
                if (_predicate(_list[i]))
                    return _list[i];
            return default(T);
        }

        /// <summary>
        /// A new list sorted by the key with the comparison; equal keys keep their order.
        /// </summary>
        public static List<T> OrderBy<T, TKey>(this IList<T> _list, Func<T, TKey> _key, Comparison<TKey> _comparison)
        {
            return new List<T>(global::System.Linq.Enumerable.OrderBy(_list, _key, Comparer<TKey>.Create(_comparison)));
        }

        /// <summary>
        /// A new list of the elements not in the other sequence, in their order.
        /// </summary>
        public static List<T> Except<T>(this IList<T> _list, IEnumerable<T> _other)
        {
            var excluded = new HashSet<T>(_other);
            var result = new List<T>();
            for (int i = 0; i < _list.Count; ++i)
                if (!excluded.Contains(_list[i]))
                    result.Add(_list[i]);
            return result;
        }
    }
}
