/*
 * Waypoint settings for a route. They cover idle time and category, the rotation applied at the
 * waypoint, the speed range, warping, and how iteration over the route starts and proceeds. The
 * content constructor copies every setting from MissionWaypointContent after the base content.
 * SerializeProto writes each one back beside the nested base content, so all listed settings
 * survive a round trip unchanged.
 */
using AcierProtocol;


using SharedBaseLib;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public sealed class MissionWaypointData : MissionBaseData
    {
        /// <summary>
        /// These constants name default values. Only some are applied through the field
        /// initializers below.
        /// </summary>
        private const ERouteIterationStart ActivationIterationStartTypeDefault = ERouteIterationStart.Reset_ERouteIterationStart;
        private const EFormationIterationType ActivationIterationTypeDefault = EFormationIterationType.BackAndForth;
        public const EMovementSpeed MaxSpeedDefault = EMovementSpeed.Run;
        public const EMovementSpeed MinSpeedDefault = EMovementSpeed.Walk;

        /// <summary>
        /// No initializer, so on the parameterless path this starts at the enum's zero value.
        /// </summary>
        public EFormationIterationType ActivationIterationType;
        /// <summary>
        /// Starts at Reset_ERouteIterationStart on the parameterless path.
        /// </summary>
        public ERouteIterationStart ActivationIterationStartType = ActivationIterationStartTypeDefault;

        public float IdleTime;
        /// <summary>
        /// Starts at NpcTypeDefault on the parameterless path.
        /// </summary>
        public ENpcIdleCategory IdleCategory = ENpcIdleCategory.NpcTypeDefault;

        /// <summary>
        /// The speed range starts at Walk to Run. The content constructor overwrites both values
        /// without checking that MinSpeed does not exceed MaxSpeed.
        /// </summary>
        public EMovementSpeed MaxSpeed = MaxSpeedDefault;
        public EMovementSpeed MinSpeed = MinSpeedDefault;

        public ERotationAtWaypoint RotationType;
        public bool WarpTarget;

        public MissionWaypointData()
        {
        }

        /// <summary>
        /// Every setting is replaced by its message value, so the initializer defaults apply only
        /// to objects from the parameterless constructor.
        /// </summary>
        public MissionWaypointData(MissionWaypointContent _missionWaypointContent)
            : base(_missionWaypointContent.MissionBaseContent)
        {
            IdleCategory = _missionWaypointContent.IdleCategory;
            IdleTime = _missionWaypointContent.IdleTime;
            RotationType = _missionWaypointContent.RotationType;
            MinSpeed = _missionWaypointContent.MinSpeed;
            MaxSpeed = _missionWaypointContent.MaxSpeed;
            WarpTarget = _missionWaypointContent.WarpTarget;
            ActivationIterationStartType = _missionWaypointContent.ActivationIterationStartType;
            ActivationIterationType = _missionWaypointContent.ActivationIterationType;
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionWaypointContent
                   {
                       ActivationIterationStartType = ActivationIterationStartType,
                       ActivationIterationType = ActivationIterationType,
                       IdleCategory = IdleCategory,
                       IdleTime = IdleTime,
                       MaxSpeed = MaxSpeed,
                       MinSpeed = MinSpeed,
                       MissionBaseContent = (MissionBaseContent)base.SerializeProto(),
                       RotationType = RotationType,
                       WarpTarget = WarpTarget
                   };
        }
    }
}
