using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.Motion.Hotspots
{
	using Assets.Scripts.Mission.Logic;
	using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;

	/// <summary>
	/// Records which entity is inspecting each spot, with at most one inspector per spot.
	/// </summary>
	public class SpotInspectionManager
	{
		#region Members
		private readonly BBDictionary<EntityId, EntityId> m_spotInspectedBy = new BBDictionary<EntityId, EntityId>();
		#endregion

		#region ClassMethods
		public SpotInspectionManager()
		{
		}
		#endregion

		#region Methods(Public)
		/// <summary>
		/// A later registration for the same spot replaces the previous inspector.
		/// </summary>
		public void RegisterSpotInspector(EntityId _spotId, EntityId _inspector) { m_spotInspectedBy[_spotId] = _inspector; }
		/// <summary>
		/// Removes the spot's entry whichever inspector is passed.
		/// </summary>
		public void DeregisterSpotInspector(EntityId _spotId, EntityId _inspector) { m_spotInspectedBy.Remove(_spotId); }

		/// <summary>
		/// When no inspector is recorded, it outputs EntityId.InvalidId and returns false.
		/// </summary>
		public bool GetSpotInspector(EntityId _spotId, out EntityId _inspector)
		{
			if (m_spotInspectedBy.ContainsKey(_spotId))
			{
				_inspector = m_spotInspectedBy[_spotId];
				return true;
			}
			_inspector = EntityId.InvalidId;
			return false;
		}
		#endregion
	}
}
