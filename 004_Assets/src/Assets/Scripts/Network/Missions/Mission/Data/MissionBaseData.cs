using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    /// <summary>
    /// Shared base of every node's data: its ID, the objective IDs that activate and remove it, and
    /// its map icon. Each subclass nests MissionBaseContent in its own message.
    /// </summary>
    [System.Serializable]
    public abstract class MissionBaseData
    {
        public long ID;

        /// <summary>
        /// The ID as text.
        /// </summary>
        public string IDStr
        {
            get { return ID.ToString(); }
        }

        public long ActivateAtId = -2;
        public long RemoveAtId = -2;
        public EMapIconType MapIcon;
        public bool ClampMapIconOnBorder;

        protected MissionBaseData()
        {
        }

        protected MissionBaseData(MissionBaseContent _missionBaseContent)
        {
            ID = _missionBaseContent.ID;
            ActivateAtId = _missionBaseContent.ActivateAtId;
            RemoveAtId = _missionBaseContent.RemoveAtId;
            MapIcon = _missionBaseContent.MapIcon;
            ClampMapIconOnBorder = _missionBaseContent.ClampMapIconOnBorder;
        }

        public virtual global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionBaseContent
                   {
                       ID = ID,
                       ActivateAtId = ActivateAtId,
                       RemoveAtId = RemoveAtId,
                       MapIcon = MapIcon,
                       ClampMapIconOnBorder = ClampMapIconOnBorder
                   };
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", GetType().Name, ID);
        }
    }
}
