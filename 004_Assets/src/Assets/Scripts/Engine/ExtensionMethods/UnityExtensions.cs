/*
 * Extension helpers for Unity objects: enumerating a transform's direct children, measuring the
 * renderers under a GameObject relative to its local scale, scaling rectangles, reparenting with a
 * reset local transform, formatting colours as hex, and converting between ground-plane 2D vectors
 * and 3D vectors. Every ParentTo overload funnels into the Transform-to-Transform one, which alone
 * sets the parent and resets position, rotation and scale.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Assets.Scripts.Engine.ExtensionMethods
{
  public static class UnityExtensions
  {
    /// <summary>
    /// Lazy iterator: children are read only during enumeration and childCount is checked on every
    /// step, so adding or removing children mid-enumeration changes what is returned.
    /// </summary>
    public static IEnumerable<GameObject> GetChildren( this Transform _owner )
    {
      for ( int i = 0; i < _owner.childCount; i++ )
      {
        yield return _owner.GetChild( i ).gameObject;
      }
    }

    public static Vector3 ComputeMeshSize( this GameObject _gameObject )
    {
      var size = Vector3.zero;

      var renderers = _gameObject.GetComponentsInChildren<Renderer>();
      foreach ( var renderer in renderers )
      {
        var renderSize = renderer.bounds.size;
        // Takes the component-wise maximum of each renderer's world-space size, not the size of
        // their union; sizes (2,1,1) and (1,3,1) give (2,3,1).
        size = Vector3.Max( renderSize, size );
      }

      var lossySize = _gameObject.transform.localScale;
      size.x /= lossySize.x;
      size.y /= lossySize.y;

      return size;
    }

    public static Bounds ComputeMeshBounds( this GameObject _gameObject )
    {
      // Starts from the first renderer's bounds; with no renderers a default Bounds at the world
      // origin with zero size is used.
      var renderers = _gameObject.GetComponentsInChildren<Renderer>();
      var bounds = renderers.Length > 0 ? renderers[0].bounds : new Bounds();

      foreach ( var renderer in renderers )
      {
        // The first renderer is encapsulated a second time, which leaves the bounds unchanged; the
        // loop grows the box to cover every renderer.
        bounds.Encapsulate( renderer.bounds );
      }

      var lossyScale = _gameObject.transform.localScale;
      var invScale = new Vector3( 1.0f / lossyScale.x, 1.0f / lossyScale.y, 1.0f / lossyScale.z );
      bounds.extents = Vector3.Scale( bounds.extents, invScale );
      // The centre is divided by the scale too, so a box centred at world (4,0,0) under scale
      // (2,1,1) ends up centred at (2,0,0).
      bounds.center = Vector3.Scale( bounds.center, invScale );
      return bounds;
    }

    public static Rect Scale( this Rect _rect, float _scale )
    {
      // Position and size scale alike: Rect(1,2,3,4) scaled by 2 gives Rect(2,4,6,8).
      return new Rect( _rect.xMin * _scale, _rect.yMin * _scale, _rect.width * _scale, _rect.height * _scale );
    }

    public static Rect Scale( this Rect _rect, Vector2 _scale )
    {
      return new Rect( _rect.xMin * _scale.x, _rect.yMin * _scale.y, _rect.width * _scale.x, _rect.height * _scale.y );
    }

    public static void ParentTo ( this Transform _child, Transform _parent )
    {
      _child.parent = _parent;
      _child.localPosition = Vector3.zero;
      _child.localRotation = Quaternion.identity;
      _child.localScale = Vector3.one;
    }

    public static void ParentTo ( this GameObject _child, Transform _parent )
    {
      ParentTo( _child.transform, _parent );
    }

    public static void ParentTo ( this GameObject _child, GameObject _parent)
    {
      ParentTo( _child.transform, _parent.transform );
    }

    public static void ParentTo(this GameObject _child, Component _parent)
    {
      ParentTo(_child.transform, _parent.transform);
    }

    public static void ParentTo ( this Transform _child, GameObject _parent )
    {
      ParentTo( _child, _parent.transform );
    }

    public static void ParentTo(this Transform _child, Component _parent)
    {
      ParentTo(_child, _parent.transform);
    }

    public static string ColorToHex ( this Color32 _color )
    {
      // Alpha is ignored and each channel becomes two uppercase hex digits, so
      // Color32(255,128,0,a) gives "#FF8000".
      string hex = _color.r.ToString( "X2" ) + _color.g.ToString( "X2" ) + _color.b.ToString( "X2" );
      return "#" + hex;
    }

    public static void DestroyAuto( this UnityEngine.Object _object )
    {
      // Use this method to destroy objects instead of Destroy and DestroyImmediate.
      Object.Destroy( _object );
    }

    public static Vector2 To2D ( this Vector3 _vec )
    {
        // Drops the height and keeps the X/Z ground plane: (1,2,3) becomes (1,3).
        return new Vector2( _vec.x, _vec.z );
    }

    public static Vector3 To3D ( this Vector2 _vec, float _y = 0 )
    {
        // The 2D y goes to z and _y fills the height, so (1,3) with _y 2 gives (1,2,3).
        return new Vector3( _vec.x, _y, _vec.y );
    }
  }

  public static class VectorExtensions
  {
    public static string ToVectorString( this Vector3 _vector )
    {
      // Floats are formatted with the current culture, so the decimal separator follows that
      // culture.
      return string.Format( "{0}:{1}:{2}", _vector.x, _vector.y, _vector.z );
    }
  }
}
