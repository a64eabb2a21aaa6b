/*
 * Holds the registered time triggers and passes each Tick's elapsed seconds to every one of them;
 * StartTick and EndTick do nothing.
 */
using SharedBaseLib.Core;
using UnityEngine;

internal sealed class TimeTriggerTick : MonoBehaviour
{
    #region Singleton

    private static TimeTriggerTick ms_instance;

    public static TimeTriggerTick Instance
    {
        get
        {
            return ms_instance;
        }
    }

    #endregion Singleton

    private BBList<TimeTrigger> m_triggers;

    /// <summary>
    /// Instance is null and the list does not exist until this runs, so time triggers can only
    /// register after it.
    /// </summary>
    private void Awake()
    {
        ms_instance = this;

        m_triggers = new BBList<TimeTrigger>();
    }

    public void StartTick()
    {
    }

    public void Tick(float accumTime)
    {
        foreach (TimeTrigger trigger in m_triggers)
        {
            trigger.Tick(accumTime);
        }
    }

    public void EndTick()
    {
    }

    public void Register(TimeTrigger _trigger)
    {
        m_triggers.Add(_trigger);
    }

    public void Unregister(TimeTrigger _trigger)
    {
        m_triggers.Remove(_trigger);
    }
}
