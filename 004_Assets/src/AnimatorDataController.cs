using System;
using System.Collections.Generic;
using Assets.Scripts.Engine;
using SolraDor.Debug;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Stores the data to check animations for.
/// </summary>
[RequireComponent(typeof(Animator))]
public class AnimatorDataController : MonoBehaviour
{
    /// <summary>
    /// Animation events data.
    /// </summary>
    private class BlendedEvent : IComparable<BlendedEvent>
    {
        /// <summary>
        /// The event's trigger time.
        /// </summary>
        public float m_time;

        /// <summary>
        /// The event's weight.
        /// </summary>
        public float m_weight;

        /// <summary>
        /// The type of event that will fire.
        /// </summary>
        public AnimatorEventType m_type;

        /// <summary>
        /// An id used to blend similar events that can be blended.
        /// </summary>
        public int m_blendID;

        /// <summary>
        /// Has the event already been triggered this loop?
        /// </summary>
        public bool m_fired;

        /// <summary>
        /// Should event fire only once
        /// </summary>
        public bool m_OneTimeEvent;

        /// <summary>
        /// Any UnityEngine.Object; define and use in squirrel to define what should come from the event.
        /// </summary>
        public UnityEngine.Object m_payload;

        /// <summary>
        /// Weight of the strongest clip seen so far for this blend id; it decides m_type.
        /// </summary>
        public float m_bestWeight;

		/// <summary>
		/// Takes type, blend id, one time flag and payload from an animation event.
		/// </summary>
		/// <param name="_e"></param>
		public BlendedEvent(AnimatorData.Event _e)
		{
			// Time and weight start at zero because UpdateData adds weighted times into them and
			// divides afterwards.
			m_type = _e.m_type;
			m_blendID = _e.m_blendID;
			m_OneTimeEvent = _e.m_OneTimeEvent;
            m_payload = _e.m_payload;
		}

        /// <summary>
        /// Copies the fired flag too. UpdateCurrentEvents uses this to start a collected entry from
        /// a freshly blended one.
        /// </summary>
        public BlendedEvent(BlendedEvent _e)
        {
            m_time = _e.m_time;
            m_weight = _e.m_weight;
            m_type = _e.m_type;
            m_blendID = _e.m_blendID;
            m_fired = _e.m_fired;
            m_OneTimeEvent = _e.m_OneTimeEvent;
            m_payload = _e.m_payload;
            m_bestWeight = _e.m_bestWeight;

        }

        public int CompareTo(BlendedEvent other)
        {
            return m_time.CompareTo(other.m_time);
        }
    }

    /// <summary>
    /// Keeps track of the state of a currently played or transitioning animation state.
    /// </summary>
    private struct StateData
    {
        // Ids
        private int m_layer;
        private int m_nameHash;

        private float m_curTime;
        private int m_curLoop;
        private int m_lastLoop;

        private float m_length;

        /// <summary>
        /// Rebuilt on every UpdateData with new objects: one blended event per blend id across all
        /// clips of the state.
        /// </summary>
        private readonly List<BlendedEvent> m_currentEventIndex;
        /// <summary>
        /// This frame's unfired events, sorted by time. They are the same objects as in
        /// m_collectedEvents, so changes to one show in the other.
        /// </summary>
        private readonly List<BlendedEvent> m_currentEvents;
        /// <summary>
        /// Persists across frames, so fired flags and earliest times survive the per-frame rebuild
        /// of m_currentEventIndex.
        /// </summary>
        private readonly List<BlendedEvent> m_collectedEvents;

        /// <summary>
        /// Invalid state check.
        /// </summary>
        public static readonly StateData Invalid = new StateData { m_nameHash = 0 };

        public int NameHash { get { return m_nameHash; } }

        public int Layer { get { return m_layer; } }

        /// <summary>
        /// The lists are reference types, so copies of this struct share them, and assigning one
        /// StateData to another carries over the fired state. _animations and _controller are not
        /// used here.
        /// </summary>
        private StateData(int _layer, AnimatorStateInfo _state, AnimatorClipInfo[] _animations, AnimatorDataController _controller)
        {
            m_layer = _layer;

            m_curTime = -1;
            m_curLoop = 0;

            m_currentEventIndex = new List<BlendedEvent>();
            m_currentEvents = new List<BlendedEvent>();
            m_collectedEvents = new List<BlendedEvent>();

            m_nameHash = _state.fullPathHash;
            m_lastLoop = m_curLoop;
            m_length = _state.length;
            m_curLoop = (int)_state.normalizedTime;
            // Example: normalizedTime 2.3 gives loop 2 and time 0.3.
            m_curTime = _state.normalizedTime - m_curLoop;
        }

        /// <summary>
        /// Tries to construct a StateData, can return Invalid if state data doesn't match a tracked animation.
        /// </summary>
        /// <param name="_layer"> The layer the animation is played on. </param>
        /// <param name="_state"> The animator state for the animation. </param>
        /// <param name="_animations"> The animator clips for the animation. </param>
        /// <param name="_controller"> The animator controller. </param>
        public static StateData Construct(int _layer, AnimatorStateInfo _state, AnimatorClipInfo[] _animations, AnimatorDataController _controller)
        {
            StateData data = new StateData(_layer, _state, _animations, _controller);
            // The constructor already set m_curLoop from normalizedTime, so UpdateData sees
            // m_lastLoop equal to m_curLoop. No loop-end firing happens for loops played before
            // tracking began, but events already past m_curTime fire at once.
            data.UpdateData(_state, _animations, _controller);
            return data;
        }

        public override bool Equals(object _obj)
        {
            // Equality and hash use only the full path hash, so layer and time are ignored.
            return _obj is StateData && this == (StateData)_obj;
        }

        public override int GetHashCode()
        {
            return m_nameHash;
        }

        /// <summary>
        /// Finds an event by it's blend id in the current state.
        /// </summary>
        private BlendedEvent FindEvent(int _id)
        {
            for (int i = 0; i < m_currentEventIndex.Count; ++i)
            {
                var e = m_currentEventIndex[i];
                if (e.m_blendID == _id)
                    return e;
            }
            return null;
        }

        /// <summary>
        /// Updates all events and data in the animation state based on all animators currently playing.
        /// </summary>
        public void UpdateData(AnimatorStateInfo _state, AnimatorClipInfo[] _animations, AnimatorDataController _controller)
        {
            m_nameHash = _state.fullPathHash;
            m_lastLoop = m_curLoop;
            m_length = _state.length;

            // 0-1 time of given state, 
            // if it's the current state at low fps it's normalizedTime is frame consequent
            // so we need the whole part for loop count and 0-1 normalized remaining time
            m_curLoop = (int)_state.normalizedTime;
            m_curTime = _state.normalizedTime - m_curLoop;

            m_currentEventIndex.ClearIfNotEmpty();
            AnimatorDataIndex dataIndex = _controller.m_dataIndex;
            for (int i = 0; i < _animations.Length; ++i)
            {
                var motion = dataIndex.GetMotionData(_animations[i].clip);
                if (motion == null)
                    continue;

                if (motion.m_rootMotionRotation != 0 && motion.m_rootMotionLength > 0)
                {
                    // Spreads the clip's total rotation over its root motion length, in degrees as
                    // Transform.Rotate expects. Example: 90 over 1.5 with FrameTime 0.02 gives 1.2
                    // per call. During a transition this runs for both the current and the next
                    // state.
                    float rot = (motion.m_rootMotionRotation * LogicMain.FrameTime) / motion.m_rootMotionLength;
                    _controller.transform.Rotate(Vector3.up, rot);
                }

                for (int j = 0; j < motion.m_events.Count; ++j)
                {
                    // Make sure the animation has a high enough weight
                    if (_animations[i].weight < 0.01f) continue;

                    // Clips below 0.01 weight add nothing, so wherever an event exists its
                    // m_weight is at least 0.01 and the averaging division below never divides by
                    // zero.
                    BlendedEvent currEvent = FindEvent(motion.m_events[j].m_blendID);
                    if (currEvent == null)
                    {
                        currEvent = new BlendedEvent(motion.m_events[j]);
                        m_currentEventIndex.Add(currEvent);
                    }

                    // Weighted average time per blend id. Example: 0.4 at weight 0.25 and 0.6 at
                    // weight 0.75 sum to 0.55 with weight 1.0, giving 0.55. Weights that don't sum
                    // to 1 are normalised by the division below.
                    currEvent.m_time += motion.m_events[j].m_time * _animations[i].weight;
                    currEvent.m_weight += _animations[i].weight;

                    // Use the type of the animation with strongest weight
                    if (currEvent.m_bestWeight < _animations[i].weight)
                    {
                        // The comparison is strict, so on equal weight the first clip keeps its
                        // type.
                        currEvent.m_bestWeight = _animations[i].weight;
                        currEvent.m_type = motion.m_events[j].m_type;
                    }
                }
            }

            // Scale event to average time
            for (int i = 0; i < m_currentEventIndex.Count; ++i)
                m_currentEventIndex[i].m_time /= m_currentEventIndex[i].m_weight;

            ProcessEvents(_controller);
        }

        /// <summary>
        /// Updates all events and data in a state, using the state's data as if it's previous.
        /// Events will only be able to fire, no new ones can be created (use UpdateData).
        /// </summary>
        public void UpdateAsPrevious(AnimatorDataController _controller)
        {
            // Based on the passed time update the time, assuming we're the previous state
            m_lastLoop = m_curLoop;

            // A length at or below 0.01 leaves the time unchanged rather than stepping by a huge
            // fraction.
            if (m_length > 0.01f)
            {
                // Example: time 0.9, FrameTime 0.25 and length 2 give 1.025, so one loop is added
                // and time becomes 0.025.
                m_curTime += LogicMain.FrameTime / m_length;
                int loops = (int)m_curTime;

                m_curTime -= loops;
                m_curLoop += loops;
            }

            ProcessEvents(_controller);
        }

        private void ProcessEvents(AnimatorDataController _controller)
        {
            // Check for new (blended) events
            UpdateCurrentEvents();

            // Always fire all blended events at end of each animation
            // If skipped ahead, fire them too
            if (m_lastLoop < m_curLoop)
            {
                // Events not reached before the loop ended fire now; events that already fired are
                // not in m_currentEvents. One-time events are dropped here, since m_curLoop is at
                // least 1.
                for (int i = 0; i < m_currentEvents.Count; ++i)
                    _controller.FireEvent(this, m_currentEvents[i], m_curLoop);

                // Clears fired flags and sets times to infinity, so the rebuild below takes the
                // new loop's times through Mathf.Min.
                ResetCollectedEvents();
                UpdateCurrentEvents();

                if (m_lastLoop + 1 < m_curLoop) // if framerate was big enough to skip an animation loop fire events
                {
                    // Fires every event once per fully skipped loop. Example: m_lastLoop 2 and
                    // m_curLoop 5 fire each event here for loops 3 and 4, which is three times
                    // counting the wrap above.
                    for (int i = m_lastLoop + 1; i < m_curLoop; ++i)
                    {
                        for (int j = 0; j < m_currentEvents.Count; ++j)
                        {
                            _controller.FireEvent(this, m_currentEvents[j], m_curLoop);
                        }
                    }
                    // After this reset the shared events hold infinite time, so the check below
                    // fires none of them this frame. UpdateCurrentEvents restores their times on
                    // the next update.
                    ResetCollectedEvents();
                }
            }

            // Fire all events that passed their specified time
            for (int i = 0; i < m_currentEvents.Count; ++i)
            {
                // FireEvent marks the event fired, so the next UpdateCurrentEvents leaves it out
                // until the loop ends.
                if (m_currentEvents[i].m_time <= m_curTime)
                    _controller.FireEvent(this, m_currentEvents[i], m_curLoop);
            }
        }

        /// <summary>
        /// Adds new events, merges into existing ones.
        /// </summary>
        private void UpdateCurrentEvents()
        {
            m_currentEvents.ClearIfNotEmpty();
            for (int i = 0; i < m_currentEventIndex.Count; ++i)
            {
                var indexEvent = m_currentEventIndex[i];
                BlendedEvent collectedEvent = null;

                // Find collected event by blend id
                for (int j = 0; j < m_collectedEvents.Count; ++j)
                {
                    if (m_collectedEvents[j].m_blendID == indexEvent.m_blendID)
                    {
                        collectedEvent = m_collectedEvents[j];
						// Blended event type is updated each frame
						collectedEvent.m_type = indexEvent.m_type;

						break;
                    }
                }

                // Add collected event if none was found, otherwise use its entry in collection
                if (collectedEvent == null)
                {
                    // A new entry copies the blended time and an unfired flag.
                    collectedEvent = new BlendedEvent(indexEvent);
                    m_collectedEvents.Add(collectedEvent);
                }
                else
                {
                    // Fired events stay out until ResetCollectedEvents. Otherwise the time only
                    // moves earlier within a loop, so a shift in blending cannot postpone an event
                    // past the time it was due.
                    if (collectedEvent.m_fired) continue;

                    // Get the more immediately occurring event
                    collectedEvent.m_time = Mathf.Min(collectedEvent.m_time, indexEvent.m_time);
                }

				m_currentEvents.Add(collectedEvent);
            }

            // Sorted so that firing order follows event time.
            if (m_currentEvents.Count > 1)
                m_currentEvents.Sort();
        }

        /// <summary>
        /// Resets collected events, allowing them to fire for a new state.
        /// </summary>
        private void ResetCollectedEvents()
        {
            for (int i = 0; i < m_collectedEvents.Count; ++i)
            {
                BlendedEvent collectedEvent = m_collectedEvents[i];
                collectedEvent.m_fired = false;
                // Infinity lets the next Mathf.Min adopt the blended time unchanged.
                collectedEvent.m_time = Mathf.Infinity;
            }
        }

        public static bool operator ==(StateData a, StateData b)
        {
            return a.m_nameHash == b.m_nameHash;
        }

        public static bool operator !=(StateData a, StateData b)
        {
            return a.m_nameHash != b.m_nameHash;
        }
    }

    [SerializeField]
    private AnimatorDataIndex m_dataIndex;

    private Animator m_animator;

    /// <summary>
    /// Stores the current state data for the corresponding animation layer.
    /// </summary>
    private StateData[] m_currentState;
    /// <summary>
    /// Stores the incoming state data for the corresponding animation layer.
    /// </summary>
    private StateData[] m_nextState;

    /// <summary>
    /// Stores animator clip info
    /// </summary>
    private AnimatorClipInfo[][] m_currentClipState;
    /// <summary>
    /// Stores animator state info
    /// </summary>
    private AnimatorStateInfo[] m_currentAnimatorState;
    /// <summary>
    /// Stores animator state info
    /// </summary>
    private AnimatorStateInfo[] m_nextAnimatorState;
    /// <summary>
    /// Forces a clip info refresh for the corresponding animation layer.
    /// </summary>
    private bool[] m_forceClipStateRefresh;

    // A list of all registered event listeners
    private List<IAnimatorEventListener> m_eventListeners = new List<IAnimatorEventListener>();

    // A cached list of all registered event listeners
    private List<IAnimatorEventListener> m_eventListenersFire = new List<IAnimatorEventListener>();

    public static void Copy(AnimatorDataController _source, GameObject _dest)
    {
        // Only the data index is copied. The per-layer arrays are built in the new component's
        // Start.
        var c = _dest.AddComponent<AnimatorDataController>();
        c.m_dataIndex = _source.m_dataIndex;
    }

    private void Start()
    {
        m_animator = GetComponent<Animator>();

        if (m_animator == null)
        {
            Debug.LogWarning("AnimationEventManager needs an Animator component!");
            return;
        }

        // Arrays are sized once from layerCount. Their entries start with name hash 0, which
        // equals StateData.Invalid.
        m_currentState = new StateData[m_animator.layerCount];
        m_nextState = new StateData[m_animator.layerCount];

        m_currentClipState = new AnimatorClipInfo[m_animator.layerCount][];

        m_currentAnimatorState = new AnimatorStateInfo[m_animator.layerCount];
        m_nextAnimatorState = new AnimatorStateInfo[m_animator.layerCount];

        m_forceClipStateRefresh = new bool[m_animator.layerCount];

        // The index can be shared by several controllers, and it is built only on the first call.
        m_dataIndex.LoadIfNotLoaded();
    }

    public AnimatorClipInfo[] GetCurrentAnimationClipState(int layer)
    {
        return m_currentClipState[layer];
    }

    /// <summary>
    /// Go through all layers and update their state and summarize events for state.
    /// </summary>
    public void UpdateStates()
    {
        // Without an Animator, Start returned early and left the arrays unset.
        if (m_animator == null)
            return;
        
        Profiling.Start("AnimatorDataController::UpdateStates");

        for (int i = 0; i < m_animator.layerCount; ++i)
        {
            // Check the state of the animation layer
            bool inTransition = m_animator.IsInTransition(i);
            var curState = m_animator.GetCurrentAnimatorStateInfo(i);
            
            // Clip info is refetched on a state change, when a forced refresh is pending, or when
            // the cached array holds clips.
            if (curState.fullPathHash != m_currentAnimatorState[i].fullPathHash || m_currentClipState[i].Length > 0 ||
                m_forceClipStateRefresh[i])
            {
                m_currentClipState[i] = m_animator.GetCurrentAnimatorClipInfo(i);
                m_forceClipStateRefresh[i] = false;
            }
            m_currentAnimatorState[i] = curState;

            // Check if the current state is the state we're tracking
            if (Match(m_currentState[i], m_currentAnimatorState[i]))
            {
                // Update the animation data for the current state
                m_currentState[i].UpdateData(m_currentAnimatorState[i], m_currentClipState[i], this);
            }
            else
            {
                // The cached clip info may belong to the old state, so it is refetched next frame.
                // The old state is advanced by frame time once more so that its pending events
                // still fire before it is replaced.
                m_forceClipStateRefresh[i] = true;
                // If there is a state being tracked make this becomes the previously played one
                if (m_currentState[i] != StateData.Invalid)
                    m_currentState[i].UpdateAsPrevious(this);

                // Check if this is a new incoming state       
                if (Match(m_nextState[i], m_currentAnimatorState[i]))
                {
                    // If the incoming state played the full transition it becomes the new main state
                    m_currentState[i] = m_nextState[i];
                    // The assignment above shares the next state's lists, so events fired during
                    // the transition keep their fired flag and don't fire again.
                    m_currentState[i].UpdateData(m_currentAnimatorState[i], m_currentClipState[i], this);

                    // Cleared so the promoted state is tracked in only one slot.
                    m_nextState[i] = StateData.Invalid;
                }
                else
                {
                    // Else drop previously playing and start a new state
                    m_currentState[i] = StateData.Construct(i, m_currentAnimatorState[i], m_currentClipState[i], this);
                }
            }

            // If this is not in transition
            if (!inTransition)
            {
                // Outside a transition nothing is tracked as next, and a later transition
                // constructs it afresh.
                m_nextState[i] = StateData.Invalid;
                continue;
            }

            // Update the state that is being tracked as next
            m_forceClipStateRefresh[i] = true;
            // The forced refresh above keeps the current state's clip info fresh while blending.
            m_nextAnimatorState[i] = m_animator.GetNextAnimatorStateInfo(i);
            AnimatorClipInfo[] nextClips = m_animator.GetNextAnimatorClipInfo(i);

            if (Match(m_nextState[i], m_nextAnimatorState[i]))
            {
                m_nextState[i].UpdateData(m_nextAnimatorState[i], nextClips, this);
                continue;
            }

            // A new target state starts tracking, and any events it has already passed fire
            // immediately.
            m_nextState[i] = StateData.Construct(i, m_nextAnimatorState[i], nextClips, this);
        }

        Profiling.Stop();
    }

    /// <summary>
    /// Checks is a given listener is registered for receiving events.
    /// </summary>
    /// <returns> True if the listener is registered, false otherwise </returns>
    public bool IsEventListenerRegistered(IAnimatorEventListener _listener)
    {
        return m_eventListeners.Contains(_listener);
    }

    /// <summary>
    /// Register a listener to receive callbacks on each event.
    /// </summary>
    public void RegisterEventListener(IAnimatorEventListener _listener)
    {
        // No duplicate check: a listener registered twice gets each event twice, and Unregister
        // removes only one entry.
        m_eventListeners.Add(_listener);
    }

    /// <summary>
    /// Unregister a listener from receiving all events.
    /// </summary>
    /// <returns> True if the listener was registered, false otherwise </returns>
    public bool UnregisterEventListener(IAnimatorEventListener _listener)
    {
        return m_eventListeners.Remove(_listener);
    }

    public void Attach()
    {
    }

    public void Detach()
    {
        for (int i = 0; i < m_eventListeners.Count; ++i)
        {
            var detachable = m_eventListeners[i] as IDetachableAnimatorEventListener;

            if (detachable != null && detachable.Detach())
            {
                // Step back so the element shifted into slot i is checked too.
                m_eventListeners.RemoveAt(i);
                --i;
            }
        }
    }

    /// <summary>
    /// Fire the given event from within the given state.
    /// </summary>
    private void FireEvent(StateData _state, BlendedEvent _event, int _currLoop)
    {
        // Check if it's a one time event
        if (_event.m_OneTimeEvent && _currLoop > 0) return;

        // One-time events fire only during loop 0 of a state. The fired flag is set before any
        // listener runs.
        _event.m_fired = true;
        // Listeners are iterated over a copy so they can unregister, or register others, during
        // the callback without disturbing this loop.
        m_eventListenersFire.AddRange(m_eventListeners);

		AnimatorEvent e = new AnimatorEvent(m_animator, _state.NameHash, _event.m_type, _event.m_blendID, _state.Layer, _event.m_payload);
		
        for (int i = 0; i < m_eventListenersFire.Count; ++i)
        {
            IAnimatorEventListener l = m_eventListenersFire[i];

            // If the receiving listener wants to unregister itself, do it here
            if (l.OnAnimatorEvent(e))
                m_eventListeners.Remove(l);
        }
        // Cleared after each event so the copy starts empty on the next call.
        m_eventListenersFire.ClearIfNotEmpty();
    }

    public AnimatorData.Event GetEventByMotion(AnimationClip _motion, AnimatorEventType _eventType)
    {
        return m_dataIndex.GetEventByMotion(_motion, _eventType);
    }

    public List<AnimatorData.Event> GetEventsByMotion(AnimationClip _motion, AnimatorEventType _eventType)
    {
        return m_dataIndex.GetEventsByMotion(_motion, _eventType);
    }

    private static bool Match(StateData _state, AnimatorStateInfo _info)
    {
        return _state.NameHash == _info.fullPathHash;
    }
}
