namespace Assets.Scripts.UI.Utils
{
    using System.Collections.Generic;
    using UnityEngine;
    using SolraDor;

    /// <summary>
    /// Controller used to detect swipe events (right / left for example in a carousel).
    /// A swipe is recognised when a drag is performed above a certain distance threshold, within a certain time threshold.
    /// Considers a gesture considered a drag if it doesn't meet the criteria above.
    /// Throws an event when swipe performed, and also when drag performed (the width consistently changes)
    /// </summary>
    public class UIGestureRecogniser : MonoBehaviour
    {
        /// <summary>
        /// OnSwipeCallback receives SmoothDelta and whether the gesture had become a drag.
        /// </summary>
        public delegate void OnDeltaBoolDelegate(Vector2 _swipeDelta, bool _wasDragging);
        public delegate void OnDeltaDelegate(Vector2 _swipeDelta);
        public delegate void VoidDelegate();

        #region Const / Readonly

        private const int GatherInfoCount = 0;
        /// <summary>
        /// Seconds a held swipe or drag may go without SmoothDelta changing before its measurements
        /// restart.
        /// </summary>
        private const float TrackTime = 0.17f;
        #endregion

        #region Fields

        public event OnDeltaBoolDelegate OnSwipeCallback;
        public event OnDeltaDelegate OnDragCallback;

        // On drag OnDrag function is no use, because always get 0, 0 delta
        public event VoidDelegate OnDragStarted;
        public event VoidDelegate OnDragEnded;

        //Carousel bindings, show next or back in the carousel
        public List<EventDelegate> OnSwipeNext = new List<EventDelegate>();
        public List<EventDelegate> OnSwipePrevious = new List<EventDelegate>();
                
        /// <summary>
        /// Seconds; a press held longer than this stops counting as a swipe, and one held longer
        /// than 1.6 times this (0.832 s by default) becomes a drag.
        /// </summary>
        public float SwipeThresholdTime = .52f;
        /// <summary>
        /// Compared with m_smoothDistance, which is per-frame speed scaled by 100, not pixels.
        /// </summary>
        public float SwipeThreshold = 15.4f;
        /// <summary>
        /// Total smoothed distance a quick release must exceed to count as a swipe.
        /// </summary>
        public float DistanceRecogniseSwipeThreshold = 45.0f;
        /// <summary>
        /// At the default 0 the speed gate in OnDrag never trips on its own, since m_smoothDistance
        /// is never negative.
        /// </summary>
        public float AcknowledgeThreshold = 0.0f;
                
        //Captured values
        private float m_totalDistance = 0.0f;
        private float m_smoothDistance = 0.0f;
        
        //Booleans
        private bool m_isSwipe;
        private bool m_isPressed;
        
        //Update values tick
        private int m_gatherInfoTick = 0;
        private bool m_shouldGatherInfo = true;
        private Vector2 m_trackedDelta = Vector2.zero;
        
        //Measure tick
        private float m_trackTimeTick = 0.0f;
        private float m_swipeThresholdTimeTick = 0.0f;
        
        //Allow swipe, should be deactivate for custom carousel in which the code took care of the swipe
        [SerializeField]
        private bool m_allowSwipe = false;
        
        //Dpi value
        private float m_dpi = 0.0f;
        #endregion

        #region Properties

        /// <summary>
        /// On Drag event
        /// Easing on UI element default script should use smooth delta
        /// </summary>
        public Vector2 SmoothDelta { get; private set; }

        public Vector2 SmoothDeltaDpiAdjusted
        {
            get { return SmoothDelta / m_dpi; }
        }

        /// <summary>
        /// Always true when IsDragging, true when no swipe and delta above a certain threshold
        /// </summary>
        public bool IsDragging
        {
            get;
            private set;
        }

        #endregion

        #region Unity Callbacks

        private void Awake()
        {
            // Screen.dpi returns 0 when the density is unknown; the fallback also keeps
            // SmoothDeltaDpiAdjusted from dividing by zero.
            m_dpi = MathHelper.Approximately(Screen.dpi, 0.0f) ? 264.0f : Screen.dpi;
        }

        /// <summary>
        /// Tick watcher for swipe event
        /// </summary>
        private void Update()
        {
            // When pressed
            if (m_isPressed)
            {
                m_swipeThresholdTimeTick += Time.deltaTime;

                // If it exceeds the time threshold > no longer a swipe
                if (m_swipeThresholdTimeTick > SwipeThresholdTime)
                    m_isSwipe = false;

                // If very long compare to the swipe threshold, consider it a drag (dragSwipeThresholdMultiplier)
                if (m_swipeThresholdTimeTick > SwipeThresholdTime * 1.6f)
                    IsDragging = true;
            }
            else
                m_swipeThresholdTimeTick = 0.0f;
            
            // When pressed and swipe / dragging, track information to know if the drag is done
            if (m_isPressed && (IsDragging || m_isSwipe))
            {
                // If the swipeDelta of the drag hasn't changed in the last x second, considerit no drag / swipe
                if (SmoothDelta == m_trackedDelta)
                {
                    m_trackTimeTick += Time.deltaTime;

                    // Forget not enough input for a duration
                    if (m_trackTimeTick >= TrackTime)
                    {
                        var wasDragging = IsDragging;

                        // Reset clears the distances so a pause mid-gesture starts measuring
                        // afresh; only the drag state is kept.
                        Reset();

                        IsDragging = wasDragging;
                    }
                }
                else
                    m_trackTimeTick = 0.0f;

                // Stored after the comparison so the next frame compares against this frame's
                // value.
                m_trackedDelta = SmoothDelta;
            }
        }

        #endregion

        #region Private methods

        private void Reset()
        {
            m_swipeThresholdTimeTick = 0.0f;
            m_isSwipe = false;
            IsDragging = false;

            m_shouldGatherInfo = true;
            m_gatherInfoTick = 0;

            m_trackTimeTick = 0.0f;
            SmoothDelta = Vector2.zero;

            m_smoothDistance = 0.0f;
            m_totalDistance = 0.0f;
        }

        #endregion

        #region UIButton Events

        /// <summary>
        /// OnDragStart, OnDragEnd, OnPress and OnDrag are the event messages NGUI's UICamera sends.
        /// </summary>
        private void OnDragStart()
        {
            if (OnDragStarted != null)
                OnDragStarted();
        }

        private void OnDragEnd()
        {
            if (OnDragEnded != null)
                OnDragEnded();
        }

        /// <summary>
        /// On interact with carousel, reset the state if reaching last sample count
        /// </summary>
        /// <param name="_isPressed">If pressed (true/false)</param>
        private void OnPress(bool _isPressed)
        {
            m_isPressed = _isPressed;

            // Read before Reset below clears the tick; true when the release came within
            // SwipeThresholdTime.
            var threshold = m_swipeThresholdTimeTick < SwipeThresholdTime;

            // If its a swipe event, or dragging before timeout above a certain distance
            // We want this behaviour because when we need to swipe we need a fairly fast flick on the carousel
            // Otherwise we need drag upon a certain distance (we won't consider it as a flick because naturally we flick twice when dragging)
            if (!m_isPressed
                && (m_isSwipe || (IsDragging && m_smoothDistance > SwipeThreshold + SwipeThreshold * .45f)
                    || (threshold && m_totalDistance > DistanceRecogniseSwipeThreshold)))
            {
                // A release counts as a swipe if it was already a swipe, if it was a drag still
                // faster than 1.45 times SwipeThreshold (22.33 by default), or if it was a quick
                // press that covered more than DistanceRecogniseSwipeThreshold.
                if (OnSwipeCallback != null)
                    OnSwipeCallback(SmoothDelta, IsDragging);

                // Leftward motion (negative x) means next, and zero counts as previous; Reset runs
                // only after these, so handlers still see SmoothDelta.
                if (SmoothDelta.x < 0.0f)
                {
                    if (OnSwipeNext.Count > 0)
                        EventDelegate.Execute(OnSwipeNext);
                }
                else
                {
                    if (OnSwipePrevious.Count > 0)
                        EventDelegate.Execute(OnSwipePrevious);
                }
            }

            // End the gathering of info on release
            if (!m_isPressed)
                Reset();
        }

        /// <summary>
        /// Gather the delta (moved in x) of the drag performed.
        /// /// </summary>
        /// <param name="_delta">Delta x between last two updates</param>
        private void OnDrag(Vector2 _delta)
        {
            // Moves that arrive without a press are ignored.
            if (!m_isPressed)
                return;

            // Calculate an estimation of the speed
            SmoothDelta = SmoothDelta * .6f + _delta * .4f;

            // Gather an approximation of how swift the drag is
            // How many input do we take into account
            if (m_shouldGatherInfo)
            {
                // Attempts to remove noise
                if (m_gatherInfoTick < 0)
                {
                    m_gatherInfoTick++;
                    return;
                }

                // Now we'll gather to calculate drag distance
                m_shouldGatherInfo = false;
                m_gatherInfoTick = 0;
            }

            // Gather drag distance (smooth distance is the recent gather, total distance is everything)
            m_smoothDistance = m_smoothDistance * .6f + 
                               System.Math.Abs(Vector2.Distance(Vector2.zero, SmoothDelta) * Time.deltaTime * 100.0f) * .4f;
            // SmoothDelta keeps 60% of its old value, so deltas of 10 then 10 give 4 then 6.4. At
            // 60 fps a SmoothDelta of length 10 adds 10 × 1/60 × 100 × 0.4 ≈ 6.7 to
            // m_smoothDistance from zero. The total sums the smoothed values, not the raw
            // movement.
            m_totalDistance += m_smoothDistance;
            
            /* Declare dragging if above a certain speed threshold. (m_smoothDistance)
             * Without a distance threshold, we would orientate the camera at the slightest of the pass
             * And it would be very disturbing / uncomfortable for the user */
            if ((m_smoothDistance < AcknowledgeThreshold) || (m_isSwipe && m_smoothDistance < SwipeThreshold * 0.22))
            {
                // Reached when the move is too slow, or when a swipe drops below 0.22 ×
                // SwipeThreshold (3.39 by default); both states clear so the next fast move is
                // classified again.
                m_isSwipe = false;
                IsDragging = false;
                return;
            }

            // If its not
            if (!m_isSwipe)
            {
                // Check for above some distance threshold (the gestures is a drag)
                if (!IsDragging)
                {
                    // Check if its not a drag (distance above threshold)
                    if (m_smoothDistance > SwipeThreshold && m_allowSwipe)
                        m_isSwipe = true;
                    else
                        IsDragging = true;
                }

                // Each gesture is classified once; after a swipe no drag callbacks fire, and drags
                // report the DPI-adjusted delta.
                if (IsDragging && OnDragCallback != null)
                {
                    OnDragCallback(SmoothDeltaDpiAdjusted);
                }
            }
        }

        #endregion

    }
}
