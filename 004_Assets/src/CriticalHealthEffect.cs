/*
 * Pulses a low-health vignette on the main camera while the player's conflict health is at most 1
 * during an in-progress mission, and plays a wounded sound at each pulse peak. LateUpdate moves
 * m_clock through 0..2 and maps it to alpha with a cosine, so alpha is 0 at clock values 0 and 2
 * and 1 at clock value 1.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.Logic.Stats;
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.Network.Missions.Helpers;

public class CriticalHealthEffect : MonoBehaviour
{
    #region Unity Editor
    public Color VignetteColor = Color.red;
    public float VignetteBlinkPeriod = 0.3f;
    public float SoundDampingDuration = 40.0f;
    #endregion

    private Vignette m_vignette;
    private bool m_wasCritical;
    private float m_clock;
    private float m_alpha;
    private float m_lastAlpha;
    private float m_criticalStart;
    private bool m_isCritical;
    private float m_direction = -1;

    private float Alpha
    {
        get { return m_alpha; }
        set
        {
            // A peak is detected when alpha rose last frame and now falls. Within
            // SoundDampingDuration of turning critical the normal sound plays; after that, the
            // quiet sound plays.
            if (m_lastAlpha < m_alpha && value < m_alpha)
            {
                bool shouldPlayNormal = LogicMain.CurrentTime - m_criticalStart < SoundDampingDuration;
                Database.GameID soundtoPlay = (shouldPlayNormal) ? Singleton<AudioGameIds>.Instance.ac_sfx_ui_wounded : Singleton<AudioGameIds>.Instance.ac_sfx_ui_wounded_quiet;
                AudioManager.Instance.Play(soundtoPlay);
            }
            m_lastAlpha = m_alpha;
            m_alpha = value;
        }
    }

    private bool IsCritical
    {
        get
        {
            return m_isCritical;
        }
        set
        {
            m_isCritical = value;

            if (!m_wasCritical && m_isCritical)
            {
                m_criticalStart = LogicMain.CurrentTime;
            }
        }
    }

    public void Start()
    {
        m_vignette = Camera.main.GetComponent<Vignette>();
    }

    private void LateUpdate()
    {
        if (m_vignette == null)
        {
            return;
        }

        IsCritical = LogicMain.PlayerEntity.PlayerStats.Get_float(StatTypes.EStatType.Character_Conflict_Health) <= 1 && Singleton<Assets.Scripts.Mission.MissionManager>.Instance.MissionState == Mission.EMissionState.InProgress;

        if (IsCritical != m_wasCritical)
        {
            // On a state change the clock turns smoothly. Entering critical always heads toward
            // clock 1 (full alpha); leaving critical heads for 0 or 2, whichever is nearer, and
            // both give alpha 0.
            m_direction = (m_clock < 1 ? 1 : -1) * (IsCritical ? 1 : -1);
        }
        m_wasCritical = IsCritical;

        // Half a period equals one unit of clock. With a period of 0.3 s, the clock moves 1 every
        // 0.15 s, so a full blink takes 0.3 s; the 0.001 floor avoids a division by zero.
        m_clock += m_direction * (LogicMain.FrameTime / Mathf.Max(0.5f * VignetteBlinkPeriod, 0.001f));
        if (IsCritical)
        {
            m_clock = MissionMathHelper.Repeat(m_clock, 2);
        }
        else
        {
            m_clock = Mathf.Clamp(m_clock, 0, 2);
        }

        Alpha = -0.5f * Mathf.Cos(m_clock * Mathf.PI) + 0.5f;
        m_vignette.SetVignetteColor(Vignette.Type.LowHealth, VignetteColor, Alpha);
    }
}
