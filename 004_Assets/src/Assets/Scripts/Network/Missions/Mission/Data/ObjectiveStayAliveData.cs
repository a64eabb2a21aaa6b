/*
 * Stay-alive objective with no data of its own: both constructors and SerializeProto only hand off
 * to ObjectiveBaseData, and the result is wrapped in ObjectiveStayAliveContent. Unlike its sibling
 * classes it has no [System.Serializable] attribute.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	public class ObjectiveStayAliveData : ObjectiveBaseData
	{
		public ObjectiveStayAliveData()
		{
		}

		public ObjectiveStayAliveData(ObjectiveStayAliveContent _objectiveStayAliveContent) : base(_objectiveStayAliveContent.ObjectiveBaseContent)
		{
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveStayAliveContent objectiveStayAliveContent = new ObjectiveStayAliveContent
			                                                {
																ObjectiveBaseContent =
					                                                (ObjectiveBaseContent) base.SerializeProto()
			                                                };

			return objectiveStayAliveContent;
		}
	}
}
