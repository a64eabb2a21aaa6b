/*
 * Extension and static helpers for Unity components and general objects: component and
 * child-transform lookups, running a delegate only when an object is set or has a given type,
 * casts, list clearing, condition checks that hand back their condition, and a string hash.
 * FindChildCached and GetComponentLimitedRecursive both walk the hierarchy depth-first, children
 * in index order, and stop at the first match. The Verify, VerifyOrExit and NotNullOrExit
 * overloads chain into one another and return the checked condition or object, so they can sit
 * inside expressions.
 */
using Assets.Scripts.Engine.ExtensionMethods;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SolraDor.Logging;

namespace Assets.Scripts.Engine
{
  #region extensions
  static public class Helpers
  {
    public static T ForceGetComponent<T> ( this GameObject _go ) where T : Component
    {
      return _go.GetComponent<T> ().ForceSet ();
    }

    public static T ForceGetComponent<T> ( this GameObject _go, string _msg ) where T : Component
    {
      return _go.GetComponent<T> ().ForceSet ( _msg );
    }

    public static T ForceGetComponent<T> ( this Component _component ) where T : Component
    {
      return _component.GetComponent<T> ().ForceSet ();
    }

    public static T ForceGetComponent<T> ( this Component _component, string _msg ) where T : Component
    {
      return _component.GetComponent<T> ().ForceSet ( _msg );
    }

    /// <summary>
    /// The cache maps a name's string hash to a transform and must be non-null; it persists across
    /// calls, so a name already recorded returns that transform whatever _transform the search
    /// starts from.
    /// </summary>
    public static Transform FindChildCached ( this Transform _transform, string _name, ref Dictionary<int, Transform> _cache )
    {
      int nameHashcode = _name.GetHashCode();
      if ( _cache.ContainsKey( nameHashcode ) )
      {
        return _cache[nameHashcode];
      }

      var transformName = _transform.name;
      int transformHashCode = transformName.GetHashCode();

      // Each visited transform is recorded under its own name hash before the match test, so even
      // a failed search fills the cache, and the first transform visited with a given name keeps
      // the entry.
      if ( !_cache.ContainsKey( transformHashCode ) )
        _cache.Add( transformHashCode, _transform );

      if ( nameHashcode == transformHashCode )
        return _transform;

      for ( int i = 0; i < _transform.childCount; i++ )
      {

        Transform c = _transform.GetChild( i );
        Transform r = c.FindChildCached( _name, ref _cache );
        if ( r != null )
          return r;
      }

      return null;
    }
    public static T GetComponentLimitedRecursive<T> ( this GameObject _gameObject, int _maxLevel = 3, int _level = 0 ) where T : MonoBehaviour
    {
      // Levels run from 0 up to _maxLevel inclusive; with the default 3 the object and three
      // levels of descendants are searched, and a call at level 4 returns null.
      if ( _level > _maxLevel )
      {
        return null;
      }

      T behaviour = _gameObject.GetComponent<T>();
      if ( behaviour != null )
      {
        return behaviour;
      }

      var transform = _gameObject.transform;
      for ( int i = 0; i < transform.childCount; i++ )
      {
        var child = transform.GetChild( i );
        behaviour = GetComponentLimitedRecursive<T>( child.gameObject, _maxLevel, _level + 1 );
        if ( behaviour != null )
        {
          return behaviour;
        }
      }

      return null;
    }

    #region do if

    public static bool DoIfIs<T> ( this object _obj, Action<T> _action ) where T : class
    {
      // Both null and an object of another type fail the as-cast, so DoIfIs<string,int>(5, s =>
      // s.Length) returns 0 without calling the delegate.
      var t = _obj as T;
      if ( t == null )
      {
        return false;
      }

      _action ( t );
      return true;
    }

    public static TResult DoIfIs<T, TResult> ( this object _obj, Func<T, TResult> _action ) where T : class
    {
      var t = _obj as T;
      if ( t == null )
      {
        return default( TResult );
      }

      return _action ( t );
    }

    public static TResult DoIfIs<T, TResult> ( this object _obj, Func<T, TResult> _action, TResult _defaultResult ) where T : class
    {
      var t = _obj as T;
      if ( t == null )
      {
        return _defaultResult;
      }

      return _action ( t );
    }



    public static bool DoIfSet<T> ( this T _obj, Action<T> _action ) where T : class
    {
      // With only a class constraint, == here compares references and does not use a type's own
      // operator overload.
      if ( _obj == null )
      {
        return false;
      }

      _action ( _obj );
      return true;
    }

    public static TResult DoIfSet<T, TResult> ( this T _obj, Func<T, TResult> _action ) where T : class
    {
      if ( _obj == null )
      {
        return default( TResult );
      }

      return _action ( _obj );
    }

    public static TResult DoIfSet<T, TResult> ( this T _obj, Func<T, TResult> _action, TResult _defaultResult ) where T : class
    {
      if ( _obj == null )
      {
        return _defaultResult;
      }

      return _action ( _obj );
    }

    #endregion

    #region Typecasts

    public static T Cast<T> ( this object _obj )
    {
      // A direct cast, which throws InvalidCastException on a type mismatch, whereas As returns
      // null.
      return ( T ) _obj;
    }

    public static T As<T> ( this object _obj ) where T : class
    {
      return _obj as T;
    }

    public static T ForceSet<T> ( this T _obj ) where T : class
    {
      return _obj;
    }

    public static T ForceSet<T> ( this T _obj, string _msg ) where T : class
    {
      return _obj;
    }

    #endregion

    #region Collections

    public static void ClearIfNotEmpty ( this System.Collections.IList _this )
    {
      // A null list is ignored, and Clear runs only when the list holds at least one element.
      if ( _this == null )
      {
        return;
      }

      if ( _this.Count > 0 )
      {
        _this.Clear ();
      }
    }

    /// <summary>
    /// Same null and empty handling as the IList overload, for BBList.
    /// </summary>
    public static void ClearIfNotEmpty<T> ( this BBList<T> _this )
    {
      if ( _this == null )
      {
        return;
      }

      if ( _this.Count > 0 )
      {
        _this.Clear ();
      }
    }

    #endregion Collections

    #region Assertion, exits, ouputs

    public static bool Verify ( bool _condition )
    {
      return Verify ( _condition, "Verify" );
    }

    public static bool Verify ( bool _condition, string _str )
    {
      // A failed check is passed to the channel overload on the Fatal channel; the condition is
      // returned either way.
      if ( !_condition )
        Verify ( false, ChannelLogger.EChannel.Fatal, _str );

      return _condition;
    }

    public static bool Verify ( bool _condition, ChannelLogger.EChannel _channel, string _str, params object[] _params )
    {

      return _condition;
    }

    public static bool Verify ( bool _condition, string _str, params object[] _params )
    {
      return _condition;
    }

    public static bool VerifyOrExit ( bool _condition )
    {
      return Verify ( _condition );
    }

    public static bool VerifyOrExit ( bool _condition, string _str )
    {
      return Verify ( _condition, _str );
    }

    public static bool VerifyOrExit ( bool _condition, ChannelLogger.EChannel _channel, string _str, params object[] _params )
    {
      return Verify ( _condition, _channel, _str, _params );
    }

    public static T NotNullOrExit<T> ( T _object ) where T : class
    {
      // The object is returned whether or not the check passes.
      VerifyOrExit ( _object != null );
      return _object;
    }

    public static T NotNullOrExit<T> ( T _object, string _str ) where T : class
    {
      VerifyOrExit ( _object != null, _str );
      return _object;
    }

    public static T NotNullOrExit<T> ( T _object, string _str, ChannelLogger.EChannel _channel, params object[] _params ) where T : class
    {
      VerifyOrExit ( _object != null, _channel, _str, _params );
      return _object;
    }

    #endregion Assertion, exits, ouputs

    public static int GetBbHashCode ( this string _str )
    {
      int result = 0;

      // Null and empty strings give 0; otherwise the uint checksum is reinterpreted as int in an
      // unchecked context, so values above int.MaxValue turn negative, e.g. 0xFFFFFFFF gives -1.
      if ( !string.IsNullOrEmpty( _str ) )
      {
        uint bb = StringCRC32.ComputeLowerCase( _str );
        result = (int) bb;
      }

      return result;
    }
    
    public static string GetBuildType ()
    {
        return "Standalone - Android";
    }
  }

  public static class LayerPresets
  {
    /// <summary>
    /// LayerMask is a struct, so the preset is copied once when the type is initialised, and later
    /// changes to the source are not seen here.
    /// </summary>
    public static readonly LayerMask VisibilityCheckLayersMaskPreset = Layers.StaticCollidersLayersMaskPreset;
    public static void Init ()
    {
    }
  }
  #endregion extensions
}
