/*
 * Inspector-tuned values for one mission end effect preset. They are exposed read-only, except the
 * rays prefab and slow motion data.
 */
using UnityEngine;

public class MissionEndEffectConf : MonoBehaviour
{
    /// <summary>
    /// Seconds of elapsed countdown before EventAction fires. The value 0 turns the event off.
    /// </summary>
    [SerializeField]
    private float m_eventDelay;

    [SerializeField]
    private Color m_srcFogColor = Color.white;

    [SerializeField]
    private Color m_raysColor = Color.white;

    /// <summary>
    /// Length of the countdown in seconds. It is also used as the rays' duration.
    /// </summary>
    [SerializeField]
    private float m_duration = 4;

    [SerializeField]
    private float m_rayExp = 6;

    /// <summary>
    /// Exponents shaping the blend curve as 1 - (1 - t)^exp. Higher values hold the effect near
    /// full strength for longer.
    /// </summary>
    [SerializeField]
    private float m_sceneExp = 4;

    [SerializeField]
    private float m_skyExp = 4;

    /// <summary>
    /// The fog band spans ZoneStart ± ZoneWidth at full blend.
    /// </summary>
    [SerializeField]
    private float m_zoneWidth = 20;

    [SerializeField]
    private float m_zoneStart = 10;

    public GameObject RaysPrefab;

    public SlowMotionEventData SlowMotionEventData;

    public Color SrcFogColor
    {
        get { return m_srcFogColor; }
    }

    public Color RaysColor
    {
        get { return m_raysColor; }
    }

    public float Duration
    {
        get { return m_duration; }
    }

    public float EventDelay
    {
        get { return m_eventDelay; }
    }

    public float RayExp
    {
        get { return m_rayExp; }
    }

    public float SceneExp
    {
        get { return m_sceneExp; }
    }

    public float SkyExp
    {
        get { return m_skyExp; }
    }

    public float ZoneWidth
    {
        get { return m_zoneWidth; }
    }

    public float ZoneStart
    {
        get { return m_zoneStart; }
    }
}
