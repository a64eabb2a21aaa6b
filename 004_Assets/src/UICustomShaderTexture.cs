/*
 * Abstract NGUI sprite that draws one texture through its own copy of a referenced material, so
 * subclasses can push extra shader data per instance. CopyMaterial creates the copy lazily
 * whenever material or DynamicMaterial is read. UpdateMaterial writes color and texture into it
 * through the virtual UpdateDynamicMaterial, and also into the draw call's material when the names
 * match. OnFill builds UVs from uvRect and border and then refreshes the material, so each fill
 * with a texture reapplies the shader data. With fixedAspect on, OnUpdate shrinks the draw region
 * to keep the texture's aspect ratio, and subclasses raise MaterialUpdated through Trigger.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public abstract class UICustomShaderTexture : UIBasicSprite
{
    public delegate void OnMaterialUpdated();

    [HideInInspector]
    [SerializeField]
    protected Texture m_texture;

    [SerializeField]
    [HideInInspector]
    protected bool m_fixedAspect;

    [SerializeField]
    [HideInInspector]
    protected Material m_materialRef;

    protected Material m_dynamicMaterial;

    [SerializeField]
    [HideInInspector]
    protected Rect m_rect = new Rect(0f, 0f, 1f, 1f);

    [HideInInspector]
    [SerializeField]
    protected Vector4 m_border = Vector4.zero;

    private String m_materialName = string.Empty;

    public event OnMaterialUpdated MaterialUpdated;

    public override Texture mainTexture
    {
        get
        {
            return m_texture;
        }
        set
        {
            m_texture = value;
            // A texture change refreshes the material only when something is subscribed to
            // MaterialUpdated.
            if (MaterialUpdated != null)
                UpdateMaterial();
            MarkAsChanged();
        }
    }

    /// <summary>
    /// Custom material, if any.
    /// </summary>

    public override Material material
    {
        get
        {
            return DynamicMaterial;
        }
        set
        {
            if (m_materialRef != value)
            {
                // Changing the reference takes the widget off its panel and destroys the old copy,
                // then builds a new copy from the new reference.
                RemoveFromPanel();
                m_materialRef = value;
                NGUITools.DestroyImmediate(m_dynamicMaterial);
                m_dynamicMaterial = null;
                CopyMaterial();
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
        set
        {
            if (mColor.a != value)
            {
                mColor.a = value;
                Invalidate(true);
                if (drawCall != null && drawCall.dynamicMaterial != null)
                {
                    // The new alpha is also written into the live draw call material, so it shows
                    // without waiting for a rebuild.
                    drawCall.dynamicMaterial.SetColor("_Color0", mColor);
                }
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

    /// <summary>
    /// Texture rectangle in pixel coordinates.
    /// </summary>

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

    public override Vector4 drawingDimensions
    {
        get
        {
            Vector2 offset = pivotOffset;

            // The widget rectangle is placed relative to its pivot. Width 100 with a centered
            // pivot gives fx = -50 and x1 = 50.
            float fx = -offset.x * mWidth;
            float fy = -offset.y * mHeight;
            float x1 = fx + mWidth;
            float y1 = fy + mHeight;

            if (m_texture != null && mType != Type.Tiled)
            {
                int w = m_texture.width;
                int h = m_texture.height;

                int offsetX = 0, offsetY = 0;
                float ratX = 1f, ratY = 1f;

                if (w > 0 && h > 0 && (mType == Type.Simple || mType == Type.Filled))
                {
                    if ((w & 1) != 0) ++offsetX;
                    if ((h & 1) != 0) ++offsetY;
                    // ratX is widget units per texel. For a texture 101 wide in a 202-wide widget,
                    // ratX = 2, so the odd column trims 2 units from one side.
                    ratX = 1f / w * mWidth;
                    ratY = 1f / h * mHeight;
                }

                // Don't draw odd dimensions -- it distorts the texture
                if (mFlip == Flip.Horizontally || mFlip == Flip.Both)
                    fx += offsetX * ratX;
                else x1 -= offsetX * ratX;

                if (mFlip == Flip.Vertically || mFlip == Flip.Both)
                    fy += offsetY * ratY;
                else y1 -= offsetY * ratY;
            }

            float borderOffsetX, borderOffsetY;
            // With fixedAspect the border is ignored, so the draw region alone sets the inset.
            if (m_fixedAspect)
            {
                borderOffsetX = 0;
                borderOffsetY = 0;
            }
            else
            {
                Vector4 b = border;
                borderOffsetX = b.x + b.z;
                borderOffsetY = b.y + b.w;
            }

            // drawRegion fractions are interpolated into the rectangle, with border widths left
            // out of the ranges. With no border, x = 0.25 on -50..50 gives cx = -25.
            float cx = Mathf.Lerp(fx, x1 - borderOffsetX, mDrawRegion.x);
            float cy = Mathf.Lerp(fy, y1 - borderOffsetY, mDrawRegion.y);
            float cz = Mathf.Lerp(fx + borderOffsetX, x1, mDrawRegion.z);
            float cw = Mathf.Lerp(fy + borderOffsetY, y1, mDrawRegion.w);

            return new Vector4(cx, cy, cz, cw);
        }
    }

    public bool fixedAspect
    {
        get
        {
            return m_fixedAspect;
        }
        set
        {
            if (m_fixedAspect != value)
            {
                m_fixedAspect = value;
                // The region is reset when the flag changes; OnUpdate recomputes it while the flag
                // is on.
                mDrawRegion = new Vector4(0f, 0f, 1f, 1f);
                MarkAsChanged();
            }
        }
    }

    private Material DynamicMaterial
    {
        get
        {
            CopyMaterial();
            return m_dynamicMaterial;
        }
    }

    /// <summary>
    /// A null texture keeps the current one, and subscribers are notified in either case.
    /// </summary>
    public void SetMaterialData(Texture _mainTexture)
    {
        RemoveFromPanel();

        if (_mainTexture != null)
        {
            m_texture = _mainTexture;
        }

        if (MaterialUpdated != null)
        {
            MaterialUpdated();
        }

        MarkAsChanged();
    }

    /// <summary>
    /// Does nothing, so pixel-perfect requests leave the size unchanged.
    /// </summary>
    public override void MakePixelPerfect()
    {

    }

    //------------------ OVERRIDES -------------------

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (m_fixedAspect)
        {
            Texture tex = this.mainTexture;
            int mW = this.mWidth;
            int mH = this.mHeight;
            float mAspect = (float)mW / mH;
            if (tex != null)
            {
                int w = tex.width;
                int h = tex.height;
                // Odd texture sizes are rounded up to even before comparing aspects. A 200x100
                // widget (aspect 2) with a 100x100 texture gives dz = (200-100)/200*0.5 = 0.25, so
                // only x 0.25..0.75 is drawn.
                if ((w & 1) == 1) ++w;
                if ((h & 1) == 1) ++h;
                float texAspect = (float)w / h;
                if (texAspect < mAspect)
                {
                    float dz = ((mW - mH * texAspect) / mW) * .5f;
                    this.drawRegion = new Vector4(dz, 0, 1 - dz, 1);
                }
                else
                {
                    // When the texture is wider than the widget, the top and bottom are inset
                    // instead.
                    float dz = ((mH - mW / texAspect) / mH) * .5f;
                    this.drawRegion = new Vector4(0, dz, 1, 1 - dz);
                }
            }
        }
    }



    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        Texture tex = mainTexture;

        if (tex == null)
        {
            return;
        }

        // uvRect holds fractions of the texture. They are turned into texels, the border is
        // subtracted in texels, and the result is scaled back to 0..1. For a 256-wide texture with
        // a 16-texel left border, inner.xMin = 0.0625.
        var outer = new Rect(m_rect.x * tex.width, m_rect.y * tex.height, tex.width * m_rect.width,
                             tex.height * m_rect.height);
        var inner = outer;
        var b = border;
        inner.xMin += b.x;
        inner.yMin += b.y;
        inner.xMax -= b.z;
        inner.yMax -= b.w;

        float px = 1f / tex.width;
        float py = 1f / tex.height;
        outer.xMin *= px;
        outer.xMax *= px;
        outer.yMin *= py;
        outer.yMax *= py;
        inner.xMin *= px;
        inner.xMax *= px;
        inner.yMin *= py;
        inner.yMax *= py;

        // Recording the start index lets onPostFill work only on the vertices this widget added.
        int start = verts.size;
        Fill(verts, uvs, cols, outer, inner);

        if (onPostFill != null)
            onPostFill(this, start, verts, uvs, cols);

        UpdateMaterial();
    }

    protected override void OnDisable()
    { 
        base.OnDisable();
        // Unity's null check treats the destroyed copy as null, so CopyMaterial makes a fresh one
        // the next time it is read.
        NGUITools.DestroyImmediate(m_dynamicMaterial);
    }

    protected void Trigger()
    {
        if (MaterialUpdated != null)
        {
            MaterialUpdated();
        }
    }

    protected virtual void UpdateDynamicMaterial(Material _material)
    {
        if (_material != null)
        {
            var temp = color;
            // finalAlpha replaces the color's own alpha before "_Color0" is set.
            temp.a = finalAlpha;

            _material.SetColor("_Color0", temp);

            if (m_texture != null)
            {
                _material.SetTexture("_MainTex", m_texture);
            }
        }
    }

    protected virtual void ClearTextures()
    {
        // A resource unload is requested only when something was held and Main is initialized.
        if (m_texture != null || m_materialRef != null || m_dynamicMaterial != null)
        {
            if (Main.IsInitialized)
                Main.Instance.RequestResourceUnload();
        }

        m_texture = null;
        m_materialRef = null;
        m_dynamicMaterial = null;
    }

    private void OnDestroy()
    {
        ClearTextures();
    }

    private void UpdateMaterial()
    {
        if (DynamicMaterial != null)
        {
            UpdateDynamicMaterial(DynamicMaterial);

            // The draw call material is updated only when its name matches the one stored when
            // this copy was made.
            if (drawCall != null && drawCall.dynamicMaterial != null &&
                drawCall.dynamicMaterial.name.Equals(m_materialName))
            {
                UpdateDynamicMaterial(drawCall.dynamicMaterial);
            }
        }
    }

    private void CopyMaterial()
    {
        if (m_dynamicMaterial == null && m_materialRef != null)
        {
            m_dynamicMaterial = new Material(m_materialRef);
            // This name is what UpdateMaterial compares the draw call material against.
            m_materialName = "[NGUI] " + m_materialRef.name;
            UpdateMaterial();
        }
    }
}
