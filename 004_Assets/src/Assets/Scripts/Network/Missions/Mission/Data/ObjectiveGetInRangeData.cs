/*
 * Abstract shared part of the get-in-range objectives: a target ID, an Inverse flag and a
 * ResetIfInvalidated flag. These are stored in ObjectiveGetInRangeContent, which itself nests the
 * target objective's content. The mobile and static subclasses wrap this message in their own, so
 * each level of SerializeProto adds one layer around the layer below it.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public abstract class ObjectiveGetInRangeData : ObjectiveTargetData
	{
		/// <summary>
		/// The value -2 is only what the default constructor leaves; the content constructor always
		/// overwrites it from the message.
		/// </summary>
		public long TargetID = -2;

		public bool Inverse;
		
		public bool ResetIfInvalidated;

		public ObjectiveGetInRangeData()
		{
		}

		protected ObjectiveGetInRangeData(ObjectiveGetInRangeContent _objectiveGetInRangeContent) : base(_objectiveGetInRangeContent.ObjectiveTargetContent)
		{
			this.TargetID = _objectiveGetInRangeContent.TargetID;
			this.Inverse = _objectiveGetInRangeContent.Inverse;
			this.ResetIfInvalidated = _objectiveGetInRangeContent.ResetIfInvalidated;
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveGetInRangeContent objectiveGetInRangeContent = new ObjectiveGetInRangeContent
			                                                {
																Inverse = this.Inverse,
				                                                ObjectiveTargetContent =
					                                                (ObjectiveTargetContent) base.SerializeProto(),
				                                                TargetID = this.TargetID,
				                                                ResetIfInvalidated = this.ResetIfInvalidated
			                                                };

			return objectiveGetInRangeContent;
		}
	}
}
