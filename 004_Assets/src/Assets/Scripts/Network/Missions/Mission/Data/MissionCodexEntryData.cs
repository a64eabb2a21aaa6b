using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public sealed class MissionCodexEntryData : MissionBaseData
    {
        public string TypeGuid;

        public MissionCodexEntryData()
        {
        }

        public MissionCodexEntryData(MissionCodexEntryContent _content)
            : base(_content.MissionBaseContent)
        {
            TypeGuid = _content.TypeGuid;
        }

        /// <summary>
        /// The cast assumes the base SerializeProto returns a MissionBaseContent; any other message
        /// type throws InvalidCastException here.
        /// </summary>
        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionCodexEntryContent { MissionBaseContent = (MissionBaseContent)base.SerializeProto(), TypeGuid = TypeGuid };
        }
    }
}
