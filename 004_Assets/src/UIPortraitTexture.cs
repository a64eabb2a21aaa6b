/*
 * Draws one texture as an NGUI sprite through a per-widget copy of a shader material. That copy
 * receives a main, mask, foreground and theme texture, two body colors, a rarity color, a
 * desaturation value and a background keyword. SetMaterialData is the main entry point: it copies
 * a TextureModel into the fields, derives OrgSize and the UV rect, optionally resizes the widget,
 * raises MaterialUpdated and marks the widget changed. The material getter clones m_materialRef on
 * first use, and UpdateMaterial writes the fields into that clone and into the draw call's
 * material when its name matches. In fixed-aspect mode OnUpdate letterboxes through drawRegion,
 * which drawingDimensions applies.
 */
using UnityEngine;
using System;
using Assets.Scripts.UI.NGUI_Extensions.Model;

/// <summary>
/// Basic rectangular sprite using a texture instead of an atlas.
/// </summary>

[AddComponentMenu("NGUI/BB/UI/UIPortraitTexture")]
[ExecuteInEditMode]
public class UIPortraitTexture : UIBasicSprite
{
    /// <summary>
    /// Desaturation amount written to the shader's _Desaturation property when the material has
    /// one; set by SetMaterialData or the Desaturation property.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private float m_desaturation;

    /// <summary>
    /// Main texture to use.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private Texture m_texture;

    /// <summary>
    /// Mask texture to use for transparent.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private Texture m_maskingTexture;

    /// <summary>
    /// Foreground texture to use over main image.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private Texture m_foregroundTexture;

    /// <summary>
    /// Theme texture to use over main image.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private Texture m_themeTexture;

    /// <summary>
    /// Generated material.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private Material m_materialRef;
    /// <summary>
    /// Per-widget copy of m_materialRef that receives this widget's colors and textures; created
    /// lazily by the material getter and destroyed in OnDisable.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private Material m_dynamicMaterial;

    /// <summary>
    /// Normalized region of the texture that OnFill maps onto the widget; rebuilt by
    /// SetMaterialData from the model's UV coords or from OrgSize.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private Rect m_rect = new Rect(0f, 0f, 1f, 1f);

    /// <summary>
    /// Second body color, sent to _Color1; the first body color is the widget's own color.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private Color m_bodyColor1 = Color.white;

    [SerializeField]
    [HideInInspector]
    private Color m_rarityColor = Color.white;

    /// <summary>
    /// When true the material gets the BACKGROUND_OFF shader keyword, otherwise the keyword is
    /// disabled.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private bool m_backgroundOff;

    /// <summary>
    /// When true, SetMaterialData and the IsResizeWidgetToOrgSize setter force the widget size to
    /// OrgSize.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private bool m_resizeWidgetToOrgSize;

    /// <summary>
    /// Fixed-aspect mode: OnUpdate shrinks drawRegion to keep the texture's aspect ratio, and
    /// drawingDimensions then ignores the border.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private bool m_fixedAspect;

    /// <summary>
    /// Sliced sprite border.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private Vector4 m_border = Vector4.zero;
    /// <summary>
    /// Name UpdateMaterial requires of the draw call's material before writing into it; set
    /// whenever the material copy is made.
    /// </summary>
    private string m_materialName = string.Empty;
    /// <summary>
    /// Full-texture UV rectangle; model UVs equal to it are treated as not custom.
    /// </summary>
    public static Vector4 s_defaultUVCoord = new Vector4(0f, 0f, 1f, 1f);

    /// <summary>
    /// Raised at the end of SetMaterialData; whether it has subscribers also decides if the
    /// mainTexture setter refreshes the material.
    /// </summary>
    public event OnMaterialUpdated MaterialUpdated;
    public delegate void OnMaterialUpdated();

    public override Texture mainTexture
    {
        get
        {
            return m_texture;
        }
        // The material is refreshed only when MaterialUpdated has a subscriber, while
        // MarkAsChanged runs every time.
        set
        {
            m_texture = value;

            if (MaterialUpdated != null)
            {
                UpdateMaterial();
            }

            MarkAsChanged();
        }
    }

    public Texture MaskingTexture
    {
        get { return m_maskingTexture; }
    }

    public Texture ForegroundTexture
    {
        get { return m_foregroundTexture; }
    }

    public bool IsBackgroundOff
    {
        get { return m_backgroundOff; }
    }

    /// <summary>
    /// Size the source image is treated as having; it is 256 x 256 when the model gives zero and
    /// sets the default UV inset.
    /// </summary>
    public Vector2 OrgSize { get; private set; }

    /// <summary>
    /// True when the last SetMaterialData got UV coords that differ from s_defaultUVCoord.
    /// </summary>
    public bool HasCustomUVCoords { get; private set; }

    public bool IsResizeWidgetToOrgSize
    {
        get
        {
            return m_resizeWidgetToOrgSize;
        }
        // Turning it on snaps width and height to OrgSize at once, truncated to ints; turning it
        // off leaves the current size.
        set
        {
            m_resizeWidgetToOrgSize = value;

            if(m_resizeWidgetToOrgSize)
            {
                width = (int)OrgSize.x;
                height = (int)OrgSize.y;
            }
        }
    }

    public override Material material
    {
        // Clones m_materialRef on first access so per-widget values go into the copy rather than
        // the reference material; returns null while no reference is set.
        get
        {
            if (m_dynamicMaterial == null && m_materialRef != null)
            {
                m_dynamicMaterial = new Material(m_materialRef);
                m_materialName = "[NGUI] " + m_materialRef.name;
                UpdateMaterial();
            }

            return m_dynamicMaterial;
        }
        set
        {
            if (m_materialRef != value)
            {
                // Detaches from the panel before the old copy is destroyed and a new one is made
                // from the new reference.
                RemoveFromPanel();

                m_materialRef = value;
                NGUITools.DestroyImmediate(m_dynamicMaterial);
                m_dynamicMaterial = new Material(m_materialRef);
                m_materialName = "[NGUI] " + m_materialRef.name;
                UpdateMaterial();
                MarkAsChanged();
            }
        }
    }

    public override float alpha
    {
        get
        {
            return mColor.a;
        }
        // Only the alpha of the widget color changes; it is also written into the draw call
        // material's _Color0 so that material shows the new alpha at once.
        set
        {
            if (mColor.a != value)
            {
                mColor.a = value;
                Invalidate(true);

                if (drawCall != null && drawCall.dynamicMaterial != null)
                    drawCall.dynamicMaterial.SetColor("_Color0", mColor);
            }
        }
    }

    public override Vector4 border
    {
        get
        {
            return m_border;
        }
        set
        {
            if (m_border != value)
            {
                m_border = value;
                MarkAsChanged();
            }
        }
    }

    public Color BodyColor0
    {
        get { return mColor; }
    }

    public Color BodyColor1
    {
        get { return m_bodyColor1; }
    }

    public Color RarityColor
    {
        get
        {
            return m_rarityColor;
        }
        // Always assigns and invalidates, even for an unchanged color, and sends it to the draw
        // call material only if that shader has _Rarity.
        set
        {
            m_rarityColor = value;

            Invalidate(true);

            if (drawCall != null && drawCall.dynamicMaterial != null && drawCall.dynamicMaterial.HasProperty("_Rarity"))
                drawCall.dynamicMaterial.SetColor("_Rarity", m_rarityColor);
        }
    }

    public Rect uvRect
    {
        get
        {
            return m_rect;
        }
        set
        {
            if (m_rect != value)
            {
                m_rect = value;
                MarkAsChanged();
            }
        }
    }

    public float Desaturation
    {
        get
        {
            return m_desaturation;
        }
        // Changes of 0.001 or less are ignored; others go to the material right away without
        // marking the widget changed.
        set
        {
            if (Mathf.Abs(m_desaturation - value) > 0.001f)
            {
                m_desaturation = value;
                UpdateMaterial();
            }
        }
    }

    public override Vector4 drawingDimensions
    {
        // Starts from the widget rectangle placed by the pivot, may trim one texel for odd-sized
        // textures, then maps the draw region between edges inset by the border.
        get
        {
            Vector2 pv = pivotOffset;

            float x0 = -pv.x * mWidth;
            float y0 = -pv.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;

            if (mainTexture != null && mType != Type.Tiled)
            {
                int w = m_texture.width;
                int h = m_texture.height;

                int wa = 0;
                int ha = 0;
                float pixelSizeAdjustment = 1f;
                float pixelSizeAdjustmentY = 1f;

                if (w > 0 && h > 0)
                {
                    // For Simple and Filled widgets an odd texture side trims one texel in widget
                    // units: a 255-pixel texture drawn 510 wide gives wa = 1 and an adjustment of
                    // 2, so x1 moves in by 2. Other types keep wa and ha at zero.
                    if (mType == Type.Simple || mType == Type.Filled)
                    {
                        if ((w & 1) != 0) ++wa;
                        if ((h & 1) != 0) ++ha;

                        pixelSizeAdjustment = 1f / w * mWidth;
                        pixelSizeAdjustmentY = 1f / h * mHeight;
                    }
                }

                // The trim comes off the left edge when flipped horizontally, otherwise the right;
                // vertically it comes off the bottom when flipped, otherwise the top.
                if (mFlip == Flip.Horizontally || mFlip == Flip.Both)
                {
                    x0 += wa * pixelSizeAdjustment;
                }
                else
                {
                    x1 -= wa * pixelSizeAdjustment;
                }

                if (mFlip == Flip.Vertically || mFlip == Flip.Both)
                {
                    y0 += ha * pixelSizeAdjustmentY;
                }
                else
                {
                    y1 -= ha * pixelSizeAdjustmentY;
                }
            }

            float cx1, cy1;

            // With fixedAspect the border is ignored, so the drawRegion set by OnUpdate alone
            // fixes the letterboxed area.
            if (m_fixedAspect)
            {
                cx1 = 0f;
                cy1 = 0f;
            }
            else
            {
                Vector4 br = border;
                cx1 = br.x + br.z;
                cy1 = br.y + br.w;
            }

            // Each edge lerps between the rectangle edge and the opposite edge less the border, so
            // a region of (0, 0, 1, 1) returns the full rectangle.
            float fx0 = Mathf.Lerp(x0, x1 - cx1, mDrawRegion.x);
            float fy0 = Mathf.Lerp(y0, y1 - cy1, mDrawRegion.y);
            float fx1 = Mathf.Lerp(x0 + cx1, x1, mDrawRegion.z);
            float fy1 = Mathf.Lerp(y0 + cy1, y1, mDrawRegion.w);
            return new Vector4(fx0, fy0, fx1, fy1);
        }
    }

    public bool fixedAspect
    {
        get
        {
            return m_fixedAspect;
        }
        // Toggling resets the draw region to the whole widget; while the mode is on, OnUpdate
        // computes it again.
        set
        {
            if (m_fixedAspect != value)
            {
                m_fixedAspect = value;
                mDrawRegion = new Vector4(0f, 0f, 1f, 1f);
                MarkAsChanged();
            }
        }
    }

    /// <summary>
    /// Copies another portrait's three colors and main, mask and foreground textures into the
    /// shared static TextureModel, cleared first, and applies it; other model fields keep whatever
    /// Clear leaves.
    /// </summary>
    public void SetBasicMaterialData(UIPortraitTexture _texture)
    {
        Color[] color = new Color[] { _texture.BodyColor0, _texture.BodyColor1, _texture.RarityColor };
        TextureModel textureModel = TextureModel.s_textureModel;
        textureModel.Clear();
        textureModel.Colors = color;
        textureModel.MainTexture = _texture.mainTexture;
        textureModel.MaskingTexture = _texture.MaskingTexture;
        textureModel.ForegroundTexture = _texture.ForegroundTexture;
        SetMaterialData(textureModel);
    }

    public void SetMaterialData(TextureModel _model)
    {
        // A null UvCoord counts as the full texture.
        Vector4 uvCoord = _model.UvCoord != null ? (Vector4)_model.UvCoord : s_defaultUVCoord;

        // Detached from the panel first; MarkAsChanged at the end flags the widget so it is
        // rebuilt with the new data.
        RemoveFromPanel();

        // Colors map by index: 0 is the widget color, 1 the second body color and 2 the rarity
        // color; missing entries keep current values.
        if (_model.Colors.Length > 0)
        {
            color = _model.Colors[0];
        }

        if (_model.Colors.Length > 1)
        {
            m_bodyColor1 = _model.Colors[1];
        }

        if (_model.Colors.Length > 2)
        {
            m_rarityColor = _model.Colors[2];
        }

        m_desaturation = _model.Desaturation;

        m_backgroundOff = _model.HideBackground;

        // Null textures in the model keep the current ones, but the theme texture below is always
        // replaced, so a null one turns the theme off.
        if (_model.MainTexture != null)
        {
            m_texture = _model.MainTexture;
        }

        if (_model.MaskingTexture != null)
        {
            m_maskingTexture = _model.MaskingTexture;
        }

        if (_model.ForegroundTexture != null)
        {
            m_foregroundTexture = _model.ForegroundTexture;
        }

        m_themeTexture = _model.ThemeTexture;

        if(_model.OrgSize != Vector2.zero)
        {
            OrgSize = _model.OrgSize;
        }
        else
        {
            OrgSize = new Vector2(256, 256);
        }

        if(m_resizeWidgetToOrgSize)
        {
            width = (int)OrgSize.x;
            height = (int)OrgSize.y;
        }
        
        HasCustomUVCoords = (uvCoord != s_defaultUVCoord);

        // Custom UVs fill the rect as x, y, then w as the width and z as the height.
        if (HasCustomUVCoords)
        {
            m_rect = new Rect(uvCoord.x, uvCoord.y, uvCoord.w, uvCoord.z);
        }
        else
        {
            // Default UVs start one image pixel, by OrgSize, left of and below the origin. Square
            // 256 gives Rect(-1/256, -1/256, 1, 1). A non-square size such as 256 x 512 gives
            // Rect(-1/256, 0.5 - 1/512, 1, 0.5), about the upper half of the texture.
            float fPixelUnitSizeX = 1 / OrgSize.x;
            float fPixelUnitSizeY = 1 / OrgSize.y;

            if(Mathf.Abs(OrgSize.x - OrgSize.y) > 0.0001f)
            {
                m_rect = new Rect(-fPixelUnitSizeX, 0.5f - fPixelUnitSizeY, 1, 0.5f);
            }
            else
            {
                m_rect = new Rect(-fPixelUnitSizeX, -fPixelUnitSizeY, 1, 1);
            }
        }

        // The model also sets the widget's local position.
        transform.localPosition = _model.OffsetPos;

        if (MaterialUpdated != null)
        {
            MaterialUpdated();
        }

        MarkAsChanged();
    }

    /// <summary>
    /// Left empty, so pixel-perfect requests leave the widget size as it is.
    /// </summary>
    public override void MakePixelPerfect()
    {

    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (m_fixedAspect)
        {
            Texture tex = mainTexture;

            if (tex != null)
            {
                int width = tex.width;
                int height = tex.height;

                // Odd texture sides are rounded up to even before the aspect ratios are compared.
                if ((width & 1) == 1) ++width;
                if ((height & 1) == 1) ++height;

                float fWidth = mWidth;
                float fHeight = mHeight;

                float fTexAspect = fWidth / fHeight;
                float fImageAspect = (float)width / height;

                // Widget 200 x 100 against a 100 x 100 texture: image aspect 1 < widget aspect 2,
                // so p = (200 - 100) / 200 * 0.5 = 0.25 and drawRegion is (0.25, 0, 0.75, 1), with
                // bars left and right. A relatively wider image puts the bars at the top and
                // bottom.
                if (fImageAspect < fTexAspect)
                {
                    float p = (fWidth - fHeight * fImageAspect) / fWidth * 0.5f;
                    drawRegion = new Vector4(p, 0f, 1f - p, 1f);
                }
                else
                {
                    float p = (fHeight - fWidth / fImageAspect) / fHeight * 0.5f;
                    drawRegion = new Vector4(0f, p, 1f, 1f - p);
                }
            }
        }
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        Texture tex = mainTexture;
        if (tex == null) return;

        // Turns m_rect into pixels and insets the inner rect by the border in pixels. It then
        // divides both back into UVs for the base Fill, which builds geometry for the current
        // sprite type.
        Rect outer = new Rect(m_rect.x * tex.width, m_rect.y * tex.height, tex.width * m_rect.width, tex.height * m_rect.height);
        Rect inner = outer;
        Vector4 b = border;
        inner.xMin += b.x;
        inner.yMin += b.y;
        inner.xMax -= b.z;
        inner.yMax -= b.w;

        float fTexSizeX = 1f / tex.width;
        float fTexSizeY = 1f / tex.height;

        outer.xMin *= fTexSizeX;
        outer.xMax *= fTexSizeX;
        outer.yMin *= fTexSizeY;
        outer.yMax *= fTexSizeY;

        inner.xMin *= fTexSizeX;
        inner.xMax *= fTexSizeX;
        inner.yMin *= fTexSizeY;
        inner.yMax *= fTexSizeY;

        // Marks where this widget's vertices begin, for the onPostFill callback.
        int start = verts.size;
        Fill(verts, uvs, cols, outer, inner);

        if (onPostFill != null)
            onPostFill(this, start, verts, uvs, cols);

        // Every refill also pushes the current properties into the materials.
        UpdateMaterial();
    }

    protected override void OnDisable()
    {
        // Unity's == treats the destroyed material as null, so the material getter builds a fresh
        // copy on next access.
        base.OnDisable();
        NGUITools.DestroyImmediate(m_dynamicMaterial);
    }

    void OnDestroy()
    {
        ClearTextures();
    }

    private void ClearTextures()
    {
        // Asks Main for a resource unload only when a reference is still held and Main is
        // initialized; the references are cleared either way.
        if (m_texture != null || m_maskingTexture != null || m_foregroundTexture != null 
            || m_themeTexture != null || m_materialRef != null || m_dynamicMaterial != null)
        {
            if (Main.IsInitialized)
            {
                Main.Instance.RequestResourceUnload();
            }
        }

        m_texture = null;
        m_maskingTexture = null;
        m_foregroundTexture = null;
        m_themeTexture = null;
        m_materialRef = null;
        m_dynamicMaterial = null;
    }

    void UpdateMaterial()
    {
        // Writes to the local copy and, when the draw call's material has the expected name, to
        // that material as well.
        if(m_dynamicMaterial != null)
        {
            UpdateDynamicMaterial(m_dynamicMaterial);

            if (drawCall != null && drawCall.dynamicMaterial != null && drawCall.dynamicMaterial.name.Equals(m_materialName))
            {
                UpdateDynamicMaterial(drawCall.dynamicMaterial);
            } 
        }
    }

    /// <summary>
    /// Optional shader properties are guarded with HasProperty, and textures are set only when
    /// non-null, so otherwise the material keeps its previous texture.
    /// </summary>
    private void UpdateDynamicMaterial(Material _material)
    {
        if (_material != null)
        {
            if (m_backgroundOff)
            {
                _material.EnableKeyword("BACKGROUND_OFF");
            }
            else
            {
                _material.DisableKeyword("BACKGROUND_OFF");
            }

            if(_material.HasProperty("_Desaturation"))
            {
                _material.SetFloat("_Desaturation", m_desaturation);
            }

            Color color = BodyColor0;
            // _Color0 carries the widget's final alpha instead of the color's own alpha.
            color.a = finalAlpha;
            _material.SetColor("_Color0", color);
            _material.SetColor("_Color1", BodyColor1);

            if (_material.HasProperty("_Rarity"))
            {
                _material.SetColor("_Rarity", RarityColor);
            }

            if (m_texture != null)
            {
                _material.SetTexture("_MainTex", m_texture);
            }

            if (m_maskingTexture != null)
            {
                _material.SetTexture("_MaskTex", m_maskingTexture);
            }

            if (m_foregroundTexture != null)
            {
                _material.SetTexture("_Foreground", m_foregroundTexture);
            }

            if (_material.HasProperty("_ShowInsigniaItem"))
            {
                // _ShowInsigniaItem is 1 when a theme texture is set and 0 otherwise.
                int iShowTheme = m_themeTexture != null ? 1 : 0;
                _material.SetInt("_ShowInsigniaItem", iShowTheme);

                if (m_themeTexture != null)
                {
                    _material.SetTexture("_InsigniaItem", m_themeTexture);
                }
            }
        }
    }
}
