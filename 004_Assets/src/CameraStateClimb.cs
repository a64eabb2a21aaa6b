/*
 * Climbing camera state: it faces along the rotation of the off-mesh link the current climb task
 * uses, centres its reference on the spine bone, and limits how far the camera's yaw may stray
 * from that facing.
 */
using Assets.Scripts.Mission.Camera;
using SolraDor;
using SolraDor.Utils;
using UnityEngine;
using Unity_Debug = UnityEngine.Debug;

/// <summary>
/// Camera state for climbing/mounting/dismount.
/// </summary>
public class CameraStateClimb : CameraStateAutoRotation
{
  [SerializeField]
  public ClimbValues m_climbValues = new ClimbValues();

  /// <summary>
  /// Tells what camera state this is (i.e normal, bench, climb, combat...)
  /// </summary>
  public override AcierCameraController.ECameraState StateType
  {
    get { return AcierCameraController.ECameraState.Climb; }
  }

  public override void CopyFrom( ICameraState _src )
  {
    base.CopyFrom( _src );
    CameraStateClimb src = (CameraStateClimb)_src;

    m_climbValues.CopyFrom( src.m_climbValues );
  }

  protected override void FetchAgentFacing()
  {
    // When the current task is not a climb task, m_agentFacing keeps its previous value.
    AnimationTaskClimb animationTaskClimb = CameraStateHelper.CurrentAnimationTask as AnimationTaskClimb;
    if( animationTaskClimb != null )
    {
      m_agentFacing = FlatDirection( animationTaskClimb.OffMeshLinkEntity.Rotation );
    }
  }

  protected override void CalculateReference()
  {
    // Assigned before the base call so the base reference calculation sees the spine position.
    m_referenceTargetPosition = AcierCameraController.Animator.GetBoneTransform( HumanBodyBones.Spine ).position;
    base.CalculateReference();
  }

  protected override Vector3 CalculateRealignDirection()
  {
    // Beyond the limit, the nearer of the two boundary directions (facing turned by +max or -max
    // yaw) is returned; at 100 degrees off with a limit of 60, the nearer boundary is 40 degrees
    // away.
    if( Vector3.Angle( m_cameraForward, m_agentFacing ) > m_climbValues.maxUserYawAngle )
    {
        Vector3 leftmost = Quaternion.Euler( 0, m_climbValues.maxUserYawAngle, 0 ) * m_agentFacing;
        Vector3 rightmost = Quaternion.Euler( 0, -m_climbValues.maxUserYawAngle, 0 ) * m_agentFacing;
      float leftmostAngle = Vector3.Angle( m_cameraForward, leftmost );
      float rightmostAngle = Vector3.Angle( m_cameraForward, rightmost );
      bool turnLeft = leftmostAngle < rightmostAngle;
      return turnLeft ? leftmost : rightmost;
    }

    return m_cameraForward;
  }
}
