// Part of the NGUI replacement: stands in for NGUI's UIBasicSprite, UISprite, UITexture, UIAtlas, UISpriteData, UIDrawCall and BetterList.
using System.Collections.Generic;
using UnityEngine;

public partial class BetterList<T> : List<T>
{
	/// <summary>
	/// NGUI's BetterList is its own class with a public buffer array and size field. Here size only
	/// reads List&lt;T&gt;.Count.
	/// </summary>
	public int size { get { return Count; } }
}

public partial class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
	public int borderLeft, borderRight, borderTop, borderBottom;
}

public partial class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	[SerializeField] UIAtlas mReplacement;

	public Material spriteMaterial
	{
		get { return mReplacement != null ? mReplacement.spriteMaterial : material; }
		set { if (mReplacement != null) mReplacement.spriteMaterial = value; else material = value; }
	}

	public Texture texture { get { Material m = spriteMaterial; return m != null ? m.mainTexture : null; } }

	public UIAtlas replacement
	{
		get { return mReplacement; }
		set { mReplacement = value == this ? null : value; }
	}

	public UISpriteData GetSprite(string name)
	{
		if (mReplacement != null) return mReplacement.GetSprite(name);
		if (string.IsNullOrEmpty(name)) return null;
		foreach (var s in mSprites) if (s != null && s.name == name) return s;
		return null;
	}
}

public partial class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }

	[System.NonSerialized] public Material dynamicMaterial;

	public static void ReleaseInactive() { }
}

public abstract partial class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected float mFillAmount = 1f;
	[SerializeField] protected Flip mFlip = Flip.Nothing;
	[System.NonSerialized] protected Vector4 mDrawRegion = new Vector4(0f, 0f, 1f, 1f);

	public virtual Type type { get { return mType; } set { if (mType != value) { mType = value; MarkAsChanged(); } } }
	public Flip flip { get { return mFlip; } set { if (mFlip != value) { mFlip = value; MarkAsChanged(); } } }

	public float fillAmount
	{
		get { return mFillAmount; }
		set { float v = Mathf.Clamp01(value); if (mFillAmount != v) { mFillAmount = v; MarkAsChanged(); } }
	}

	public Vector4 drawRegion
	{
		get { return mDrawRegion; }
		set { if (mDrawRegion != value) { mDrawRegion = value; MarkAsChanged(); } }
	}

	// Adds the widget's quad (nothing is drawn; the buffers only hold the geometry).
	protected void Fill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Rect outer, Rect inner)
	{
		// Type, flip, fillAmount and 'inner' are ignored, so sliced, tiled and filled sprites give
		// one plain quad here. NGUI builds their geometry by type.
		Vector4 v = drawingDimensions;
		Color32 c = new Color(mColor.r, mColor.g, mColor.b, finalAlpha);
		verts.Add(new Vector3(v.x, v.y)); verts.Add(new Vector3(v.x, v.w)); verts.Add(new Vector3(v.z, v.w)); verts.Add(new Vector3(v.z, v.y));
		uvs.Add(new Vector2(outer.xMin, outer.yMin)); uvs.Add(new Vector2(outer.xMin, outer.yMax)); uvs.Add(new Vector2(outer.xMax, outer.yMax)); uvs.Add(new Vector2(outer.xMax, outer.yMin));
		for (int i = 0; i < 4; ++i) cols.Add(c);
	}
}

public partial class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { if (mAtlas != value) { RemoveFromPanel(); mAtlas = value; MarkAsChanged(); } }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); } }
	}

	public bool isValid { get { return GetAtlasSprite() != null; } }

	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }

	public override Vector4 border
	{
		get
		{
			UISpriteData sp = GetAtlasSprite();
			return sp == null ? Vector4.zero : new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
		}
		set { }
	}

	// Sizes the widget to its sprite.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp != null && (mType == Type.Simple || mType == Type.Filled)) SetDimensions(sp.width, sp.height);
	}
}

public partial class UITexture : UIBasicSprite
{
	[SerializeField] protected Rect mRect = new Rect(0f, 0f, 1f, 1f);
	[SerializeField] protected Texture mTexture;
	[SerializeField] protected Material mMat;
	[SerializeField] protected Shader mShader;
	[SerializeField] protected Vector4 mBorder = Vector4.zero;
	[System.NonSerialized] protected int mPMA = -1;

	public override Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
		set { if (mTexture != value) { RemoveFromPanel(); mTexture = value; MarkAsChanged(); } }
	}

	public override Material material
	{
		get { return mMat; }
		set { if (mMat != value) { RemoveFromPanel(); mShader = null; mMat = value; mPMA = -1; MarkAsChanged(); } }
	}

	public override Shader shader
	{
		get { return mMat != null ? mMat.shader : mShader; }
		set { if (mShader != value) { RemoveFromPanel(); mShader = value; mPMA = -1; MarkAsChanged(); } }
	}

	public override Vector4 border { get { return mBorder; } set { if (mBorder != value) { mBorder = value; MarkAsChanged(); } } }

	public Rect uvRect { get { return mRect; } set { if (mRect != value) { mRect = value; MarkAsChanged(); } } }

	public void ClearTexture() { mainTexture = null; }

	// Sizes the widget to its texture.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex != null && (mType == Type.Simple || mType == Type.Filled))
			SetDimensions(Mathf.RoundToInt(tex.width * mRect.width), Mathf.RoundToInt(tex.height * mRect.height));
	}
}
