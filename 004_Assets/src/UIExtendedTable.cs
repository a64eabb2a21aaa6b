/*
 * A UITable variant that lays children out column by column: each column stacks m_rows items
 * vertically, and when a column fills, the next one starts to its right. Reposition measures every
 * child's scaled bounds in a first pass and places them in a second pass. It then optionally
 * constrains the table to its panel and fires onReposition. Sorting goes to OnSortTable when it
 * has a subscriber, otherwise by name.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Behaviour like the UIGrid, arranging items in rows
/// </summary>
[AddComponentMenu("NGUI/BB/Interaction/Extended Table")]
public class UIExtendedTable : UITable
{
	[SerializeField]
	private int m_rows;

	public delegate void OnSort(List<Transform> _list);
	public event OnSort OnSortTable;

	#region Base

	protected override void Sort(List<Transform> list)
	{
		if (OnSortTable != null)
		{
			OnSortTable(list);
			return;
		}

		list.Sort(UIGrid.SortByName);
	}

	/// <summary>
	/// Reposition only by row variable size
	/// </summary>
	protected void RepositionByRowVariableSize(List<Transform> _children)
	{
		float x = 0f;
		float y = 0f;

		int rows = m_rows > 0 ? m_rows : 1;
		// With 5 children and 2 rows, 5/2+1 gives 3 columns; if the count divides evenly, the
		// extra column stays empty. With m_rows of 0 or less, rows is 1 and each child gets its
		// own column.
		int columns = m_rows > 0 ? base.Children.Count / rows + 1 : base.Children.Count;

		Bounds[,] itemBoundsList = new Bounds[columns, rows];
		Bounds[] rowHeights = new Bounds[rows]; 
		Bounds[] columnHeights = new Bounds[columns];

		int column = 0;
		int row = 0;

		for (int i = 0, cnt = base.Children.Count; i < cnt; ++i)
		{
			Transform t = base.Children[i];

			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(t, !base.hideInactive);

			Vector3 scale = t.localScale;
			bounds.min = Vector3.Scale(bounds.min, scale);
			bounds.max = Vector3.Scale(bounds.max, scale);

			itemBoundsList[column, row] = bounds;

			// These unions start from a default zero-size Bounds at the origin, so each row and
			// column extent also includes the origin.
			rowHeights[row].Encapsulate(bounds);
			columnHeights[column].Encapsulate(bounds);

			++row;

			if (row >= rows && rows > 0)
			{
				row = 0;
				column += 1;
			}
		}

		column = 0;
		row = 0;

		for (int i = 0, cnt = base.Children.Count; i < cnt; ++i)
		{
			Transform t = base.Children[i];

			Bounds itemBounds = itemBoundsList[column, row];
			Bounds rowHeight = rowHeights[row];
			Bounds columnHeight = columnHeights[column];

			Vector3 pos = t.localPosition;
			// x is the running column offset, and the row's min.x lines items up against the
			// leftmost edge seen in that row.
			pos.x = x + itemBounds.extents.x - itemBounds.center.x;
			pos.x += itemBounds.min.x - rowHeight.min.x + base.padding.x;

			if (base.direction == Direction.Down)
			{
				pos.y = -y - itemBounds.extents.y - itemBounds.center.y;
				pos.y += (itemBounds.max.y - itemBounds.min.y - columnHeight.max.y + columnHeight.min.y) * 0.5f - base.padding.y;
			}
			else
			{
				pos.y = y + (itemBounds.extents.y - itemBounds.center.y);
				pos.y -= (itemBounds.max.y - itemBounds.min.y - columnHeight.max.y + columnHeight.min.y) * 0.5f - base.padding.y;
			}

			// Each item advances y by its whole column's bounds height, plus padding on both
			// sides.
			y += columnHeight.size.y + base.padding.y * 2;
			
			t.localPosition = pos;

			++row;

			if (row >= rows && rows > 0)
			{
				row = 0;
				column += 1;
				// A new column starts again at the top and moves right by the column's bounds width
				// plus padding.
				y = 0;
				x += columnHeight.size.x + base.padding.x * 2;
			}
		}
	}


	[ContextMenu("Execute")]
	public override void Reposition()
	{
		// While playing, an active table that is not yet initialised only sets mReposition and
		// returns without laying out.
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
		{
			mReposition = true;
			return;
		}

		if (!mInitDone) Init();

		mReposition = false;

		Transform myTrans = base.transform;
		m_children.Clear();

		List<Transform> ts = base.Children;

		if (ts.Count > 0)
		{
			RepositionByRowVariableSize(ts);
		}

		if (keepWithinPanel && mPanel != null)
		{
			mPanel.ConstrainTargetToBounds(myTrans, true);

			UIScrollView sv = mPanel.GetComponent<UIScrollView>();
			if (sv != null) sv.UpdateScrollbars(true);
		}

		if (onReposition != null) onReposition();
	}
	
	#endregion
}
