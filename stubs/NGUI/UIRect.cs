// Part of the NGUI replacement: stands in for NGUI's UIRect (a rectangle with four anchors and an alpha).
using UnityEngine;

public abstract partial class UIRect : MonoBehaviour
{
	public partial class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		public UIRect rect;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			Set(relative, absolute);
		}

		// Position of this anchor's line in the space of 'relativeTo' (the anchored rect's parent).
		public float Line(Transform relativeTo, bool horizontal)
		{
			if (rect == null || rect.transform != target) rect = target.GetComponent<UIRect>();
			Vector3[] c = rect != null ? rect.worldCorners : new[] { target.position, target.position, target.position, target.position };
			Vector3 a = relativeTo != null ? relativeTo.InverseTransformPoint(c[0]) : c[0];
			Vector3 b = relativeTo != null ? relativeTo.InverseTransformPoint(c[2]) : c[2];
			return horizontal ? Mathf.Lerp(a.x, b.x, relative) + absolute : Mathf.Lerp(a.y, b.y, relative) + absolute;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	protected bool mStarted;
	protected Transform mTrans;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public UIRect parent { get { return transform.parent != null ? NGUITools.FindInParents<UIRect>(transform.parent) : null; } }

	public UIRoot root { get { return NGUITools.FindInParents<UIRoot>(transform); } }

	public bool isAnchored { get { return isAnchoredHorizontally || isAnchoredVertically; } }
	public virtual bool isAnchoredHorizontally { get { return leftAnchor.target != null || rightAnchor.target != null; } }
	public virtual bool isAnchoredVertically { get { return bottomAnchor.target != null || topAnchor.target != null; } }

	public abstract float alpha { get; set; }
	public abstract Vector3[] localCorners { get; }
	public abstract Vector3[] worldCorners { get; }

	// Own alpha times the alphas of the rects above.
	public float finalAlpha { get { return CalculateFinalAlpha(0); } }

	/// <summary>
	/// The frameID is ignored: the parent chain is walked on every call, where NGUI caches the
	/// result for the frame.
	/// </summary>
	public virtual float CalculateFinalAlpha(int frameID)
	{
		UIRect p = parent;
		return p != null ? p.CalculateFinalAlpha(frameID) * alpha : alpha;
	}

	public virtual void Invalidate(bool includeChildren) { }
	public void Invalidate() { Invalidate(false); }

	public void ResetAnchors()
	{
		leftAnchor.rect = leftAnchor.target != null ? leftAnchor.target.GetComponent<UIRect>() : null;
		rightAnchor.rect = rightAnchor.target != null ? rightAnchor.target.GetComponent<UIRect>() : null;
		bottomAnchor.rect = bottomAnchor.target != null ? bottomAnchor.target.GetComponent<UIRect>() : null;
		topAnchor.rect = topAnchor.target != null ? topAnchor.target.GetComponent<UIRect>() : null;
	}

	public void ResetAndUpdateAnchors() { ResetAnchors(); UpdateAnchors(); }

	public void UpdateAnchors() { if (isAnchored) OnAnchor(); }

	// Places the rect between its anchored lines.
	protected virtual void OnAnchor() { }

	public virtual void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.Set(t, 0f, left);
		rightAnchor.Set(t, 1f, right);
		bottomAnchor.Set(t, 0f, bottom);
		topAnchor.Set(t, 1f, top);
		ResetAndUpdateAnchors();
	}

	public void ForceUpdate() { ForceUpdate(false); }

	public virtual void ForceUpdate(bool includeChildren)
	{
		ResetAndUpdateAnchors();
		Invalidate(includeChildren);
	}

	protected virtual void Awake() { mTrans = transform; }
	protected virtual void OnEnable() { if (mStarted) OnInit(); }
	protected virtual void OnDisable() { }
	protected virtual void OnInit() { }
	protected virtual void OnStart() { }
	protected virtual void OnUpdate() { }

	protected void Start()
	{
		mStarted = true;
		OnInit();
		OnStart();
		UpdateAnchors();
	}

	/// <summary>
	/// Anchors are reapplied on every frame here, while NGUI can also anchor only on enable or
	/// start.
	/// </summary>
	public void Update()
	{
		if (!mStarted) return;
		UpdateAnchors();
		OnUpdate();
	}
}
