/*
 * Parkour objective: lists of challenger IDs and waypoint IDs, a waypoint waiting duration and a
 * TypeGuid, round-tripped through ObjectiveParkourContent with the base fields nested. Both lists
 * are created at declaration, so they exist after either constructor. Their setters are private,
 * so outside code can change their contents but cannot replace them.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	using SharedBaseLib.Core;

	[System.Serializable]
	public sealed class ObjectiveParkourData : ObjectiveBaseData
	{
		public int WaypointWaitingDuration;

		private BBList<long> m_challengers = new BBList<long>();

		private BBList<long> m_waypoints = new BBList<long>();

		public ObjectiveParkourData()
		{
		}

		public ObjectiveParkourData(ObjectiveParkourContent _objectiveParkourContent) : base(_objectiveParkourContent.ObjectiveBaseContent)
		{
			// The lists created at declaration are replaced here with lists built from the
			// message's Challengers and Waypoints.
			this.Challengers = new BBList<long>(_objectiveParkourContent.Challengers);
			this.Waypoints = new BBList<long>(_objectiveParkourContent.Waypoints);
			this.WaypointWaitingDuration = _objectiveParkourContent.WaypointWaitingDuration;
			this.TypeGuid = _objectiveParkourContent.TypeGuid;
		}

		public BBList<long> Challengers
		{
			get
			{
				return this.m_challengers;
			}

			private set
			{
				this.m_challengers = value;
			}
		}

		public BBList<long> Waypoints
		{
			get
			{
				return this.m_waypoints;
			}

			private set
			{
				this.m_waypoints = value;
			}
		}

		public string TypeGuid { get; set; }

		public override IExtensible SerializeProto()
		{
			ObjectiveParkourContent objectiveParkourContent = new ObjectiveParkourContent
			                                                  {
				                                                  ObjectiveBaseContent =
					                                                  (ObjectiveBaseContent) base.SerializeProto(),
				                                                  TypeGuid = this.TypeGuid,
				                                                  WaypointWaitingDuration = this.WaypointWaitingDuration
			                                                  };

			// The two lists are written as arrays after the object initializer has set the base
			// content and scalar fields; order among these assignments doesn't matter, as each
			// sets a separate field.
			objectiveParkourContent.Challengers = this.Challengers.ToArray();
			
			objectiveParkourContent.Waypoints = this.Waypoints.ToArray();

			return objectiveParkourContent;
		}
	}
}
