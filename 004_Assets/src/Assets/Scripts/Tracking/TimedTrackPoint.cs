/*
 * Base for track points that carry one UTC creation timestamp. The constructor sets it to now,
 * Serialize stores or restores it, and Report adds it under the time parameter. Subclasses that
 * override call these base methods before their own.
 */
using System;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Tracking
{
    public abstract class TimedTrackPoint : TrackPoint
    {
        protected TimedTrackPoint()
        {
            UTCTimeStamp = DateTime.UtcNow;
        }

        public DateTime UTCTimeStamp { get; private set; }

        public override void Serialize(DataSerializerBase _ser)
        {
            UTCTimeStamp = new DateTime(_ser.SerializeInt64("UTCTimeStamp", UTCTimeStamp.Ticks));
        }

        public override void Report(ITrackReporter _reporter, long _id)
        {
            _reporter.Add(_id, TrackParamaterNames.TIME_NAME, UTCTimeStamp);
        }
    }
}
