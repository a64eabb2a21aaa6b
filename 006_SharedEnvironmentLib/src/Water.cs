/*
 * Feeds water shader constants to the materials of this object's renderer. Start, and outside play
 * mode every render, caches the renderer and property ids and writes the fixed values. These are a
 * lightmap blend pair, doubled colours, flow speed and an optional static light direction.
 * RefreshShaderConstants then writes the per-frame flow phases and light direction: in play mode
 * from Update against Camera.main, in edit mode from OnWillRenderObject against Camera.current.
 * Writes go to shared materials, so other renderers that use them see the same values.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Water : MonoBehaviour
{
    [SerializeField]
    private Mesh m_mesh;

    [SerializeField]
    private Texture2D m_flowMap;

    [SerializeField]
    private bool m_alwaysUseStaticLightDirection;

    [SerializeField]
    private Color m_reflectionColor = Color.gray;

    [SerializeField]
    private Color m_specularColor = Color.gray;

    [SerializeField]
    private float m_lightmap = 0.5f;

    [SerializeField]
    private Vector2 m_flowSpeed = new Vector2(1f, 1f);

    [SerializeField]
    private float m_flowCycleLength = 5f;

    [SerializeField]
    private Vector3 m_rotatingLightDirection = new Vector3(10f, 50f, -8f);

    [SerializeField]
    private Vector3 m_staticLightDirection = new Vector3(10f, 50f, -8f);

    [SerializeField]
    private float m_lightDirFadeStartHeight = 5f;

    [SerializeField]
    private float m_lightDirFadeEndHeight = 2f;

    /// <summary>
    /// Snapshot of the renderer's shared materials, which EnableMetalFeatures(false) restores.
    /// </summary>
    private List<Material> m_originalSharedMaterials = new List<Material>();

    private Renderer m_renderer;

    /// <summary>
    /// x holds m_lightmap and y its complement; the default 0.5 gives (0.5, 0.5).
    /// </summary>
    private Vector4 m_shadowInv = new Vector4(0.5f, 0.5f, 0f, 0f);

    private int m_shadowId;

    private int m_reflId;

    private int m_specId;

    private int m_fakeLightDirId;

    private int m_flowPhasesLerpId;

    private int m_flowSpeedId;

    private Vector4 m_fakeLightDir;

    private Vector4 m_flowPhasesLerp;

    private void Start()
    {
        RefreshRenderer();
        RefreshIds();
        RefreshInvariantShaderConstants();
    }

    private void OnWillRenderObject()
    {
        if (!Application.isPlaying)
        {
            RefreshRenderer();
            RefreshIds();
            RefreshInvariantShaderConstants();
            RefreshShaderConstants();
        }
    }

    private void Update()
    {
        if (Application.isPlaying)
        {
            RefreshShaderConstants();
        }
    }

    private void RefreshRenderer()
    {
        m_renderer = GetComponent<Renderer>();
        m_originalSharedMaterials.Clear();
        for (int i = 0; i < m_renderer.sharedMaterials.Length; i++)
        {
            m_originalSharedMaterials.Add(m_renderer.sharedMaterials[i]);
        }
    }

    private void RefreshIds()
    {
        m_shadowId = Shader.PropertyToID("_Shadow");
        m_reflId = Shader.PropertyToID("_ReflColor");
        m_specId = Shader.PropertyToID("_SpecularColor");
        m_fakeLightDirId = Shader.PropertyToID("_fakeLightDir");
        m_flowPhasesLerpId = Shader.PropertyToID("_flowPhasesLerp");
        m_flowSpeedId = Shader.PropertyToID("_flowSpeed");
    }

    public void BakeFlowMap()
    {
        // Runs only when the source mesh has vertex colours, which the baked colours start from.
        if (m_mesh.colors.Length != 0)
        {
            MeshFilter meshFilter = GetComponent<MeshFilter>();
            // Works on a copy, so the source mesh asset is left as it was; the copy becomes the
            // filter's shared mesh.
            Mesh mesh = Object.Instantiate(m_mesh);
            Bounds bounds = mesh.bounds;
            Color[] bakedColors = new Color[mesh.vertexCount];
            Vector3[] vertices = mesh.vertices;
            Vector2 uv = default(Vector2);
            Color defaultFlow = new Color(1f, 1f, 0f, 0f);
            for (int i = 0; i < mesh.vertexCount; i++)
            {
                // Mesh x and y are mapped to 0..1 across the bounds with v flipped, so a vertex at
                // min x and max y samples uv (0, 0).
                uv.x = (vertices[i].x - bounds.min.x) / (bounds.max.x - bounds.min.x);
                uv.y = 1f - (vertices[i].y - bounds.min.y) / (bounds.max.y - bounds.min.y);
                // Without a flow map, every vertex gets (1, 1), which is stored below as r 0 and b
                // 0.
                Color flow = ((!(m_flowMap != null)) ? defaultFlow : m_flowMap.GetPixelBilinear(uv.x, uv.y));
                bakedColors[i] = mesh.colors[i];
                bakedColors[i].r = 1f - flow.r;
                bakedColors[i].b = 1f - flow.g;
            }
            mesh.colors = bakedColors;
            meshFilter.sharedMesh = mesh;
        }
    }

    private void RefreshInvariantShaderConstants()
    {
        m_shadowInv.x = m_lightmap;
        m_shadowInv.y = 1f - m_lightmap;
        foreach (Material material in m_renderer.sharedMaterials)
        {
            material.SetVector(m_shadowId, m_shadowInv);
            // Colours are doubled, so the default gray's rgb of 0.5 becomes 1.
            material.SetColor(m_reflId, m_reflectionColor * 2f);
            material.SetColor(m_specId, m_specularColor * 2f);
            material.SetVector(m_flowSpeedId, m_flowSpeed);
            if (m_alwaysUseStaticLightDirection)
            {
                // In static mode the light direction is written only here, because
                // RefreshShaderConstants skips it then.
                material.SetVector(m_fakeLightDirId, Vector3.Normalize(m_staticLightDirection));
            }
        }
    }

    private void EnableMetalFeatures(bool _enabled)
    {
        if (!_enabled)
        {
            m_renderer.sharedMaterials = m_originalSharedMaterials.ToArray();
        }
        else
        {
            Material[] metalMaterials = new Material[m_renderer.sharedMaterials.Length];
            for (int i = 0; i < metalMaterials.Length; i++)
            {
                string name = m_renderer.sharedMaterials[i].name;
                // Each material is swapped for Resources/Materials/Water/<name>_Metal. The ids and
                // fixed constants are then rewritten so the new materials receive them.
                metalMaterials[i] = Resources.Load<Material>("Materials/Water/" + name + "_Metal");
            }
            m_renderer.sharedMaterials = metalMaterials;
        }
        RefreshIds();
        RefreshInvariantShaderConstants();
    }

    private void RefreshShaderConstants()
    {
        float time = 0f;
        Camera camera = Camera.current;
        if (!Application.isPlaying)
        {
            time = Time.realtimeSinceStartup * Time.timeScale;
        }
        else
        {
            camera = Camera.main;
            time = Time.timeSinceLevelLoad;
        }
        float halfCycle = 0.5f * m_flowCycleLength;
        float invHalfCycle = 1f / halfCycle;
        m_flowPhasesLerp.x = time % m_flowCycleLength;
        m_flowPhasesLerp.y = (time + halfCycle) % m_flowCycleLength;
        // Two phases half a cycle apart, plus a weight for blending them. With cycle 5 and time 6,
        // x is 1, y is 3.5, and z is |2.5 - 1| / 2.5 = 0.6.
        m_flowPhasesLerp.z = Mathf.Abs(halfCycle - m_flowPhasesLerp.x) * invHalfCycle;
        // With no camera, m_fakeLightDir keeps its last value.
        if (!m_alwaysUseStaticLightDirection && camera != null)
        {
            // With the defaults 5 and 2, a height gap to the water of 5 or more gives 0, a gap of
            // 2 or less gives 1, and 3.5 gives 0.5.
            float staticBlend = Mathf.Clamp01((Mathf.Abs(camera.transform.position.y - base.transform.position.y) - m_lightDirFadeStartHeight) / (m_lightDirFadeEndHeight - m_lightDirFadeStartHeight));
            // The rotating direction is turned by the camera, so it moves with the camera.
            Vector3 cameraLightDir = Vector3.Normalize(camera.transform.TransformDirection(m_rotatingLightDirection));
            m_fakeLightDir = Vector3.Normalize(Vector3.Lerp(cameraLightDir, Vector3.Normalize(m_staticLightDirection), staticBlend));
        }
        foreach (Material material in m_renderer.sharedMaterials)
        {
            material.SetVector(m_flowPhasesLerpId, m_flowPhasesLerp);
            if (!m_alwaysUseStaticLightDirection)
            {
                material.SetVector(m_fakeLightDirId, m_fakeLightDir);
            }
        }
    }
}
