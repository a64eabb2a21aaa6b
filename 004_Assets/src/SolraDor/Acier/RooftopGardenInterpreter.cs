using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.Hotspots;
using SolraDor.Utils;
using UnityEngine;

namespace SolraDor.Acier {
	/// <summary>
	/// Hotspot interpreter for rooftop gardens. It forwards kill, leave and enemy selection to the
	/// rooftop garden manager and to the player's kill-from-rooftop-garden state.
	/// </summary>
	public class RooftopGardenInterpreter : HotspotInterpreter {
		#region accessors
		protected override bool OnKillFromHotspot(EntityId _id)
		{
			return Singleton<HotspotService>.Instance.RooftopGardenManager.OnKillFromHideout(_id);
		}

		protected override bool OnLeaveHotspot(Vector3 _destination)
		{
			return Singleton<HotspotService>.Instance.RooftopGardenManager.LeaveInteraction(PlayerHelper.Entity, _destination);
		}

		protected override void OnSetSelectedEnemy(EnemyCharacter _enemy)
		{
			global::LogicMain.PlayerEntity.KillFromRooftopGarden.SelectedEnemy = _enemy;
			global::LogicMain.PlayerEntity.KillFromRooftopGarden.AutoSelectionEnabled = false;
		}

		protected override EnemyCharacter GetSelectedEnemy()
		{
			return global::LogicMain.PlayerEntity.KillFromRooftopGarden.SelectedEnemy;
		}

		#endregion
	}
}
