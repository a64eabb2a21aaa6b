/*
 * Select-target objective layered on the target objective. It adds ForceSelection and
 * FailOnUnselect flags, copied to and from ObjectiveSelectTargetContent, with the target fields
 * nested as ObjectiveTargetContent.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveSelectTargetData : ObjectiveTargetData
	{
		/// <summary>
		/// Neither flag has an initializer, so both are false after the default constructor until
		/// something sets them.
		/// </summary>
		public bool ForceSelection;

		public bool FailOnUnselect;

		public ObjectiveSelectTargetData()
		{
		}

		public ObjectiveSelectTargetData(ObjectiveSelectTargetContent _objectiveSelectTargetContent) : base(_objectiveSelectTargetContent.ObjectiveTargetContent)
		{
			this.ForceSelection = _objectiveSelectTargetContent.ForceSelection;
			this.FailOnUnselect = _objectiveSelectTargetContent.FailOnUnselect;
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveSelectTargetContent result = new ObjectiveSelectTargetContent
			                        {
				                        ObjectiveTargetContent = (ObjectiveTargetContent) base.SerializeProto(),
				                        FailOnUnselect = this.FailOnUnselect,
				                        ForceSelection = this.ForceSelection
			                        };

			return result;
		}
	}
}
