using Assets.Scripts.Engine.ExtensionMethods;
using Assets.Scripts.UI.Ingame;

using SolraDor.Utils;
using SolraDor.Utils.Extensions;

using UnityEngine;

using SharedBaseLib.Core;
using SharedBaseLib.System;

/// <summary>
/// Screen-edge marker for one world position. Instances are pooled under the icon camera's pool
/// object. Get activates one and fades it in over FadeTime. Release fades it out and then
/// deactivates it.
/// </summary>
public class MissionTargetIndicatorRenderer : MonoBehaviour
{
    /// <summary>
    /// Icons are sized relative to this height. At a screen height of 768 px, m_scale is 0.5, so a
    /// 48 px icon with Scale 1 gets a local scale of 24.
    /// </summary>
    private const float ReferenceScreenHeight = 1536f;
    private const float FadeTime = .5f;
    private const string ShaderKeyWord = "TINT_COLOR_ON";
    private const int ReferenceIconSize = 48;

	private static UnityEngine.GameObject Pool;
	private static Object Prefab = null;
    private static readonly int ColorId = Shader.PropertyToID("_TintColor");
    private static BBList<MissionTargetIndicatorRenderer> Instances;

    private IconMaterial m_icon;

    private float m_alpha = 1f;
    private float m_showTime;
    private bool m_dirtyAlpha = true;
    private bool m_toBeReleased;
    private float m_scale = 1f;

    /// <summary>
    /// Static and shared by every marker; the UI's SetVisible writes it. It starts true, so markers
    /// draw with alpha 0 until the UI makes them visible.
    /// </summary>
    public static bool ForceInvisible = true;

    /// <summary>
    /// Last ForceInvisible value this instance applied. LateUpdate compares against it to notice a
    /// change.
    /// </summary>
    private bool m_ownOverrideValue = !ForceInvisible;

    public MissionTargetIndicatorRenderer()
    {
        Offset3D = new Vector3(0f, 1.3f, 0f);
    }

    private float Alpha
    {
        get { return m_alpha; }

        set
        {
            if (value != m_alpha)
            {
                m_dirtyAlpha = true;
                m_alpha = value;
            }
        }
    }

    public Vector3 Offset3D
    {
        get;
        set;
    }

    public Vector3 Position3D
    {
        get;
        set;
    }

    public float Scale
    {
        get;
        set;
    }

    /// <summary>
    /// Must run before Get. Get and CreateMissionTargetIndicator use Prefab, Pool and Instances
    /// without null checks. Needs an object tagged "UiIconCamera" that has the pool child.
    /// </summary>
    public static void Preload()
    {
        Prefab = Resources.Load("UI/Combat/MissionTargetIndicator");

        GameObject iconCameraPivot = GameObject.FindGameObjectWithTag("UiIconCamera");
        Pool = iconCameraPivot.FindDirectChildByName(Constants.IconPoolTag);

        // Five markers are created up front, the same number the UI shows at most. Get creates
        // more when none is free.
        Instances = new BBList<MissionTargetIndicatorRenderer>(5);//we pool always 5

        for (int i = 0; i < Instances.Capacity; ++i)
        {
            CreateMissionTargetIndicator();
        }
    }

    public static void Unload()
    {
        Prefab = null;
        Instances = null;
        Pool = null;
    }

    public static MissionTargetIndicatorRenderer Get(IconMaterial _icon)
    {
        // find an instance in the pool
        MissionTargetIndicatorRenderer missionTargetIndicatorRdr = Instances.Find(_d => !_d.gameObject.activeSelf && !_d.m_toBeReleased);
        // if no inactive instances are found create a new one
        if (missionTargetIndicatorRdr == null) 
        {
            missionTargetIndicatorRdr = CreateMissionTargetIndicator();
        }

        // configurate the & activate the script
        missionTargetIndicatorRdr.SetIcon(_icon);
        missionTargetIndicatorRdr.gameObject.layer = Layers.NonInteractableUiLayer;
        missionTargetIndicatorRdr.gameObject.SetActive(true);

        // Restarts the fade clock, so LateUpdate raises alpha from 0 to 1 over FadeTime.
        missionTargetIndicatorRdr.m_showTime = Singleton<Timer>.Instance.realTime;

        missionTargetIndicatorRdr.Alpha = 0;

        return missionTargetIndicatorRdr;
    }

    private static MissionTargetIndicatorRenderer CreateMissionTargetIndicator()
    {
        GameObject instance = Instantiate(Prefab) as GameObject;
        instance.transform.parent = Pool.transform;
        MissionTargetIndicatorRenderer script = instance.GetComponent<MissionTargetIndicatorRenderer>();
        Instances.Add(script);
        return script;
    }

    /// <summary>
    /// Does not deactivate at once. LateUpdate fades alpha from 1 to 0 over FadeTime and then
    /// deactivates the object.
    /// </summary>
    public void Release()
    {
        m_ownOverrideValue = false;
        m_toBeReleased = true;
        m_showTime = Singleton<Timer>.Instance.realTime;
        m_dirtyAlpha = true;
    }

    public void SetIcon(IconMaterial _icon)
    {
        if (_icon == m_icon)
        {
            return;
        }

        // The old per-instance material is destroyed before it is replaced, so copies do not pile
        // up.
        GetComponent<Renderer>().material.DestroyAuto();

        m_icon = _icon;

        if (m_icon != IconMaterial.Invalid)
        {
            // A copy of the shared icon material, so tint alpha changes affect only this marker.
            GetComponent<Renderer>().material = new Material(Singleton<IconManager>.Instance.GetMaterial(m_icon));
            GetComponent<Renderer>().material.EnableKeyword(ShaderKeyWord);
            UpdateScale();
        }
    }

    private void OnDestroy()
    {
        GetComponent<Renderer>().material.DestroyAuto();
    }

    private void LateUpdate()
    {
        // Clamped to FadeTime so the fade ratio stays in 0..1. For example, 0.25 s after showing,
        // the ratio is 0.5.
        float fadeTimePassed = Mathf.Min(Singleton<Timer>.Instance.realTime - m_showTime, FadeTime);

        float alpha = fadeTimePassed / FadeTime;
        if (m_toBeReleased)
        {
            if (alpha >= 1f)
            {
                m_toBeReleased = false;
                gameObject.SetActive(false);
                return;
            }
            else
            {
                Alpha = 1f - alpha;
            }
        }
        else
        {
            Alpha = alpha;
        }

        Vector2 canvas = new Vector2(Screen.width, Screen.height);
        Vector2 halfCanvas = canvas * .5f; // calc early

        // calculate the borders & offsets
        Vector2 borders = halfCanvas - Vector2.one * (ReferenceIconSize * .5f);
        // Divides by the camera's pixel size to bring x and y to 0..1. z is depth, and it is
        // negative when the point is behind the camera.
        Vector3 iconCameraOrigin = Vector3.Scale(Camera.main.WorldToScreenPoint(Position3D + Offset3D), new Vector3(1f / Camera.main.pixelWidth, 1f / Camera.main.pixelHeight, 1f));

        // position includes the z component, we need to disregard this for the calc (because:
        // 1. it is not the same as the screen coordinate system z axis and
        // 2. the z component defines if the point is in front or behind the camera. It does mean that we can calc xy as if z was 0
        Vector2 iconPos2d = new Vector2(iconCameraOrigin.x, iconCameraOrigin.y);

        // convert it to the valid range by applying an offset [-.5f, .5f]
        iconPos2d -= new Vector2(.5f, .5f);

        // scale the vector using the canvas size
        iconPos2d = Vector2.Scale(iconPos2d, canvas);

        // clamp to borders
        if (
            iconCameraOrigin.z < 0 ||
            iconPos2d.x < -borders.x ||
            iconPos2d.x > borders.x ||
            iconPos2d.y < -borders.y ||
            iconPos2d.y > borders.y)
        {

            // A point behind the camera projects mirrored. Negating both axes puts the marker on
            // the side where the target lies.
            if (iconCameraOrigin.z < 0f)
            {
                iconPos2d.x = -iconPos2d.x;
                iconPos2d.y = -iconPos2d.y;
            }

            // The vector is zero, and the indicator is just above the 'you are here' icon -> This is not how it should behave because the position of the indicator is unclear because the
            // hero icon could obscure it.
            // In this case our fallback will be to place it directly underneath the hero icon.
            if (iconPos2d.sqrMagnitude < 1)
            {
                // Bottom border, straight below the screen centre.
                iconPos2d = new Vector2(0, -borders.y);
            }
            else
            {
                // First scale the vector until its longer than any axes (i.e. it must lie outside the rectangle). Then it may be the case that one axes is way smaller than the others (e.g. x is 750f,
                // y is 2f) => we will find the smallest factor by which we need to divide the short axis to reach its max border value. Scale the vector one by this factor - it will then lie on the
                // rectangle border. -> Zero axes are skipped to avoid division by 0
                float scaleXFactor = iconPos2d.x != 0 ? Mathf.Abs(borders.x / iconPos2d.x) : 0;
                float scaleYFactor = iconPos2d.y != 0 ? Mathf.Abs(borders.y / iconPos2d.y) : 0;

                // The smaller factor puts the point on the border it reaches first. Example:
                // borders (700, 500) and position (1400, 250) give factors 0.5 and 2. Using 0.5
                // yields (700, 125), on the right edge.
                if (scaleXFactor < scaleYFactor)
                {
                    iconPos2d *= scaleXFactor;
                }
                else
                {
                    iconPos2d *= scaleYFactor;
                }
            }
        }

        // convert it back to ui space by adding the screen center offset
        iconPos2d += halfCanvas;

        transform.position = new Vector3(iconPos2d.x, iconPos2d.y, 1);
        UpdateScale();

        // A change of the shared flag must be re-applied even when the fade value is unchanged.
        if (ForceInvisible != m_ownOverrideValue)
        {
            m_dirtyAlpha = true;
            m_ownOverrideValue = ForceInvisible;
        }

        SetAlpha(ForceInvisible ? 0 : Alpha);
    }

    private void SetAlpha(float _alpha)
    {
        // Writes to the material only when Alpha, Release or a ForceInvisible change has marked it
        // dirty.
        if (!m_dirtyAlpha)
        {
            return;
        }

        // Only the w component of the tint is replaced; the tint colour is kept.
        if (GetComponent<Renderer>().material.HasProperty(ColorId))
        { 
            Vector4 color = GetComponent<Renderer>().material.GetVector(ColorId);
            color.w = _alpha;
            GetComponent<Renderer>().material.SetVector(ColorId, color);
        }
    }

    private void UpdateScale()
    {
        // Recomputed each frame, so a change in screen height takes effect without
        // re-initialising.
        m_scale = Screen.height / ReferenceScreenHeight;

        transform.localScale = new Vector3(
            m_scale * ReferenceIconSize * Scale,
            m_scale * ReferenceIconSize * Scale,
            1);
    }
}
