/*
 * Holds the serializable bench camera offset and copies it from another instance, field by field.
 */
using System;
using UnityEngine;

[Serializable]
public class BenchValues
{
  [SerializeField]
  public Vector3 benchCenterOffset = new Vector3( -0.25f, 0, 0 ); // Offset from bench center to reference
  #region Internal methods

  public void CopyFrom( BenchValues _other )
  {
    benchCenterOffset = _other.benchCenterOffset;
  }
  #endregion
}
