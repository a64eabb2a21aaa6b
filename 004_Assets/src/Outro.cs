/*
 * Drives a scripted outro on a singleton component. StartOutro plays every clip of the object's
 * Animation in sequence, takes a snapshot of the current fog and prepares a fog-enabled clone of
 * the sky material. The private On... handlers switch phases; nothing in this class calls them.
 * Once started, Update resumes paused clips when the player nears the target, blends fog between
 * the snapshot and a near, dense zone over m_duration, and can then ease the fog end distance
 * outward. EndFogEffect restores the snapshot and the original sky material.
 */
using Assets.Scripts.Audio;
using System.Collections.Generic;
using SolraDor.Utils;
using UnityEngine;

public class Outro : MonoBehaviour
{
    public bool ForceStart;
    public bool ForceEnd;

    public float TargetCameraFov;
    public Vector3 TargetPlayerPosition;
    public Vector3 TargetPlayerForward;

    public GameObject RaysPrefab;

    private Color m_destFogColor;
    private float m_destFogStartDistance;
    private float m_destFogEndDistance;
    private float m_destFogDensity;

    private Renderer m_skyRenderer;
    private Material m_skyMaterial;
    /// <summary>
    /// This copy of the shared sky material receives the fog color during the blend, so the shared
    /// material itself is never changed here.
    /// </summary>
    private Material m_skyMaterialClone;

    private GameObject m_rays;

    private float m_time;
    private bool m_fogFading;
    private bool m_started;
    private int m_fogId;

    private bool m_isCameraActive;

    public bool Reverse = true;

    [SerializeField]
    private Color m_srcFogColor = Color.white;

    [SerializeField]
    private Color m_raysColor = Color.white;

    [SerializeField]
    private float m_duration = 4.0f;

    [SerializeField]
    private float m_rayExp = 6.0f;

    [SerializeField]
    private float m_sceneExp = 4.0f;

    [SerializeField]
    private float m_skyExp = 4.0f;

    [SerializeField]
    private float m_zoneWidth = 20.0f;

    [SerializeField]
    private float m_zoneStart = 10.0f;

    public float ReachTargetRadius = 3.0f;

    [SerializeField]
    private float m_fadingFogDistance = 500.0f;

    [SerializeField]
    private float m_fadingFogDamping = 5.0f;

    private bool m_waitForReachTarget;

    private FxColorCorrection m_ColorCorrectionPostFx;
    private bool m_DisableColorCorrection;

    private Animation m_animation;

    /// <summary>
    /// Set by Awake, so Instance refers to the most recently awakened Outro.
    /// </summary>
    private static Outro m_instance;

    public static Outro Instance
    {
        get { return m_instance; }
    }

    public bool IsCameraActive { get { return m_isCameraActive; } }

    public bool IsFinished { get { return !m_animation.isPlaying; } }

    public bool DisableColorCorrectionDuringFadeout
    {
        get { return m_DisableColorCorrection; }
        set { m_DisableColorCorrection = value; }
    }

    public void Awake()
    {
        m_instance = this;
    }

    public void StartOutro()
    {
        m_animation = gameObject.GetComponent<Animation>();

        CombinedPostEffect combinedPostFx = FindObjectOfType<CombinedPostEffect>();
        if (combinedPostFx != null)
        {
            m_ColorCorrectionPostFx = combinedPostFx.FindFx<FxColorCorrection>();
        }

        List<string> animations = new List<string>();
        // Clips are collected in enumeration order; the first is played and the rest are queued,
        // so they run one after another.
        foreach (AnimationState animationState in m_animation)
        {
            animations.Add(animationState.name);
        }
        if (animations.Count > 0)
        {
            m_animation.Play(animations[0]);
        }

        for (int i = 1; i < animations.Count; i++)
        {
            m_animation.PlayQueued(animations[i]);
        }

        AnimationEventListener listener = gameObject.GetComponent<AnimationEventListener>();
        listener.OnEvent += OnAnimationEvent;

        // This snapshot is one end of the blend, and EndFogEffect restores it.
        m_destFogColor = RenderSettings.fogColor;
        m_destFogStartDistance = RenderSettings.fogStartDistance;
        m_destFogEndDistance = RenderSettings.fogEndDistance;
        m_destFogDensity = RenderSettings.fogDensity;

        RenderingSkyMesh renderingSky = FindObjectOfType<RenderingSkyMesh>();
        if (renderingSky != null)
        {
            m_skyRenderer = renderingSky.GetComponent<Renderer>();

            m_skyMaterial = m_skyRenderer.sharedMaterial;
            // The clone's keywords are replaced with FOG_ON alone; the clone is assigned to the
            // renderer only when the fog effect starts.
            m_skyMaterialClone = Instantiate(m_skyMaterial);
            m_skyMaterialClone.shaderKeywords = new string[] { "FOG_ON" };
        }

        DirectionalFogColor cameraColor = FindObjectOfType<DirectionalFogColor>();
        if (cameraColor != null)
        {
            // Disabled here and not re-enabled anywhere in this class.
            cameraColor.enabled = false;
        }

        AudioManager.Instance.EventManager.OnRegionOutroStarted();

        m_started = true;
    }

    private void OnAnimationEvent(string _desc)
    {
    }

    /// <summary>
    /// Pauses every clip by zeroing its speed; Update resumes them once the player is within
    /// ReachTargetRadius of TargetPlayerPosition.
    /// </summary>
    private void OnWaitForReachTarget()
    {
        m_waitForReachTarget = true;
        foreach (AnimationState animationState in m_animation)
        {
            animationState.speed = 0;
        }
    }

    private void OnIntroMissionCathedralClimbAutomation()
    {
        AudioManager.Instance.EventManager.OnIntroMissionCathedralClimbAutomation();
    }

    private void OnIntroMissionReachCathedralTop()
    {
        AudioManager.Instance.EventManager.OnIntroMissionReachCathedralTop();
    }

    private void OnIntroMissionCathedralClimbWindStart()
    {
        AudioManager.Instance.EventManager.OnIntroMissionCathedralClimbWindStart();
    }

    private void OnStartCamera()
    {
        m_isCameraActive = true;
    }

    private void OnStartFogAnimation()
    {
        StartFogEffect();
    }

    private void OnStartFogFading()
    {
        m_fogFading = true;
    }

    private void StartFogEffect()
    {
        // Resetting the countdown to m_duration starts a new blend, and clearing m_fogFading below
        // keeps the fade phase off until OnStartFogFading is called again.
        m_time = m_duration;

        if (m_skyRenderer)
        {
            m_skyRenderer.sharedMaterial = m_skyMaterialClone;
        }

        if (m_rays != null)
        {
            Destroy(m_rays);
        }
        // Any earlier rays instance is replaced; the new one spawns at the main camera's pose and
        // is then parented to this object, which keeps that world pose.
        m_rays = Instantiate(RaysPrefab, Camera.main.transform.position, Camera.main.transform.rotation) as GameObject;
        m_rays.transform.parent = transform;
        m_rays.name = "Rays";

        Rays rays = m_rays.GetComponent<Rays>();
        rays.m_color = m_raysColor;
        rays.m_duration = m_duration;
        rays.m_reverse = Reverse;
        rays.m_colorExp = m_rayExp;
        rays.m_affectedBySlowMotion = false;

        m_fogId = Shader.PropertyToID("_Fog");

        m_fogFading = false;
    }

    private void Update()
    {
        // ForceStart and ForceEnd act as one-shot switches that are cleared after use.
        if (ForceStart)
        {
            StartOutro();
            ForceStart = false;
        }
        if (ForceEnd)
        {
            EndOutro();
            EndFogEffect();
            ForceEnd = false;
        }

        if (!m_started)
        {
            return;
        }

        if (m_waitForReachTarget)
        {
            Vector3 distance = LogicMain.PlayerEntity.Position - TargetPlayerPosition;
            // Distance is measured in 3D, height included: with the default radius 3, a player 2.5
            // units away resumes all clips at speed 1.
            if (distance.magnitude < ReachTargetRadius)
            {
                foreach (AnimationState animationState in m_animation)
                {
                    animationState.speed = 1;
                }
                m_waitForReachTarget = false;
            }
        }

        if (m_time > 0.0f)
        {
            // m_time counts down from m_duration, so t runs from 1 to 0, or from 0 to 1 when
            // Reverse is set; the exponent eases it, e.g. t = 0.5 with exponent 4 gives 1 - 0.5^4
            // = 0.9375.
            float t = Mathf.Clamp01(m_time / m_duration);
            if (Reverse)
            {
                t = 1.0f - t;
            }
            float sceneFactor = 1.0f - Mathf.Pow(1.0f - t, m_sceneExp);
            float skyFactor = 1.0f - Mathf.Pow(1.0f - t, m_skyExp);

            Color color = Color.Lerp(m_destFogColor, m_srcFogColor, sceneFactor);
            color.a = skyFactor;

            // Color correction is touched only once t passes 0.4, so its intensity is set to about
            // 0.6 and then follows 1 - t.
            if (m_DisableColorCorrection && m_ColorCorrectionPostFx != null && t > 0.4f)
            {
                m_ColorCorrectionPostFx.Intensity = 1.0f - t;
            }

            // At sceneFactor 0 the fog keeps its snapshot values; at 1 with the defaults the
            // center is 10, so fog runs from -10 to 30 with density 1.
            float fogCenter = Mathf.Lerp(m_destFogEndDistance, m_zoneStart, sceneFactor);
            RenderSettings.fogColor = color;
            RenderSettings.fogEndDistance = Mathf.Lerp(m_destFogEndDistance, fogCenter + m_zoneWidth, sceneFactor);
            RenderSettings.fogDensity = Mathf.Lerp(m_destFogDensity, 1.0f, sceneFactor);
            RenderSettings.fogStartDistance = Mathf.Lerp(m_destFogStartDistance, fogCenter - m_zoneWidth, sceneFactor);

            if (m_skyRenderer)
            {
                m_skyMaterialClone.SetColor(m_fogId, color);
            }

            // Dividing by timeScale counts unscaled time: at timeScale 0.5, a deltaTime of 0.008
            // removes 0.016, so slow motion does not stretch the blend.
            m_time -= (Time.deltaTime / (Time.timeScale > 0 ? Time.timeScale : 1));
        }
        else if (m_fogFading)
        {
            float deltaTime = (Time.deltaTime / (Time.timeScale > 0 ? Time.timeScale : 1));
            // Moves the end distance toward m_fadingFogDistance by about 0.4% of the gap per frame
            // (deltaTime 0.02, damping 5); this overwrites the snapshot, so EndFogEffect later
            // restores the faded value.
            m_destFogEndDistance = Mathf.Lerp(m_destFogEndDistance, m_fadingFogDistance, deltaTime / (deltaTime + m_fadingFogDamping));
            RenderSettings.fogEndDistance = m_destFogEndDistance;
        }
    }

    private void EndOutro()
    {
        if (m_ColorCorrectionPostFx != null && m_DisableColorCorrection)
        {
            m_ColorCorrectionPostFx.Intensity = 1.0f;
        }

        AudioManager.Instance.EventManager.OnRegionOutroEnded();

        // Update returns early from now on, so fog stays as it is until EndFogEffect.
        m_started = false;
    }

    public void EndFogEffect()
    {
        RenderSettings.fogColor = m_destFogColor;
        RenderSettings.fogDensity = m_destFogDensity;
        RenderSettings.fogEndDistance = m_destFogEndDistance;
        RenderSettings.fogStartDistance = m_destFogStartDistance;

        if (m_skyRenderer != null)
        {
            m_skyRenderer.sharedMaterial = m_skyMaterial;
        }

        // Zeroing m_time stops the blend in Update.
        m_time = 0;

        if (m_rays != null)
        {
            Destroy(m_rays);
        }
    }
}
