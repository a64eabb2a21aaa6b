/*
 * Scrolls an NGUI scroll view so that a target, given as bounds, becomes visible or centered in
 * the panel's clip region. A FocusOn overload or FocusOnBounds stores the bounds and sets a
 * pending flag. Update consumes the flag once Start has run, or right away when MoveInstant is
 * set. The private FocusOn computes an offset, zeroes it on axes the scroll view cannot move, and
 * then either moves the panel at once or starts a SpringPanel whose finish and progress callbacks
 * are relayed to OnFinishedEvent and onProgress.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.UI.Utils
{
	/// <summary>
	/// This script has be updated to :
	/// - Support FixedPanel mode
	/// - Begin move after the panel is initialize
	/// - Optionnal instant move (MoveInstant)
    /// - Optionnal OnFinished event (OnFinishedEvent)
    /// 
    /// Focus the center of the scrollview content to a specific item
    /// The item has to be a direct children of the scrollView
	/// </summary>
	[AddComponentMenu("Focus Child In ScrollView")]
	public class UIFocusChildInScrollView : MonoBehaviour 
	{
        /// <summary>
        /// Run once after an instant move, or when the spring animation finishes. OnDestroy clears
        /// it.
        /// </summary>
        [HideInInspector]
        public List<EventDelegate> OnFinishedEvent = new List<EventDelegate>();
        
        #region Inspector Field

        [SerializeField]
        private UIScrollView m_scrollView = null;

        [SerializeField]
		private float m_springStrength = 8.0f;

				#endregion

				#region Fields

		/// <summary>
		/// When true, the target is moved to the panel's visible center. When false, it is moved
		/// just enough to fit inside the clip region.
		/// </summary>
		public bool FocusIsCentered { get; set; }

		/// <summary>
		/// Spring handlers are attached only while this is false. OnFinishedSpringPanel sets it
		/// back to false after detaching them.
		/// </summary>
		private bool m_springPanelOnFinishedEventAdded = false;

        private Bounds m_focusBounds = new Bounds();

        /// <summary>
        /// A pending focus request, set by the FocusOnBounds setter and cleared by Update when the
        /// move is performed.
        /// </summary>
        private bool m_focusChildNow = false;

        /// <summary>
        /// One-shot flag: the next animated focus first shifts the panel by its own width in x,
        /// then clears this flag, so the spring starts from off to one side.
        /// </summary>
        public bool StartFocusOffscreenAutoReset { get; set; }

		#endregion
        

		#region Properties

		public float SpringStrength
		{
			get { return m_springStrength; }
			set { m_springStrength = value; }
		}
		#endregion

		#region Unity methods

		private bool m_init = false;
		/// <summary>
		/// Animated focus requests made before Start are held in m_focusChildNow until Update sees
		/// m_init set.
		/// </summary>
		public void Start()
		{
			m_init = true;
		}

		#endregion

		#region Public methods and fields

		private bool m_moveInstant = false;
		/// <summary>
		/// If true, we will move instantly otherwise we will scroll to the position (NGUI default behaviour)
		/// </summary>
		public bool MoveInstant
		{
			get { return m_moveInstant; }
			set { m_moveInstant = value; }
		}

        /// <summary>
        /// Receives the spring's progress values, relayed through OnProgressSpringPanel.
        /// </summary>
        public SpringPanel.OnProgress onProgress;
#endregion

		//Focus on another object
		public Transform FocusedObject { set { if(value != null) FocusOn(value); } }

		public Bounds FocusOnBounds 
		{
			get { return m_focusBounds; }

			// Besides storing the bounds, the setter runs Update at once in instant mode, so the
			// move happens inside this call instead of on the next frame.
			set
			{
				m_focusBounds = value;
				m_focusChildNow = true;

				if(MoveInstant)
					Update();
			}
		}

        #region Unity methods

        public void OnDestroy()
        {
            OnFinishedEvent.Clear();
        }

        #endregion

        #region Private Methods


        #endregion

        #region Public methods

        public void FocusOn(Vector3 _position, Vector3 _dimension)
        {
            // Returns without queuing anything when there is no scroll view or panel to move.
            if (m_scrollView == null || m_scrollView.panel == null)
                return;

            Bounds bounds = new Bounds(_position, _dimension);

            FocusOnBounds = bounds;
        }

        public void FocusOn(Transform _target)
        {
            if (m_scrollView == null || m_scrollView.panel == null)
                return;

            // Bounds are computed relative to the panel's transform, so they share a space with
            // the panel's clip region used by the offset math.
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_scrollView.panel.cachedTransform, _target);

            FocusOnBounds = bounds;
        }

        #endregion

        #region Unity methods

        /// <summary>
        /// A pending request always wins. When there is none, MoveRelative is called with a zero
        /// vector every frame.
        /// </summary>
        private void Update()
		{
			if(m_focusChildNow
				&& (MoveInstant || m_init)) 
			{
				m_focusChildNow = false;
				FocusOn(FocusOnBounds, FocusIsCentered);
			}
			else m_scrollView.MoveRelative(Vector3.zero);
		}

        #endregion

        #region Private methods

        private void FocusOn(Bounds _bounds, bool _center = false)
        {
            // Both branches give the amount by which the target lies off its goal position. For
            // centering, the panel center at x 0 and a target centered at x 150 give an offset of
            // x 150. An instant move then applies MoveRelative(-150), shifting the content left by
            // 150.
            var offset = !_center ? -m_scrollView.panel.CalculateConstrainOffset(_bounds.min, _bounds.max) :
                                    -GetMovementToCenterBoundsInPanel(_bounds, m_scrollView.panel);

            //Constrict in scroll view
            if (!m_scrollView.canMoveHorizontally)
                offset.x = 0;
            if (!m_scrollView.canMoveVertically)
                offset.y = 0;
            // Depth is never scrolled.
            offset.z = 0;

            if (m_moveInstant)
            {
                m_scrollView.MoveRelative(-offset);

                // After the direct move, the content is pulled back inside the scroll view's
                // bounds on the movable axes, so centering an edge item can stop short of the
                // center.
                m_scrollView.RestrictWithinBounds(true, m_scrollView.canMoveHorizontally, m_scrollView.canMoveVertically);

                //Execute event delegate : UIFocusChildInScrollView is done
                EventDelegate.Execute(OnFinishedEvent);
            }
            else
            {
                // Animated moves use an offset already limited to the content bounds, so the
                // spring does not overshoot and get pulled back by the scroll view.
                var constrainOffset = ConstrainTargetBeforeMoveToPannelBounds(offset);

                if (!m_scrollView.canMoveHorizontally)
                    constrainOffset.x = 0;
                if (!m_scrollView.canMoveVertically)
                    constrainOffset.y = 0;

                // The spring target is the panel's current local position minus the limited
                // offset. A zero offset therefore means the spring has no distance to travel.
                Vector3 moveRelativeDestination = m_scrollView.panel.cachedTransform.localPosition - constrainOffset;

                if (StartFocusOffscreenAutoReset)
                {
                    Vector3 offscreenOffset = Vector3.zero;
                    offscreenOffset.y = offscreenOffset.z = 0; //Fixed
                    // Shifts the panel by its full width in x before the spring starts.
                    offscreenOffset.x = m_scrollView.panel.width;

                    m_scrollView.MoveRelative(offscreenOffset);

                    StartFocusOffscreenAutoReset = false;
                }

                var spring = SpringPanel.Begin(m_scrollView.panel.cachedGameObject, moveRelativeDestination, m_springStrength);
                if (!m_springPanelOnFinishedEventAdded)
                {
                    spring.onFinished += OnFinishedSpringPanel;
                    spring.onProgress += OnProgressSpringPanel;
                }
            }
        }

        /// <summary>
        /// The result is the vector from the target's center to the visible panel center. A panel
        /// center of (0,0) and a target center of (150,40) give (-150,-40), which the caller
        /// negates.
        /// </summary>
        private Vector3 GetMovementToCenterBoundsInPanel(Bounds _bounds, UIPanel _panel)
        { 
            //Calculate the wanted relative offset from the panel to the target
            Vector3 relativeOffset = PanelBounds(_panel).center - _bounds.center;

            return relativeOffset;
        }

        /// <summary>
        /// finalClipRegion is read as (center x, center y, width, height). With soft clipping, the
        /// softness is trimmed from each side. For example, the region (0,0,400,200) with softness
        /// (10,5) gives min (-190,-95), max (190,95), a 380x190 size and a (0,0) center.
        /// </summary>
        private Bounds PanelBounds(UIPanel _panel)
        {
            Vector4 regionBounds = _panel.finalClipRegion;

            var halfLength = regionBounds.z * .5f;
            var halfHeight = regionBounds.w * .5f;

            Vector2 min = new Vector2(regionBounds.x - halfLength, regionBounds.y - halfHeight);
            Vector2 max = new Vector2(regionBounds.x + halfLength, regionBounds.y + halfHeight);

            if (_panel.clipping == UIDrawCall.Clipping.SoftClip)
            {
                min.x += _panel.clipSoftness.x;
                min.y += _panel.clipSoftness.y;
                max.x -= _panel.clipSoftness.x;
                max.y -= _panel.clipSoftness.y;
            }

            float sizeX = max.x - min.x;
            float sizeY = max.y - min.y;

            Bounds panelBounds = new Bounds(new Vector3(min.x + (sizeX * .5f), min.y + (sizeY * .5f)), new Vector3(sizeX, sizeY));

            return panelBounds;
        }

        /// <summary>
        /// Allow to prevent unwanted spring panel
        /// </summary>
        /// <param name="_moveOffset">The current move offset</param>
        /// <returns>The offset to apply if restricted within panel</returns>
        private Vector3 ConstrainTargetBeforeMoveToPannelBounds(Vector3 _moveOffset)
        {
            // If an axis may scroll but the content does not need scrolling, a zero offset is
            // returned and no animated move happens.
            if ((m_scrollView.canMoveVertically && !m_scrollView.shouldMoveVertically)
                || (m_scrollView.canMoveHorizontally && !m_scrollView.shouldMoveHorizontally))
                return Vector3.zero;

            UIPanel thisPanel = m_scrollView.panel;

            Bounds scrollViewBounds = m_scrollView.bounds;

            //Get the future clip region
            Vector4 futureClipRegion = thisPanel.finalClipRegion;
            // The clip region is shifted by the planned offset to predict where the view will be
            // once the move is done.
            futureClipRegion.x += _moveOffset.x;
            futureClipRegion.y += _moveOffset.y;

            var halfLength = futureClipRegion.z * .5f;
            var halfHeight = futureClipRegion.w * .5f;

            var scrollViewBoundsMin = new Vector2(scrollViewBounds.min.x, scrollViewBounds.min.y);
            var scrollViewBoundsMax = new Vector2(scrollViewBounds.max.x, scrollViewBounds.max.y);

            Vector2 futureMin = new Vector2(futureClipRegion.x - halfLength, futureClipRegion.y - halfHeight);
            Vector2 futureMax = new Vector2(futureClipRegion.x + halfLength, futureClipRegion.y + halfHeight);

            if (thisPanel.clipping == UIDrawCall.Clipping.SoftClip)
            {
                var clipSoftness = thisPanel.clipSoftness;

                futureMin.x += clipSoftness.x;
                futureMin.y += clipSoftness.y;
                futureMax.x -= clipSoftness.x;
                futureMax.y -= clipSoftness.y;
            }

            // Whatever NGUIMath.ConstrainRect finds between the content bounds and the predicted
            // view is taken off the requested offset, so the spring stops at the content's edge.
            Vector3 restrictedOffset = (Vector3)NGUIMath.ConstrainRect(scrollViewBoundsMin, scrollViewBoundsMax, futureMin, futureMax);

            return _moveOffset - restrictedOffset;
        }

        #endregion

        #region Event methods

        /// <summary>
        /// Detaches through SpringPanel.current, which is expected to be the spring raising this
        /// callback. The flag is reset so the next animated focus attaches the handlers again.
        /// </summary>
        private void OnFinishedSpringPanel()
        {
            //Execute event delegate : On spring panel finished move
            EventDelegate.Execute(OnFinishedEvent);

            SpringPanel.current.onFinished -= OnFinishedSpringPanel;
            SpringPanel.current.onProgress -= OnProgressSpringPanel;
            m_springPanelOnFinishedEventAdded = false;
        }

        private void OnProgressSpringPanel(float _progress)
        {
            if(onProgress != null)
                onProgress(_progress);
        }

        #endregion
    }
}
