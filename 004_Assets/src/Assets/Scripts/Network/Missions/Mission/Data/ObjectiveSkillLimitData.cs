/*
 * Skill-limit objective: a skill name, an integer limit and an Invert flag, round-tripped through
 * ObjectiveSkillLimitContent with the base fields nested. The content constructor lets the base
 * read its part first.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveSkillLimitData : ObjectiveBaseData
	{
		public bool Invert;

		/// <summary>
		/// As an auto-property, SkillName is not stored by Unity's field serializer, unlike Limit
		/// and Invert, so it persists only through the protobuf message. It is null after the
		/// default constructor.
		/// </summary>
		public string SkillName { get; set; }

		public int Limit;

		public ObjectiveSkillLimitData()
		{
		}

		public ObjectiveSkillLimitData(ObjectiveSkillLimitContent _objectiveSkillLimitContent) : base(_objectiveSkillLimitContent.ObjectiveBaseContent)
		{
			this.Invert = _objectiveSkillLimitContent.Invert;
			this.Limit = _objectiveSkillLimitContent.Limit;
			this.SkillName = _objectiveSkillLimitContent.SkillName;
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveSkillLimitContent objectiveSkillLimitContent = new ObjectiveSkillLimitContent
			                                                {
				                                                Invert = this.Invert,
				                                                Limit = this.Limit,
				                                                ObjectiveBaseContent =
					                                                (ObjectiveBaseContent) base.SerializeProto(),
				                                                SkillName = this.SkillName
			                                                };

			return objectiveSkillLimitContent;
		}
	}
}
