using System;
using System.Collections.Generic;

namespace AcierProtocol
{
  /// <summary>
  /// The protocol's repeated fields are arrays: helpers to grow and search them.
  /// </summary>
  public static class AcierProtocolExtensions
  {
    /// <summary>
    /// A new array: the items of _array (none when null), then _item.
    /// </summary>
    public static T[] Add<T>(T[] _array, T _item)
    {
      T[] result = new T[(_array == null ? 0 : _array.Length) + 1];
      if (_array != null)
        Array.Copy(_array, result, _array.Length);
      result[result.Length - 1] = _item;
      return result;
    }

    public static bool Contains<T>(T[] _array, T _item)
    {
      return _array != null && Array.IndexOf(_array, _item) >= 0;
    }

    /// <summary>
    /// The first item that matches, or the default when none does.
    /// </summary>
    public static T Find<T>(T[] _array, Func<T, bool> _match)
    {
      if (_array != null)
        foreach (T item in _array)
          if (_match(item))
            return item;
      return default(T);
    }

    /// <summary>
    /// The first item that matches; none matching throws.
    /// </summary>
    public static T First<T>(T[] _array, Func<T, bool> _match)
    {
      if (_array != null)
        foreach (T item in _array)
          if (_match(item))
            return item;
      throw new InvalidOperationException("No element matches");
    }

    public static T[] Where<T>(T[] _array, Func<T, bool> _match)
    {
      var result = new List<T>();
      if (_array != null)
        foreach (T item in _array)
          if (_match(item))
            result.Add(item);
      return result.ToArray();
    }
  }
}
