/*
 * Contract for every tracked item: Serialize both saves and restores its fields, and Report emits
 * them under a given id.
 */
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Tracking
{
    public abstract class TrackPoint
    {
        protected TrackPoint()
        {
        }

        public abstract void Serialize(DataSerializerBase _ser);

        public abstract void Report(ITrackReporter _reporter, long _id);
    }
}
