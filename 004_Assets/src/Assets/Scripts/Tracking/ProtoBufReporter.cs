using System;
using System.Globalization;
using AcierProtocol;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;

namespace Assets.Scripts.Tracking
{
    /// \ingroup Tracking
    public class ProtoBufReporter : ITrackReporter
    {
        #region Variables

        /// <summary>
        /// Dictionnary of Events indexed by Id.
        /// </summary>
        private readonly BBDictionary<long, Event> m_events = new BBDictionary<long, Event>(128);

        #endregion

        #region Public functions


        /// \copydoc ITrackReporter::Add(int,string,int)
        public void Add(long _id, string _name, int _int)
        {
            // All Add calls with the same _id append to one event; ids are chosen by the caller.
            Event e = CreateOrGetEvent(_id);

            // All numbers use the invariant culture so the output does not depend on device
            // locale. For example, 1.5f gives "1.5", not "1,5".
            TrackingEvent.TrackingParam param = GenerateParam(_name, _int.ToString(CultureInfo.InvariantCulture));

            AddParamater(e, param);
        }

        /// \copydoc ITrackReporter::Add(int,string,bool)
        public void Add(long _id, string _name, bool _bool)
        {
            Event e = CreateOrGetEvent(_id);

            // Sent as "True" or "False".
            TrackingEvent.TrackingParam param = GenerateParam(_name, _bool.ToString(CultureInfo.InvariantCulture));

            AddParamater(e, param);
        }

        /// \copydoc ITrackReporter::Add(int,string,string)
        public void Add(long _id, string _name, string _string)
        {
            Event e = CreateOrGetEvent(_id);

            TrackingEvent.TrackingParam param = GenerateParam(_name, _string);

            AddParamater(e, param);
        }

        /// \copydoc ITrackReporter::Add(int,string,DateTime)
        public void Add(long _id, string _name, DateTime _time)
        {
            Event e = CreateOrGetEvent(_id);

            TrackingEvent.TrackingParam param = GenerateParam(_name, (_time.ToJavaTimeStamp()).ToString(CultureInfo.InvariantCulture));

            AddParamater(e, param);
        }

        /// \copydoc ITrackReporter::Add(int,string,TimeSpan)
        public void Add(long _id, string _name, TimeSpan _span)
        {
            Event e = CreateOrGetEvent(_id);

            // Truncated to whole milliseconds. For example, 2.5 s gives "2500" and 1.9 ms gives
            // "1".
            TrackingEvent.TrackingParam param = GenerateParam(_name, ((long)_span.TotalMilliseconds).ToString(CultureInfo.InvariantCulture));

            AddParamater(e, param);
        }

        /// \copydoc ITrackReporter::Add(int,string,float)
        public void Add(long _id, string _name, float _float)
        {
            Event e = CreateOrGetEvent(_id);

            TrackingEvent.TrackingParam param = GenerateParam(_name, _float.ToString(CultureInfo.InvariantCulture));

            AddParamater(e, param);
        }

        /// \copydoc ITrackReporter::Add(int,string,double)
        public void Add(long _id, string _name, double _double)
        {
            Event e = CreateOrGetEvent(_id);

            TrackingEvent.TrackingParam param = GenerateParam(_name, _double.ToString(CultureInfo.InvariantCulture));

            AddParamater(e, param);
        }

        /// \copydoc ITrackReporter::Add(int,string,long)
        public void Add(long _id, string _name, long _long)
        {
            Event e = CreateOrGetEvent(_id);

            TrackingEvent.TrackingParam param = GenerateParam(_name, _long.ToString(CultureInfo.InvariantCulture));

            AddParamater(e, param);
        }

        /// \copydoc ITrackReporter::Add(int,string,Enum)
        public void Add(long _id, string _name, Enum _enum)
        {
            Event e = CreateOrGetEvent(_id);

            //specific case for "type"
            if (_enum is ETrackingEventType)
            {
                // An ETrackingEventType sets the event type instead of adding a parameter. _name
                // is ignored, and a later type replaces an earlier one.
                e.Type = (ETrackingEventType)_enum;
            }
            else
            {
                // Other enums are sent by member name; the format provider does not change the
                // result.
                TrackingEvent.TrackingParam param = GenerateParam(_name, _enum.ToString(CultureInfo.InvariantCulture));

                AddParamater(e, param);
            }
        }

        /// \copydoc ITrackReporter::MakeReport()
        public TrackReport MakeReport()
        {
            // Each stored event becomes a TrackingEvent with its parameters copied to an array.
            // The id list is passed alongside.
            return new ProtobufReport(m_events.Keys.ToList(), m_events.Values.Select(_x => new TrackingEvent() { eventType = _x.Type, trackingParams = _x.Params.ToArray() }));
        }

        /// \copydoc ITrackReporter::Clear()
        public void Clear()
        {
            // Drops all pending events, so ids can be used afresh.
            m_events.Clear();
        }
        #endregion

        #region Private functions 

        /// <summary>
        /// If an event exists with this id, returns it, else creates a new event and associates it with this id.
        /// </summary>
        /// <param name="_id">Id to use..</param>
        /// <returns>TrackingEvent created or existing.</returns>
        private Event CreateOrGetEvent(long _id)
        {
            // An unknown id gets an empty event, and a known id keeps accumulating.
            if (!m_events.ContainsKey(_id))
            {
                m_events[_id] = new Event();
            }
            return m_events[_id];
        }

        /// <summary>
        /// Generate parameter from key and value.
        /// </summary>
        /// <param name="_key">Key method with tracking protocol.</param>
        /// <param name="_value">Value method with tracking protocol.</param>
        /// <returns>Tracking protocol parameter.</returns>
        private TrackingEvent.TrackingParam GenerateParam(String _key, String _value)
        {
            return new TrackingEvent.TrackingParam { key = _key, value = _value };
        }

        /// <summary>
        /// Adds TrackingParam to an Event.
        /// </summary>
        /// <param name="_e">Event to add parameter.</param>
        /// <param name="_param">Parameter to add.</param>
        private static void AddParamater(Event _e, TrackingEvent.TrackingParam _param)
        {
            // Parameters are appended, never merged; adding the same key twice sends it twice.
            _e.Params.Add(_param);
        }


        #endregion

        #region Nested

        /// <summary>
        /// Event used locally to store data about future TrackingEvet
        /// </summary>
        private sealed class Event
        {
            /// <summary>
            /// Type of the TrackingEvent (see ETrackingEventType)
            /// </summary>
            public ETrackingEventType Type;

            /// <summary>
            /// TrackingEvent parameters.
            /// </summary>
            public BBList<TrackingEvent.TrackingParam> Params = new BBList<TrackingEvent.TrackingParam>(8);
        }

        #endregion

    }
}
