/*
 * Stay-in-range objective that adds a second ID, ToTargetID, and a float Range. Both are
 * round-tripped through ObjectiveStayInRangeMobileContent around the shared
 * ObjectiveStayInRangeContent, which the base class reads and writes.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	using SharedBaseLib.Core;

	[System.Serializable]
	public sealed class ObjectiveStayInRangeMobileData : ObjectiveStayInRangeData
	{
		public long ToTargetID;

		public float Range;

		public ObjectiveStayInRangeMobileData()
		{
			// Set in the constructor rather than at declaration, which gives it the same -2 as the
			// base TargetID. The content constructor doesn't do this and takes the message value
			// instead.
			this.ToTargetID = -2;
		}

		public ObjectiveStayInRangeMobileData(ObjectiveStayInRangeMobileContent _objectiveStayInRangeMobileContent) : base(_objectiveStayInRangeMobileContent.ObjectiveStayInRangeContent)
		{
			this.Range = _objectiveStayInRangeMobileContent.Range;
			this.ToTargetID = _objectiveStayInRangeMobileContent.ToTargetID;
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveStayInRangeMobileContent objectiveStayInRangeMobileContent = new ObjectiveStayInRangeMobileContent
			                                                      {
				                                                      ObjectiveStayInRangeContent =
					                                                      (ObjectiveStayInRangeContent)base.SerializeProto(),
				                                                      Range = this.Range,
				                                                      ToTargetID = this.ToTargetID
			                                                      };
			return objectiveStayInRangeMobileContent;
		}
	}
}
