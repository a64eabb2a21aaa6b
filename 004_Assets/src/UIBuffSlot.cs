/*
 * UI slot showing a buff's icon and a radial timer. SetTimer stores the buff's duration and end
 * turn, and UpdateTimer turns the remaining turns into a fill amount that grows as the buff runs
 * out.
 */
using Assets.Scripts.Mission.UI.LogicInterface;
using System;
using UnityEngine;

public class UIBuffSlot : MonoBehaviour
{
    public UISprite Icon;
    public UISprite Timer;
    public UISprite Background;

    private int m_duration;
    private int m_endTime;

    private void Awake() {}

    public void SetTimer(IActiveBuff _buff)
    {
        m_duration = _buff.Duration;
        m_endTime = _buff.EndTime;

        // When the logic interface disables buff timers, both the timer and its background are
        // hidden, and no fill is computed.
        bool timerEnabled = !LogicMain.LogicInterface.Prototype_BuffTimerDisabled;
        Timer.gameObject.SetActive(timerEnabled);
        Background.gameObject.SetActive(timerEnabled);

        if (timerEnabled)
            UpdateTimer();
    }

    public void UpdateTimer()
    {
        float value = 1;
        if (m_endTime < Int32.MaxValue)
        {
            // For a duration of 10 ending on turn 25, at turn 20 this gives 0.5 and a fill of 0.5,
            // and at turn 25 the fill is 1. An end turn of Int32.MaxValue keeps the value at 1, so
            // the fill stays 0.
            value = (float)(m_endTime - LogicMain.CurrentTurn) / m_duration;
        }

        value = 1 - Mathf.Clamp01(value);
        Timer.fillAmount = value;
    }

}
