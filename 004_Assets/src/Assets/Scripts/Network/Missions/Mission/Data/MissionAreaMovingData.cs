using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    /// <summary>
    /// A round area of Radius that follows the mission object with the ID Target.
    /// </summary>
    [System.Serializable]
    public sealed class MissionAreaMovingData : MissionAreaBaseData
    {
        public float Radius;
        /// <summary>
        /// Held as an ID number, not as an object. A round trip through SerializeProto and the
        /// content constructor keeps both Radius and Target unchanged.
        /// </summary>
        public long Target;

        public MissionAreaMovingData()
        {
        }

        public MissionAreaMovingData(MissionAreaMovingContent _missionAreaMovingContent)
            : base(_missionAreaMovingContent.MissionAreaBaseContent)
        {
            Radius = _missionAreaMovingContent.Radius;
            Target = _missionAreaMovingContent.Target;
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionAreaMovingContent { MissionAreaBaseContent = (MissionAreaBaseContent)base.SerializeProto(), Radius = Radius, Target = Target };
        }
    }
}
