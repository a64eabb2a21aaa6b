/*
 * Builds a lookup from the CRC32 of a clip name to motion data merged from every listed
 * AnimatorData asset, then caches each clip's lookup. LoadIfNotLoaded must run before
 * GetMotionData can find anything; it merges entries that share a CRC32 and rewrites the blend ids
 * of foot-sound events. GetMotionData checks a per-clip cache first and, on a miss, hashes the
 * clip name and caches the result. The static Instances list lets Shutdown clear the clip caches
 * of every index that has loaded, and OnEnable empties both maps and clears the loaded flag.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Assets.Scripts.Engine;
using SharedBaseLib.Core;
using UnityEngine;

/// <summary>
/// Container for a AnimatorData lookup.
/// </summary>
public class AnimatorDataIndex : ScriptableObject
{
    [SerializeField]
    private List<AnimatorData> m_data;

    private readonly BBDictionary<int, AnimatorData.MotionData> m_motionIndex = new BBDictionary<int, AnimatorData.MotionData>();  
    private readonly BBDictionary<int, AnimatorData.MotionData> m_clipCache = new BBDictionary<int, AnimatorData.MotionData>();

    private bool m_loaded;

    private static readonly BBList<AnimatorDataIndex> Instances = new BBList<AnimatorDataIndex>(2);

    private void OnEnable()
    {
        m_motionIndex.Clear();
        m_clipCache.Clear();

        m_loaded = false;
    }

    public void LoadIfNotLoaded()
    {
        if (m_loaded) return;

        // Registration happens only on a real load, so Shutdown reaches only indexes that built
        // their motion index.
        if (!Instances.Contains(this))
        {
            Instances.Add(this);
        }

        // Collect data from all containers
        for (int i = 0; i < m_data.Count; ++i)
        {
            ReadOnlyCollection<AnimatorData.MotionData> list = m_data[i].MotionDataList;
            for (int j = 0; j < list.Count; ++j)
            {
                AnimatorData.MotionData data = list[j];
                int id = data.m_crc32;

                AnimatorData.MotionData fullData;
                if (m_motionIndex.TryGetValue(id, out fullData))
                {
                    fullData.Merge(data);
                }
                else
                {
                    // The first entry for an id is copied, so later merges append to the index's
                    // own event list and not to the asset's list.
                    m_motionIndex.Add(id, new AnimatorData.MotionData(data));
                }

                // This runs after every add or merge, so events are processed again, but the
                // rewrite gives the same id on a second pass.
                UnifyBlendIds(ref m_motionIndex[id].m_events);
            }
        }
        m_loaded = true;
    }

    private void UnifyBlendIds(ref List<AnimatorData.Event> _events)
    {
        for (int i = 0; i < _events.Count; ++i)
        {
            var e = _events[i];
            var isFootEvent = false;
            switch (e.m_type)
            {
                case AnimatorEventType.SoundFootCrouch:
                case AnimatorEventType.SoundFootWalk:
                case AnimatorEventType.SoundFootRun:
                case AnimatorEventType.SoundFootSprint:
                case AnimatorEventType.SoundFootSlide:
                case AnimatorEventType.SoundFootStop:
                    isFootEvent = true;
                    break;
                default:
                    isFootEvent = false;
                    break;
            }

            if (isFootEvent)
            {
                // Keeps the low 12 bits and sets a fixed upper pattern, e.g. 0x1234 becomes 0x234
                // | 0x210000 = 0x210234, so foot events whose ids share the low 12 bits share one
                // blend id.
                var m_eventID = e.m_blendID & 0x0FFF;
                e.m_blendID = m_eventID | 0x210000;
            }
        }
    }

    public static void Shutdown()
    {
        // Cleanup animation wrapper caches at the end of a level
        // The only cache using the animation wrappers
        for (int i=0; i < Instances.Count; ++i)
        {
            // Only the clip caches are cleared; the motion index and the loaded flag stay as they
            // are.
            Instances[i].m_clipCache.Clear();
        }

        Instances.ClearIfNotEmpty();
    }

    /// <summary>
    /// Tries to retrieve animation wrapper for the given AnimationClip.
    /// </summary>
    /// <param name="_clip"> The anim clip to look for. </param>
    /// <returns> The wrapper, null if not found. </returns>
    public AnimatorData.MotionData GetMotionData(AnimationClip _clip)
    {
        AnimatorData.MotionData data = null;

        // The cache is keyed by the clip object's hash code, so the name CRC32 is computed once
        // per clip.
        int instanceId = _clip.GetHashCode();

        if (!m_clipCache.TryGetValue(instanceId, out data))
        {
            m_motionIndex.TryGetValue((int)StringCRC32.Compute(_clip.name), out data);
            // The result is stored even when it is null, so a clip with no data is not looked up
            // again.
            m_clipCache[instanceId] = data;
        }
        return data;
    }

    public AnimatorData.Event GetEventByMotion(AnimationClip _motion, AnimatorEventType _eventType)
    {
        AnimatorData.MotionData data = GetMotionData(_motion);
        if (data != null)
        {
            // Returns the first match in stored order, which follows the merge order and not event
            // time.
            for (int i = 0, iMax = data.m_events.Count; i < iMax; ++i)
            {
                AnimatorData.Event entry = data.m_events[i];
                if (entry.m_type == _eventType)
                    return entry;
            }
        }

        return null;
    }

    public List<AnimatorData.Event> GetEventsByMotion(AnimationClip _motion, AnimatorEventType _eventType)
    {
        var result = new List<AnimatorData.Event>();
        AnimatorData.MotionData data = GetMotionData(_motion);
        if (data != null)
        {
            for (int i = 0; i < data.m_events.Count; ++i)
            {
                AnimatorData.Event entry = data.m_events[i];
                if (entry.m_type == _eventType)
                    result.Add(entry);
            }
        }

        return result;
    }
}
