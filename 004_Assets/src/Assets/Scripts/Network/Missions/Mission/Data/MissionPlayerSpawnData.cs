/*
 * Player spawn marker with no fields of its own; conversion only wraps or unwraps
 * MissionBaseContent inside MissionPlayerSpawnContent.
 */
using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    public class MissionPlayerSpawnData : MissionBaseData
    {
        public MissionPlayerSpawnData()
        {
        }

        public MissionPlayerSpawnData(MissionPlayerSpawnContent _missionPlayerSpawnContent)
            : base(_missionPlayerSpawnContent.MissionBaseContent)
        {
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionPlayerSpawnContent { MissionBaseContent = (MissionBaseContent)base.SerializeProto() };
        }
    }
}
