using UnityEngine;

[ExecuteInEditMode]
internal sealed class TimeTrigger : Trigger
{
    [SerializeField]
    private float minPauseInSeconds = 1f;

    [SerializeField]
    private float maxPauseInSeconds = 2f;

    private float m_nextToggleTime;

    private void Start()
    {
        RandomizeNextToggleTime();
    }

    #region Setup

    public override bool Validate(bool verbose)
    {
        bool minMaxValid = minPauseInSeconds <= maxPauseInSeconds;
        if (verbose)
        {
#if DEBUG
            if (!minMaxValid)
            {
                Debug.LogWarning(string.Format("TimeTrigger ({0}) has a larger minPauseInSeconds ({1}) than maxPauseInSeconds ({2})", name, minPauseInSeconds, maxPauseInSeconds));
            }
#endif
        }
        return minMaxValid && base.Validate(verbose);
    }

    #endregion Setup

    #region Tick Implementation

    public override void RegisterTick()
    {
        TimeTriggerTick.Instance.Register(this);
    }

    public override void UnregisterTick()
    {
        TimeTriggerTick.Instance.Unregister(this);
    }

    public void Tick(float accumTime)
    {
        m_nextToggleTime -= accumTime;
        if (m_nextToggleTime < 0f)
        {
            Toggle();
        }
    }

    private void Toggle()
    {
        if (m_state == State.Inside)
        {
            TryLeave();
        }
        else
        {
            TryEnter();
        }
        RandomizeNextToggleTime();
    }

    private void RandomizeNextToggleTime()
    {
        m_nextToggleTime = Random.Range(minPauseInSeconds, maxPauseInSeconds);
    }

    #endregion Tick Implementation
}
