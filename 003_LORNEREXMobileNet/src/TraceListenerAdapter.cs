namespace LORNEREX.Mobile.Net {

    using LORNEREX.Mobile.Net.Collections;

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

#if !DEBUG_RELEASED
    [CLSCompliant(false)]
#endif
    public class TraceListenerAdapter : TraceListener {

        private readonly ConcurrentQueue<KeyValuePair<int, string>> mQueue = new ConcurrentQueue<KeyValuePair<int, string>>();

        public delegate void ProcessMessage(TraceEventType eventType, string message);

        public void ProcessMessages(ProcessMessage processMessage) {
            if (processMessage == null) {
                throw new ArgumentNullException();
            }

            KeyValuePair<int, string> keyValue;
            while (mQueue.TryDequeue(out keyValue)) {
                processMessage((TraceEventType)keyValue.Key, keyValue.Value);
            }
        }

        #region TraceListener Members
        public override void Write(string message) {
            var eventType = TraceEventType.Information;

            var dataValueSeperatorIndex = message.IndexOf(" : ", StringComparison.OrdinalIgnoreCase);
            if (dataValueSeperatorIndex > 0) {
                var eventTypeString = message.Substring(0, dataValueSeperatorIndex);

                var eventIdSeperatorIndex = eventTypeString.LastIndexOf(": ", StringComparison.Ordinal);
                if (eventIdSeperatorIndex > 0) {
                    eventTypeString = eventTypeString.Substring(0, eventIdSeperatorIndex);
                }

                var eventTypeSeperatorIndex = eventTypeString.LastIndexOf(" ", StringComparison.OrdinalIgnoreCase);
                if (eventTypeSeperatorIndex > 0) {
                    ++eventTypeSeperatorIndex;

                    try {
                        eventType = (TraceEventType)Enum.Parse(typeof(TraceEventType), eventTypeString.Substring(eventTypeSeperatorIndex));
                    } catch (ArgumentException) {
                    } catch (OverflowException) {
                    }
                }
            }

            mQueue.Enqueue(new KeyValuePair<int, string>((int)eventType, message));
        }

        public override void WriteLine(string message) {
            Write(message);
        }
        #endregion

    }
}
