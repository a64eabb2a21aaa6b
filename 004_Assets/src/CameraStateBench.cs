using System.Collections.Generic;
using Assets.Scripts.Mission.Camera;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Mission.UI;
using SharedBaseLib;
using SolraDor;
using SolraDor.Utils;
using UnityEngine;
using Unity_Debug = UnityEngine.Debug;

/// <summary>
/// Camera state for benches used as hiding spots.
/// </summary>
public class CameraStateBench : CameraStateHidingSpot
{
  [SerializeField]
  public BenchValues m_benchValues = new BenchValues();

  /// <summary>
  /// Return false to not draw character outlines.
  /// </summary>
  public override bool Outlines
  {
    get { return false; }
  }

  /// <summary>
  /// Return true to try prevent clipping in walls.
  /// </summary>
  public override bool SpherecastAvoidance
  {
      get
      {
          return true;
      }
  }

  public override AcierCameraController.ECameraState StateType
  {
    get { return AcierCameraController.ECameraState.Bench; }
  }

  /// <summary>
  /// Falls back to the last non-null bench, so the state still has a bench when Current is cleared.
  /// EndState resets it.
  /// </summary>
  private Bench cachedBench
  {
    get
    {
      Bench bench = Singleton<HotspotService>.Instance.BenchManager.Current;

      if( bench == null )
      {
        return m_cachedBench;
      }
      else
      {
        return m_cachedBench = bench;
      }
    }
  }

  private Bench m_cachedBench;

  public CameraStateBench()
  {
    // Yaw candidates of 0, 90 and 180 degrees only.
    m_orientationCandidates = new List<Quaternion>()
        {
            Quaternion.Euler( 0, 0, 0 ),
            Quaternion.Euler( 0, 90, 0 ),
            Quaternion.Euler( 0, 180, 0 ),
        };
  }

  public override void CopyFrom( ICameraState _src )
  {
    base.CopyFrom( _src );
    // The cast throws if _src is not a CameraStateBench.
    CameraStateBench src = (CameraStateBench)_src;

    m_benchValues.CopyFrom( src.m_benchValues );
  }

  public override void EndState()
  {
    m_cachedBench = null;
  }

  // Calculates the world position of the hiding spot according to the derived class
  public override Vector3 CalculateHidingSpotPosition()
  {
    return cachedBench.InteractionLocators.Center.transform.position;
  }

  // Calculates the world rotation of the hiding spot according to the derived class
  public override Quaternion CalculateHidingSpotRotation()
  {
    return cachedBench.InteractionLocators.Center.transform.rotation;
  }

  // Calculates the reference position of the hiding spot according to the derived class
  // In this case, the reference position is the position of the bench with a small offset
  // to focus the camera on the bench and not on the character.
  public override Vector3 CalculateHidingSpotReferencePosition()
  {
    // The default (-0.25, 0, 0) moves the reference 0.25 units along the bench's local -x axis.
    return CalculateHidingSpotPosition() + CalculateHidingSpotRotation() * m_benchValues.benchCenterOffset;
  }
}
