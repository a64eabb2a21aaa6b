/*
 * Get-in-range objective that adds a float Range. Its message, ObjectiveGetInRangeMobileContent,
 * wraps ObjectiveGetInRangeContent, which in turn wraps the target and base content, so reading
 * and writing both pass through three base levels in order.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveGetInRangeMobileData : ObjectiveGetInRangeData
	{
		public float Range;

		public ObjectiveGetInRangeMobileData()
		{
		}

		public ObjectiveGetInRangeMobileData(ObjectiveGetInRangeMobileContent _objectiveGetInRangeMobileContent) : base(_objectiveGetInRangeMobileContent.ObjectiveGetInRangeContent)
		{
			this.Range = _objectiveGetInRangeMobileContent.Range;
		}

		/// <summary>
		/// base.SerializeProto here is ObjectiveGetInRangeData's override, which is why its result
		/// is cast to ObjectiveGetInRangeContent rather than to the target or base message.
		/// </summary>
		public override IExtensible SerializeProto()
		{
			ObjectiveGetInRangeMobileContent objectiveGetInRangeMobileContent = new ObjectiveGetInRangeMobileContent
			                                                {
				                                                ObjectiveGetInRangeContent =
					                                                (ObjectiveGetInRangeContent) base.SerializeProto(),
				                                                Range = this.Range
			                                                };

			return objectiveGetInRangeMobileContent;
		}
	}
}
