using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    /// <summary>
    /// The editor's layout of the mission graph; the game only keeps it for the round trip.
    /// </summary>
    [System.Serializable]
    public sealed class MissionDesignTimeData : MissionBaseData
    {
        public MissionDesignTimeContent.NodeLayout[] GraphLayout = new MissionDesignTimeContent.NodeLayout[0];

        public MissionDesignTimeData()
        {
        }

        public MissionDesignTimeData(MissionDesignTimeContent _missionDesignTimeContent)
            : base(_missionDesignTimeContent.MissionBaseContent)
        {
            GraphLayout = _missionDesignTimeContent.GraphLayout;
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionDesignTimeContent { MissionBaseContent = (MissionBaseContent)base.SerializeProto(), GraphLayout = GraphLayout };
        }
    }
}
