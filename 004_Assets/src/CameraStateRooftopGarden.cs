/*
 * Orbit camera for a rooftop garden interaction. It circles the garden's interaction center until
 * an exit animation task is seen, then follows the player's spine bone. The garden is cached, so
 * the state keeps working after the hotspot manager stops reporting a current garden; EndState
 * drops the cache.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.Hotspots;
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.Mission.Camera;

public class CameraStateRooftopGarden : CameraStateOrbit
{
    private bool exited;
    private RooftopGarden m_cachedRooftopGarden;

    public override bool Outlines
    {
        get
        {
            return false;
        }
    }

    public override bool SpherecastAvoidance
    {
        get
        {
            return true;
        }
    }

    public override AcierCameraController.ECameraState StateType
    {
        get
        {
            return AcierCameraController.ECameraState.RooftopGarden;
        }
    }

    /// <summary>
    /// Returns the manager's current garden and remembers it. When the manager has none, it returns
    /// the last one remembered, which is null before any was seen or after EndState.
    /// </summary>
    private RooftopGarden cachedRooftopGarden
    {
        get
        {
            RooftopGarden current = Singleton<HotspotService>.Instance.RooftopGardenManager.Current;
            if (current == null)
            {
                return this.m_cachedRooftopGarden;
            }
            return this.m_cachedRooftopGarden = current;
        }
    }

    public override void EndState()
    {
        base.EndState();
        this.m_cachedRooftopGarden = null;
    }

    protected override void CalculateReference()
    {
        if (!this.exited)
        {
            // Once the exit task is seen, the flag stays set, so the spine remains the target even
            // after the task type changes.
            this.exited = (CameraStateHelper.CachedAnimationTaskType == AnimationTaskType.RooftopGardenExit);
        }
        if (this.exited)
        {
            this.m_referenceTargetPosition = AcierCameraController.Animator.GetBoneTransform(HumanBodyBones.Spine).position;
        }
        else
        {
            // Needs a garden to be current or cached; a null garden here would throw.
            this.m_referenceTargetPosition = this.cachedRooftopGarden.InteractionLocators.Center.transform.position;
        }
        base.CalculateReference();
    }
}
