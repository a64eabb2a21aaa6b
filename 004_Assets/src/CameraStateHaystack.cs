/*
 * Orbits the haystack the player is using. The reference is the haystack's interaction center
 * until the haystack exit animation is seen; after that it follows the character's spine, so the
 * camera trails the exit. Outlines are turned off and spherecast avoidance is on.
 */
using Assets.Scripts.Mission.Motion.Hotspots;
using UnityEngine;

public class CameraStateHaystack : CameraStateOrbit
{
    // indicates whether the player has exited the haystack
    private bool exited = false;

    Assets.Scripts.Mission.Logic.Entities.Haystack m_cachedHaystack = null;

    /// <summary>
    /// Returns the manager's current haystack and remembers it. When there is none, it returns the
    /// last remembered one, which is null after EndState.
    /// </summary>
    private Assets.Scripts.Mission.Logic.Entities.Haystack cachedHaystack
    {
        get
        {
            var hs = Assets.Scripts.Mission.Motion.Hotspots.HotspotService.Instance.HaystackManager.Current;
            if (hs == null)
            {
                // We can't find the haystack anymore! Okay keep using the old one
                return m_cachedHaystack;
            }
            else
            {
                return m_cachedHaystack = hs;
            }
        }
    }

    public CameraStateHaystack()
    {
    }

    public override bool Outlines
    {
        get { return false; }
    }

    public override bool SpherecastAvoidance
    {
        get { return true; }
    }

    public override AcierCameraController.ECameraState StateType
    {
        get { return AcierCameraController.ECameraState.Haystack; }
    }

    public override void EndState()
    {
        base.EndState();
        m_cachedHaystack = null;
    }

    protected override void CalculateReference()
    {
        // exited only ever changes from false to true, so once the exit animation has been seen,
        // the spine stays the target for this instance.
        if (!exited) { exited = CameraStateHelper.CachedAnimationTaskType == AnimationTaskType.HayStackExit; }
        if (exited) { m_referenceTargetPosition = AcierCameraController.Animator.GetBoneTransform(HumanBodyBones.Spine).position; }
        else { m_referenceTargetPosition = cachedHaystack.InteractionLocators.Center.transform.position; }

        // slowly follow when exiting haystack
        base.CalculateReference();
    }
}
