/*
 * Wraps a protocol Event. The constructor stores it, checks it against the server-time window,
 * then passes it to the subclass hook OnProcessEvent, which parses its properties. ToString builds
 * an identity key from the type name and the event fields, and CRC32 hashes that key once and
 * caches the result.
 */
using SolraDor.Utils;
using System.Text;
using AcierProtocol;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.State.EventManager.Data
{
    public class EventBase
    {
        /// <summary>
        /// Shared by all instances and cleared at the start of each ToString, so only the returned
        /// string outlives the call.
        /// </summary>
        protected static readonly StringBuilder s_EventNameBuilder = new StringBuilder(512);

        public uint CRC32
        {
            get
            { 
                // Zero means not yet computed, so a key that hashes to 0 is rehashed on every
                // read.
                if (m_crc32 == 0)
                {
                    m_crc32 = StringCRC32.Compute(ToString());
                }
                return m_crc32;
            }
        }

        public Event Event { get; protected set; }
        public bool LastValidState { get; private set; }

        public EventBase(Event _event)
        {
            Event = _event;
            LastValidState = false;
            // Derived field initializers have already run at this point, but derived constructor
            // bodies have not.
            ProcessEvent(_event);
        }

        public bool Validate()
        {
            var currentTime = Singleton<StateManager>.Instance.ServerTimeManager.UtcNow;
            var eventStartTime = ServerTimeManager.ToUtcTime(Event.startTimeUTC);
            var eventEndTime = ServerTimeManager.ToUtcTime(Event.endTimeUTC);

            // The window is half-open: the event is valid from the start instant up to, but not
            // including, the end instant. The result stays cached until Validate runs again.
            LastValidState = currentTime >= eventStartTime && 
                currentTime < eventEndTime;
            
            return LastValidState;
        }


        #region Private and protected

        protected void ProcessEvent(Event _event)
        {
            Validate();
            OnProcessEvent(_event);
        }

        protected virtual void OnProcessEvent(Event _event){ }

        private uint m_crc32;

        #endregion


        #region Overrides

        public override string ToString()
        {
            s_EventNameBuilder.Length = 0;
            s_EventNameBuilder.Append(GetType().Name);
            s_EventNameBuilder.Append("_"); 
            s_EventNameBuilder.Append(Event.name);
            s_EventNameBuilder.Append("_");
            s_EventNameBuilder.Append(ServerTimeManager.ToUtcTime(Event.startTimeUTC));
            s_EventNameBuilder.Append("_"); 
            s_EventNameBuilder.Append(ServerTimeManager.ToUtcTime(Event.endTimeUTC));
            s_EventNameBuilder.Append("_");
            s_EventNameBuilder.Append(Event.type); 
            // Each property appends "_p(name):value " with a trailing space. For example,
            // visibility=true adds "_p(visibility):true ".
            for (int i = 0; i < Event.properties.Length; i++)
            {
                var property = Event.properties[i];
                s_EventNameBuilder.Append("_p(");
                s_EventNameBuilder.Append(property.name);
                s_EventNameBuilder.Append("):");
                s_EventNameBuilder.Append(property.value);
                s_EventNameBuilder.Append(" ");
            }
            return s_EventNameBuilder.ToString();
        }

        #endregion
    }
}
