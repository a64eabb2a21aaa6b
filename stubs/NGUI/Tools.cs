// Part of the NGUI replacement: stands in for NGUI's NGUITools, NGUIMath, NGUIDebug and RealTime.
using UnityEngine;

public static partial class NGUITools
{
	public static GameObject AddChild(this GameObject parent)
	{
		var go = new GameObject();
		Attach(parent, go);
		return go;
	}

	public static GameObject AddChild(this GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.name = prefab.name;
		Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		return comp != null ? comp : go.AddComponent<T>();
	}

	// A root with a panel, and a camera (with UICamera) that sees 'layer'.
	public static UIPanel CreateUI(bool advanced3D, int layer)
	{
		var root = new GameObject("UI Root");
		root.layer = layer;
		root.AddComponent<UIRoot>();
		UIPanel panel = root.AddComponent<UIPanel>();
		GameObject camGo = AddChild(root);
		camGo.name = "Camera";
		Camera cam = camGo.AddComponent<Camera>();
		cam.cullingMask = 1 << layer;
		cam.orthographic = !advanced3D;
		camGo.AddComponent<UICamera>();
		return panel;
	}

	public static void Destroy(Object obj)
	{
		// This always calls Object.Destroy. NGUI's NGUITools.Destroy uses DestroyImmediate when
		// not playing, and Unity refuses Object.Destroy in edit mode.
		if (obj == null) return;
		var go = obj as GameObject;
		if (go != null) go.transform.SetParent(null);
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null) Object.DestroyImmediate(obj);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}

	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static Camera FindCameraForLayer(int layer)
	{
		UICamera uic = UICamera.FindCameraForLayer(layer);
		if (uic != null) return uic.cachedCamera;
		foreach (Camera cam in Camera.allCameras)
			if ((cam.cullingMask & (1 << layer)) != 0) return cam;
		return null;
	}

	public static Vector3[] GetSides(Camera cam) { return GetSides(cam, Mathf.Lerp(cam.nearClipPlane, cam.farClipPlane, 0.5f), null); }

	public static Vector3[] GetSides(Camera cam, Transform relativeTo) { return GetSides(cam, Mathf.Lerp(cam.nearClipPlane, cam.farClipPlane, 0.5f), relativeTo); }

	// Mid-points of the left, top, right and bottom edges of the camera's view, at 'depth'.
	public static Vector3[] GetSides(Camera cam, float depth, Transform relativeTo)
	{
		var sides = new[]
		{
			cam.ViewportToWorldPoint(new Vector3(0f, 0.5f, depth)),
			cam.ViewportToWorldPoint(new Vector3(0.5f, 1f, depth)),
			cam.ViewportToWorldPoint(new Vector3(1f, 0.5f, depth)),
			cam.ViewportToWorldPoint(new Vector3(0.5f, 0f, depth)),
		};
		if (relativeTo != null) for (int i = 0; i < 4; ++i) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
		return sides;
	}
}

public static partial class NGUIMath
{
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans, false); }
	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive) { return CalculateRelativeWidgetBounds(trans, trans, considerInactive); }
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false); }

	// Bounds of every widget under 'content' (itself included), in the space of 'relativeTo'.
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool found = false;
		var b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (!considerInactive && !w.enabled) continue;
			foreach (Vector3 c in w.worldCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(c);
				if (!found) { b = new Bounds(p, Vector3.zero); found = true; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}

	// The offset that moves the rect inside the area (when it is smaller) or over the whole area (when larger).
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		return new Vector2(Constrain(minRect.x, maxRect.x, minArea.x, maxArea.x), Constrain(minRect.y, maxRect.y, minArea.y, maxArea.y));
	}

	static float Constrain(float rmin, float rmax, float amin, float amax)
	{
		bool bigger = rmax - rmin > amax - amin;
		if (bigger ? rmin > amin : rmin < amin) return amin - rmin;
		if (bigger ? rmax < amax : rmax > amax) return amax - rmax;
		return 0f;
	}

	// A point seen by 'worldCam' placed at the same view spot of 'uiCam' (relative to 'relativeTo' when given).
	public static Vector3 WorldToLocalPoint(Vector3 worldPos, Camera worldCam, Camera uiCam, Transform relativeTo)
	{
		Vector3 p = uiCam.ViewportToWorldPoint(worldCam.WorldToViewportPoint(worldPos));
		return relativeTo != null ? relativeTo.InverseTransformPoint(p) : p;
	}
}

public static partial class NGUIDebug
{
	public static bool debugRaycast;
}

public static partial class RealTime
{
	public static float time { get { return Time.unscaledTime; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
