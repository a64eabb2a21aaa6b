/*
 * Base for a built report. It copies the ids of the points it covers and stamps its UTC creation
 * time; HasId tells whether a given point is included.
 */
using System.Collections.Generic;
using AcierProtocol;

namespace Assets.Scripts.Tracking
{
    public abstract class TrackReport
    {
        protected TrackReport(List<long> _ids)
        {
            TrackIds = _ids.ToArray();
            UTCTimeStamp = System.DateTime.UtcNow;
        }

        public long[] TrackIds { get; private set; }
        public System.DateTime UTCTimeStamp { get; private set; }

        public bool HasId(long _id)
        {
            return TrackIds.Contains(_id);
        }
    }
}
