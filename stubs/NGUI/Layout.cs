// Part of the NGUI replacement: stands in for NGUI's UITable and UIGrid (children laid out by their widget bounds).
using System.Collections.Generic;
using UnityEngine;

public partial class UITable : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Direction { Down, Up }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
	public enum ELockReposition { None, DontMoveXAxis, DontMoveYAxis }

	public int columns;
	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	public bool hideInactive = true;
	public bool keepWithinPanel;
	public Vector2 padding = Vector2.zero;
	public ELockReposition RepositionOption = ELockReposition.None;
	public OnReposition onReposition;

	protected UIPanel mPanel;
	protected bool mInitDone;
	protected bool mReposition;
	protected readonly List<Transform> m_children = new List<Transform>();

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	// The children to lay out, gathered again whenever the list was cleared.
	public List<Transform> Children
	{
		get
		{
			if (m_children.Count == 0) m_children.AddRange(GetChildList());
			return m_children;
		}
	}

	public List<Transform> GetChildList()
	{
		Transform t = transform;
		var list = new List<Transform>();
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (!hideInactive || (c != null && c.gameObject.activeSelf)) list.Add(c);
		}
		if (sorting != Sorting.None) Sort(list);
		return list;
	}

	protected virtual void Sort(List<Transform> list)
	{
		// Sorting.Custom leaves the children in hierarchy order in this stub, while NGUI's UITable
		// sorts them with its onCustomSort comparison.
		if (sorting == Sorting.Alphabetic) list.Sort(UIGrid.SortByName);
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
	}

	protected virtual void Start()
	{
		Init();
		Reposition();
		enabled = false;
	}

	protected virtual void Init()
	{
		mInitDone = true;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}

	protected virtual void LateUpdate()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	// Rows of 'columns' cells (0: one row); each column as wide as its widest child, each row as tall as its tallest.
	public virtual void Reposition()
	{
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this)) { mReposition = true; return; }
		if (!mInitDone) Init();
		mReposition = false;
		m_children.Clear();
		List<Transform> list = Children;
		int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
		var bounds = new Bounds[list.Count];
		var colWidth = new float[cols];
		var rowHeight = new float[list.Count / cols + 1];
		for (int i = 0; i < list.Count; ++i)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(list[i], !hideInactive);
			Vector3 s = list[i].localScale;
			b.min = Vector3.Scale(b.min, s);
			b.max = Vector3.Scale(b.max, s);
			bounds[i] = b;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], b.size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], b.size.y);
		}
		float y = 0f;
		for (int r = 0, i = 0; i < list.Count; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols && i < list.Count; ++c, ++i)
			{
				Bounds b = bounds[i];
				Vector3 pos = list[i].localPosition;
				if (RepositionOption != ELockReposition.DontMoveXAxis) pos.x = x + padding.x - b.min.x;
				if (RepositionOption != ELockReposition.DontMoveYAxis)
					pos.y = direction == Direction.Down ? -y - padding.y - b.max.y : y + padding.y - b.min.y;
				list[i].localPosition = pos;
				x += colWidth[c] + padding.x * 2f;
			}
			y += rowHeight[r] + padding.y * 2f;
		}
		if (keepWithinPanel && mPanel != null)
		{
			mPanel.ConstrainTargetToBounds(transform, true);
			UIScrollView sv = mPanel.GetComponent<UIScrollView>();
			if (sv != null) sv.UpdateScrollbars(true);
		}
		if (onReposition != null) onReposition();
	}
}

public partial class UIGrid : UIWidgetContainer
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool hideInactive = true;

	public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }

	protected virtual void Start() { Reposition(); }

	// Cells of cellWidth by cellHeight, left to right, 'maxPerLine' to a row (0: one row).
	public virtual void Reposition()
	{
		Transform t = transform;
		int n = 0;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (hideInactive && !c.gameObject.activeSelf) continue;
			int x = maxPerLine > 0 ? n % maxPerLine : n, y = maxPerLine > 0 ? n / maxPerLine : 0;
			c.localPosition = new Vector3(x * cellWidth, -y * cellHeight, c.localPosition.z);
			++n;
		}
	}
}
