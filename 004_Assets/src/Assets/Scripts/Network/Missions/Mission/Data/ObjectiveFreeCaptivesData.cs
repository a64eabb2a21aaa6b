/*
 * Free-captives objective that adds one integer, MaximumCasualties, to the base objective data. It
 * round-trips that value through ObjectiveFreeCaptivesContent, with the base fields nested as
 * ObjectiveBaseContent.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveFreeCaptivesData : ObjectiveBaseData
	{
		public int MaximumCasualties;

		public ObjectiveFreeCaptivesData()
		{
		}

		public ObjectiveFreeCaptivesData(ObjectiveFreeCaptivesContent _objectiveFreeCaptivesContent) : base(_objectiveFreeCaptivesContent.ObjectiveBaseContent)
		{
			this.MaximumCasualties = _objectiveFreeCaptivesContent.MaximumCasualties;
		}

		/// <summary>
		/// The cast requires the base override to return an ObjectiveBaseContent; any other type
		/// makes it throw InvalidCastException.
		/// </summary>
		public override IExtensible SerializeProto()
		{
			ObjectiveFreeCaptivesContent objective = new ObjectiveFreeCaptivesContent
			                                         {
				                                         ObjectiveBaseContent =
					                                         (ObjectiveBaseContent) base.SerializeProto(),
				                                         MaximumCasualties = this.MaximumCasualties
			                                         };

			return objective;
		}
	}
}
