using System;
using UnityEngine;

[Serializable]
public class ClimbValues
{
  /// <summary>
  /// Half-width of the allowed cone. 60 permits 120 degrees in total around the facing.
  /// </summary>
  [SerializeField]
  public float maxUserYawAngle = 60; // In degrees. User camera input cannot turn the camera this much beyond the forward direction in the x,z plane.
  #region Internal methods

  public void CopyFrom( ClimbValues _other )
  {
    maxUserYawAngle = _other.maxUserYawAngle;
  }
  #endregion
}
