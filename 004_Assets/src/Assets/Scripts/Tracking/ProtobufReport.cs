/*
 * Wraps tracking events together with the track ids they came from and renders them as readable
 * text. The text lists each event's type and its key/value parameters.
 */
using System.Collections.Generic;
using System.Text;
using AcierProtocol;

namespace Assets.Scripts.Tracking
{
    public class ProtobufReport : TrackReport
    {
        public ProtobufReport(List<long> _ids, List<TrackingEvent> _events) : base(_ids)
        {
            // ToArray copies the list, so later changes to the caller's list do not appear here.
            Events = _events.ToArray();
        }

        public TrackingEvent[] Events { get; private set; }

        public override string ToString()
        {
            var sBuilder = new StringBuilder();
            
            sBuilder.Append("ProtobufReport: \n");
            for (var i = 0; i < Events.Length; i++)
            {
                // Events and ids are paired by index. With three events and two ids, the third
                // event prints id -1.
                var id = i < TrackIds.Length ? TrackIds[i] : -1;
                var trackingEvent = Events[i];
                sBuilder.AppendFormat("TrackId: {0} \nEvent Type: {1} \n", id, trackingEvent.eventType);

                for (var j = 0; j < trackingEvent.trackingParams.Length; j++)
                {
                    var param = trackingEvent.trackingParams[j];
                    sBuilder.AppendFormat("Param Type: {0} Value: {1}\n", param.key, param.value);
                }
            }
            
            return sBuilder.ToString();
        }
    }
}
