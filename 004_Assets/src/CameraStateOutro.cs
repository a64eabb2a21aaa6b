/*
 * A camera state that copies the pose of the Outro object's animated transform and its target
 * field of view every frame, and hides the barriers while it runs. StartState samples the
 * animation, reads the first pose, then finds the BarrierManager and hides it. EndState shows that
 * same manager again.
 */
using Assets.Scripts.Mission.Camera;
using UnityEngine;

public class CameraStateOutro : CameraStateBase
{
    private Animation m_animation;
    private BarrierManager m_cachedBarrierMgr;

    public CameraStateOutro()
    {}

    public override bool DrawAvatar
    {
        get { return true; }
    }

    public override AcierCameraController.ECameraState StateType
    {
        get { return AcierCameraController.ECameraState.Outro; }
    }

    /// <summary>
    /// Nothing is copied, because all output comes from the animation.
    /// </summary>
    public override void CopyFrom(ICameraState _src) {}

    public override void StartState(ICameraState _previous)
    {
        base.StartState(_previous);

        m_animation = Outro.Instance.gameObject.GetComponent<Animation>();
        // Sampling applies the animation's current state at once, so the transform read next
        // already holds a valid pose before the first update.
        m_animation.Sample();

        m_outputPosition = m_animation.transform.position;
        m_outputRotation = m_animation.transform.rotation;
        m_outputFieldOfView = Outro.Instance.TargetCameraFov;

        // hide barriers during the outro
        m_cachedBarrierMgr = Object.FindObjectOfType<BarrierManager>();
        // The manager is cached so that EndState can show the same instance again. If none exists,
        // both steps are skipped.
        if (m_cachedBarrierMgr != null)
            m_cachedBarrierMgr.SetVisible(false);
    }

    public override void UpdateState()
    {
        base.UpdateState();

        // Follows the animated transform and the Outro's target field of view every frame.
        m_outputPosition = m_animation.transform.position;
        m_outputRotation = m_animation.transform.rotation;
        m_outputFieldOfView = Outro.Instance.TargetCameraFov;
    }

    public override void EndState()
    {
        if (m_cachedBarrierMgr != null)
            m_cachedBarrierMgr.SetVisible(true);
    }
}
