/*
 * Feeds a portrait's textures and colors into a custom shader material for an NGUI texture widget.
 * SetMaterialData copies a HeroicTextureModel into the fields, sizes the widget from the model's
 * original size if requested, and marks the widget for a rebuild; UpdateDynamicMaterial then
 * pushes the stored values to the material's named shader properties. ClearTextures drops the
 * extra textures and asks Main for a resource unload when any was held.
 */
using UnityEngine;
using Assets.Scripts.UI.NGUI_Extensions.Model;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/BB/UI/UIHeroicPortraitTexture")]
public class UIHeroicPortraitTexture : UICustomShaderTexture
{
    [HideInInspector]
    [SerializeField]
    private Texture m_maskingTexture;
    [SerializeField]
    [HideInInspector]
    private Texture m_foregroundTexture;
    [HideInInspector]
    [SerializeField]
    private Texture m_themeTexture;
    [HideInInspector]
    [SerializeField]
    private Texture m_heroicFrameTexture;
    [SerializeField]
    [HideInInspector]
    private Texture m_heroicFrameStencilTexture;

    [SerializeField]
    [HideInInspector]
    private bool m_resetMaskTextureUV;
    [SerializeField]
    [HideInInspector]
    private bool m_resizeWidgetToFullSize;

    [SerializeField]
    [HideInInspector]
    private Color m_bodyColor1 = Color.white;
    [HideInInspector]
    [SerializeField]
    private Color m_rarityColor = Color.white;

    public Vector2 OrgSize{ get; private set; }
    /// <summary>
    /// Enabling it resizes the widget to OrgSize at once; disabling it keeps the current size.
    /// </summary>
    public bool IsResizeWidgetToFullSize
    {
        get { return m_resizeWidgetToFullSize; }
        set
        {
            m_resizeWidgetToFullSize = value;
            if (m_resizeWidgetToFullSize)
            {
                width = (int)OrgSize.x;
                height = (int)OrgSize.y;
            }
        }
    }
    public Color BodyColor1 { get { return m_bodyColor1; } }
    public Color RarityColor { get { return m_rarityColor; } }

    public void SetMaterialData(HeroicTextureModel _model)
    {
        RemoveFromPanel();

        // Colors fill by position: index 0 tints the widget while keeping its current alpha, 1
        // sets the body color and 2 the rarity color; missing entries keep earlier values.
        if (_model.Colors.Length > 0)
            color = new Color(_model.Colors[0].r, _model.Colors[0].g, _model.Colors[0].b, color.a);
        if (_model.Colors.Length > 1)
            m_bodyColor1 = _model.Colors[1];
        if (_model.Colors.Length > 2)
            m_rarityColor = _model.Colors[2];

        // Null textures in the model keep the previous ones, except the theme texture below, which
        // is always replaced so a null one turns the insignia off.
        if (_model.MainTexture != null)
            m_texture = _model.MainTexture;

        if (_model.MaskingTexture != null)
            m_maskingTexture = _model.MaskingTexture;

        if (_model.ForegroundTexture != null)
            m_foregroundTexture = _model.ForegroundTexture;

        m_themeTexture = _model.ThemeTexture;

        if (_model.HeroicFrameTexture != null)
            m_heroicFrameTexture = _model.HeroicFrameTexture;

        if (_model.HeroicFrameStencilTexture != null)
            m_heroicFrameStencilTexture = _model.HeroicFrameStencilTexture;

        // A zero size falls back to 256 by 256.
        if (_model.OrgSize != Vector2.zero)
        {
            OrgSize = _model.OrgSize;
        }
        else
        {
            OrgSize = new Vector2(256, 256);
        }

        if (m_resizeWidgetToFullSize)
        {
            width = (int)OrgSize.x;
            height = (int)OrgSize.y;
        }

        Trigger();
        MarkAsChanged();
    }

    protected override void ClearTextures()
    {
        base.ClearTextures();

        // The unload is requested only when at least one of these textures was set and Main is
        // initialized; the fields are cleared either way.
        if (m_maskingTexture != null || m_foregroundTexture != null || m_themeTexture != null || m_heroicFrameTexture != null || m_heroicFrameStencilTexture != null)
        {
            if (Main.IsInitialized)
                Main.Instance.RequestResourceUnload();
        }

        m_maskingTexture = null;
        m_foregroundTexture = null;
        m_themeTexture = null;
        m_heroicFrameTexture = null;
        m_heroicFrameStencilTexture = null;
    }

    protected override void UpdateDynamicMaterial(Material _material)
    {
        base.UpdateDynamicMaterial(_material);
        if (_material != null)
        {
            _material.SetColor("_Color1", BodyColor1);

            if (m_maskingTexture != null)
            {
                _material.SetTexture("_MaskTex", m_maskingTexture);
                // Resetting to offset 0 and scale 1 overrides any tiling or offset the material
                // had for the mask.
                if (m_resetMaskTextureUV)
                {
                    _material.SetTextureOffset("_MaskTex", Vector2.zero);
                    _material.SetTextureScale("_MaskTex", Vector2.one);
                }

            }

            if (m_foregroundTexture != null)
            {
                _material.SetTexture("_Foreground", m_foregroundTexture);
            }

            if (m_heroicFrameTexture != null)
            {
                _material.SetTexture("_HeroicFrame", m_heroicFrameTexture);
            }

            if (m_heroicFrameStencilTexture != null)
            {
                _material.SetTexture("_HeroicStencil", m_heroicFrameStencilTexture);
            }

            // Only materials whose shader has this property get the insignia toggle: 1 with a
            // theme texture, 0 without.
            if (_material.HasProperty("_ShowInsigniaItem"))
            {
                var showValue = (m_themeTexture != null) ? 1 : 0;
                _material.SetInt("_ShowInsigniaItem", showValue);
                if (m_themeTexture != null)
                {
                    _material.SetTexture("_InsigniaItem", m_themeTexture);
                }
            }
        }
    }
}
