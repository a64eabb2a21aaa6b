/*
 * Array helpers that mirror LINQ and list operations on plain arrays using index loops. Methods
 * that add or remove return an array that may be new, so callers must keep the returned value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SharedBaseLib.System.Extensions;

namespace AcierProtocol {

    public static class LorviVanExtensions {

        public static int Count<T>(this T[] _array, Predicate<T> _predicate) {
            int count = 0;
            for (int i = 0; i < _array.Length; ++i) {
                if (_predicate(_array[i])) {
                    ++count;
                }
            }
            return count;
        }

        public static T Find<T>(this T[] _array, Predicate<T> _predicate) {
            for (int i = 0; i < _array.Length; ++i) {
                if (_predicate(_array[i])) {
                    return _array[i];
                }
            }
            // No match yields default(T), unlike First, which throws.
            return default(T);
        }

        /// <summary>
        /// Counts in a first pass to size the result exactly, then copies in a second, so the
        /// predicate runs twice per element.
        /// </summary>
        public static T[] Where<T>(this T[] _array, Predicate<T> _predicate) {
            int count = 0;
            for (int i = 0; i < _array.Length; ++i) {
                if (_predicate(_array[i])) {
                    ++count;
                }
            }
            T[] result = new T[count];
            int index = 0;
            for (int i = 0; i < _array.Length; ++i) {
                if (_predicate(_array[i])) {
                    result[index++] = _array[i];
                }
            }
            return result;
        }

        /// <summary>
        /// For length 4 and index 1, element 0 is copied, then elements 2 and 3 move into slots 1
        /// and 2. For the last index, the second copy is skipped.
        /// </summary>
        public static T[] RemoveAt<T>(this T[] _source, int _index) {
            T[] dest = new T[_source.Length - 1];
            if (_index >= 0) {
                Array.Copy(_source, 0, dest, 0, _index);
            }
            if (_index < _source.Length - 1) {
                Array.Copy(_source, _index + 1, dest, _index, _source.Length - _index - 1);
            }
            return dest;
        }

        /// <summary>
        /// Only the first element equal to _obj is removed. A null _obj or no match returns the
        /// same array.
        /// </summary>
        public static T[] Remove<T>(this T[] _source, T _obj) where T : class {
            if (_obj != null) {
                for (int i = 0; i < _source.Length; ++i) {
                    if (Object.Equals(_obj, _source[i])) {
                        _source = _source.RemoveAt(i);
                        break;
                    }
                }
            }
            return _source;
        }

        public static T First<T>(this T[] _array, Predicate<T> _predicate) {
            for (int i = 0; i < _array.Length; ++i) {
                if (_predicate(_array[i])) {
                    return _array[i];
                }
            }
            // Throws when nothing matches, whereas Find returns default(T).
            throw new Exception("Not found");
        }

        public static int FindIndex<T>(this T[] _array, Predicate<T> _predicate) {
            for (int i = 0; i < _array.Length; ++i) {
                if (_predicate(_array[i])) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The static Object.Equals lets both the item and the elements be null.
        /// </summary>
        public static Boolean Contains<T>(this T[] _array, T _item) {
            for (int i = 0; i < _array.Length; ++i) {
                if (Object.Equals(_item, _array[i])) {
                    return true;
                }
            }
            return false;
        }

        public static Boolean Exists<T>(this T[] _array, Predicate<T> _predicate) {
            for (int i = 0; i < _array.Length; ++i) {
                if (_predicate(_array[i])) {
                    return true;
                }
            }
            return false;
        }

        public static Int32 IndexOf<T>(this T[] _array, T _item) {
            for (int i = 0; i < _array.Length; ++i) {
                if (Object.Equals(_item, _array[i])) {
                    return i;
                }
            }
            return -1;
        }

        public static T[] AddRange<T>(this T[] _array, IEnumerable<T> _items) {
            int origLength = _array.Length;
            T[] itemsArray = _items.ToArray();
            // Array.Resize gives the array its new length before the items are copied to the end,
            // starting at the old length.
            Array.Resize(ref _array, origLength + itemsArray.Length);
            Array.Copy(itemsArray.ToArray(), 0, _array, origLength, itemsArray.Length);
            return _array;
        }

        public static T[] AddRange<T>(this T[] _array, IList<T> _items) {
            int origLength = _array.Length;
            Array.Resize(ref _array, origLength + _items.Count);
            Array.Copy(_items.ToArray(), 0, _array, origLength, _items.Count);
            return _array;
        }

        public static T[] AddRange<T>(this T[] _array, T[] _items) {
            int origLength = _array.Length;
            Array.Resize(ref _array, origLength + _items.Length);
            Array.Copy(_items.ToArray(), 0, _array, origLength, _items.Length);
            return _array;
        }

        public static T[] Add<T>(this T[] _array, T _item) {
            int origLength = _array.Length;
            Array.Resize(ref _array, origLength + 1);
            // The slot that Resize added at the end receives the item.
            _array[_array.Length - 1] = _item;
            return _array;
        }

        public static Boolean ArrayEqual<T>(this T[] _lhs, T[] _rhs) {
            return ArrayEqual(_lhs, _rhs, (_x, _y) => Object.Equals(_x, _y));
        }

        /// <summary>
        /// Two null arrays are equal and one null array is not. Otherwise the lengths must match
        /// and _compare must hold for every pair at the same index.
        /// </summary>
        public static Boolean ArrayEqual<T>(this T[] _lhs, T[] _rhs, Func<T, T, bool> _compare) {
            if ((_lhs == null) && (_rhs == null)) {
                return true;
            }
            if ((_lhs == null) || (_rhs == null)) {
                return false;
            }
            if (_lhs.Length != _rhs.Length) {
                return false;
            }
            for (int i = 0; i < _lhs.Length; ++i) {
                if (!_compare(_lhs[i], _rhs[i])) {
                    return false;
                }
            }
            return true;
        }
    }
}
