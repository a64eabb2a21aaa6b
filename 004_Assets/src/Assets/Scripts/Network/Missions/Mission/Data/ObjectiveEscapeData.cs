/*
 * Escape settings layered on the target objective: a distance, which defaults to 10, and a
 * HideOutside flag, both round-tripped through ObjectiveEscapeContent. The content constructor
 * lets the target base read its nested content before copying these two values. SerializeProto
 * nests the base's ObjectiveTargetContent inside the new message.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveEscapeData : ObjectiveTargetData
	{
		public bool HideOutside; 

		/// <summary>
		/// The default of 10 holds only for the default constructor; the content constructor
		/// overwrites it with the message value, even if that value is 0.
		/// </summary>
		public float Distance = 10f;

		public ObjectiveEscapeData() 
		{
		}

		public ObjectiveEscapeData(ObjectiveEscapeContent _objectiveEscapeContent) : base(_objectiveEscapeContent.ObjectiveTargetContent)
		{
			this.Distance = _objectiveEscapeContent.Distance;
			this.HideOutside = _objectiveEscapeContent.HideOutside;
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveEscapeContent objectiveEscapeContent = new ObjectiveEscapeContent
			                                                {
				                                                Distance = this.Distance,
				                                                HideOutside = this.HideOutside,
				                                                ObjectiveTargetContent =
					                                                (ObjectiveTargetContent) base.SerializeProto()
			                                                };

			return objectiveEscapeContent;
		}
	}
}
