/*
 * Tracks how long a shop category stays open. The constructor stamps the open time in UTC,
 * CloseCategory stamps the close time and sets Closed, and Report derives the close time and
 * duration from those values. It derives straight from TrackPoint, so it keeps and serializes all
 * of its own times.
 */
using System;
using AcierProtocol;

namespace Assets.Scripts.Tracking
{
    public class ShopCategoryTrackPoint : TrackPoint
    {
        public ShopCategoryTrackPoint()
        {

        }
        public ShopCategoryTrackPoint(EShopCategory _category)
        {
            Category = _category;
            OpenTime = System.DateTime.UtcNow;
        }

        public EShopCategory Category { get; private set; }
        public System.DateTime OpenTime { get; private set; }
        public System.DateTime CloseTime { get; private set; }
        public bool Closed { get; private set; }

        public override void Serialize(SharedBaseLib.Serialization.DataSerializerBase _ser)
        {
            // The enum is stored as its integer value and cast back on load.
            Category = (EShopCategory)_ser.SerializeEnum("Category", typeof(EShopCategory), (int)Category);
            OpenTime = new System.DateTime(_ser.SerializeInt64("OpenTime", OpenTime.Ticks));
            CloseTime = new System.DateTime(_ser.SerializeInt64("CloseTime", CloseTime.Ticks));
            Closed = _ser.SerializeBool("Closed", Closed);
        }

        public override void Report(ITrackReporter _reporter, long _id)
        {
            _reporter.Add(_id, TrackParamaterNames.TYPE_NAME, ETrackingEventType.ShopScreen);
            _reporter.Add(_id, TrackParamaterNames.OPEN_NAME, OpenTime);
            _reporter.Add(_id, TrackParamaterNames.NAME_NAME, "ShopScreen");
            _reporter.Add(_id, "category", Category);
            // A point that is still open reports DateTime.MinValue and a zero duration. A point
            // opened at 10:00:00 and closed at 10:00:30 reports a 30-second duration.
            _reporter.Add(_id, TrackParamaterNames.CLOSE_NAME, Closed ? CloseTime : DateTime.MinValue);
            _reporter.Add(_id, "duration", Closed ? CloseTime - OpenTime : new TimeSpan(0));
        }

        public void CloseCategory()
        {
            CloseTime = System.DateTime.UtcNow;
            Closed = true;
        }
    }
}
