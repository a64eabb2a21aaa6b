/*
 * Interaction objective with no fields of its own. It only wraps the target objective's content in
 * ObjectiveInteractionContent, so both the content constructor and SerializeProto hand all the
 * work to ObjectiveTargetData and, through it, to ObjectiveBaseData. The outer message type is the
 * only thing this level adds.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveInteractionData : ObjectiveTargetData
	{
		public ObjectiveInteractionData()
		{
		}

		public ObjectiveInteractionData(ObjectiveInteractionContent _objectiveInteractionContent) : base(_objectiveInteractionContent.ObjectiveTargetContent)
		{
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveInteractionContent objectiveInteractionContent = new ObjectiveInteractionContent
			                                {
				                                ObjectiveTargetContent =
					                                (ObjectiveTargetContent) base.SerializeProto()
			                                };

			return objectiveInteractionContent;
		}
	}
}
