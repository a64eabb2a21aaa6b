using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    /// <summary>
    /// Changes to the game rules while the node is active: kill-token kills and the player's health.
    /// </summary>
    [System.Serializable]
    public sealed class MissionGameLogicModData : MissionBaseData
    {
        public MissionGameLogicModContent.MissionCombatSettings Combat = new MissionGameLogicModContent.MissionCombatSettings();
        public MissionGameLogicModContent.MissionHealthSettings Health = new MissionGameLogicModContent.MissionHealthSettings();

        public MissionGameLogicModData()
        {
        }

        public MissionGameLogicModData(MissionGameLogicModContent _missionGameLogicModContent)
            : base(_missionGameLogicModContent.MissionBaseContent)
        {
            // A message without Combat or Health keeps the defaults built by the field
            // initializers, so neither is null right after this constructor.
            Combat = _missionGameLogicModContent.Combat ?? Combat;
            Health = _missionGameLogicModContent.Health ?? Health;
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            // The same settings objects go into the message, not copies, so later changes to
            // either side show in both.
            return new MissionGameLogicModContent { MissionBaseContent = (MissionBaseContent)base.SerializeProto(), Combat = Combat, Health = Health };
        }
    }
}
