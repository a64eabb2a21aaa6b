using UnityEngine;
using UnityEngine.Rendering;
using System;

/// <summary>
/// Class that drives the introduction scene. The script must be assigned
/// to an empty markup object. The author can change the color of fog, key figures
/// that define the zone and speeds to fit the design. An animation can also be
/// attached to blend fog configs from another source within given vectors the 
/// before.
/// </summary>
public class Introduction : MonoBehaviour
{
    [SerializeField] private Color m_srcFogColor = Color.white;
    [SerializeField] private float m_duration = 1.0f;
    [SerializeField] private float m_sceneExp = 0.025f;
    [SerializeField] private float m_skyExp = 0.1f;
    [SerializeField] private float m_zoneWidth = 20.0f;
    /// <summary>Defines the alignment of UI Text</summary>
    public enum EUIAlignment
    {
        TopLeft,
        TopMiddle,
        TopRight,
        MiddleLeft,
        MiddleMiddle,
        Center = MiddleMiddle,
        MiddleRight,
        BottomLeft,
        BottomMiddle,
        BottomRight,
    }
    [SerializeField] private EUIAlignment m_uiAlignment = EUIAlignment.BottomLeft;
    /// <summary>String ID of UI Text</summary>
    [SerializeField] private int m_uiLocaStringID = -1;
    /// <summary>Font size of UI Text</summary>
    [SerializeField] private int m_uiFontSize = 48;
    /// <summary>Position offset from alignment of UI Text</summary>
    [SerializeField] private Vector2 m_uiFontOffset = Vector2.zero;
    /// <summary>Font color of UI Text</summary>
    [SerializeField] private Color m_uiFontColor = Color.white;

    [SerializeField] private bool m_UseAnimationForFog = false;
    [SerializeField] private AnimationCurve m_fogDensityAnim;
    [SerializeField] private AnimationCurve m_fogStartAnim;
    [SerializeField] private AnimationCurve m_fogEndAnim;
    [SerializeField] private Gradient m_fogColorGradient;
    [SerializeField] private float m_zoneStart;

    Color m_destFogColor;
    float m_destFogStartDistance;
    float m_destFogEndDistance;
    float m_destFogDensity;

    Renderer m_skyRenderer;
    Material m_skyMaterial;
    Material m_skyMaterialClone;
    float m_time;
    int m_fogId;
    float AnimationStartTime;
    bool Started = false;

    /// <summary>Returns alignment of UI Text to define where to render UI element</summary>
    public EUIAlignment UIAlignment { get { return m_uiAlignment; } }
    /// <summary>Returns String ID to load from localized Language strings</summary>
    public int UILocaStringID { get { return m_uiLocaStringID; } }
    /// <summary>Returns font size of UI Text</summary>
    public int UIFontSize { get { return m_uiFontSize; } }
    /// <summary>Returns position offset from specified alignment of UI Text</summary>
    public Vector2 UIFontOffset { get { return m_uiFontOffset; } }
    /// <summary>Returns font color of UI Text</summary>
    public Color UIFontColor { get { return m_uiFontColor; } }

    /// <summary>
    /// Aborts the transition and restores the destination fog settings.
    /// </summary>
    public void Abort()
    {
        Debug.Log("Abort!");
        // Only acts while enabled; once finished the component is disabled and this does nothing.
        if (enabled)
        {
            FinishFogAnimation();
        }
    }

    /// <summary>
    /// Caches the current <see cref="RenderSettings"/> fog values as the
    /// destination of the introduction.
    /// </summary>
    private void Awake()
    {
        // Whatever fog RenderSettings holds at Awake becomes the end state of the transition and
        // is written back on finish or abort.
        m_destFogColor = RenderSettings.fogColor;
        m_destFogStartDistance = RenderSettings.fogStartDistance;
        m_destFogEndDistance = RenderSettings.fogEndDistance;
        m_destFogDensity = RenderSettings.fogDensity;
    }

    /// <summary>
    /// Triggered when transition is started. Sets the source fog color in
    /// <see cref="RenderSettings"/> and prepares the sky material
    /// to start introduction.
    /// </summary>
    private void OnStartFogAnimation()
    {

        // m_time restarts at m_duration, so the blend value runs from 1 (source) down to 0
        // (destination).
        AnimationStartTime = Time.realtimeSinceStartup;
        Started = true;
        m_time = m_duration;
        enabled = true;

        RenderSettings.fogColor = m_srcFogColor;
        // Setting the end equal to the start closes the fog fully before the first Update.
        RenderSettings.fogEndDistance = RenderSettings.fogStartDistance;
        // init mat
        RenderingSkyMesh skyMesh = FindObjectOfType<RenderingSkyMesh>();
        if (skyMesh != null)
        {
            m_skyRenderer = skyMesh.GetComponent<Renderer>();
            m_skyMaterial = m_skyRenderer.sharedMaterial;
            // Works on a copy so the shared sky material is untouched; the original is put back on
            // finish.
            m_skyRenderer.sharedMaterial = m_skyMaterialClone = Instantiate(m_skyMaterial);
            // Replaces all keywords of the copy with FOG_ON alone.
            m_skyMaterialClone.shaderKeywords = new string[] { "FOG_ON" };
        }
        m_fogId = Shader.PropertyToID("_Fog");
    }

    /// <summary>
    /// foreach frame:
    /// Update changes condition if fog has arrived its end position.
    /// It changes start, end and density of fog in <see cref="RenderSettings"/> 
    /// </summary>
    private void Update()
    {
        //check if time is up
        if (m_time <= 0.0f && Started)
        {
            Debug.Log("Time is up!");
            // The Started check keeps an enabled component from finishing before the transition
            // begins, since m_time starts at zero.
            FinishFogAnimation();
            return; // exit
        }

        // get value
        float value = m_time / m_duration;
        // m_time counts down in unscaled seconds, because deltaTime is divided by timeScale with a
        // guard against zero. At timeScale 0 it halts because deltaTime is zero. Small exponents
        // make the blend drop at once: at half time 1 - 0.5^0.025 ≈ 0.017 for the scene and 1 -
        // 0.5^0.1 ≈ 0.067 for the sky.
        float valueScene = 1.0f - Mathf.Pow(1.0f - value, m_sceneExp);
        float valueSky = 1.0f - Mathf.Pow(1.0f - value, m_skyExp);
        Color destColor = Color.Lerp(m_destFogColor, m_srcFogColor, valueScene);
        // Alpha carries the sky blend and is also written into the scene fog colour.
        destColor.a = valueSky;

        // The fog band centre moves from m_zoneStart toward the destination end distance, with
        // start and end m_zoneWidth either side. With m_zoneStart 0 and width 20, the first frame
        // gives start -20, end 20 and density 1.
        float stepY = Mathf.Lerp(m_destFogEndDistance, m_zoneStart, valueScene);

        if (!m_UseAnimationForFog)
        {
            // setup fog
            RenderSettings.fogColor = destColor;
            RenderSettings.fogEndDistance = Mathf.Lerp(m_destFogEndDistance, stepY + m_zoneWidth,
                valueScene);
            RenderSettings.fogDensity = Mathf.Lerp(m_destFogDensity, 1.0f, valueScene);
            RenderSettings.fogStartDistance = Mathf.Lerp(m_destFogStartDistance, stepY - m_zoneWidth,
                valueScene);
        }
        else
        {
            // These curves run on real time since the start: the gradient on 0..1 of m_duration,
            // the others in seconds. The end is still decided by m_time.
            float normalizedTimer = (Time.realtimeSinceStartup - AnimationStartTime) / m_duration;
            float animTimer = Time.realtimeSinceStartup - AnimationStartTime;
            RenderSettings.fogColor = m_fogColorGradient.Evaluate(normalizedTimer);
            RenderSettings.fogEndDistance = m_fogEndAnim.Evaluate(animTimer);
            RenderSettings.fogDensity = m_fogDensityAnim.Evaluate(animTimer);
            RenderSettings.fogStartDistance = m_fogStartAnim.Evaluate(animTimer);
        }

        // sky blend
        if (m_skyMaterialClone != null)
        {
            m_skyMaterialClone.SetColor(m_fogId, destColor);
        }
        // cal time
        m_time -= Time.deltaTime / (Time.timeScale > 0.0f ? Time.timeScale : 1.0f);
    }

    /// <summary>
    /// Fog has arrived in its end position. Destination values are written into
    /// <see cref="RenderSettings"/>. 
    /// </summary>
    private void FinishFogAnimation()
    {
        Debug.Log("" + m_destFogColor + " " + m_destFogDensity + " " +
                  m_destFogEndDistance + " " + m_destFogStartDistance);
        RenderSettings.fogColor = m_destFogColor;
        RenderSettings.fogDensity = m_destFogDensity;
        RenderSettings.fogEndDistance = m_destFogEndDistance;
        RenderSettings.fogStartDistance = m_destFogStartDistance;

        if (m_skyRenderer != null)
        {
            // Puts the original shared sky material back.
            m_skyRenderer.sharedMaterial = m_skyMaterial;
        }
        m_time = 0.0f;
        enabled = false;
    }
}
