using UnityEngine;

[ExecuteInEditMode]
internal sealed class ProximityTrigger : Trigger
{
    private enum Tags
    {
        All,
        Player,
        Enemy,
    }

    #region Private Variables

    [SerializeField]
    private Tags m_tags;

    private TriggerShape m_shape;
    private bool m_toggle;

    #endregion Private Variables

    #region Init

    private void OnEnable()
    {
        m_shape = GetComponent<TriggerShape>();
        base.OnEnable();
    }

    #endregion Init

    #region Setup

    public override bool Validate(bool verbose)
    {
        bool shapeAssigned = (m_shape != null);
        if (verbose)
        {
#if DEBUG
            if (!shapeAssigned)
            {
                Debug.LogWarning(string.Format("ProximityTrigger ({0}) doesn't have a shape", name));
            }
#endif
        }
        return shapeAssigned && base.Validate(verbose);
    }

    #endregion Setup

    #region Tick Implementation

    public override void RegisterTick()
    {
        ProximityTriggerTick.Instance.Register(this);
    }

    public override void UnregisterTick()
    {
        ProximityTriggerTick.Instance.Unregister(this);
    }

    private bool ShouldSkipTag(string tag)
    {
        switch (m_tags)
        {
            case Tags.Player:
                return tag != "Player";

            case Tags.Enemy:
                return tag != "Enemy";

            default:
                return false;
        }
    }

    public void Tick(TriggerTransform transform)
    {
        if (m_state == State.Inside)
        {
            TickInside(transform);
        }
        else
        {
            TickOutside(transform);
        }
    }

    private void TickInside(TriggerTransform _transform)
    {
        if (m_toggle)
        {
            if (!ShouldSkipTag(_transform.tag) && m_shape.Inside(_transform.transform.position))
            {
                m_toggle = false;
            }
        }
    }

    private void TickOutside(TriggerTransform _transform)
    {
        if (m_toggle == false && !ShouldSkipTag(_transform.tag) && m_shape.Inside(_transform.transform.position))
        {
            m_toggle = true;
        }
    }

    public void Evalulate()
    {
        if (m_toggle)
        {
            if (m_state == State.Inside)
            {
                TryLeave();
            }
            else
            {
                TryEnter();
            }
        }
        m_toggle = m_state == State.Inside;
    }

    #endregion Tick Implementation

    #region Debug

    private void OnDrawGizmosSelected()
    {
        if (enabled && m_shape != null)
        {
            if (Application.isPlaying)
            {
                Gizmos.color = (m_state == State.Inside ? Color.red : Color.green);
            }
            else
            {
                Gizmos.color = Color.white;
            }

            m_shape.DrawGizmo();
        }
    }

    #endregion Debug
}
