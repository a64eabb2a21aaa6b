using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    /// <summary>
    /// A corner of a mission area. It carries only the base data; its position is the node's.
    /// </summary>
    [System.Serializable]
    public sealed class AreaNodeData : MissionBaseData
    {
        public AreaNodeData()
        {
        }

        public AreaNodeData(MissionAreaNodeContent _missionAreaNodeContent)
            : base(_missionAreaNodeContent.MissionBaseContent)
        {
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionAreaNodeContent { MissionBaseContent = (MissionBaseContent)base.SerializeProto() };
        }
    }
}
