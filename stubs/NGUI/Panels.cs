// Part of the NGUI replacement: stands in for NGUI's UIPanel, UIRoot, UICamera, UIScrollView, UIDragScrollView and SpringPanel.
using System.Collections.Generic;
using UnityEngine;

public partial class UIPanel : UIRect
{
	public delegate void OnGeometryUpdated();
	public delegate void OnClippingMoved(UIPanel panel);

	public static List<UIPanel> list = new List<UIPanel>();

	public OnGeometryUpdated onGeometryUpdated;
	public OnClippingMoved onClipMove;

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { float v = Mathf.Clamp01(value); if (mAlpha != v) { mAlpha = v; Invalidate(true); } }
	}

	/// <summary>
	/// Setting depth only stores the value here. NGUI's UIPanel also re-sorts UIPanel.list by
	/// depth, but this list stays in enable order.
	/// </summary>
	public int depth { get { return mDepth; } set { mDepth = value; } }

	public UIDrawCall.Clipping clipping { get { return mClipping; } set { if (mClipping != value) { mClipping = value; Moved(); } } }

	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

	public Vector2 clipOffset { get { return mClipOffset; } set { if (mClipOffset != value) { mClipOffset = value; Moved(); } } }

	public Vector4 baseClipRegion { get { return mClipRange; } set { if (mClipRange != value) { mClipRange = value; Moved(); } } }

	// x, y = centre and z, w = size of the visible area in the panel's space.
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping != UIDrawCall.Clipping.None)
				return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
			Vector2 size = GetViewSize();
			return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
		}
	}

	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		UIRoot rt = root;
		float h = rt != null ? rt.activeHeight : Screen.height;
		return new Vector2(h * Screen.width / Mathf.Max(1f, Screen.height), h);
	}

	public override Vector3[] localCorners
	{
		get
		{
			Vector4 r = finalClipRegion;
			float x0 = r.x - r.z * 0.5f, y0 = r.y - r.w * 0.5f, x1 = x0 + r.z, y1 = y0 + r.w;
			return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; ++i) c[i] = cachedTransform.TransformPoint(c[i]);
			return c;
		}
	}

	// True when the widget's rectangle overlaps the visible area.
	public bool IsVisible(UIWidget w)
	{
		if (w == null || !w.enabled || !w.gameObject.activeInHierarchy) return false;
		if (mClipping == UIDrawCall.Clipping.None || mClipping == UIDrawCall.Clipping.ConstrainButDontClip) return true;
		Vector3[] c = w.worldCorners;
		Vector4 r = finalClipRegion;
		Vector3 a = cachedTransform.InverseTransformPoint(c[0]), b = cachedTransform.InverseTransformPoint(c[2]);
		return b.x >= r.x - r.z * 0.5f && a.x <= r.x + r.z * 0.5f && b.y >= r.y - r.w * 0.5f && a.y <= r.y + r.w * 0.5f;
	}

	// The move that brings min..max inside the visible area (less softness).
	public virtual Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 r = finalClipRegion;
		float ox = r.z * 0.5f, oy = r.w * 0.5f;
		Vector2 cmin = new Vector2(min.x, min.y), cmax = new Vector2(max.x, max.y);
		Vector2 vmin = new Vector2(r.x - ox, r.y - oy), vmax = new Vector2(r.x + ox, r.y + oy);
		if (mClipping == UIDrawCall.Clipping.SoftClip) { vmin += mClipSoftness; vmax -= mClipSoftness; }
		return NGUIMath.ConstrainRect(cmin, cmax, vmin, vmax);
	}

	public bool ConstrainTargetToBounds(Transform target, bool immediate)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, target);
		Vector3 offset = CalculateConstrainOffset(b.min, b.max);
		if (offset.sqrMagnitude <= 0f) return false;
		target.localPosition += offset;
		return true;
	}

	void Moved()
	{
		if (onClipMove != null) onClipMove(this);
		if (onGeometryUpdated != null) onGeometryUpdated();
	}

	protected override void OnEnable() { base.OnEnable(); if (!list.Contains(this)) list.Add(this); }
	protected override void OnDisable() { list.Remove(this); base.OnDisable(); }
}

public partial class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

	public static List<UIRoot> list = new List<UIRoot>();

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;

	/// <summary>
	/// ConstrainedOnMobiles acts as Constrained on every platform here, and Flexible gives the raw
	/// screen height. NGUI falls back to Flexible away from mobile devices and clamps the flexible
	/// height between its minimum and maximum.
	/// </summary>
	public int activeHeight { get { return scalingStyle == Scaling.Flexible ? Screen.height : manualHeight; } }

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }
}

public partial class UICamera : MonoBehaviour
{
	public partial class MouseOrTouch
	{
		public Vector2 pos;
		public bool dragStarted;
	}

	public static BetterList<UICamera> list = new BetterList<UICamera>();
	public static GameObject hoveredObject;
	public static MouseOrTouch currentTouch;
	public static RaycastHit lastHit;
	public static Vector3 lastWorldPosition;
	static GameObject mSelected;

	public bool useMouse = true;
	public bool useTouch = true;

	// Selecting an object sends OnSelect(false) to the old one and OnSelect(true) to the new one.
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			if (value != null) value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static bool isOverUI { get { return hoveredObject != null; } }

	public static Camera mainCamera { get { UICamera c = first; return c != null ? c.cachedCamera : null; } }

	public static UICamera first { get { return list.Count > 0 ? list[0] : null; } }

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	public static UICamera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera c in list)
		{
			Camera cam = c.cachedCamera;
			if (cam != null && (cam.cullingMask & mask) != 0) return c;
		}
		return null;
	}

	// Nothing is drawn, so nothing is hit: the hovered object and the hit are cleared.
	public static bool Raycast(Vector3 inPos)
	{
		// NGUI's UICamera casts through its cameras and sets hoveredObject and lastHit to whatever
		// lies under the point, but this stub always reports no hit.
		hoveredObject = null;
		lastHit = new RaycastHit();
		lastWorldPosition = Vector3.zero;
		return false;
	}

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }
}

[RequireComponent(typeof(UIPanel))]
public partial class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public delegate void OnDragNotification();

	public static float s_dampstrength = 9f;
	public static float s_delayPressedWhenDraging = 0.1f;
	public static float s_momentumOffset;

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits;
	public bool deactivateDrag;
	public UIProgressBar verticalScrollBar;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onScrolling;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected Bounds mBounds;
	protected bool mCalculatedBounds;
	protected bool mPressed;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	public bool isDragging { get { return mPressed; } }

	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mTrans = transform;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
			}
			return mBounds;
		}
	}

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	public virtual bool shouldMoveHorizontally { get { return bounds.size.x > ViewSize().x; } }
	public virtual bool shouldMoveVertically { get { return bounds.size.y > ViewSize().y; } }

	Vector2 ViewSize()
	{
		Vector4 r = panel.finalClipRegion;
		Vector2 soft = panel.clipping == UIDrawCall.Clipping.SoftClip ? panel.clipSoftness : Vector2.zero;
		return new Vector2(r.z - soft.x * 2f, r.w - soft.y * 2f);
	}

	public void InvalidateBounds() { mCalculatedBounds = false; }

	// Moves the content by 'relative' while the visible area stays put.
	public virtual void MoveRelative(Vector3 relative)
	{
		if (mTrans == null) mTrans = transform;
		mTrans.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
		UpdateScrollbars(false);
	}

	public bool RestrictWithinBounds(bool instant) { return RestrictWithinBounds(instant, canMoveHorizontally, canMoveVertically); }

	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		Bounds b = bounds;
		Vector3 c = panel.CalculateConstrainOffset(b.min, b.max);
		if (!horizontal) c.x = 0f;
		if (!vertical) c.y = 0f;
		if (c.sqrMagnitude <= 0.1f) return false;
		if (instant || dragEffect != DragEffect.MomentumAndSpring) { MoveRelative(c); return true; }
		SpringPanel.Begin(panel.gameObject, transform.localPosition + c, 13f);
		return true;
	}

	// Places the content so that its top-left edge shows.
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		SetDragAmount(0f, 0f, false);
	}

	// x, y in 0..1: how far the content is scrolled (0 = left/top).
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		if (b.size == Vector3.zero) return;
		Vector4 r = panel.finalClipRegion;
		Vector2 view = ViewSize();
		float left = b.min.x + view.x * 0.5f, right = b.max.x - view.x * 0.5f;
		float bottom = b.min.y + view.y * 0.5f, top = b.max.y - view.y * 0.5f;
		float cx = r.x, cy = r.y;
		if (canMoveHorizontally) cx = b.size.x > view.x ? Mathf.Lerp(left, right, x) : (left + right) * 0.5f;
		if (canMoveVertically) cy = b.size.y > view.y ? Mathf.Lerp(top, bottom, y) : (top + bottom) * 0.5f;
		MoveRelative(new Vector3(r.x - cx, r.y - cy, 0f));
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void UpdateScrollbars() { UpdateScrollbars(true); }

	public virtual void UpdateScrollbars(bool recalculateBounds)
	{
		if (recalculateBounds) mCalculatedBounds = false;
		if (verticalScrollBar == null) return;
		Bounds b = bounds;
		Vector4 r = panel.finalClipRegion;
		Vector2 view = ViewSize();
		if (b.size.y > view.y)
			verticalScrollBar.value = Mathf.Clamp01((b.max.y - (r.y + view.y * 0.5f)) / (b.size.y - view.y));
	}

	public virtual void UpdatePosition()
	{
		SetDragAmount(0f, verticalScrollBar != null ? verticalScrollBar.value : 0f, false);
	}

	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || delta == 0f) return;
		if (canMoveVertically) MoveRelative(new Vector3(0f, -delta * 50f, 0f));
		else if (canMoveHorizontally) MoveRelative(new Vector3(delta * 50f, 0f, 0f));
		if (restrictWithinPanel) RestrictWithinBounds(true);
		if (onScrolling != null) onScrolling();
	}

	public void Press(bool pressed)
	{
		if (mPressed == pressed || deactivateDrag) return;
		mPressed = pressed;
		if (pressed) { if (onDragStarted != null) onDragStarted(); }
		else
		{
			if (restrictWithinPanel) RestrictWithinBounds(dragEffect == DragEffect.None);
			if (onDragFinished != null) onDragFinished();
		}
	}
}

public partial class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
	public bool DragEnabled = true;

	void OnPress(bool pressed)
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (DragEnabled && enabled && scrollView != null) scrollView.Press(pressed);
	}
}

public partial class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
	public delegate void OnProgress(float progress);

	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;
	public OnProgress onProgress;

	UIPanel mPanel;
	Vector3 mStart;

	// Moves the panel's content towards 'pos' each frame, the visible area staying put.
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.onProgress = null;
		sp.mStart = go.transform.localPosition;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * RealTime.deltaTime));
		if ((after - target).sqrMagnitude < 0.01f) after = target;
		Vector3 offset = after - before;
		t.localPosition = after;
		if (mPanel != null)
		{
			Vector2 co = mPanel.clipOffset;
			co.x -= offset.x;
			co.y -= offset.y;
			mPanel.clipOffset = co;
		}
		current = this;
		float total = (target - mStart).magnitude;
		if (onProgress != null) onProgress(total > 0f ? 1f - (target - after).magnitude / total : 1f);
		if (after == target)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
		current = null;
	}
}
