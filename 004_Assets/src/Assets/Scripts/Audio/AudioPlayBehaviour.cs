/*
 * Chooses which sound of a group plays next and keeps each choice as a Future. PushFuture, which
 * each subclass supplies, appends a new pick to m_futures, oldest first. The Future property
 * pushes a pick for load strategies to preload. Take hands out the oldest pending pick, records it
 * as Current and tracks it in m_unloadables. GiveBack puts a pick back at the front of the queue,
 * and Unload drops one entry for a given def. The subclasses differ only in how they pick: always
 * the first entry, weighted random, or weighted random that avoids the previous pick of the same
 * sound list.
 */
using System.Collections.Generic;
using Database;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.Audio
{
    /// <summary>
    /// Started as an experiment to visualize (describe with words) what an interface looked like..
    /// Ended up being used as a static descriptor.
    /// We are obviously missing a typed interface here, but where is currently only Future being used as a typed interface.
    /// --------------------------------------------------------------------------------------------------
    /// IMP: I=Interface, B=BeVirtual, A=Abstract, ?I=Dependency, !?I=NotDependent, ?B=DependentWith, !?B=NotDependentWith
    /// ==================================================================================================
    /// I.AudioPlayBehaviour.Take()
    ///   |!I::AudioPlayBehaviour.GiveBack
    ///   |?B::AudioPlayBehaviourSingle
    ///   |A::AudioPlayBehaviourBase.PushFuture()
    ///   |B::AudioPlayBehaviourBase.PopFrontFuture()
    ///   |B::AudioPlayBehaviourBase.AddUnloadable(Future _future)
    /// ==================================================================================================
    /// I.AudioPlayBehaviour.GiveBack(Future _future)
    ///   |!I::AudioPlayBehaviour.Take()
    ///   |?B::AudioPlayBehaviourSingle
    ///   |B::AudioPlayBehaviourBase.RemoveUnloadables(Future _future)
    ///   |B::AudioPlayBehaviourBase.PushFuture()
    /// ==================================================================================================
    /// I.AudioPlayBehaviour.Unload()
    ///   |?B::AudioPlayBehaviourSingle
    ///   |B::AudioPlayBehaviourBase.RemoveUnloadables(Future _future)
    /// </summary>
    public abstract class AudioPlayBehaviourBase : IAudioPlayBehaviourFuture, IAudioPlayBehaviour
    {
        /// <summary>
        /// The index of the last pick. Single fixes it at 0, Random starts at -1, and
        /// RandomNotSameTwice starts from its group's shared last pick.
        /// </summary>
        protected int m_index;
        /// <summary>
        /// The group's sound entries. RandomNotSameTwice also uses this list object as a dictionary
        /// key, and List&lt;T&gt; compares by reference, so groups are told apart by list instance
        /// rather than by contents.
        /// </summary>
        protected readonly List<AudioControllerDef.SoundProperty> m_rawSoundPropertiesConfig;
        protected SRawSoundLoadDef RawSoundLoadDef = SRawSoundLoadDef.Invalid;
        /// <summary>
        /// Picks handed out by Take that have not been given back or unloaded yet.
        /// </summary>
        protected readonly List<Future> m_unloadables = new List<Future>();
        /// <summary>
        /// Pending picks in push order: index 0 is the oldest and is the next one Take returns.
        /// </summary>
        protected List<Future> m_futures = new List<Future>();

        public abstract EPlayBehaviour EPlayBehaviour { get; }

        protected AudioPlayBehaviourBase(List<AudioControllerDef.SoundProperty> _list)
        {
            // Current stays Invalid until the first Take.
            Current = SRawSoundLoadDef.Invalid;
            m_rawSoundPropertiesConfig = _list;
        }

        /// <summary>
        /// Each implementation must append the new pick to m_futures and also return it, because
        /// Take relies on the queue being non-empty after one call.
        /// </summary>
        protected abstract Future PushFuture();

        /// <summary>
        /// Removes and returns the oldest pending pick, or null when the queue is empty.
        /// </summary>
        protected Future PopFrontFuture()
        {
            if (m_futures.Count > 0)
            {
                Future ret = m_futures[0];
                m_futures.RemoveAt(0);
                return ret;
            }
            return null;
        }

        protected void AddUnloadable(Future _future)
        {
            m_unloadables.Add(_future);
        }

        protected bool RemoveUnloadables(Future _future)
        {
            return m_unloadables.Remove(_future);
        }

        public IConstFuture Future
        {
            get
            {
                // Every read pushes a new pick onto the queue, so reading this property changes
                // state. LoadStrategyNext.Load reads it once per load.
                return PushFuture();
            }
        }

        public SRawSoundLoadDef Current { get; protected set; }

        public IConstFuture Take
        {
            get
            {
                // An empty queue gets one fresh pick first, so the pop below always finds an
                // entry. Example: two reads of Future queue picks A and B, then Take returns A and
                // a second Take returns B.
                if(m_futures.Count <= 0) PushFuture();
                Future first = PopFrontFuture();
                Current = first.SoundLoadDef;
                AddUnloadable(first);
                return first;
            }
        }

        public IConstFuture GiveBack
        {
            set
            {
                // The value is cast to Future, so it must be an instance created by this class.
                // Inserting it at the front makes the next Take return the same pick again.
                RemoveUnloadables((Future)value);
                m_futures.Insert(0, (Future)value);
            }
        }

        /// <summary>
        /// Removes at most one entry per call. The newest matching handed-out pick is checked
        /// first, and only if none matches is the pending queue searched from its newest end.
        /// </summary>
        public virtual void Unload(SRawSoundLoadDef _def)
        {
            for (int i = m_unloadables.Count - 1; i >= 0; i--)
            {
                if (m_unloadables[i].SoundLoadDef == _def)
                {
                    RemoveUnloadables(m_unloadables[i]);
                    return;
                }
            }

            for (int i = m_futures.Count - 1; i >= 0; i--)
            {
                if (m_futures[i].SoundLoadDef == _def)
                {
                    m_futures.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Maps a behaviour kind to its subclass's description text, with a fallback for any other
        /// value.
        /// </summary>
        public static string GetDescription(EPlayBehaviour _behaviour)
        {
            switch (_behaviour)
            {
                case EPlayBehaviour.Single:
                    return AudioPlayBehaviourSingle.Description;
                case EPlayBehaviour.Random:
                    return AudioPlayBehaviourRandom.Description;
                case EPlayBehaviour.RandomNotSameTwiceInRow:
                    return AudioPlayBehaviourRandomNotSameTwice.Description;
                default:
                    return "No description available.";
            }
        }
    }

    public class AudioPlayBehaviourSingle : AudioPlayBehaviourBase
    {
        public const string Description = "Single: This behaviour should be used when only one sound is connected.";

        public AudioPlayBehaviourSingle(List<AudioControllerDef.SoundProperty> _list) : base(_list)
        {
            m_index = 0;
        }

        public override EPlayBehaviour EPlayBehaviour
        {
            get { return EPlayBehaviour.Single; }
        }

        /// <summary>
        /// Always picks entry 0. An empty list still queues a default Future with the Invalid def,
        /// so Take never returns null.
        /// </summary>
        protected override Future PushFuture()
        {
            Future future;
            if (m_rawSoundPropertiesConfig.Count > 0)
            {
                future = new Future
                {
                    SoundLoadDef = new SRawSoundLoadDef(m_rawSoundPropertiesConfig[m_index].GameID),
                    Index = m_index
                };
            }
            else
            {
                future = new Future();
            }

            m_futures.Add(future);
            return future;
        }
    }

    public class AudioPlayBehaviourRandom : AudioPlayBehaviourBase
    {
        public const string Description = "Random: This behaviour will get a random sound every time it is played.";
        /// <summary>
        /// Summed once in the constructor, so later changes to the list's weights are not
        /// reflected.
        /// </summary>
        private readonly float m_randomWeightSum;

        public AudioPlayBehaviourRandom(List<AudioControllerDef.SoundProperty> _list) : base(_list)
        {
            m_index = -1;

            for (int i = 0; i < _list.Count; i++)
            {
                m_randomWeightSum += _list[i].RandomWeight;
            }
        }

        public override EPlayBehaviour EPlayBehaviour
        {
            get { return EPlayBehaviour.Random; }
        }

        protected override Future PushFuture()
        {
            Future future;
            if (m_rawSoundPropertiesConfig.Count == 0)
            {
                future = new Future();
            }
            else if (m_rawSoundPropertiesConfig.Count == 1)
            {
                m_index = 0;
                future = new Future
                {
                    SoundLoadDef = new SRawSoundLoadDef(m_rawSoundPropertiesConfig[m_index].GameID),
                    Index = m_index
                };
            }
            else
            {
                // UnityEngine's float Random.Range includes both ends, so r lies in [0, sum].
                float r = Random.Range(0.0f, m_randomWeightSum);

                float sum = 0.0f;
                // Walks the cumulative weights until they reach r. Example: weights 1, 2, 1 give a
                // sum of 4, and r = 2.5 passes the running sums 1 and 3, so index 1 is chosen.
                for (int i = 0; i < m_rawSoundPropertiesConfig.Count; i++)
                {
                    sum += m_rawSoundPropertiesConfig[i].RandomWeight;
                    if (r <= sum)
                    {
                        m_index = i;
                        break;
                    }
                }

                future = new Future
                {
                    SoundLoadDef = new SRawSoundLoadDef(m_rawSoundPropertiesConfig[m_index].GameID),
                    Index = m_index
                };
            }

            m_futures.Add(future);
            return future;
        }
    }

    public class AudioPlayBehaviourRandomNotSameTwice : AudioPlayBehaviourBase
    {
        public const string Description = "Random Not Same Twice: This behaviour will get a random sound every time it is played, but never the same sound twice in a row.";
        private readonly float m_randomWeightSum;

        /// <summary>
        /// The last pick of each group, keyed by the group's sound list and shared by every
        /// instance made for that group. The no-repeat rule holds within each group, and new
        /// instances start from their group's last pick.
        /// </summary>
        private static readonly Dictionary<List<AudioControllerDef.SoundProperty>, int> s_sharedIndices = new Dictionary<List<AudioControllerDef.SoundProperty>, int>();

        /// <summary>
        /// Reads the group's last pick, or -1 if no instance of this group has picked yet, and
        /// writes every pick back for the whole group.
        /// </summary>
        private int m_sharedIndex
        {
            get { int index; return s_sharedIndices.TryGetValue(m_rawSoundPropertiesConfig, out index) ? index : -1; }
            set { s_sharedIndices[m_rawSoundPropertiesConfig] = value; }
        }
        
        public AudioPlayBehaviourRandomNotSameTwice(List<AudioControllerDef.SoundProperty> _list) : base(_list)
        {
            // A new instance starts from its group's last pick, so its first pick will not repeat
            // the group's previous one.
            m_index = m_sharedIndex;

            for (int i = 0; i < _list.Count; i++)
            {
                m_randomWeightSum += _list[i].RandomWeight;
            }
        }

        public override EPlayBehaviour EPlayBehaviour
        {
            get { return EPlayBehaviour.RandomNotSameTwiceInRow; }
        }

        protected override Future PushFuture()
        {
            Future future;
            if (m_rawSoundPropertiesConfig.Count == 0)
            {
                future = new Future();
            }
            else if (m_rawSoundPropertiesConfig.Count == 1)
            {
                // With a single entry, repeating is unavoidable. Index 0 is stored so the group
                // state stays consistent.
                m_index = m_sharedIndex = 0;
                future = new Future
                {
                    SoundLoadDef = new SRawSoundLoadDef(m_rawSoundPropertiesConfig[m_index].GameID),
                    Index = m_index
                };
            }
            else if (m_rawSoundPropertiesConfig.Count == 2)
            {
                // With two entries the result alternates without any randomness. A shared index of
                // -1 yields 0.
                m_index = m_sharedIndex = m_sharedIndex == 0 ? 1 : 0;
                future = new Future
                {
                    SoundLoadDef = new SRawSoundLoadDef(m_rawSoundPropertiesConfig[m_index].GameID),
                    Index = m_index
                };
            }
            else
            {
                int index = -1;
                // Redraws until the pick differs from the group's last one. Example: weights 1, 1,
                // 2 (sum 4) with a last pick of 2; r = 3.1 selects 2 again and is redrawn, then r
                // = 0.7 selects 0, which is kept.
                do
                {
                    float r = Random.Range(0.0f, m_randomWeightSum);

                    float sum = 0.0f;
                    for (int i = 0; i < m_rawSoundPropertiesConfig.Count; i++)
                    {
                        sum += m_rawSoundPropertiesConfig[i].RandomWeight;
                        if (r <= sum)
                        {
                            index = i;
                            break;
                        }
                    }

                } while (m_sharedIndex == index);

                // Store the pick as shared so the next call on any instance of this group avoids it.
                m_index = m_sharedIndex = index;
                future = new Future
                {
                    SoundLoadDef = new SRawSoundLoadDef(m_rawSoundPropertiesConfig[m_index].GameID),
                    Index = m_index
                };
            }

            m_futures.Add(future);
            return future;
        }
    }
}
