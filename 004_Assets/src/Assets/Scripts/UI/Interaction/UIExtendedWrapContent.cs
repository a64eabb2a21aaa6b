/*
 * Lays out a pool of prefab instances as a grid under a UIWrapScrollView panel and recycles them
 * as the panel scrolls, so only enough groups to cover the view, plus spares, ever exist.
 * CacheScrollView finds the panel and scroll direction. Init, SortBasedOnScrollMovement and the
 * ItemCount setter rebuild the layout: they create missing instances, place them in groups of
 * ConstrainedItemCount from the container's upper-left corner, and raise OnUpdateItem with each
 * data index. Scrolling calls WrapContent through the panel's onClipMove, and WrapContent moves
 * groups that drift too far from the view centre to the other side. Sizes and counts are computed
 * lazily and cached. The scroll view reads Bounds back through ExtendedWraperContent.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Utils;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.UI.Interaction
{
	/// <summary>
	/// Extended wrap content for UIWraperScrollView.</br>
	/// Use this component to panel that also has a wrap view. UIWraperScrollView.
	/// Options:</br>
	/// - Align Based on Container Bounds : aligns the content based on the container's bounds
	/// - Use Bounds : Trigger the content rebuild based on widgets bounds not the local size.
	/// - Dont Wrap : Force the Panel to have live and building bounds
	/// </summary>
	[AddComponentMenu("NGUI/BB/Interaction/Extended Wrap Content")]
	public class UIExtendedWrapContent : MonoBehaviour, IExtendedWrapContent
	{
		/// <summary>
		/// Raised with an item and the data index it now shows, but only for indices below the item
		/// count.
		/// </summary>
		public event Action<Transform, int> OnUpdateItem;
		/// <summary>
		/// Raised once for each instance made by CreateItem, right after it is parented and before
		/// it is positioned.
		/// </summary>
		public event Action<Transform> OnItemCreated;

		[SerializeField]
		private bool				m_autoAlign;
		[SerializeField]
		private int					m_itemCount		= 0;				// Number of items expected by content
		[SerializeField]
		private Vector2 			m_padding		= Vector2.zero;
		[SerializeField]
		private UnityEngine.GameObject 		m_childPrefab;
		/// <summary>
		/// Items per group when auto-align is off; with auto-align, ConstrainedItemCount derives
		/// the count from the container size instead.
		/// </summary>
		[SerializeField]
		private int					m_groupSize 	= 1;
		/// <summary>
		/// Shifts the grid origin away from the container's upper-left corner: x to the right and y
		/// downward. Bounds adds it twice, once for each side.
		/// </summary>
		[SerializeField]
		private Vector2				m_offsetTop		= Vector2.zero;
		/// <summary>
		/// When set, FreeItemCount becomes the number of groups needed for every item, so no
		/// instance is ever recycled.
		/// </summary>
		[SerializeField]
		private bool				m_dontWrap;
		/// <summary>
		/// Its corners define the visible area. When it is null, the panel is used and its clip
		/// softness is subtracted from the origin.
		/// </summary>
		[SerializeField]
		private UIRect				m_containerRect;
		[SerializeField]
		private bool 				m_useBounds;


		private Transform 				m_cachedTransform;
		private UIPanel 				m_panel;	// Scroll panel from where from which we need to cache somebody information to align the child based on layout requests to the content
		private UIWrapScrollView		m_wrapScrollView;
		private bool					m_isHorizontal;
		private Bounds					m_containerBounds = new Bounds(Vector3.zero, Vector3.zero);	// Bounds of the container. Component uses this to determen the visual are
		/// <summary>
		/// Zero means not yet measured; once non-zero it is never re-measured.
		/// </summary>
		private Vector2					m_widgetSize = Vector2.zero;
		/// <summary>
		/// -1 marks the value as not computed; SortBasedOnScrollMovement resets it.
		/// </summary>
		private int 					m_constrainedItemCount = -1; // The ammount of itmes that need to be set in a group for it to fit allong the Container bounds
		private int 					m_freeItemCount = -1; 		// In order for the list to be scrolled it needs at least a few free items that will be set based on the scroll direction, so this is why this is called free, and also because we dont know how many we need
		/// <summary>
		/// After ResetChildPositions this is in grid order, so each consecutive run of
		/// ConstrainedItemCount entries is one group; WrapContent depends on that.
		/// </summary>
		private  List<Transform> 		m_children = new List<Transform>();
		private UIFocusChildInScrollView 	m_focusChildInScrollView;

		private int 					id = 0;
		#region Properties

		/// <summary>
		/// Null until CacheScrollView has run.
		/// </summary>
		public UIPanel GetParentPanel
		{
			get { return this.m_panel; }
		}
		
		public UIWrapScrollView WrapScrollView {
			get 
			{ 
				if (CacheScrollView())
				{
					return this.m_wrapScrollView;
				}
				return null;
			}
		}
		/// <summary>
		/// List of all the items in the content.
		/// </summary>
		public List<Transform> Children
		{
			get { return this.m_children; }
		}
		private Bounds ContainerBounds
		{
			get {
				// Computed only once, while the size is still zero. The rect or panel is updated
				// first so its corners are current.
				if (this.m_containerBounds.size == Vector3.zero) {
					if (this.m_containerRect != null)
					{
						this.m_containerRect.Update();
					}
					else
					{
						this.m_panel.Update();
					}
					Vector3[] corners = this.m_containerRect != null ? this.m_containerRect.localCorners : this.m_panel.localCorners ;
					for (int i = 0; i < corners.Length; i++) {
						this.m_containerBounds.Encapsulate(corners[i]);
					}
				}
				return this.m_containerBounds;
			}
		}

		/// <summary>
		/// Widget size of he item widget.</br>
		/// If there are no widegts in there an item is created first.
		/// </summary>
		private Vector2 WidgetSize
		{
			get 
			{
				// Reads the first child and creates one if there is none, so a first read can
				// instantiate the prefab. m_cachedTransform must already be set.
				if (this.m_widgetSize == Vector2.zero) {
					if (this.m_cachedTransform.childCount == 0)
					{
						CreateItem();
					}
					UIWidget widget = m_cachedTransform.GetChild(0).GetComponent<UIWidget>() ;
					if (m_useBounds)
					{
						Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(widget.transform,true);
						this.m_widgetSize = bounds.size;
					}
					else
					{
						this.m_widgetSize = widget.localSize;
					}
				}
				return this.m_widgetSize;
			}
		}
		
		private UIRect Container
		{
			get { return m_containerRect ?? m_panel; }
		}
		
		public Vector2 AdjustedPadding 
		{
			get { 
				// With auto-align, leftover space across the scroll axis is shared between the
				// gaps. Example, vertical scrolling: container width 500, widget 100, padding.x 20
				// gives 4 per group; 500 - (400 + 60) = 40 is left, so padding.x becomes 20 + 40/3
				// ≈ 33.3.
				if (!m_autoAlign) 
				{
					return this.m_padding;
				}
				float panelsize = m_isHorizontal ? m_padding.y :  m_padding.x ;
				float containerSize = m_isHorizontal ? ContainerBounds.size.y : ContainerBounds.size.x ;
				float widgetSize = m_isHorizontal ? WidgetSize.y : WidgetSize.x ;
				int constrainedCount = ConstrainedItemCount;
				
				float sortaSpaceLeft = containerSize - (constrainedCount * widgetSize + (constrainedCount - 1) * panelsize);
				// With one item per group there is no gap to widen.
				float adjustedPanelSize = constrainedCount > 1 ? sortaSpaceLeft / (constrainedCount - 1) : 0f;
				
				return m_isHorizontal ? new Vector2(this.m_padding.x,this.m_padding.y + adjustedPanelSize) : new Vector2(this.m_padding.x + adjustedPanelSize, this.m_padding.y);
			}
		}
		
		public int ConstrainedItemCount
		{
			get { 
				if (!m_autoAlign) 
				{
					return m_groupSize;
				}
				
				if (this.m_constrainedItemCount == -1) {
					float spacingSize = m_isHorizontal ? m_padding.y : m_padding.x ;
					float size = m_isHorizontal ? ContainerBounds.size.y : ContainerBounds.size.x ;
					float widgetSize = m_isHorizontal ? WidgetSize.y : WidgetSize.x ;
					// The cast truncates, so a partly fitting item is dropped. Example: (500 + 20)
					// / (100 + 20) = 4.33 gives 4.
					this.m_constrainedItemCount = (int)((size  + spacingSize) / (widgetSize + spacingSize));
				}
				return this.m_constrainedItemCount;
			}
		}
		
		public int FreeItemCount
		{
			get 
			{
				// Counts groups along the scroll axis. Example, vertical: height 400, widget 100,
				// spacing 20 gives ceil(420 / 120) + 1 = 5; the remainder is 60, which is not ≤
				// 50, so the count stays 5. A remainder of half a widget or less adds one more
				// group.
				if (this.m_freeItemCount == -1 && !this.m_dontWrap)
				{
					float spacingSize = m_isHorizontal ? m_padding.x : m_padding.y ;
					float size = m_isHorizontal ? ContainerBounds.size.x : ContainerBounds.size.y ;
					float widgetSize = m_isHorizontal ? WidgetSize.x : WidgetSize.y ;
					int count = Mathf.CeilToInt((size + spacingSize) / (widgetSize + spacingSize)) + 1;
					int spacingLeft = (int)((size + spacingSize) % (widgetSize + spacingSize));

					if (spacingLeft <= (widgetSize / 2f))
					{
						count++;
					}
					this.m_freeItemCount = count;// カバーしたい領域分だけ生成してあとは使いまわすが、カバー領域より小さくなると表示がバグるので（もちろんこのデータに合わせた他の処理でカバーするが)とりあえずカバー領域分を合わせて生成しておく、最低１行追加しておく
				}
				else if( this.m_dontWrap )
				{
					// With wrapping off this is recomputed on every read: one group per
					// ConstrainedItemCount items, and 0 when there are no items.
					if (ItemCount > 0)
					{
						m_freeItemCount = Mathf.CeilToInt( (float)ItemCount / (float)ConstrainedItemCount );
					}
					else
					{
						m_freeItemCount = 0;
					}
				}
				
				return this.m_freeItemCount;
			}
		}
		/// <summary>
		/// Set this to true if the list should excute any focus comands on child instantly
		/// </summary>
		public bool MoveInstant 
		{
			// Forwards to the focus component on the same object; reads false and ignores writes
			// when there is none.
			get { return this.FocusChildInScrollView != null && this.FocusChildInScrollView.MoveInstant; }
			set { 
				if (FocusChildInScrollView != null)
				{
					this.FocusChildInScrollView.MoveInstant = value;
				}
			}
		}
		
		public int ItemCount
		{
			get
			{
				return this.m_itemCount;
			}
			set
			{				
				// With wrapping off and a new count, the instance list is rebuilt for the new
				// number of groups. In every case the layout is then reset, which rewinds the
				// scroll view and refreshes each item.
				bool invalidateChildren = this.m_dontWrap && this.m_itemCount != value;
				this.m_itemCount = value;
				if (invalidateChildren)
				{
					this.m_children.Clear();
					this.ValidateChildren();
				}
				this.SortBasedOnScrollMovement();
			}
		}
		
		public int GroupCount
		{
			get
			{
				// At least 1. Example: 10 items in groups of 4 gives 3.
				return this.ItemCount > 0 ? Mathf.CeilToInt((float)this.ItemCount / (float)this.ConstrainedItemCount) : 1;
			}
		}
		
		public Vector2 TotalDimension 
		{
			get
			{
				return this.GetDimensionByCount(this.GroupCount - 1);
			}
		}
		
		public Vector2 GetDimensionByCount(int _groupIndex)
		{
			// Size of the block from group 0 through _groupIndex, spanning the full width of a
			// group. Example, vertical: widget 100×50, padding (33.3, 10), 4 per group, index 2
			// gives x = 400 + 3·33.3 = 500 and y = 150 + 20 = 170.
			int colums = m_isHorizontal ? _groupIndex + 1 : this.ConstrainedItemCount;
			int rows = m_isHorizontal ? this.ConstrainedItemCount : _groupIndex + 1 ;
			return  new Vector2()
			{
				x = colums * this.WidgetSize.x + Math.Max((colums - 1),0) * this.AdjustedPadding.x,
				y = rows * this.WidgetSize.y + Math.Max((rows - 1),0) * this.AdjustedPadding.y
			};
		}
		
		public List<Transform> SortedChildrenByPositionList
		{
			get {
				// Returns a new list of the active items only, ordered by position rather than by
				// their order in m_children.
				List<Transform> posChildren = new List<Transform>(this.Children.Count);
				for (int i = 0; i < this.Children.Count; i++) {
					Transform child = this.Children[i];
					if (child.gameObject.activeSelf)
					{
						posChildren.Add(child);
					}
				}
				if (m_isHorizontal)
				{
					posChildren.Sort(SortHorizontal);
				}
				else
				{
					posChildren.Sort(SortVertical);
				}
				return posChildren;
			}
		}

		public int Colums {
			// Along the scroll axis the count is 0 when there are no items; across it, it is the
			// group size.
			get { return this.m_isHorizontal ? this.ItemCount > 0 ? Mathf.CeilToInt((float)this.ItemCount / (float)this.ConstrainedItemCount) : 0 : this.ConstrainedItemCount; }
		}
		
		public int Rows {
			get { return this.m_isHorizontal ? this.ConstrainedItemCount : this.ItemCount > 0 ? Mathf.CeilToInt((float)this.ItemCount / (float)this.ConstrainedItemCount) : 0; }
		}
		
		public Bounds Bounds
		{
			get 
			{
				// The empty Bounds sits at the origin, so encapsulating (x, y) yields a box from
				// the origin to that corner. With no items or no instances, the container bounds
				// are returned instead.
				Bounds bounds = new Bounds();
				if (m_children.Count > 0 && this.ItemCount > 0)
				{
					float xContainer = Colums * this.WidgetSize.x + (Colums - 1) * AdjustedPadding.x + Mathf.Abs(m_offsetTop.x * 2f);
					float yContainer = Rows * WidgetSize.y + (Rows - 1) * AdjustedPadding.y + Mathf.Abs(m_offsetTop.y * 2f);
					bounds.Encapsulate(new Vector3(xContainer,yContainer));
				}
				else
				{
					bounds = ContainerBounds;
				}
				return bounds;
			}
		}
		
		private Vector2 BlockSize
		{
			get 
			{
				// Size of the whole instance pool. WrapContent uses it as the distance a group
				// jumps when it is recycled.
				int colums = m_isHorizontal ? this.FreeItemCount : ConstrainedItemCount;
				int rows = m_isHorizontal ? ConstrainedItemCount : FreeItemCount ;
				float x = colums * WidgetSize.x + (colums -1) * AdjustedPadding.x ;
				float y = rows * WidgetSize.y + (rows - 1) * AdjustedPadding.y ;
				return new Vector2(x,y);
			}
		}

		public UIFocusChildInScrollView FocusChildInScrollView 
		{
			get {
				// Looked up lazily on this GameObject. On the first successful lookup
				// OnFocusFinished is subscribed, and OnDestroy removes it; while none is found,
				// the lookup repeats on each read.
				if (m_focusChildInScrollView == null) {
					m_focusChildInScrollView = GetComponent<UIFocusChildInScrollView>();
					if (m_focusChildInScrollView != null)
					{
						EventDelegate.Add(m_focusChildInScrollView.OnFinishedEvent, OnFocusFinished);
					}
				}
					
				return m_focusChildInScrollView;
			}
		}	
		/// <summary>
		/// Executed when the focus component reports that its move has finished.
		/// </summary>
		public BBList<EventDelegate> OnFocusFinishedEvent = new BBList<EventDelegate>();

		#endregion
		[ContextMenu ("Init")]
		public void Init()
		{
			// The order matters: the container is anchored before children are measured and
			// created, and the layout is reset afterwards.
			InitBounds();
			ValidateChildren();
			SortBasedOnScrollMovement();
			if (this.m_wrapScrollView != null)
			{
				// Assignment replaces any handler already on onClipMove, so scrolling drives
				// WrapContent.
				m_wrapScrollView.GetComponent<UIPanel>().onClipMove = OnMove;
				m_wrapScrollView.restrictWithinPanel = true;
				m_wrapScrollView.disableDragIfFits = true;
				m_wrapScrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
			}
		}
		
		private void InitBounds()
		{
			// Only applies with a container rect. It anchors the rect's two ends along the scroll
			// axis to the panel, inset by the clip softness, and leaves the other axis alone.
			if (m_containerRect == null)
			{
				return;
			}
			if (m_panel == null)
			{
				CacheScrollView();
			}
			if (m_isHorizontal)
			{
				this.m_containerRect.leftAnchor.target = this.m_panel.transform;
				this.m_containerRect.rightAnchor.target = this.m_panel.transform;
				this.m_containerRect.leftAnchor.absolute = (int)this.m_panel.clipSoftness.x;
				this.m_containerRect.rightAnchor.absolute = (int)-this.m_panel.clipSoftness.x;
			}
			else
			{
				this.m_containerRect.bottomAnchor.target = this.m_panel.transform;
				this.m_containerRect.topAnchor.target = this.m_panel.transform;
				this.m_containerRect.bottomAnchor.absolute = (int)this.m_panel.clipSoftness.y;
				this.m_containerRect.topAnchor.absolute = (int)-this.m_panel.clipSoftness.y;
			}
		}
		
		public void SetFocusOnChildByIndex(int _index)
		{
			// Ignored for indices at or past ItemCount, or without a focus component. Example:
			// index 9 with 4 per group is group 2.
			if (_index < this.ItemCount && this.FocusChildInScrollView != null )
			{
				int groupIndex = Mathf.FloorToInt((float)_index / (float)this.ConstrainedItemCount);
				Vector2 localpostarget = this.GetDimensionByCount(groupIndex);
				if (!this.m_isHorizontal)
				{
					// Content grows downward, so vertical offsets are negative.
					localpostarget.y = -localpostarget.y;
				}
				// Converts the content-local point into panel space; the focus target is sized as
				// one group.
				Vector3 worldpos = m_panel.transform.InverseTransformPoint(this.m_cachedTransform.TransformPoint(localpostarget));
				Vector2 receivedsize = this.GetDimensionByCount(0);
				this.FocusChildInScrollView.FocusOn(worldpos, receivedsize);
			}
		}
		
		[ContextMenu("Sort Based on Scroll Movement")]
		public void SortBasedOnScrollMovement()
		{
			// Does nothing without a wrap scroll view.
			if (!CacheScrollView())
			{
				return;
			}
			m_constrainedItemCount = -1;
			m_freeItemCount = -1;
			this.m_children.Clear();
			// The list is refilled in hierarchy order; ResetChildPositions then puts it in grid
			// order.
			for (int i = 0; i < this.m_cachedTransform.childCount; i++)
			{
				this.m_children.Add(this.m_cachedTransform.GetChild(i));
			}
			this.ResetChildPositions();
		}
		
		public static int SortHorizontal(Transform _a, Transform _b)
		{
			// Sorts by column left to right; items in the same column (within 0.0001) go top to
			// bottom.
			if (Math.Abs(_a.localPosition.x - _b.localPosition.x) < 0.0001f)
			{
				return -_a.localPosition.y.CompareTo(_b.localPosition.y);
			}
			return _a.localPosition.x.CompareTo(_b.localPosition.x);
		}
		
		public static int SortVertical(Transform _a, Transform _b) 
		{
			// Sorts by row top to bottom; items in the same row go left to right.
			if (Math.Abs(_a.localPosition.y - _b.localPosition.y) < 0.0001f)
			{
				return _a.localPosition.x.CompareTo(_b.localPosition.x);
			}
			return _b.localPosition.y.CompareTo(_a.localPosition.y);
		}
		
		protected virtual void OnMove(UIPanel _panel)
		{
			this.WrapContent();
		}

		protected virtual void UpdateItem(Transform _item, int _index)
		{
			// Items past the data count are hidden and do not raise OnUpdateItem.
			bool value = _index < m_itemCount;
			if (value && OnUpdateItem != null)
			{
				OnUpdateItem(_item, _index);
			}
			_item.gameObject.SetActive(value);
		}
		
		private void OnDestroy()
		{
			if (m_focusChildInScrollView != null)
			{
				EventDelegate.Remove(m_focusChildInScrollView.OnFinishedEvent, OnFocusFinished);
			}
			m_children.Clear();
		}
		
		private void OnFocusFinished()
		{
			EventDelegate.Execute(OnFocusFinishedEvent);
		}
		
		private bool CacheScrollView()
		{
			// Once the panel is found this returns true straight away, without checking the
			// direction again. The first call also sets m_cachedTransform, which most members
			// need.
			if (this.m_panel != null)
			{
				return true;
			}
			m_cachedTransform = transform;
			this.m_panel = NGUITools.FindInParents<UIPanel>(gameObject);
			// Assumes a UIPanel exists among the parents.
			this.m_wrapScrollView = this.m_panel.GetComponent<UIWrapScrollView>();
			if (this.m_wrapScrollView == null)
			{
				return false;
			}
			if (this.m_wrapScrollView.movement == UIScrollView.Movement.Horizontal)
			{
				m_isHorizontal = true;
			} else if (this.m_wrapScrollView.movement == UIScrollView.Movement.Vertical) {
				m_isHorizontal = false;
			} else {
				return false;
			}
			return true;
		}
		
		private Vector3 GetOriginPoint()
		{
			Vector3 origin = Container.worldCorners[1]; // Upper left corner
			return origin;
		}
		
		private Vector3 GetOffset()
		{
			if (m_containerRect == null) // if is not container than we use the panel
			{
				return new Vector3(m_panel.clipSoftness.x,m_panel.clipSoftness.y,0f);
			}
			else // if it is we use the container 
			{
				return Vector3.zero;
			}
		}
		
		private void WrapContent()
		{
			// The container corners are brought into content space; the midpoint of corners 0 and
			// 2 is the view centre.
			Vector3[] worldpoints = Container.worldCorners;
			for (int i = 0; i < worldpoints.Length; i++) {
				Vector3 v0 = worldpoints[i];
				v0 = m_cachedTransform.InverseTransformPoint(v0);
				worldpoints[i] = v0;
			}
			Vector3 fourCenter = Vector3.Lerp(worldpoints[0],worldpoints[2],0.5f);
			// Half the jump distance, which is the pool size plus one gap. Example, vertical:
			// widget 100, padding 20, 5 groups gives a block of 580, so halfBlock.y = 300 and a
			// jump of 600 (5 rows of 120).
			Vector2 halfBlock = (this.BlockSize + this.AdjustedPadding)  / 2f;

			// Only the first item of each group is tested; UpdateChildPosition moves the whole
			// group.
			for (int i = 0; i < this.m_children.Count; i+= this.ConstrainedItemCount)
			{
				Transform item = m_children[i];
				Vector3 posd = item.localPosition - fourCenter;
				if (m_isHorizontal)
				{
					// C# % keeps the sign of posd, so targetChange moves the item by whole jumps,
					// and the residual check adds one more jump if needed.
					float residual = posd.x % (halfBlock.x * 2f);
					float targetChange = posd.x - residual;
					Vector3 targetPos = item.localPosition - new Vector3(targetChange,0,0);
					if (posd.x < -halfBlock.x)
					{
						if (residual < -halfBlock.x)
						{
							targetPos.x += halfBlock.x * 2f;
						}
						if (targetPos.x < this.TotalDimension.x)
						{
							this.UpdateChildPosition(targetPos,i);	
						}		
					}
					else if (posd.x > halfBlock.x)
					{
						if (residual > halfBlock.x)
						{
							targetPos.x -= halfBlock.x * 2f;
						}

						if (targetPos.x >= 0)
						{
							this.UpdateChildPosition(targetPos,i);	
						}	
					}
				}
				else
				{
					// Example: a group at y 0 with the view centre at -400 gives posd 400 > 300
					// and residual 400 > 300, so the target is -600.
					float residual = posd.y % (halfBlock.y * 2f);
					float targetChange = posd.y - residual;
					Vector3 targetPos = item.localPosition - new Vector3(0,targetChange,0);
					if (posd.y < -halfBlock.y)
					{
						if (residual < -halfBlock.y)
						{
							targetPos.y += halfBlock.y * 2f;
						}
						// Vertical content lies at y ≤ 0 down to -TotalDimension.y; moves outside
						// the content are skipped.
						if (targetPos.y <= 0)
						{
							this.UpdateChildPosition(targetPos,i);	
						}		
					}
					else if (posd.y > halfBlock.y)
					{
						if (residual > halfBlock.y)
						{
							targetPos.y -= halfBlock.y * 2f;
						}
						if (targetPos.y > -this.TotalDimension.y)
						{
							this.UpdateChildPosition(targetPos,i);	
						}	
					}
				}
			}
		}
		
		private void UpdateChildPosition(Vector3 _newPosition, int _childIndex)
		{
			int index;
			if (m_isHorizontal)
			{
				// The data index comes from the new position: |position / (widget + padding)|
				// truncated, times the group size. Example: y -600 with 120 per row is row 5, so
				// index 5·ConstrainedItemCount.
				index = Math.Abs((int)(_newPosition.x / (this.WidgetSize.x + this.AdjustedPadding.x))) * this.ConstrainedItemCount;
			}
			else
			{
				index = Math.Abs((int)(_newPosition.y / (this.WidgetSize.y + this.AdjustedPadding.y))) * this.ConstrainedItemCount;
			}
			
			for (int i = 0; i < this.ConstrainedItemCount; i++) {
				int adjustedIndex = index + i;
				// Requires _childIndex + ConstrainedItemCount ≤ m_children.Count.
				Transform item = this.m_children[_childIndex + i];
				bool active = adjustedIndex < this.ItemCount;
				// Slots past the data count are hidden and keep their old position.
				item.gameObject.SetActive(active);
				if (active)
				{
					if (m_isHorizontal)
					{
						// Only the scroll-axis coordinate changes; each item keeps its place
						// inside the group.
						_newPosition.y = item.localPosition.y;
					}
					else
					{
						_newPosition.x = item.localPosition.x;
					}
					item.localPosition = _newPosition;				
					this.UpdateItem(item.transform, adjustedIndex);
				}
			}
		}
		
		private void ResetChildPositions()
		{
			// WidgetSize and the pivot read below need at least one child.
			if (this.m_cachedTransform.childCount == 0)
			{
				CreateItem();
			}
			
			if (m_wrapScrollView != null)
			{
				this.m_wrapScrollView.ResetPosition();
			}
			
			UIWidget widget = m_cachedTransform.GetChild(0).GetComponent<UIWidget>();
			// Puts the first widget's top-left corner at the container's upper-left corner: the
			// pivot shifts by pivot.x·width to the right and (1 - pivot.y)·height down, offsetTop
			// is added, and GetOffset is subtracted.
			this.m_cachedTransform.localPosition = 
				this.m_cachedTransform.parent.InverseTransformPoint(this.GetOriginPoint()) 
					+ new Vector3(widget.pivotOffset.x * WidgetSize.x + m_offsetTop.x,-((1f - widget.pivotOffset.y) * WidgetSize.y + m_offsetTop.y),0)
					- GetOffset();

			// if group count is > 1 we need to offset it
			for (int i = 0, index = 0; i < m_children.Count; i+= ConstrainedItemCount, index++)
			{				
				// index is the group number and j the slot within it. Horizontal groups are
				// columns and vertical groups are rows. The list length is assumed to be a
				// multiple of the group size.
				for (int j = 0; j < ConstrainedItemCount; j++)
				{
					Transform child = this.m_children[i + j];
					child.gameObject.SetActive(true);
					Vector3 newpos = new Vector3();
					
					newpos.x = m_isHorizontal ? index * this.WidgetSize.x + index * AdjustedPadding.x : j * this.WidgetSize.x + j * this.AdjustedPadding.x ;
					newpos.y = m_isHorizontal ? -(j * this.WidgetSize.y) - j * this.AdjustedPadding.y : -(index * this.WidgetSize.y) - index * this.AdjustedPadding.y;
					
					newpos.z = 0f;
					// An anchored widget keeps its own coordinate on the anchored axis.
					if (widget.isAnchoredHorizontally)
					{
						newpos.x = child.localPosition.x;
					}
					else if (widget.isAnchoredVertically)
					{
						newpos.y = child.localPosition.y;
					}
					child.localPosition = newpos;
				}
			}
			// After sorting, list order matches data order, so each position i receives data index
			// i.
			if (m_isHorizontal)
			{
				m_children.Sort(SortHorizontal);
			}
			else
			{
				m_children.Sort(SortVertical);
			}
			for (int i = 0; i < m_children.Count; i++)
			{
				UpdateItem(m_children[i],i);
			}
			
			if( this.m_wrapScrollView != null )
			{
				// The scroll view needs this reference before UpdateScrollbars recomputes bounds
				// from Bounds.
				this.m_wrapScrollView.ExtendedWraperContent = this;
				this.m_wrapScrollView.UpdateScrollbars(true);
			}
		}
		
		private void ValidateChildren()
		{
			// Needs a prefab and a wrap scroll view.
			if (this.m_childPrefab == null || !CacheScrollView())
			{
				return;
			}
			// With wrapping off, enough whole groups are created to hold every item; otherwise only enough groups to
			// cover the view. Existing children are reused, and none are destroyed here.
			int childrenCount = this.m_dontWrap ? this.ConstrainedItemCount * this.FreeItemCount : 0;
			
			if (childrenCount == 0)
			{
				childrenCount = this.ConstrainedItemCount * this.FreeItemCount;
			}
			int childrenoOnChild = this.m_cachedTransform.childCount;
			// Only the shortfall is created. Example: 4 per group and 5 groups gives 20 instances.
			for (int index = childrenoOnChild; index < childrenCount; index++)
			{
				this.CreateItem();
			}
			// Relays out and then wraps, so the new instances match the current scroll offset.
			this.SortBasedOnScrollMovement();
			this.WrapContent();
		}
		
		private void CreateItem()
		{
			// NGUITools.AddChild instantiates the prefab under this transform, so
			// m_cachedTransform must already be set.
			var item = NGUITools.AddChild(this.m_cachedTransform.gameObject,this.m_childPrefab);
			++this.id;

			if (OnItemCreated != null )
			{
				OnItemCreated(item.transform);
			}
		}


	}
}
