/*
 * Carries NPC formation data; all state lives in MissionFormationBaseData, and conversion simply
 * wraps or unwraps the base formation content inside MissionNpcFormationContent.
 */
using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public sealed class MissionNpcFormationData : MissionFormationBaseData
    {
        public MissionNpcFormationData()
        {
        }

        public MissionNpcFormationData(MissionNpcFormationContent _missionNpcFormationContent)
            : base(_missionNpcFormationContent.MissionFormationBaseContent)
        {
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionNpcFormationContent { MissionFormationBaseContent = (MissionFormationBaseContent)base.SerializeProto() };
        }
    }
}
