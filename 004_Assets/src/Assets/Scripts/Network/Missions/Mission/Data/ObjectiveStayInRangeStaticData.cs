/*
 * Stay-in-range objective with no fields beyond the shared ones. Its constructor and
 * SerializeProto only pass the nested ObjectiveStayInRangeContent through
 * ObjectiveStayInRangeStaticContent.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveStayInRangeStaticData : ObjectiveStayInRangeData
	{
		public ObjectiveStayInRangeStaticData()
		{
		}

		public ObjectiveStayInRangeStaticData(ObjectiveStayInRangeStaticContent _objectiveStayInRangeStaticContent)
			: base(_objectiveStayInRangeStaticContent.ObjectiveStayInRangeContent)
		{
		}

		/// <summary>
		/// The cast expects ObjectiveStayInRangeData's override to return that exact message type.
		/// </summary>
		public override IExtensible SerializeProto()
		{
			ObjectiveStayInRangeStaticContent objectiveStayInRangeStaticContent
				= new ObjectiveStayInRangeStaticContent
				  {
					  ObjectiveStayInRangeContent = (ObjectiveStayInRangeContent)base.SerializeProto()
				  };
			return objectiveStayInRangeStaticContent;
		}
	}
}
