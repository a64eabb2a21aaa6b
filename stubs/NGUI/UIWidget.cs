// Part of the NGUI replacement: stands in for NGUI's UIWidget (a sized, coloured, depth-sorted rectangle; nothing is drawn).
using UnityEngine;

public partial class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public delegate void OnDimensionsChanged();
	public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols);

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	public OnDimensionsChanged onChange;
	public OnDimensionsChanged onResize;
	public OnPostFillCallback onPostFill;
	public bool autoResizeBoxCollider;
	[System.NonSerialized] public UIDrawCall drawCall;
	[System.NonSerialized] public UIPanel panel;
	protected int mMinWidth = 2, mMinHeight = 2;

	public virtual int minWidth { get { return mMinWidth; } set { mMinWidth = value; } }
	public virtual int minHeight { get { return mMinHeight; } set { mMinHeight = value; } }

	public Color color
	{
		get { return mColor; }
		set { if (mColor != value) { mColor = value; Invalidate(true); } }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { if (mColor.a != value) { mColor.a = value; Invalidate(true); } }
	}

	/// <summary>
	/// Only enabled state, activity and alpha count here; NGUI also hides a widget that its panel
	/// clips out.
	/// </summary>
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; } }

	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			// The rectangle stays where it is on screen: the position moves with the pivot.
			Vector3 before = worldCorners[0];
			mPivot = value;
			Vector3 after = worldCorners[0];
			Transform t = cachedTransform;
			// NGUI then rounds the local x and y to whole units; here the position is left
			// unrounded.
			t.position += before - after;
			MarkAsChanged();
		}
	}

	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	public int depth
	{
		get { return mDepth; }
		set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } }
	}

	public virtual int width
	{
		get { return mWidth; }
		set { SetDimensions(value, mHeight); }
	}

	public virtual int height
	{
		get { return mHeight; }
		set { SetDimensions(mWidth, value); }
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public Vector3 worldCenter { get { Vector3[] c = localCorners; return cachedTransform.TransformPoint(Vector3.Lerp(c[0], c[2], 0.5f)); } }

	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 p = pivotOffset;
			float x0 = -p.x * mWidth, y0 = -p.y * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}

	public virtual Vector4 border { get { return Vector4.zero; } set { } }
	public virtual Material material { get { return null; } set { } }
	public virtual Texture mainTexture { get { Material m = material; return m != null ? m.mainTexture : null; } set { } }
	public virtual Shader shader { get { Material m = material; return m != null ? m.shader : null; } set { } }

	public override Vector3[] localCorners
	{
		get
		{
			Vector2 p = pivotOffset;
			float x0 = -p.x * mWidth, y0 = -p.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			Transform t = cachedTransform;
			for (int i = 0; i < 4; ++i) c[i] = t.TransformPoint(c[i]);
			return c;
		}
	}

	public void SetDimensions(int w, int h)
	{
		w = Mathf.Max(w, minWidth);
		h = Mathf.Max(h, minHeight);
		if (mWidth == w && mHeight == h) return;
		mWidth = w;
		mHeight = h;
		if (autoResizeBoxCollider) ResizeCollider();
		MarkAsChanged();
		if (onChange != null) onChange();
		if (onResize != null) onResize();
	}

	// Places the widget so that its lower-left corner is at (x, y) in its parent's space, sized w by h.
	public void SetRect(float x, float y, float width, float height)
	{
		Vector2 po = pivotOffset;
		float fx = Mathf.Lerp(x, x + width, po.x), fy = Mathf.Lerp(y, y + height, po.y);
		cachedTransform.localPosition = new Vector3(Mathf.Floor(fx + 0.5f), Mathf.Floor(fy + 0.5f), cachedTransform.localPosition.z);
		SetDimensions(Mathf.FloorToInt(width + 0.5f), Mathf.FloorToInt(height + 0.5f));
	}

	public void ResizeCollider()
	{
		var box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector4 d = drawingDimensions;
		box.center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f, box.center.z);
		box.size = new Vector3(d.z - d.x, d.w - d.y, box.size.z);
	}

	public Bounds CalculateBounds() { return CalculateBounds(null); }

	public Bounds CalculateBounds(Transform relativeParent)
	{
		Vector3[] c = relativeParent == null ? localCorners : worldCorners;
		if (relativeParent != null) for (int i = 0; i < 4; ++i) c[i] = relativeParent.InverseTransformPoint(c[i]);
		var b = new Bounds(c[0], Vector3.zero);
		for (int i = 1; i < 4; ++i) b.Encapsulate(c[i]);
		return b;
	}

	protected override void OnAnchor()
	{
		Transform t = cachedTransform, p = t.parent;
		Vector3 pos = t.localPosition;
		Vector2 po = pivotOffset;
		float l = pos.x - po.x * mWidth, r = l + mWidth, b = pos.y - po.y * mHeight, tp = b + mHeight;
		if (leftAnchor.target != null) l = leftAnchor.Line(p, true);
		if (rightAnchor.target != null) r = rightAnchor.Line(p, true);
		if (bottomAnchor.target != null) b = bottomAnchor.Line(p, false);
		if (topAnchor.target != null) tp = topAnchor.Line(p, false);
		int w = Mathf.FloorToInt(r - l + 0.5f), h = Mathf.FloorToInt(tp - b + 0.5f);
		if (leftAnchor.target == null || rightAnchor.target == null) w = mWidth;
		if (bottomAnchor.target == null || topAnchor.target == null) h = mHeight;
		if (leftAnchor.target == null && rightAnchor.target != null) l = r - w;
		if (bottomAnchor.target == null && topAnchor.target != null) b = tp - h;
		pos.x = l + po.x * w;
		pos.y = b + po.y * h;
		t.localPosition = pos;
		SetDimensions(w, h);
	}

	public virtual void MarkAsChanged() { Invalidate(false); }

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = cachedTransform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		cachedTransform.localPosition = pos;
	}

	public void RemoveFromPanel() { panel = null; drawCall = null; }

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }

	protected override void OnEnable()
	{
		base.OnEnable();
		if (panel == null) panel = NGUITools.FindInParents<UIPanel>(gameObject);
		Invalidate(false);
	}

	protected override void OnDisable() { RemoveFromPanel(); base.OnDisable(); }
}
