/*
 * Connects the shared hotspot touch handling to benches. Kill and leave requests go to the
 * BenchManager of the HotspotService, and the enemy selection is read from and written to the
 * player's KillFromBench component.
 */
using SharedBaseLib.Core;
using SolraDor.Messenger;

namespace SolraDor.Acier {
	public class BenchInterpreter : HotspotInterpreter {
		#region accessors

		protected override bool OnKillFromHotspot(Assets.Scripts.Mission.Logic.EntityId _id)
		{
			return SolraDor.Utils.Singleton<Assets.Scripts.Mission.Motion.Hotspots.HotspotService>.Instance.BenchManager.OnKillFromHideout(_id);
		}

		protected override bool OnLeaveHotspot(UnityEngine.Vector3 _destination)
		{
			// Leaves toward the given world point on behalf of the player entity.
			return SolraDor.Utils.Singleton<Assets.Scripts.Mission.Motion.Hotspots.HotspotService>.Instance.BenchManager.LeaveInteraction(Assets.Scripts.Mission.Logic.PlayerHelper.Entity, _destination);
		}

		protected override void OnSetSelectedEnemy(Assets.Scripts.Mission.Logic.Entities.EnemyCharacter _enemy)
		{
			global::LogicMain.PlayerEntity.KillFromBench.SelectedEnemy = _enemy;
			// After a manual pick, auto selection is turned off so the tapped enemy stays
			// selected.
			global::LogicMain.PlayerEntity.KillFromBench.AutoSelectionEnabled = false;
		}

		protected override Assets.Scripts.Mission.Logic.Entities.EnemyCharacter GetSelectedEnemy()
		{
			return global::LogicMain.PlayerEntity.KillFromBench.SelectedEnemy;
		}

		#endregion

		// public methods --------------------------------------------------

		#region constructors
		public BenchInterpreter() {
		}
		#endregion
	}
}
