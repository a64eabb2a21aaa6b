/*
 * A roaming camera variant built on CameraStateBase_Solnotor. Its constructor sets the lead,
 * offset, damping, realign and field-of-view tuning. RetargetCharacterLookAt also turns the
 * player's head toward where the camera looks.
 */
using SolraDor.Utils;
using UnityEngine;

public class CameraStateRoaming_Solnotor : CameraStateBase_Solnotor
{
    /// <summary>
    /// When false, RetargetCharacterLookAt returns at once and leaves the animator's look-at
    /// untouched.
    /// </summary>
    public bool EnableLookAt = true;

    public CameraStateRoaming_Solnotor()
    {
        LeadDistance = 1.75f;
        LeadDamping = 0.5f;
        PositionDamping = 0.1f;
        PositionOffset = new Vector3(0f, 2f, -3.5f);
        PositionOffsetForward = new Vector3(0f, 12f, -6f);
        PositionOffsetBack = new Vector3(0f, 2f, -1f);
        LookAtDamping = 0.1f;
        LookAtOffset = new Vector3(0f, 0.5f, 1f);
        LookAtOffsetForward = new Vector3(0f, 6f, 0f);
        LookAtOffsetBack = new Vector3(0f, 2f, 1f);
        ZoomDamping = 0.1f;
        ZoomDragDistance = 0.25f;
        RotateDragDistance = 0.45f;
        AutoRealign = true;
        MaxAngleToRealign = 120f;
        RealignDamping = 0.2f;
        MinRealignSpeed = 0.1f;
        MaxRealignSpeed = 0.6f;
        Fov = 60f;
        FovForward = 70f;
        FovBack = 70f;
    }

    public override AcierCameraController.ECameraState StateType
    {
        get
        {
            return AcierCameraController.ECameraState.Roaming;
        }
    }

    protected override void RetargetCharacterLookAt()
    {
        if (!EnableLookAt)
        {
            return;
        }
        NavMeshAgent navMeshAgent = AcierCameraController.NavMeshAgent;
        // The look-at weight fades to 0 while the agent follows a path and back to 1 when it has
        // none.
        m_characterLookAtWeight = Mathf.Lerp(m_characterLookAtWeight, navMeshAgent.hasPath ? 0f : 1f, GetDampingFactor(Singleton<global::SolraDor.Utils.Timer>.Instance.deltaTime, 1f, 0.3f));
        Vector3 point = CurrentRotation * Vector3.forward;
        point.y = 0f;
        point.Normalize();
        Animator animator = LogicMain.PlayerEntity.UnityComponentCache.AnimationController.Animator;
        animator.SetLookAtWeight(m_characterLookAtWeight, 0.3f, 0.9f, 1f, 1f);
        // The look point sits 1.8 above the agent and 20 units out along the camera's flat
        // forward. It is then lowered by up to 20 as the clamped zoom goes from 0 to 1; at zoom
        // 0.5 it ends 8.2 below the agent's origin.
        animator.SetLookAtPosition(navMeshAgent.transform.position + Vector3.up * 1.8f + point * 20f - Vector3.up * Mathf.Clamp01(m_zoomAmount) * 20f);
    }
}
