/*
 * Objective that adds a skill name to the shared objective settings; the name is copied from and
 * written beside the embedded ObjectiveBaseContent.
 */
using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public sealed class ObjectiveCanTriggerSkillData : ObjectiveBaseData
    {
        public ObjectiveCanTriggerSkillData()
        {
        }

        public ObjectiveCanTriggerSkillData(ObjectiveCanTriggerSkillContent _objectiveCanTriggerSkillContent)
            : base(_objectiveCanTriggerSkillContent.ObjectiveBaseContent)
        {
            SkillName = _objectiveCanTriggerSkillContent.SkillName;
        }

        /// <summary>
        /// Null on the parameterless path and copied unchanged from the message otherwise.
        /// </summary>
        public string SkillName { get; set; }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new ObjectiveCanTriggerSkillContent
                   {
                       ObjectiveBaseContent = (ObjectiveBaseContent)base.SerializeProto(),
                       SkillName = SkillName
                   };
        }
    }
}
