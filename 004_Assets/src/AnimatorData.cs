using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SharedBaseLib.Core;
using SolraDor;
using UnityEngine;

/// <summary>
/// Storage container for all information about an animation.
/// </summary>
public class AnimatorData : ScriptableObject
{
    [SerializeField]
    private List<MotionData> m_motionData = new List<MotionData>();

    [SerializeField, HideInInspector]
    private List<int> m_allowedEventTypes = new List<int>();

    /// <summary>
    /// Animation events data.
    /// </summary>
    [Serializable]
    public class Event : IComparable<Event>
    {
        /// <summary>
        /// The event's trigger time.
        /// </summary>
        public float m_time;

        /// <summary>
        /// The type of event that will fire.
        /// </summary>
        public AnimatorEventType m_type;

        /// <summary>
        /// An id used to blend similar events that can be blended.
        /// </summary>
        public int m_blendID;

        /// <summary>
        /// Should event fire only once
        /// </summary>
        public bool m_OneTimeEvent;

        /// <summary>
        /// Any UnityEngine.Object; define and use in squirrel to define what should come from the event.
        /// </summary>
        public UnityEngine.Object m_payload;

        /// <summary>
        /// Shallow copy: the payload reference is shared with the source event.
        /// </summary>
        public Event(Event _e)
        {
            m_time = _e.m_time;
            m_type = _e.m_type;
            m_blendID = _e.m_blendID;
            m_OneTimeEvent = _e.m_OneTimeEvent;
            m_payload = _e.m_payload;
        }

        /// <summary>
        /// m_OneTimeEvent is left false by this constructor.
        /// </summary>
        public Event(float _time, AnimatorEventType _type, int _blendID, UnityEngine.Object _payload)
        {
            m_time = _time;
            m_type = _type;
            m_blendID = _blendID;
            m_payload = _payload;
        }

        //sort from smallest to highest
        public int CompareTo(Event other)
        {
            // Orders by time only. List.Sort is unstable, so events with equal times may end up in
            // any order.
            return m_time.CompareTo(other.m_time);
        }
    }

    /// <summary>
    /// Collects all information about one motion clip used in the animation controller.
    /// </summary>
    [Serializable]
    public class MotionData
    {
        public int m_crc32;

        public List<Event> m_events = new List<Event>();

        public float m_rootMotionRotation;
        public float m_rootMotionLength;

        public MotionData(string _motion)
        {
            // This key must be computed the same way as the clip-name lookup in
            // AnimatorDataIndex.GetMotionData, so motion and clip names have to match exactly.
            m_crc32 = (int)StringCRC32.Compute(_motion);
        }

        public MotionData(MotionData _other)
        {
            m_crc32 = _other.m_crc32;
            // Copies references, not events, so later changes to these Event objects also show in
            // the source asset's list.
            m_events.AddRange(_other.m_events);
            m_rootMotionRotation = _other.m_rootMotionRotation;
            m_rootMotionLength = _other.m_rootMotionLength;
        }

        public void Merge(MotionData _other)
        {
            // Only events are merged. The root motion values of the first entry for this id are
            // kept, and the list is not re-sorted.
            m_events.AddRange(_other.m_events);
        }

        public bool IsEmpty()
        {
            // Root motion length is not considered here.
            return m_events.Count == 0 && m_rootMotionRotation == 0;
        }

        public void Sort()
        {
            m_events.Sort();
        }
    }

    /// <summary>
    /// Accessor to all MotionData containers.
    /// </summary>
    public ReadOnlyCollection<MotionData> MotionDataList
    {
        // Wraps the live list rather than a copy, and a new wrapper is made on each access.
        get { return new ReadOnlyCollection<MotionData>(m_motionData); }
    }

}
