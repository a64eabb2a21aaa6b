/*
 * Kill objective layered on the target objective. It adds a DoNotKill flag and a Minimum count,
 * which are copied to and from ObjectiveKillContent, with the target fields nested as
 * ObjectiveTargetContent.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveKillData : ObjectiveTargetData
	{
		public bool DoNotKill;

		public int Minimum;

		public ObjectiveKillData()
		{
		}

		/// <summary>
		/// The base constructor fills Targets from the nested content before these two fields are
		/// copied.
		/// </summary>
		public ObjectiveKillData(ObjectiveKillContent _objectiveKillContent) : base(_objectiveKillContent.ObjectiveTargetContent)
		{
			this.DoNotKill = _objectiveKillContent.DoNotKill;
			this.Minimum = _objectiveKillContent.Minimum;
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveKillContent objectiveKillContent = new ObjectiveKillContent
			                                {
				                                DoNotKill = this.DoNotKill, 
				                                Minimum = this.Minimum, 
				                                ObjectiveTargetContent =
					                                (ObjectiveTargetContent) base.SerializeProto()
			                                };

			return objectiveKillContent;
		}
	}
}
