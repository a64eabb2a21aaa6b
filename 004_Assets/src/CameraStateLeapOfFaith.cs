/*
 * An orbit variant for the leap-of-faith state that turns outlines off and pivots the orbit on the
 * animator's spine bone instead of the agent position.
 */
using UnityEngine;

public class CameraStateLeapOfFaith : CameraStateOrbit
{
    public CameraStateLeapOfFaith()
    { }

    public override AcierCameraController.ECameraState StateType
    {
        get { return AcierCameraController.ECameraState.LeapOfFaith; }
    }

    public override bool Outlines
    {
        get { return false; }
    }

    protected override void CalculateReference()
    {
        // The target is replaced every frame by the spine bone, so the damped reference follows
        // the body through the animation.
        m_referenceTargetPosition = AcierCameraController.Animator.GetBoneTransform(HumanBodyBones.Spine).position;

        m_referenceDampedPosition = Damping.Damp(m_referenceDampedPosition, m_referenceTargetPosition, m_orbitValues.referenceDamping, 1f);

        if (Debugging)
        {
            DrawReferenceDebugging();
        }
    }
}
