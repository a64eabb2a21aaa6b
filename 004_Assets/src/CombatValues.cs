using System;
using UnityEngine;

[Serializable]
public class CombatValues
{
  [SerializeField]
  public float referenceMinThreshold = 0.1f; // Do not move reference target if it gets too close
  [SerializeField]
  public float referenceMaxThreshold = 2.0f; // Move reference target towards max if it gets too far away
  [SerializeField]
  public float minDistanceFromObstacles = 0.35f; // Distance to keep from colliders
  [SerializeField]
  public float orientationLockTimeWhenReleaseRotation = 1.5f; // Seconds to keep current agent rotation before adjusting
  /// <summary>
  /// Not marked SerializeField, but as a public field Unity still serializes it.
  /// </summary>
  public float maxTargetDistance = 4; // Max distance from character to target
  #region Internal methods

  /// <summary>
  /// Copies every field. A new field must be added here too, or copied states keep their own value.
  /// </summary>
  public void CopyFrom( CombatValues _other )
  {
    referenceMinThreshold = _other.referenceMinThreshold;
    referenceMaxThreshold = _other.referenceMaxThreshold;
    minDistanceFromObstacles = _other.minDistanceFromObstacles;
    orientationLockTimeWhenReleaseRotation = _other.orientationLockTimeWhenReleaseRotation;
    maxTargetDistance = _other.maxTargetDistance;
  }
  #endregion
}
