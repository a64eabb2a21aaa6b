/*
 * Drives how a sound group's clips are loaded and unloaded through the audio resource manager, and
 * forwards that manager's ready-to-play and loaded events to the group. Each strategy records the
 * defs it requested in m_loadedSounds, and the base callbacks pass on only events for those defs.
 * LoadStrategyAll loads the whole list and fires once every def has reported. LoadStrategyNext
 * loads one pick per Load from a play behaviour and releases events in load order through two
 * queues. LoadStrategyNone loads nothing but stays subscribed for its lifetime.
 */
using System;
using Database;
using SharedBaseLib;
using SharedBaseLib.Core;
using System.Collections.Generic;
using UnityEngine;
using Debug=SolraDor.Debug;

namespace Assets.Scripts.Audio
{
    /// <summary>
    /// Inheritance as a complement to delegates and interfaces.
    /// ---------------------------------------------------------------
    /// Defines a delegate name and assures that every inherited class contains it.
    /// Defines what delegate types are used in SimpleDelegate callbacks.
    /// ---------------------------------------------------------------
    /// </summary>
    public abstract class ILoadStrategyEvent
    {
        /// <summary>
        /// Shared by both delegates: each declares a single SRawSoundLoadDef argument, which
        /// LoadStrategyBase passes when it triggers them.
        /// </summary>
        private static readonly Type[] s_delegateTypes = new[] {
            typeof(SRawSoundLoadDef)
        };
        public readonly SimpleDelegate OnIsReadyToPlay;
        public readonly SimpleDelegate OnLoaded;
        protected ILoadStrategyEvent()
        {
            OnIsReadyToPlay = new SimpleDelegate(this, s_delegateTypes);
            OnLoaded = new SimpleDelegate(this, s_delegateTypes);
        }
    }

    /// <summary>
    /// Inheritance as derivation for the Strategy pattern.
    /// ---------------------------------------------------------------
    /// Purpose is to create and schedule unloads of instances linked to a load strategy.
    /// Used to swap different strategies uncomplicated.
    /// Other functionality is to add/remove raw sound load definitions on a specified group instance.
    /// ---------------------------------------------------------------
    /// </summary>
    public abstract class ILoadStrategy : ILoadStrategyEvent
    {
        /// <summary>
        /// Load and Unload differ by strategy: All loads or unloads the whole group, Next loads one
        /// new pick per call and unloads the oldest one, and None does nothing.
        /// </summary>
        public abstract void Load();
        public abstract void Unload();
        public abstract int LoadedSoundsCount { get; }
        public abstract ELoadStrategy ELoadStrategy { get; }
    }

    /// <summary>
    /// Inheritance as a complement to delegates and interfaces.
    /// ---------------------------------------------------------------
    /// Mark inheriting instances as unloadable.
    /// Means they should be able to hand-over different SRawSoundLoadDef unload requests in their own best way.
    /// ---------------------------------------------------------------
    /// </summary>
    public abstract class ILoadStrategyUnloadAll : ILoadStrategy
    {
        /// <summary>
        /// Unloads every def this strategy has requested, not only the current one.
        /// </summary>
        public abstract void UnloadAll();
    }

    public abstract class LoadStrategyBase : ILoadStrategyUnloadAll
    {
        /// <summary>
        /// m_sounds is the group's full def list, which LoadStrategyAll copies. m_loadedSounds
        /// holds the defs actually requested, and event forwarding is limited to them.
        /// </summary>
        protected readonly BBSimpleList<SRawSoundLoadDef> m_sounds;
        protected BBSimpleList<SRawSoundLoadDef> m_loadedSounds = new BBSimpleList<SRawSoundLoadDef>();

        protected LoadStrategyBase(BBSimpleList<SRawSoundLoadDef> _list)
        {
            m_sounds = _list;
        }

        /// <summary>
        /// Finalizers run on the runtime's finalizer thread, so unloads are queued for the main
        /// thread here instead of calling Unload directly.
        /// </summary>
        ~LoadStrategyBase()
        {
            ScheduleUnloadAll();
        }

        private void ScheduleUnloadAll()
        {
            for (int i = m_loadedSounds.Count - 1; i >= 0; i--)
            {
                AudioResourceManager.Instance.ScheduleUnloadInMainThread(m_loadedSounds[i]);
            }
            m_loadedSounds.Clear();
        }

        /// <summary>
        /// The resource manager passes the def as the first object. Events for defs this strategy
        /// did not request are dropped, and only the def is forwarded.
        /// </summary>
        protected virtual void OnIsReadyToPlayCallback(params object[] _objects)
        {
            SRawSoundLoadDef def = (SRawSoundLoadDef)_objects[0];
            if (m_loadedSounds.Contains(def)) OnIsReadyToPlay.Trigger(def);
        }

        protected virtual void OnLoadedCallback(params object[] _objects)
        {
            SRawSoundLoadDef def = (SRawSoundLoadDef) _objects[0];
            if (m_loadedSounds.Contains(def)) OnLoaded.Trigger(def);
        }

        /// <summary>
        /// Unloads immediately on the calling thread and leaves the list empty, so
        /// LoadStrategyAll.Load will start loading again on its next call.
        /// </summary>
        public override void UnloadAll()
        {
            for (int i = m_loadedSounds.Count - 1; i >= 0; i--)
            {
                AudioResourceManager.Instance.Unload(m_loadedSounds[i]);
            }
            m_loadedSounds.Clear();
        }

        public override int LoadedSoundsCount
        {
            get { return m_loadedSounds.Count; }
        }
    }

    /// <summary>
    /// Load/Unload all sounds in group
    /// Callback when ALL sounds are isReadyToPlay
    /// </summary>
    public class LoadStrategyAll : LoadStrategyBase
    {
        /// <summary>
        /// Count events for defs in the list since the last Unload, including repeated events for
        /// the same def.
        /// </summary>
        private int m_isReadyToPlayCallbackCount;
        private int m_loadedCallbackCount;

        public LoadStrategyAll(BBSimpleList<SRawSoundLoadDef> _list) : base(_list)
        {
        }

        protected override void OnIsReadyToPlayCallback(params object[] _objects)
        {
            if (!m_loadedSounds.Contains((SRawSoundLoadDef)_objects[0])) return;
            ++m_isReadyToPlayCallbackCount;
            // Fires once the count reaches the list size. Example: with 3 loaded defs, the third
            // matching event unsubscribes and forwards that event's def as the group's ready
            // signal.
            if (m_isReadyToPlayCallbackCount >= m_loadedSounds.Count)
            {
                AudioResourceManager.Instance.OnIsReadyToPlay -= OnIsReadyToPlayCallback;
                base.OnIsReadyToPlayCallback(_objects);
            }
        }

        protected override void OnLoadedCallback(object[] _objects)
        {
            if (!m_loadedSounds.Contains((SRawSoundLoadDef)_objects[0])) return;
            ++m_loadedCallbackCount;
            if (m_loadedCallbackCount >= m_loadedSounds.Count)
            {
                AudioResourceManager.Instance.OnLoaded -= OnLoadedCallback;
                base.OnLoadedCallback(_objects);
            }
        }

        public override ELoadStrategy ELoadStrategy
        {
            get { return ELoadStrategy.LoadAll; }
        }

        /// <summary>
        /// Each Profiling.Start here is matched by a Stop on every path.
        /// </summary>
        public override void Load()
        {
            Debug.Profiling.Start("LoadStrategy::Load()");

            // Does nothing while any def is loaded, so repeated calls neither subscribe twice nor
            // restart loads.
            if (m_loadedSounds.Count <= 0)
            {
                AudioResourceManager.Instance.OnIsReadyToPlay += OnIsReadyToPlayCallback;
                AudioResourceManager.Instance.OnLoaded += OnLoadedCallback;

                m_loadedSounds.Capacity = m_sounds.Count;
                // Walks backwards, so m_loadedSounds holds the defs in the reverse order of
                // m_sounds.
                for (int i = m_sounds.Count - 1; i >= 0; i--)
                {
                    SRawSoundLoadDef soundLoadDef = m_sounds[i];
                    m_loadedSounds.Add(soundLoadDef);
                    // Without a coroutine helper the def is still recorded but no load starts, so
                    // its events will not arrive from this call.
                    if (AudioManager.Instance.CoroutineHelper != null) AudioManager.Instance.CoroutineHelper.StartCoroutine(AudioResourceManager.Instance.Load(soundLoadDef));
                }
            }

            Debug.Profiling.Stop();
        }

        public override void Unload()
        {
            Debug.Profiling.Start("LoadStrategy::Unload()");

            // Resets the counters and unsubscribes before unloading, so a later Load starts its
            // counting from zero.
            if (m_loadedSounds.Count > 0)
            {
                m_isReadyToPlayCallbackCount = 0;
                m_loadedCallbackCount = 0;

                AudioResourceManager.Instance.OnIsReadyToPlay -= OnIsReadyToPlayCallback;
                AudioResourceManager.Instance.OnLoaded -= OnLoadedCallback;

                for (int i = m_loadedSounds.Count - 1; i >= 0; i--)
                {
                    SRawSoundLoadDef soundLoadDef = m_loadedSounds[i];
                    m_loadedSounds.RemoveAt(i);
                    AudioResourceManager.Instance.Unload(soundLoadDef);
                }
            }

            Debug.Profiling.Stop();
        }
    }

    /// <summary>
    /// Load only the next sound to be played in the sound group
    /// Callback when the next sound is isReadyToPlay
    /// </summary>
    public class LoadStrategyNext : LoadStrategyBase
    {
        /// <summary>
        /// Supplies the pick to load on each Load and removes a pick's entry again on Unload.
        /// </summary>
        private readonly IAudioPlayBehaviourFuture m_audioPlayBehaviourFuture;
        /// <summary>
        /// Newest entries are inserted at index 0, so the oldest sits at the end, where the queue
        /// handlers read first.
        /// </summary>
        private readonly List<CallbackData> m_readyToPlayQueue = new List<CallbackData>();
        private readonly List<CallbackData> m_loadedQueue = new List<CallbackData>();

        /// <summary>
        /// One pending event per loaded def. Each entry subscribes to the manager's event when it
        /// is constructed and keeps the def's clip once its own event arrives.
        /// </summary>
        private abstract class CallbackData
        {
            public SRawSoundLoadDef RawSoundLoadDef { get; private set; }
            public AudioClip AudioClip { get; private set; }
            public bool IsDone { get; private set; }

            protected readonly LoadStrategyNext m_strategy;

            protected CallbackData(LoadStrategyNext _strategy, SRawSoundLoadDef _loadDef)
            {
                m_strategy = _strategy;
                RawSoundLoadDef = _loadDef;
            }

            public abstract void DisconnectEvent();

            /// <summary>
            /// Accepts only this entry's def. Events for other defs leave it waiting.
            /// </summary>
            protected bool ValidateAndHandleData(SRawSoundLoadDef _loadDef, AudioClip _audioClip)
            {
                if (RawSoundLoadDef == _loadDef)
                {
                    AudioClip = _audioClip;
                    IsDone = true;
                    return true;
                }
                return false;
            }
        }

        private class IsReadyToPlayCallbackData : CallbackData
        {
            public IsReadyToPlayCallbackData(LoadStrategyNext _strategy, SRawSoundLoadDef _loadDef) : base(_strategy, _loadDef)
            {
                AudioResourceManager.Instance.OnIsReadyToPlay += OnIsReadyToPlayCallback;
            }

            public override void DisconnectEvent()
            {
                AudioResourceManager.Instance.OnIsReadyToPlay -= OnIsReadyToPlayCallback;
            }

            /// <summary>
            /// Every entry hears every ready event. It unsubscribes after its first match and then
            /// lets the strategy flush any finished entries.
            /// </summary>
            public void OnIsReadyToPlayCallback(object[] _objects)
            {
                var def = (SRawSoundLoadDef)_objects[0];
                var clip = (AudioClip)_objects[1];
                if (ValidateAndHandleData(def, clip))
                {
                    DisconnectEvent();
                    m_strategy.HandleOnReadyToPlayQueue();
                }
            }
        }

        private class LoadDoneCallbackData : CallbackData
        {
            public LoadDoneCallbackData(LoadStrategyNext _strategy, SRawSoundLoadDef _loadDef) : base(_strategy, _loadDef)
            {
                AudioResourceManager.Instance.OnLoaded += OnLoadedCallback;
            }

            public override void DisconnectEvent()
            {
                AudioResourceManager.Instance.OnLoaded -= OnLoadedCallback;
            }

            /// <summary>
            /// Same flow as the ready-to-play entry, but for the loaded event and the loaded queue.
            /// </summary>
            public void OnLoadedCallback(object[] _objects)
            {
                var def = (SRawSoundLoadDef)_objects[0];
                var clip = (AudioClip)_objects[1];
                if (ValidateAndHandleData(def, clip))
                {
                    DisconnectEvent();
                    m_strategy.HandleLoadedQueue();
                }
            }
        }

        public LoadStrategyNext(BBSimpleList<SRawSoundLoadDef> _list, IAudioPlayBehaviourFuture _audioPlayBehaviourFuture) : base(_list)
        {
            m_audioPlayBehaviourFuture = _audioPlayBehaviourFuture;
        }

        public override ELoadStrategy ELoadStrategy
        {
            get { return ELoadStrategy.LoadNext; }
        }

        public void HandleOnReadyToPlayQueue()
        {
            // Re-reads the tail after each step because the removal and the triggered subscribers
            // can change the list. Stopping at the first unfinished entry keeps events in load
            // order. Example: after loading A then B, if B becomes ready first it waits, and A's
            // ready event then releases A followed by B.
            for (int i = m_readyToPlayQueue.Count - 1; i >= 0; i = m_readyToPlayQueue.Count - 1)
            {
                CallbackData data = m_readyToPlayQueue[i];
                // The base callback forwards the event only if the def is still in m_loadedSounds.
                if (data.IsDone)
                {
                    base.OnIsReadyToPlayCallback(data.RawSoundLoadDef, data.AudioClip);

                    // The triggered subscribers can call back into this strategy and change the
                    // queue, for example through Load or Unload, so the entry is removed by
                    // reference.
                    m_readyToPlayQueue.Remove(data);
                }
                else break;
            }
        }

        public void HandleLoadedQueue()
        {
            // Same ordered flush as the ready-to-play queue, applied to loaded events.
            for (int i = m_loadedQueue.Count - 1; i >= 0; i = m_loadedQueue.Count - 1)
            {
                CallbackData data = m_loadedQueue[i];
                if (data.IsDone)
                {
                    base.OnLoadedCallback(data.RawSoundLoadDef, data.AudioClip);

                    m_loadedQueue.Remove(data);
                }
                else break;
            }
        }

        public override void Load()
        {
            // Without a play behaviour there is no pick to load, so nothing is recorded.
            if(m_audioPlayBehaviourFuture == null) return;

            // Reading Future pushes a new pick into the behaviour's queue, and that behaviour's
            // Take hands picks out oldest first, so loads here and takes there follow the same
            // order.
            IConstFuture future = m_audioPlayBehaviourFuture.Future;

            // Appended at the end, while Unload removes from index 0.
            m_loadedSounds.Add(future.SoundLoadDef);
            m_readyToPlayQueue.Insert(0, new IsReadyToPlayCallbackData(this, future.SoundLoadDef));
            m_loadedQueue.Insert(0, new LoadDoneCallbackData(this, future.SoundLoadDef));
            // The def and both queue entries are recorded even when no coroutine helper exists, in
            // which case no load starts.
            if (AudioManager.Instance.CoroutineHelper != null) AudioManager.Instance.CoroutineHelper.StartCoroutine(AudioResourceManager.Instance.Load(future.SoundLoadDef));
        }

        /// <summary>
        /// Unload is first in, first out. It drops the oldest def in m_loadedSounds and the oldest
        /// pending entry for that def in each queue.
        /// </summary>
        public override void Unload()
        {
            if (m_loadedSounds.Count > 0)
            {
                var def = m_loadedSounds[0];
                m_loadedSounds.RemoveAt(0);

                // Drops the behaviour's matching pick, either handed out or still pending.
                m_audioPlayBehaviourFuture.Unload(def);

                // FindLast searches from the end, where the oldest entries sit. The entry is
                // disconnected before removal so no later event reaches it.
                CallbackData readyEntry = m_readyToPlayQueue.FindLast(_data => _data.RawSoundLoadDef == def);
                if (readyEntry != null)
                {
                    CallbackData back = readyEntry;
                    back.DisconnectEvent();
                    m_readyToPlayQueue.Remove(back);
                }

                CallbackData loadedEntry = m_loadedQueue.FindLast(_data => _data.RawSoundLoadDef == def);
                if (loadedEntry != null)
                {
                    CallbackData back = loadedEntry;
                    back.DisconnectEvent();
                    m_loadedQueue.Remove(back);
                }

                // Tells the resource manager to release the def after both queue entries for it
                // are gone.
                AudioResourceManager.Instance.Unload(def);
            }
        }
    }

    /// <summary>
    /// No loading of any sounds for this group is performed
    /// </summary>
    public class LoadStrategyNone : LoadStrategyBase
    {
        /// <summary>
        /// Subscribes for its whole lifetime. The inherited callbacks still forward only defs found
        /// in m_loadedSounds, which this class's Load and Unload leave untouched.
        /// </summary>
        public LoadStrategyNone(BBSimpleList<SRawSoundLoadDef> _list) : base(_list)
        {
            AudioResourceManager.Instance.OnIsReadyToPlay += OnIsReadyToPlayCallback;
            AudioResourceManager.Instance.OnLoaded += OnLoadedCallback;
        }

        ~LoadStrategyNone()
        {
            AudioResourceManager.Instance.OnIsReadyToPlay -= OnIsReadyToPlayCallback;
            AudioResourceManager.Instance.OnLoaded -= OnLoadedCallback;
        }

        public override ELoadStrategy ELoadStrategy
        {
            get { return ELoadStrategy.LoadNone; }
        }

        public override void Load()
        {

        }

        public override void Unload()
        {

        }
    }
}
