using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public sealed class MissionAchievementEntryData : MissionBaseData
    {
        public string Achievement;

        public MissionAchievementEntryData()
        {
        }

        /// <summary>
        /// Takes the base fields from the nested MissionBaseContent. SerializeProto nests them back
        /// the same way, so a round trip keeps both.
        /// </summary>
        public MissionAchievementEntryData(MissionAchievementEntryContent _content)
            : base(_content.MissionBaseContent)
        {
            Achievement = _content.Achievement;
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionAchievementEntryContent { MissionBaseContent = (MissionBaseContent)base.SerializeProto(), Achievement = Achievement };
        }
    }
}
