/*
 * Hotspot objective: a list of hotspot IDs plus an Invert flag, round-tripped through
 * ObjectiveHotspotContent with the base fields nested. The HotSpots property exposes the list
 * directly.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	using SharedBaseLib.Core;

	[System.Serializable]
	public sealed class ObjectiveHotspotData : ObjectiveBaseData
	{
		public bool Invert = false;

		/// <summary>
		/// Initialized at declaration, so the default constructor also produces a list. The content
		/// constructor replaces it with one built from the message's TargetHotspots.
		/// </summary>
		private BBSimpleList<int> m_targetHotspots = new BBSimpleList<int>(0);

		public ObjectiveHotspotData()
		{
		}

		public ObjectiveHotspotData(ObjectiveHotspotContent _objectiveHotspotContent) : base(_objectiveHotspotContent.ObjectiveBaseContent)
		{
			this.Invert = _objectiveHotspotContent.Invert;
			this.m_targetHotspots = new BBSimpleList<int>(_objectiveHotspotContent.TargetHotspots);
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveHotspotContent result = new ObjectiveHotspotContent
			                               {
				                               Invert = this.Invert,
				                               ObjectiveBaseContent = (ObjectiveBaseContent) base.SerializeProto()
			                               };

			// TrimExcess is called on the object's own list before its Data is placed in
			// TargetHotspots, so serializing acts on the stored list itself, not on a copy.
			this.m_targetHotspots.TrimExcess();

			result.TargetHotspots = this.m_targetHotspots.Data;
			
			return result;
		}

		public BBSimpleList<int> HotSpots
		{
			get
			{
				return this.m_targetHotspots;
			}
			set
			{
				this.m_targetHotspots = value;
			}
		}
	}
}
