/*
 * Lays out the direct children of its GameObject in a single row or column and can resize the
 * box's own UIWidget to fit them. A layout is requested by Start or by setting RepositionNow,
 * which raise a flag and enable the component. Update or LateUpdate then runs Reposition once and
 * disables the component again. Reposition rebuilds the cached list through Children, and
 * RepositionChildren measures every child, sizes the widget, works out a start offset from the
 * widget pivot and padding, and steps each child along the axis. OnReposition fires after each
 * completed layout, and Size keeps the last computed width and height.
 */
using System.Collections.Generic;
using SolraDor;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.NGUIExtensions
{
    /// <summary>
    /// Container with the ability to align its children
    /// </summary>
    [AddComponentMenu("NGUI/Interaction/Alignment Box")]
    public class UIAlignmentBox : UIWidgetContainer
    {
        public enum EAlignment
        {
            Horizontal = 0,
            Vertical = 1
        }

        #region Public

        /// <summary>
        /// The type of alignment that this box should use
        /// </summary>
        public EAlignment Alignment;

        /// <summary>
        /// The minimum padding this box can have
        /// </summary>
        public Vector2 MinPadding;
        
        /// <summary>
        /// The origin pivot to align to
        /// </summary>
        public UIWidget.Pivot PivotAlignment = UIWidget.Pivot.Center;

        /// <summary>
        /// Whether to align this box to the pivot or not
        /// </summary>
        public bool AlignToPivot;

        /// <summary>
        /// Strech the box in the align dimension, so it strechs to the max
        /// </summary>
        public bool StrechWidget = true;

        /// <summary>
        /// Sort the children alphabetically
        /// </summary>
        public bool Sorted;

        /// <summary>
        /// Ignore the children sizes
        /// </summary>
        public bool IgnoreChildren;

        /// <summary>
        /// Start the children column/row with padding on the x|y
        /// </summary>
        public bool StartAndEndWithPadding = true;
        
        /// <summary>
        /// Ignore children with inactive status on the alignment process
        /// </summary>
        public bool HideInactive = true;
        
        /// <summary>
        /// Delegates run at the end of every completed layout; they do not run when Reposition only
        /// defers the request.
        /// </summary>
        public List<EventDelegate> OnReposition = new List<EventDelegate>();

        /// <summary>
        /// Returns the calculate total size of this alignmentbox ONLY after initialization
        /// </summary>
        public Vector2 Size
        {
            // Written only at the end of RepositionChildren, so it stays zero until the first
            // layout has run.
            get;
            private set;
        }

        /// <summary>
        /// Reposition on the next frame
        /// </summary>
        public bool RepositionNow
        {
            get
            {
                return m_reposition;
            }
            set
            {
                // Only true has an effect: it enables the component so that Update picks up the
                // request. Setting false does not cancel a request that is already pending.
                if (value)
                {
                    m_reposition = true;
                    enabled = true;
                }
            }
        }

        #endregion

        #region Private

        protected static int SortByName(Transform a, Transform b)
        {
            // string.Compare(string, string) compares names with culture-sensitive rules, not
            // ordinal ones.
            return string.Compare(a.name, b.name);
        }

        /// <summary>
        /// Alignable standard widget children
        /// </summary>
        public List<Transform> Children
        {
            get
            {
                // The cache is rebuilt only when it is empty, so Reposition clears it first to
                // pick up hierarchy changes. If no child qualifies, the list stays empty and is
                // rescanned on every access.
                if (m_children.Count == 0)
                {
                    var t = transform;
                    m_children.Clear();
                    for (var i = 0; i < t.childCount; ++i)
                    {
                        var trans = t.GetChild(i);
                        if (trans != null && trans.gameObject != null)
                        {
                            // With HideInactive off, inactive children are collected and measured
                            // too.
                            if (!HideInactive || trans.gameObject.activeSelf)
                            {
                                m_children.Add(trans);
                            }
                        }
                    }
                    if (Sorted)
                    {
                        m_children.Sort(SortByName);
                    }
                }
                return m_children;
            }
        }

        /// <summary>
        /// Cached result of Children; it is cleared before each layout and on destroy.
        /// </summary>
        private readonly List<Transform> m_children = new List<Transform>();
        private bool m_reposition;
        private bool m_initDone;
        #endregion 

        /// <summary>
        /// Align all children
        /// </summary>
        [ContextMenu("Execute")]
        public void Reposition()
        {
            // In play mode, an active box that has not reached Start only records the request, and
            // the next Update performs it. Outside play mode, or when the box is inactive, it
            // initializes at once and lays out immediately.
            if (Application.isPlaying && !m_initDone && NGUITools.GetActive(this))
            {
                m_reposition = true;
                return;
            }

            if (!m_initDone)
            {
                Init();
            }

            m_reposition = false;
            // Emptying the cache makes the Children getter rescan the hierarchy for this layout.
            m_children.Clear();
            RepositionChildren(Children);
            EventDelegate.Execute(OnReposition);
        }


        private void Init()
        {
            m_initDone = true;
        }

        private void Start()
        {
            Init();
            // Queues the first layout for the next Update or LateUpdate.
            m_reposition = true;
        }

        private void OnDestroy()
        {
            m_children.Clear();
        }

        private void Update()
        {
            if (m_reposition)
            {
                Reposition();
            }
            // Disabling here keeps the box from polling every frame; RepositionNow re-enables it.
            enabled = false;
        }

        /// <summary>
        /// Calculate all alignable children and set their Transforms
        /// iterates only over Visual children (IsDrawable)
        /// </summary>
        private void RepositionChildren(List<Transform> _children)
        {
            var offset = 0f;
            var offsetSum = 0f;
            var parentTotalSize = Vector2.zero;
            var childTotalSize = Vector2.zero;
            var padding = Vector2.zero;

            // The box's own UIWidget supplies the current size and pivot, and it is the widget
            // that gets resized below.
            var widget = gameObject.AddComponentIfNotExist<UIWidget>();
            widget.ForceUpdate(true);
            var width = widget.width;
            var height = widget.height;

            var isHorizontal = Alignment == EAlignment.Horizontal;
            var visualChildCount = 0;

            // The bounds are kept per child so the placement loop can reuse them without measuring
            // again.
            var childBounds = new Bounds[_children.Count];

            for (var i = 0; i < _children.Count; ++i)
            {
                var child = _children[i];

                Bounds bounds;
                // IgnoreChildren measures only the child's own UIWidget and uses empty bounds if
                // it has none. Otherwise the combined bounds of the child's subtree are used,
                // including inactive parts when HideInactive is off.
                if (IgnoreChildren)
                {
                    var childWidget = child.GetComponent<UIWidget>();
                    bounds = childWidget != null ? childWidget.CalculateBounds() : new Bounds();
                }
                else
                {
                    bounds = NGUIMath.CalculateRelativeWidgetBounds(child, !HideInactive);
                }

                // Scaling min and max by localScale gives the size the child takes up in the box's
                // space.
                var scale = child.localScale;
                bounds.min = Vector3.Scale(bounds.min, scale);
                bounds.max = Vector3.Scale(bounds.max, scale);

                childBounds[i] = bounds;
                // childTotalSize sums the sizes on both axes, and parentTotalSize keeps the
                // largest child on both. For example, children 100x40 and 60x50 give
                // childTotalSize (160,90) and parentTotalSize (100,50): a row then needs 160 of
                // width and 50 of height.
                childTotalSize.x += bounds.size.x;
                parentTotalSize.y = Mathf.Max(parentTotalSize.y, bounds.size.y);
                childTotalSize.y += bounds.size.y;
                parentTotalSize.x = Mathf.Max(parentTotalSize.x, bounds.size.x);
                visualChildCount++;
            }
            // offsetTimes is the number of padding gaps along the axis: n-1 between n children,
            // plus 2 for the two ends when StartAndEndWithPadding is set. Three children give 2
            // gaps, or 4 with end padding. With no children the value is -1, or 1 with end
            // padding.
            var offsetTimes = visualChildCount - 1;
            if (StartAndEndWithPadding)
            {
                offsetTimes += 2;
            }

            var widthDiff = 0f;
            var heightDiff = 0f;

            var pad = MinPadding;

            // The size is the content along the axis plus every gap, and across the axis it is the
            // largest child plus padding on both sides. For the row above with MinPadding (10,5),
            // two children and end padding (offsetTimes 3), width = 160+30 = 190 and height =
            // 50+10 = 60. The int casts truncate each term.
            if (StrechWidget)
            {
                height = (int) (isHorizontal ? parentTotalSize.y : childTotalSize.y);
                width = (int) (isHorizontal ? childTotalSize.x : parentTotalSize.x);

                if (isHorizontal)
                {
                    height += (int)(2 * MinPadding.y);
                    width += (int)(offsetTimes * MinPadding.x);
                }
                else
                {
                    width += (int)(2 * MinPadding.x);
                    height += (int)(offsetTimes * MinPadding.y);
                }

                // These values are positive when the widget's minimum size is larger than the
                // computed content. AlignToPivot uses them to shift the content inside the extra
                // space.
                widthDiff = widget.minWidth - width;
                heightDiff = widget.minHeight - height;

                // A dimension is resized only when the widget is not anchored on both sides of it;
                // a fully anchored dimension keeps its anchored size.
                if (widget.leftAnchor.target == null || widget.rightAnchor.target == null)
                {
                    widget.width = width;
                }
                if (widget.bottomAnchor.target == null || widget.topAnchor.target == null)
                {
                    widget.height = height;
                }
            }

            var pivotOffset = widget.pivotOffset;

            // NGUI pivot y runs from 0 at the bottom to 1 at the top. Flipping it makes 0 mean the
            // top, so vertical offsets are measured downward from the top edge.
            pivotOffset.y = Mathf.Abs(pivotOffset.y - 1);

            #region SetupPad

            // The start point is the widget's left edge for a row and its top edge for a column,
            // in local coordinates. For width 190 and a centered pivot, offset = -95.
            if (isHorizontal)
            {
                offset = -widget.width * pivotOffset.x;
            }
            else
            {
                offsetSum = widget.height * pivotOffset.y;
            }

            var alignPivotOffset = NGUIMath.GetPivotOffset(PivotAlignment);
            if (StrechWidget)
            {
                if (isHorizontal)
                {
                    if (AlignToPivot && widthDiff > 0)
                    {
                        offset += widthDiff * alignPivotOffset.x;
                    }

                    // This adds half the difference between the integer width computed above and
                    // the exact content-plus-gaps width.
                    offset += ((width - (childTotalSize.x + offsetTimes * MinPadding.x)) / 2);
                    // Across the axis, the start is raised by twice the padding scaled by the
                    // flipped pivot: 0 for top, 1 for center and 2 for bottom. Each child then
                    // subtracts one padding, so a child ends up one padding inside the top edge,
                    // centered, or one padding inside the bottom edge.
                    offsetSum += MinPadding.y * pivotOffset.y * 2;
                }
                else
                {
                    if (AlignToPivot && heightDiff > 0)
                    {
                        // With alignPivotOffset.y at 1 (top) the content does not move; at 0
                        // (bottom) it moves down by the whole extra height.
                        offsetSum -= heightDiff * (1 - alignPivotOffset.y);
                    }

                    offsetSum -= ((height - (childTotalSize.y + offsetTimes * MinPadding.y)) / 2);
                    // This mirrors the row case on the x axis: twice the padding is scaled by
                    // pivot x, and each child then adds one padding back.
                    offset -= MinPadding.x * pivotOffset.x * 2;
                }
            }
            else
            {
                if (isHorizontal)
                {
                    // diffToParent is the free width that the children do not use.
                    var diffToParent = width - childTotalSize.x;
                    if (AlignToPivot)
                    {
                        // With AlignToPivot the gaps keep MinPadding, and any space left over
                        // moves the start by the alignment fraction. For width 300, children 160
                        // and 3 gaps of 10, the free space is 110, so a centered alignment adds
                        // 55.
                        diffToParent -= offsetTimes*pad.x;
                        if (diffToParent > 0)
                        {
                            offset += diffToParent*alignPivotOffset.x;
                        }
                    }
                    else
                    {
                        // Without AlignToPivot, the free width is spread evenly over the gaps but
                        // never below MinPadding. For example, (300-160)/3 ≈ 46.67 per gap. The
                        // zero check covers a single child without end padding.
                        var padX = offsetTimes == 0 ? 0 : diffToParent/offsetTimes;
                        pad.x = Mathf.Max(MinPadding.x, padX);
                    }

                    // Only a vertically centered box recomputes the cross padding, to half the
                    // spare height. For height 80 and a tallest child of 50, pad.y = 15.
                    if (MathHelper.Approximately(pivotOffset.y,0.5f))
                    {
                        pad.y = Mathf.Max(MinPadding.y, (height - parentTotalSize.y) / 2f);
                    }

                    offsetSum += pad.y*pivotOffset.y*2;
                }
                else
                {
                    var diffToParent = height - childTotalSize.y;

                    if (AlignToPivot)
                    {
                        // This is the column version of the row logic above, with the content
                        // shifted downward by the unused fraction of the top alignment.
                        diffToParent -= offsetTimes*pad.y;
                        if (diffToParent > 0)
                        {
                            offsetSum -= diffToParent*(1 - alignPivotOffset.y);
                        }
                    }
                    else
                    {
                        var padY = offsetTimes == 0 ? 0 : diffToParent/offsetTimes;
                        pad.y = Mathf.Max(MinPadding.y, padY);
                    }

                    // Only a horizontally centered box recomputes the cross padding, to half the
                    // spare width.
                    if (MathHelper.Approximately(pivotOffset.x, 0.5f))
                    {
                        pad.x = Mathf.Max(MinPadding.x, (width - parentTotalSize.x) / 2f);
                    }

                    offset -= pad.x*pivotOffset.x*2;
                }
            }
#endregion

            // index counts only the children that are actually placed; it decides whether the
            // first child gets padding along the axis.
            var index = 0;

            for (var i = 0; i < _children.Count; ++i)
            {
                var child = _children[i];

                #region Visuality

                // Children that are inactive themselves are skipped and do not advance index or
                // the running offset.
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }

                var bounds = childBounds[i];

                float childPadX = 0, childPadY = 0;

                // Padding across the axis is always applied. Padding along the axis goes before
                // every child except the first when StartAndEndWithPadding is off.
                if (isHorizontal)
                {
                    childPadY = pad.y;
                    if (StartAndEndWithPadding || index != 0)
                    {
                        childPadX = pad.x;
                    }
                }
                else
                {
                    childPadX = pad.x;
                    if (StartAndEndWithPadding || index != 0)
                    {
                        childPadY = pad.y;
                    }
                }

                #endregion

                // A child's position is its pivot, not its edge, so the offsets below move from
                // the running edge to where that child's pivot has to go.
                var widgieHelper = child.gameObject.GetComponent<UIWidget>();

                var widgieOffset = 0f;
                var widgieOffsetSum = 0f;

                if (widgieHelper != null)
                {
                    if (isHorizontal)
                    {
                        // In a row, x moves from the left edge to the child's pivot. A 100-wide
                        // child with a centered pivot gets +50.
                        widgieOffset = bounds.size.x * widgieHelper.pivotOffset.x;
                        var widgieInvOffset = Mathf.Abs(widgieHelper.pivotOffset.y - 1);
                        var factor = GetChildOffsetFactorToAlignWithParrentPivot(widgieInvOffset, pivotOffset.y);
                        widgieOffsetSum = bounds.size.y * factor;
                    }
                    else
                    {
                        var factor = GetChildOffsetFactorToAlignWithParrentPivot(widgieHelper.pivotOffset.x, pivotOffset.x);
                        widgieOffset = bounds.size.x * factor;
                        // In a column, subtracting the top of the child's bounds (relative to its
                        // own origin) puts its top edge at the running offsetSum.
                        widgieOffsetSum = bounds.max.y;
                    }
                }

                var pos = child.localPosition;
                // Positions are rounded to whole units. Tracing the row: with offset -95 and
                // padding 10, a 100-wide centered child lands at x = -95+10+50 = -35.
                pos.x = Mathf.Round(offset + childPadX + widgieOffset);
                pos.y = Mathf.Round(offsetSum - childPadY - widgieOffsetSum);

                if (isHorizontal)
                {
                    // A row advances right by the width plus padding, so the next offset is
                    // -95+110 = 15. A column moves down by the height plus padding.
                    offset += bounds.size.x + childPadX;
                }
                else
                {
                    offsetSum -= bounds.size.y + childPadY;
                }

                child.localPosition = pos;

                index++;
            }

            Size = new Vector2(width, height);
        }

        /// <summary>
        /// Maps the child's pivot and the box's pivot on the cross axis to a multiple of the
        /// child's size. Rows pass y values flipped so that 0 is the top, and columns pass x values
        /// where 0 is the left. A centered box gives 0, -0.5 or 0.5; a low box gives 0.5, 0 or 1; a
        /// high box gives -0.5, -1 or 0. For example, a top-pivot row with a bottom-pivot child
        /// gets factor 1, which puts the child's top one padding below the box's top.
        /// </summary>
        private float GetChildOffsetFactorToAlignWithParrentPivot(float _childPivot, float _parentOffset)
        {
            if (MathHelper.Approximately(_parentOffset, 0.5f))
            {
                if (MathHelper.Approximately(_childPivot, 0.5f))
                {
                    _childPivot = 0;
                }
                else if (_childPivot <= 0)
                {
                    _childPivot = -0.5f;
                }
                else
                {
                    _childPivot = 0.5f;
                }
            }
            else if (_parentOffset <= 0)
            {
                if (MathHelper.Approximately(_childPivot, 0.5f))
                {
                    _childPivot = 0.5f;
                }
                else if (_childPivot <= 0)
                {
                    _childPivot = 0;
                }
                else
                {
                    _childPivot = 1;
                }
            }
            else
            {
                if (MathHelper.Approximately(_childPivot, 0.5f))
                {
                    _childPivot = -0.5f;
                }
                else if (_childPivot <= 0)
                {
                    _childPivot = -1;
                }
                else
                {
                    _childPivot = 0;
                }
            }
            return _childPivot;
        }

        private void LateUpdate()
        {
            // This is the same handling as Update: it runs a pending layout and then disables the
            // component until RepositionNow enables it again.
            if (m_reposition)
            {
                Reposition();
            }
            enabled = false;
        }
    }
}
