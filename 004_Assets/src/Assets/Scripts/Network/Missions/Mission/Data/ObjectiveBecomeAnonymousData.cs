/*
 * Objective with no settings of its own; it only wraps or unwraps ObjectiveBaseContent inside
 * ObjectiveBecomeAnonymousContent.
 */
using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public sealed class ObjectiveBecomeAnonymousData : ObjectiveBaseData
    {
        public ObjectiveBecomeAnonymousData()
        {
        }

        public ObjectiveBecomeAnonymousData(ObjectiveBecomeAnonymousContent _objectiveBecomeAnonymousContent)
            : base(_objectiveBecomeAnonymousContent.ObjectiveBaseContent)
        {
        }

        /// <summary>
        /// All state comes from ObjectiveBaseData, whose serialized content is the only field set.
        /// </summary>
        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new ObjectiveBecomeAnonymousContent
                   {
                       ObjectiveBaseContent = (ObjectiveBaseContent)base.SerializeProto()
                   };
        }
    }
}
