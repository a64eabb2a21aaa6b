/*
 * Runs a timed fog, sky and light-ray effect when a mission ends. It also covers the revive
 * states. Awake loads six preset configs, and a caller picks one for Config. Start records the
 * scene's fog and sky state and then calls StartEffect. StartEffect sets the target fog, spawns or
 * reuses the rays, and applies the slow motion. Each Update counts m_time down in real time and
 * blends RenderSettings fog and the cloned sky material between the Config fog and the target. It
 * fires EventAction once after EventDelay. OnDestroy puts back the recorded fog, the sky material,
 * the player materials, slow motion and DirectionalFogColor.
 */
using System;
using UnityEngine;
using SolraDor.Utils;

public class MissionEndEffect : MonoBehaviour
{
    /// <summary>
    /// These are the fog values the blend reaches as blend falls to 0. StartEffect copies them from
    /// the current RenderSettings when Reverse is set, and from the Start snapshot otherwise.
    /// </summary>
    private Color m_destFogColor;
    private float m_destFogStartDistance;
    private float m_destFogEndDistance;
    private float m_destFogDensity;

    /// <summary>
    /// Fog settings recorded in Start before any change. OnDestroy writes these back whatever
    /// Reverse was.
    /// </summary>
    private Color m_origFogColor;
    private float m_origFogStartDistance;
    private float m_origFogEndDistance;
    private float m_origFogDensity;

    private Renderer m_skyRenderer;
    /// <summary>
    /// The sky's own shared material is put back on destroy. The clone receives the per-frame fog
    /// colour instead, so the original material asset is never written.
    /// </summary>
    private Material m_skyMaterial;
    private Material m_skyMaterialClone;

    private GameObject m_rays;

    private DirectionalFogColor m_directionalFogColor;

    /// <summary>
    /// Countdown in seconds from Config.Duration down to zero. Update turns it into progress.
    /// </summary>
    private float m_time;
    private int m_fogId;
    /// <summary>
    /// Keeps EventAction to at most one call per StartEffect.
    /// </summary>
    private bool m_eventExecuted;

    /// <summary>
    /// Must be set before Start runs. StartEffect and Update read Duration, RaysPrefab and the
    /// other tuning values from it with no null check.
    /// </summary>
    public MissionEndEffectConf Config
    {
        get;
        set;
    }

    public bool DoSlowMotion
    {
        get;
        set;
    }

    public bool AutoDestroy
    {
        get;
        set;
    }

    public bool Reverse
    {
        get;
        set;
    }

    public Action<MissionEndEffect> EventAction
    {
        get;
        set;
    }

    public MissionEndEffectConf SuccessConf
    {
        get;
        private set;
    }

    public MissionEndEffectConf FailConf
    {
        get;
        private set;
    }

    public MissionEndEffectConf RevivePendingConf
    {
        get;
        private set;
    }

    public MissionEndEffectConf ReviveConf
    {
        get;
        private set;
    }

    public MissionEndEffectConf Revive2Conf
    {
        get;
        private set;
    }

    public MissionEndEffectConf ReviveFadeoutConf
    {
        get;
        private set;
    }

    public void Awake()
    {
        // Each preset prefab is instantiated as its own object. OnDestroy destroys these copies.
        SuccessConf = Instantiate(Resources.Load<GameObject>("Effects/Prefabs/MissionEndEffectConf_Success")).GetComponent<MissionEndEffectConf>();
        FailConf = Instantiate(Resources.Load<GameObject>("Effects/Prefabs/MissionEndEffectConf_Fail")).GetComponent<MissionEndEffectConf>();
        RevivePendingConf = Instantiate(Resources.Load<GameObject>("Effects/Prefabs/MissionEndEffectConf_RevivePending")).GetComponent<MissionEndEffectConf>();
        ReviveConf = Instantiate(Resources.Load<GameObject>("Effects/Prefabs/MissionEndEffectConf_Revive")).GetComponent<MissionEndEffectConf>();
        Revive2Conf = Instantiate(Resources.Load<GameObject>("Effects/Prefabs/MissionEndEffectConf_Revive2")).GetComponent<MissionEndEffectConf>();
        ReviveFadeoutConf = Instantiate(Resources.Load<GameObject>("Effects/Prefabs/MissionEndEffectConf_ReviveFadeout")).GetComponent<MissionEndEffectConf>();
    }

    public void OnDestroy()
    {
        // During shutdown all cleanup is skipped, including the restore of fog and sky.
        if (SharedMain.IsShuttingDown)
        {
            return;
        }

        Destroy(SuccessConf.gameObject);
        Destroy(FailConf.gameObject);
        Destroy(RevivePendingConf.gameObject);
        Destroy(ReviveConf.gameObject);
        Destroy(Revive2Conf.gameObject);
        Destroy(ReviveFadeoutConf.gameObject);

        RenderSettings.fogColor = m_origFogColor;
        RenderSettings.fogDensity = m_origFogDensity;
        RenderSettings.fogEndDistance = m_origFogEndDistance;
        RenderSettings.fogStartDistance = m_origFogStartDistance;

        if (m_skyRenderer != null)
        {
            m_skyRenderer.sharedMaterial = m_skyMaterial;
        }

        m_time = 0f;

        if (m_rays != null)
        {
            Destroy(m_rays);
        }

        // Slow motion is cleared here even if DoSlowMotion never added any.
        SlowMotionEventManager slowMotionEventManager = LogicMain.PlayerEntity.GameObject.GetComponent<SlowMotionEventManager>();
        slowMotionEventManager.ClearSlowMotion();

        TogglePlayerFog(true);

        if (m_directionalFogColor != null)
        {
            m_directionalFogColor.enabled = true;
        }
    }

    public void Start()
    {
        m_origFogColor = RenderSettings.fogColor;
        m_origFogStartDistance = RenderSettings.fogStartDistance;
        m_origFogEndDistance = RenderSettings.fogEndDistance;
        m_origFogDensity = RenderSettings.fogDensity;

        RenderingSkyMesh skyRenderer = FindObjectOfType<RenderingSkyMesh>();

        if (skyRenderer != null)
        {
            m_skyRenderer = skyRenderer.GetComponent<Renderer>();
            m_skyMaterial = m_skyRenderer.sharedMaterial;
            // FOG_ON becomes the clone's only shader keyword, replacing the keywords copied from
            // the original material.
            m_skyMaterialClone = (Material)Instantiate(m_skyMaterial);
            m_skyMaterialClone.shaderKeywords = new[] { "FOG_ON" };
        }

        DirectionalFogColor directionalFogColor = FindObjectOfType<DirectionalFogColor>();
        m_directionalFogColor = directionalFogColor;

        if (directionalFogColor != null)
        {
            // Kept disabled while the effect runs. OnDestroy enables it again.
            directionalFogColor.enabled = false;
        }

        StartEffect();
    }

    /// <summary>
    /// Inspector toggles checked in Update. ForceStart restarts the effect and ForceEnd destroys
    /// the object. Each is cleared after it is used.
    /// </summary>
    public bool ForceStart;
    public bool ForceEnd;

    public bool DisablePlayerFog;

    public void StartEffect()
    {
        // With Reverse, blend rises from 0 to 1, so the scene moves from its current fog toward
        // the Config fog. Without Reverse, blend falls from 1 to 0, going from the Config fog back
        // to the recorded originals.
        if (Reverse)
        {
            m_destFogColor = RenderSettings.fogColor;
            m_destFogStartDistance = RenderSettings.fogStartDistance;
            m_destFogEndDistance = RenderSettings.fogEndDistance;
            m_destFogDensity = RenderSettings.fogDensity;
        }
        else
        {
            m_destFogColor = m_origFogColor;
            m_destFogStartDistance = m_origFogStartDistance;
            m_destFogEndDistance = m_origFogEndDistance;
            m_destFogDensity = m_origFogDensity;
        }

        m_time = Config.Duration;
        m_eventExecuted = false;

        enabled = true;

        if (m_skyRenderer)
        {
            m_skyRenderer.sharedMaterial = m_skyMaterialClone;
        }

        if (DisablePlayerFog)
        {
            TogglePlayerFog(false);
        }

        // The rays are created only once and parented under this object. A restart reuses them,
        // and destroying this object takes them with it.
        if (m_rays == null)
        {
            m_rays = (GameObject)Instantiate(Config.RaysPrefab, LogicMain.PlayerEntity.Position, Camera.main.transform.rotation);
            m_rays.transform.parent = transform;
            m_rays.name = "Rays";
        }

        Rays raysBehavior = m_rays.GetComponent<Rays>();

        raysBehavior.m_color = Config.RaysColor;
        if (Reverse)
        {
            raysBehavior.EndColor = raysBehavior.CurrentColor;
        }
        else
        {
            raysBehavior.EndColor = Color.black;
        }
        raysBehavior.m_duration = Config.Duration;
        raysBehavior.m_reverse = Reverse;
        raysBehavior.m_colorExp = Config.RayExp;
        raysBehavior.m_affectedBySlowMotion = false;
        // Start is called directly so the rays take the new settings on a restart too.
        raysBehavior.Start();

        SlowMotionEventManager slowMotionEventManager = LogicMain.PlayerEntity.GameObject.GetComponent<SlowMotionEventManager>();
        // Clearing first means a restart never stacks a second slow motion event.
        slowMotionEventManager.ClearSlowMotion();

        if (Config.SlowMotionEventData != null && DoSlowMotion)
        {
            slowMotionEventManager.AddSlowMotion(Config.SlowMotionEventData);
        }
        m_fogId = Shader.PropertyToID("_Fog");
    }

    /// <summary>
    /// Toggles FOG_OFF on shared materials, so every renderer that uses those materials sees the
    /// change, not only the player.
    /// </summary>
    private void TogglePlayerFog(bool _enabled)
    {
        SkinnedMeshRenderer[] renderers = LogicMain.PlayerEntity.GameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

        foreach (SkinnedMeshRenderer renderer in renderers)
        {
            for (int i = 0; i != renderer.sharedMaterials.Length; ++i)
            {
                Material material = renderer.sharedMaterials[i];

                if (!_enabled)
                {
                    material.EnableKeyword("FOG_OFF");
                }
                else
                {
                    material.DisableKeyword("FOG_OFF");
                }
            }
        }

        SkinnedMeshRenderer[] renderers2 = LogicMain.PlayerEntity.GameObject.GetComponentsInChildren<SkinnedMeshRenderer>();

        foreach (SkinnedMeshRenderer renderer in renderers2)
        {
            for (int i = 0; i != renderer.sharedMaterials.Length; ++i)
            {
                Material material = renderer.sharedMaterials[i];

                if (!_enabled)
                {
                    material.EnableKeyword("FOG_OFF");
                }
                else
                {
                    material.DisableKeyword("FOG_OFF");
                }
            }
        }
    }

    private void Update()
    {
        if (ForceStart)
        {
            StartEffect();
            ForceStart = false;
        }

        if (ForceEnd)
        {
            EndEffect();
            ForceEnd = false;
            return;
        }

        // Example: with Duration 4 and EventDelay 1.5, the event fires on the first frame where
        // m_time is at most 2.5. An EventDelay of 0 disables the event.
        if (Config.EventDelay != 0 && Config.Duration - m_time >= Config.EventDelay && EventAction != null && !m_eventExecuted)
        {
            m_eventExecuted = true;
            EventAction(this);
        }

        if (m_time > 0f)
        {
            // t falls from 1 to 0 over the countdown. Reverse turns that into a rise from 0 to 1.
            var t = Mathf.Clamp01(m_time / Config.Duration);

            if (Reverse)
            {
                t = 1.0f - t;
            }

            // Example: with SceneExp 4 and t 0.5, blend = 1 - 0.5^4 = 0.9375. Blend stays near 1
            // for most of the run and then drops quickly at the end.
            var blend = 1.0f - Mathf.Pow(1.0f - t, Config.SceneExp);
            var blend2 = 1.0f - Mathf.Pow(1.0f - t, Config.SkyExp);

            var fogColor = Color.Lerp(m_destFogColor, Config.SrcFogColor, blend);
            // The alpha carries the sky blend, which reaches the sky through the clone's _Fog
            // colour.
            fogColor.a = blend2;

            // Example: at blend 1 with ZoneStart 10 and ZoneWidth 20, fog end is 30, start is -10
            // and density is 1. At blend 0 all three equal the target values.
            var origFogZone = Mathf.Lerp(m_destFogEndDistance, Config.ZoneStart, blend);

            RenderSettings.fogColor = fogColor;
            RenderSettings.fogEndDistance = Mathf.Lerp(m_destFogEndDistance, origFogZone + Config.ZoneWidth, blend);
            RenderSettings.fogDensity = Mathf.Lerp(m_destFogDensity, 1.0f, blend);
            RenderSettings.fogStartDistance = Mathf.Lerp(m_destFogStartDistance, origFogZone - Config.ZoneWidth, blend);

            if (m_skyRenderer)
            {
                m_skyMaterialClone.SetColor(m_fogId, fogColor);
            }

            // Dividing by timeScale turns the scaled delta into real elapsed time, so slow motion
            // does not stretch the countdown. At timeScale 0, deltaTime is 0 and the countdown
            // holds.
            m_time -= Time.deltaTime / (Time.timeScale > 0.0f ? Time.timeScale : 1.0f);
        }
        else if (AutoDestroy)
        {
            EndEffect();
        }
    }

    public void EndEffect()
    {
        // DestroyImmediate runs OnDestroy at once, so the fog and materials are restored before
        // this call returns.
        DestroyImmediate(gameObject);
    }
}
