/*
 * Deliver objective with no settings of its own; it wraps or unwraps ObjectiveTargetContent inside
 * ObjectiveDeliverContent, and ObjectiveTargetData holds all the state.
 */
using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public sealed class ObjectiveDeliverData : ObjectiveTargetData
    {
        public ObjectiveDeliverData()
        {
        }

        public ObjectiveDeliverData(ObjectiveDeliverContent _objectiveDeliverContent)
            : base(_objectiveDeliverContent.ObjectiveTargetContent)
        {
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new ObjectiveDeliverContent
                   {
                       ObjectiveTargetContent = (ObjectiveTargetContent)base.SerializeProto()
                   };
        }
    }
}
