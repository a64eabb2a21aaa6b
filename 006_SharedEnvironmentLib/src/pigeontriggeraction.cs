using System;
using System.Collections;
using UnityEngine;

internal sealed class PigeonTriggerAction : TriggerAction
{
    [SerializeField]
    private Animation m_animation;

    [SerializeField]
    private AnimationClip[] m_enterClips;

    [SerializeField]
    private AnimationClip m_leaveClip;

    private SkinnedMeshRenderer m_skm;
    private TriggerShape m_shape;

    #region Init

    private void Start()
    {
        m_skm = GetComponentInChildren<SkinnedMeshRenderer>();
        m_shape = GetComponent<TriggerShape>();
    }

    #endregion Init

    public override bool CanEnter()
    {
        return true;
    }

    public override bool CanLeave()
    {
        Plane[] frustumPlanes = TriggerManager.GetFrustumPlanes();
        if (m_shape == null || frustumPlanes == null || m_shape.Inside(frustumPlanes) == false)
        {
            // Allow leaving if the trigger doesn't have shape or we can't calc frustum
            // planes or the shape is outside the frustum
            return true;
        }
        return false;
    }

    public override bool Validate(bool verbose)
    {
        bool valid = m_animation != null;

        if (verbose)
        {
#if DEBUG
            if (!valid)
            {
                Debug.LogWarning(string.Format("PigeonTriggerAction ({0}) doesn't contain a reference to the animation component.", name));
            }
#endif
        }

        return valid;
    }

    public override void Enter()
    {
        int rnd = UnityEngine.Random.Range(0, m_enterClips.Length);
        string clipName = m_enterClips[rnd].name;
        m_animation.Play(clipName);

        StartCoroutine(WaitAndCallback(clipName));
    }

    private IEnumerator WaitAndCallback(string _clipName)
    {
        while (m_animation.IsPlaying(_clipName))
        {
            yield return new WaitForEndOfFrame();
        }
        m_skm.enabled = false;
    }

    public override void Leave()
    {
        string clipName = m_leaveClip.name;
        m_animation.Play(clipName);
        m_animation.Sample();
        this.StopAllCoroutines();
        m_skm.enabled = true;
    }
}
