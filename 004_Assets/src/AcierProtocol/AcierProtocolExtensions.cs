using System;

namespace AcierProtocol
{
  /// <summary>
  /// The protocol's repeated fields are arrays: LorviVanExtensions' helpers, with a null array taken as empty.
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
      return _array != null && _array.Contains(_item);
    }

    /// <summary>
    /// The first item that matches, or the default when none does.
    /// </summary>
    public static T Find<T>(T[] _array, Func<T, bool> _match)
    {
      return _array == null ? default(T) : _array.Find(x => _match(x));
    }

    /// <summary>
    /// The first item that matches; none matching throws.
    /// </summary>
    public static T First<T>(T[] _array, Func<T, bool> _match)
    {
      return (_array ?? new T[0]).First(x => _match(x));
    }

    public static T[] Where<T>(T[] _array, Func<T, bool> _match)
    {
      return _array == null ? new T[0] : _array.Where(x => _match(x));
    }
  }
}
