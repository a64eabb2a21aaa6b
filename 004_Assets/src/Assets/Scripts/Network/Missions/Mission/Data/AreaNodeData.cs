using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    /// <summary>
    /// Carries no fields beyond the base. Its message only wraps MissionBaseContent.
    /// </summary>
    public class AreaNodeData : MissionBaseData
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
