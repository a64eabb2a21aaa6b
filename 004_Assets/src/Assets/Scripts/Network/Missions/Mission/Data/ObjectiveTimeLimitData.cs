/*
 * Holds the settings of a time-limit objective and converts them to and from the protocol message
 * ObjectiveTimeLimitContent. The protocol constructor and SerializeProto are mirror images: the
 * shared objective fields go through the base class as a nested ObjectiveBaseContent, and the four
 * time-limit fields are copied one to one.
 */
using System;
using ProtoBuf;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [Serializable]
    public sealed class ObjectiveTimeLimitData : ObjectiveBaseData
    {
        public bool Invert;
        public bool WaitForTimerEnd;
        /// <summary>
        /// The defaults of 300 and 60 seconds apply only to objects built with the parameterless
        /// constructor, because the protocol constructor overwrites both.
        /// </summary>
        public int  TimeInSeconds = 300; // 5 minutes
        public int  TimeForRetry  = 60;  // 1 minute

        public ObjectiveTimeLimitData()
        {
        }

        /// <summary>
        /// Lets the base class read the nested base content first, then copies each time-limit
        /// field unchanged, with no range checks.
        /// </summary>
        public ObjectiveTimeLimitData(AcierProtocol.ObjectiveTimeLimitContent _objectiveTimeLimitContent)
            : base(_objectiveTimeLimitContent.ObjectiveBaseContent)
        {
            Invert          = _objectiveTimeLimitContent.Invert;
            WaitForTimerEnd = _objectiveTimeLimitContent.WaitForTimerEnd;
            TimeInSeconds   = _objectiveTimeLimitContent.TimeInSeconds;
            TimeForRetry    = _objectiveTimeLimitContent.TimeForRetry;
        }

        /// <summary>
        /// The base result is cast to ObjectiveBaseContent so that it can be nested inside the
        /// time-limit message.
        /// </summary>
        public override IExtensible SerializeProto()
        {
            return new AcierProtocol.ObjectiveTimeLimitContent
                   {
                       Invert              = Invert,
                       ObjectiveBaseContent = (AcierProtocol.ObjectiveBaseContent)base.SerializeProto(),
                       TimeForRetry        = TimeForRetry,
                       TimeInSeconds       = TimeInSeconds,
                       WaitForTimerEnd     = WaitForTimerEnd,
                   };
        }
    }
}
