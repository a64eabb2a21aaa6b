using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    /// <summary>
    /// Shared base of formations: how the members are iterated, the patrol type, and the radius.
    /// Each subclass nests MissionFormationBaseContent in its own message.
    /// </summary>
    [System.Serializable]
    public abstract class MissionFormationBaseData : MissionBaseData
    {
        public EFormationIterationDirection IterationDirection;
        public EFormationIterationType IterationType;
        public EPatrolType Type;
        public bool FixedLeaderSlot;
        public float Radius;

        protected MissionFormationBaseData()
        {
        }

        /// <summary>
        /// Copies every field the shared message carries. A new field must be added both here and
        /// in SerializeProto, or one side of a round trip drops it.
        /// </summary>
        protected MissionFormationBaseData(MissionFormationBaseContent _missionFormationBaseContent)
            : base(_missionFormationBaseContent.MissionBaseContent)
        {
            IterationDirection = _missionFormationBaseContent.IterationDirection;
            IterationType = _missionFormationBaseContent.IterationType;
            Type = _missionFormationBaseContent.Type;
            FixedLeaderSlot = _missionFormationBaseContent.FixedLeaderSlot;
            Radius = _missionFormationBaseContent.Radius;
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            // Returns only the shared message, so a subclass has to nest it in its own content.
            // The cast holds only while MissionBaseData returns a MissionBaseContent.
            return new MissionFormationBaseContent
                   {
                       MissionBaseContent = (MissionBaseContent)base.SerializeProto(),
                       IterationDirection = IterationDirection,
                       IterationType = IterationType,
                       Type = Type,
                       FixedLeaderSlot = FixedLeaderSlot,
                       Radius = Radius
                   };
        }
    }
}
