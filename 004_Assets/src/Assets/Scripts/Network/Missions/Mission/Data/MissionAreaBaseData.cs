using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    /// <summary>
    /// Shared base of areas: the area's type and whether the mini map leaves it out. Each subclass
    /// nests MissionAreaBaseContent in its own message.
    /// </summary>
    [System.Serializable]
    public abstract class MissionAreaBaseData : MissionBaseData
    {
        public bool DoNotRenderOnMiniMap;
        public EMissionAreaType Type;

        protected MissionAreaBaseData()
        {
        }

        protected MissionAreaBaseData(MissionAreaBaseContent _missionAreaBaseContent)
            : base(_missionAreaBaseContent.MissionBaseContent)
        {
            DoNotRenderOnMiniMap = _missionAreaBaseContent.DoNotRenderOnMiniMap;
            Type = _missionAreaBaseContent.Type;
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionAreaBaseContent { MissionBaseContent = (MissionBaseContent)base.SerializeProto(), DoNotRenderOnMiniMap = DoNotRenderOnMiniMap, Type = Type };
        }
    }
}
