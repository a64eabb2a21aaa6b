using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    /// <summary>
    /// An area whose corners are its child AreaNodes.
    /// </summary>
    [System.Serializable]
    public sealed class MissionAreaData : MissionAreaBaseData
    {
        public EAreaSize AreaSize;

        public MissionAreaData()
        {
        }

        public MissionAreaData(MissionAreaContent _missionAreaContent)
            : base(_missionAreaContent.MissionAreaBaseContent)
        {
            AreaSize = _missionAreaContent.AreaSize;
        }

        /// <summary>
        /// Wraps the area-base message from the base class together with AreaSize. The constructor
        /// unwraps the same nesting, so the two must change together.
        /// </summary>
        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionAreaContent { MissionAreaBaseContent = (MissionAreaBaseContent)base.SerializeProto(), AreaSize = AreaSize };
        }
    }
}
