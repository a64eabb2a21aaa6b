/*
 * Deliver objective that adds flee behavior and a notoriety limit to the target objective
 * settings. These are read from ObjectiveDeliverNotorietyContent after the embedded
 * ObjectiveTargetContent, and written back beside it.
 */
using AcierProtocol;


namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public sealed class ObjectiveDeliverNotorietyData : ObjectiveTargetData
    {
        public long FleeTargetID;

        /// <summary>
        /// On the parameterless path, fleeing on transgression is enabled and the notoriety limit
        /// is Alerted. The content constructor overwrites both.
        /// </summary>
        public bool FleeOnTransgression = true;

        public EAlertLevel MaxNotoriety = EAlertLevel.Alerted;

        public ObjectiveDeliverNotorietyData()
        {
        }

        public ObjectiveDeliverNotorietyData(ObjectiveDeliverNotorietyContent _objectiveDeliverNotorietyContent)
            : base(_objectiveDeliverNotorietyContent.ObjectiveTargetContent)
        {
            FleeOnTransgression = _objectiveDeliverNotorietyContent.FleeOnTransgression;
            FleeTargetID = _objectiveDeliverNotorietyContent.FleeTargetID;
            MaxNotoriety = _objectiveDeliverNotorietyContent.MaxNotoriety;
        }

        /// <summary>
        /// Embeds the base class result cast to ObjectiveTargetContent, so ObjectiveTargetData must
        /// return that type.
        /// </summary>
        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new ObjectiveDeliverNotorietyContent
                   {
                       FleeOnTransgression = FleeOnTransgression,
                       FleeTargetID = FleeTargetID,
                       MaxNotoriety = MaxNotoriety,
                       ObjectiveTargetContent = (ObjectiveTargetContent)base.SerializeProto()
                   };
        }
    }
}
