/*
 * Follows the character's spine while jumping down. The orbit reference is damped toward it with a
 * fixed factor of 1, instead of a distance-based factor like the combat state's.
 */
using Assets.Scripts.Mission.Camera;
using UnityEngine;

public class CameraStateJumpDown : CameraStateOrbit
{
    public CameraStateJumpDown()
    { }

    public override AcierCameraController.ECameraState StateType
    {
        get { return AcierCameraController.ECameraState.JumpDown; }
    }

    protected override void CalculateReference()
    {
        // follow at a constant distance from the character
        m_referenceTargetPosition = AcierCameraController.Animator.GetBoneTransform(HumanBodyBones.Spine).position;

        m_referenceDampedPosition = Damping.Damp(m_referenceDampedPosition, m_referenceTargetPosition, m_orbitValues.referenceDamping, 1.0f);

        if (Debugging)
        {
            DrawReferenceDebugging();
        }
    }
}
