/*
 * Groups UITweenedScreenComponent instances by their trigger phase and merges their individual
 * play and finish events into one started event and one finished event per phase. Registering a
 * component hooks lambdas onto its onPlay and onFinish lists, and these feed a per-phase counter.
 * Listeners added through AddEventListener live in per-phase lists created up front for every
 * ETriggerPhase value.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UI.ScreenManager;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI
{
    public class TweenManagerEventHandler
    {
        /// <summary>
        /// Counts plays and finishes within one phase. With three components, the first play fires
        /// the started event and the second and third do not; the third finish fires the finished
        /// event and resets both counts.
        /// </summary>
        private class TweenedComponentsEventCounter
        {
            public readonly BBList<UITweenedScreenComponent> List = new BBList<UITweenedScreenComponent>();
            public int CurrentOnFinishedCount { get; private set; }
            public int CurrentOnStartedCount { get; private set; }

            public void IncreaseStartedCount()
            {
                ++CurrentOnStartedCount;
            }

            public void IncreaseFinishedCount()
            {
                ++CurrentOnFinishedCount;
            }

            public bool ShouldFireStartedEvent()
            {
                return CurrentOnStartedCount <= 1;
            }

            public bool ShouldFireFinishedEvent()
            {
                return CurrentOnFinishedCount >= List.Count;
            }

            public void Reset()
            {
                CurrentOnFinishedCount = CurrentOnStartedCount = 0;
            }
        }

        public enum EventType
        {
            OnPlay,
            OnFinished
        }

        private readonly BBDictionary<int, TweenedComponentsEventCounter> m_tweenComponentsByTrigger  = new BBDictionary<int, TweenedComponentsEventCounter>();
        
        private readonly BBDictionary<int, BBList<EventDelegate>> m_onFinishedEvents = new BBDictionary<int, BBList<EventDelegate>>();
        private readonly BBDictionary<int, BBList<EventDelegate>> m_onStartedEvents = new BBDictionary<int, BBList<EventDelegate>>();

        /// <summary>
        /// Creates an empty started list and an empty finished list for each phase value, so the
        /// indexers in AddEventListener and RemoveEventListener find a key for any phase.
        /// </summary>
        public TweenManagerEventHandler()
        {
            Array values = Enum.GetValues(typeof(UITweenedScreenComponent.ETriggerPhase));
            System.Collections.IEnumerator it = values.GetEnumerator();
            while (it.MoveNext())
            {
                if (it.Current != null)
                {
                    m_onFinishedEvents.Add((int)it.Current, new BBList<EventDelegate>());
                    m_onStartedEvents.Add((int)it.Current, new BBList<EventDelegate>());
                }
            }
        }

        public void AddEventListener(EventType _type, UITweenedScreenComponent.ETriggerPhase _phase, EventDelegate.Callback _callback)
        {
            switch (_type)
            {
                case EventType.OnPlay:
                    EventDelegate.Add(m_onStartedEvents[(int)_phase], _callback);
                    break;
                case EventType.OnFinished:
                    EventDelegate.Add(m_onFinishedEvents[(int)_phase], _callback);
                    break;
            }
        }

        public void RemoveEventListener(EventType _type, UITweenedScreenComponent.ETriggerPhase _phase, EventDelegate.Callback _callback)
        {
            switch (_type)
            {
                case EventType.OnPlay:
                    EventDelegate.Remove(m_onStartedEvents[(int)_phase], _callback);
                    break;
                case EventType.OnFinished:
                    EventDelegate.Remove(m_onFinishedEvents[(int)_phase], _callback);
                    break;
            }
        }

        public bool IsPlaying(UITweenedScreenComponent.ETriggerPhase _phase)
        {
            TweenedComponentsEventCounter counter = m_tweenComponentsByTrigger[(int)_phase];
            // True from the first counted play in the phase until its finished event resets the
            // counter.
            return counter.CurrentOnStartedCount > 0;
        }

        /// <summary>
        /// Removes the per-phase listener lists themselves, not just their contents. It also clears
        /// the onFinish and onPlay lists of every registered component, including callbacks other
        /// code put there; the components stay registered and their counts are kept.
        /// </summary>
        public void ClearAllEvents()
        {
            m_onFinishedEvents.Clear();
            m_onStartedEvents.Clear();

            foreach (KeyValuePair<int, TweenedComponentsEventCounter> pair in m_tweenComponentsByTrigger)
            {
                for (int i = 0; i < pair.Value.List.Count; i++)
                {
                    UITweenedScreenComponent tweenComponent = pair.Value.List[i];
                    tweenComponent.onFinish.Clear();
                    tweenComponent.onPlay.Clear();
                }
            }
        }

        /// <summary>
        /// Components are grouped by the Phase they have when added. The Contains check keeps a
        /// component from being listed or hooked twice, since a second hook would count each of its
        /// events double.
        /// </summary>
        public void AddToTweenComponentsByTrigger(UITweenedScreenComponent _tweenComponent)
        {
            if (!m_tweenComponentsByTrigger.ContainsKey((int)_tweenComponent.Phase))
            {
                var list = new TweenedComponentsEventCounter();
                m_tweenComponentsByTrigger.Add((int)_tweenComponent.Phase, list);
            }
            TweenedComponentsEventCounter listTrigger = m_tweenComponentsByTrigger[(int)_tweenComponent.Phase];
            if (!listTrigger.List.Contains(_tweenComponent))
            {
                listTrigger.List.Add(_tweenComponent);
                EventDelegate.Add(_tweenComponent.onFinish, () => OnTweenFinished(_tweenComponent));
                EventDelegate.Add(_tweenComponent.onPlay, () => OnTweenPlay(_tweenComponent));
            }
        }

        private void OnTweenFinished(UITweenedScreenComponent _tweenComponent)
        {
            TweenedComponentsEventCounter counter = m_tweenComponentsByTrigger[(int)_tweenComponent.Phase];
            counter.IncreaseFinishedCount();
            if (counter.ShouldFireFinishedEvent())
            {
                // Resetting before the listeners run means a play or finish raised from inside a
                // listener starts a fresh count.
                counter.Reset();
                EventDelegate.Execute(m_onFinishedEvents[(int)_tweenComponent.Phase]);
            }
        }

        private void OnTweenPlay(UITweenedScreenComponent _tweenComponent)
        {
            TweenedComponentsEventCounter counter = m_tweenComponentsByTrigger[(int)_tweenComponent.Phase];
            counter.IncreaseStartedCount();
            if (counter.ShouldFireStartedEvent())
            {
                EventDelegate.Execute(m_onStartedEvents[(int)_tweenComponent.Phase]);
            }
        }
    }
}
