/*
 * Base class for per-type event managers, giving them a two-list pass cycle. StartProcessEvents
 * moves the current events aside, subclasses add new ones through ProcessEvent, and
 * EndProcessEvents decides whether to raise OnChanged.
 */
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.UI.State.EventManager.Data;
using SharedBaseLib.Core;
using System.Collections.ObjectModel;
using System;

namespace Assets.Scripts.UI.State.EventManager
{
    public abstract class EventManagerBase
    {
        private static readonly Type[] s_Params = new Type[] { typeof(EventManagerBase) };

        public SimpleDelegate OnChanged;

        protected BBList<EventBase> m_Events = new BBList<EventBase>();
        /// <summary>
        /// Between passes this list is empty; it holds the previous events only from
        /// StartProcessEvents to EndProcessEvents.
        /// </summary>
        protected BBList<EventBase> m_oldEvents = new BBList<EventBase>();

        protected bool m_hasChanged;

        protected EventManagerBase()
        {
            OnChanged = new SimpleDelegate(this, s_Params);
        }

        public ReadOnlyCollection<EventBase> Events
        {
            get
            {
                return m_Events.AsReadOnly();
            }
        }

        public abstract void ProcessEvent(Event _event);

        public virtual void StartProcessEvents()
        {
            m_hasChanged = false;
            // Swaps the two lists instead of allocating, so the previous events survive as
            // m_oldEvents while m_Events is emptied for the new pass.
            BBList<EventBase> tempOldEvents = m_oldEvents;
            m_oldEvents = m_Events;
            m_Events = tempOldEvents;
            m_Events.ClearIfNotEmpty();
        }

        public virtual void EndProcessEvents()
        {
            if (m_oldEvents != null)
            {
                // A differing count catches additions and removals that the per-event checks miss.
                // Example: previous {A, B} and new {A} give counts 2 and 1, so the pass is
                // changed.
                m_hasChanged = m_hasChanged || !(m_oldEvents.Count == m_Events.Count);
                m_oldEvents.ClearIfNotEmpty();
            }            

            if (m_hasChanged && OnChanged != null)
            {
                OnChanged.Trigger(this);
            }

            m_hasChanged = false;
        }

        public abstract EEventType ManagerType
        {
            get;
        }

        public abstract void Update();

        /// <summary>
        /// Reads the cached LastValidState without re-validating, so the answer reflects the last
        /// validation.
        /// </summary>
        public bool HasValidEvent()
        {
            for (int i = 0; i < m_Events.Count; i++)
            {
                if (m_Events[i].LastValidState)
                    return true;
            }

            return false;
        }

        protected bool HasInOldEvents(EventBase _event)
        {
            bool result = false;

            for (int i = 0; i < m_oldEvents.Count; i++)
            {
                EventBase eventToComp = m_oldEvents[i];
                // Events are matched by CRC32 alone, and the first match ends the search.
                if (eventToComp.CRC32 == _event.CRC32)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }

}
