/*
 * Connects the shared hotspot touch handling to haystacks. Kill and leave requests go to the
 * HaystackManager of the HotspotService, and the enemy selection uses the player's
 * KillFromHaystack component.
 */
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Mission.Utilities;
using SolraDor.Messenger;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace SolraDor.Acier {
	public class HaystackInterpreter : HotspotInterpreter {
		#region accessors
		protected override bool OnKillFromHotspot(EntityId _id)
		{
			return Singleton<HotspotService>.Instance.HaystackManager.OnKillFromHideout(_id);
		}

		protected override bool OnLeaveHotspot(Vector3 _destination)
		{
			return Singleton<HotspotService>.Instance.HaystackManager.LeaveInteraction(PlayerHelper.Entity, _destination);
		}

		protected override void OnSetSelectedEnemy(EnemyCharacter _enemy)
		{
			global::LogicMain.PlayerEntity.KillFromHaystack.SelectedEnemy = _enemy;
			// After a manual pick, auto selection is turned off so the tapped enemy stays
			// selected.
			global::LogicMain.PlayerEntity.KillFromHaystack.AutoSelectionEnabled = false;
		}

		protected override EnemyCharacter GetSelectedEnemy()
		{
			return global::LogicMain.PlayerEntity.KillFromHaystack.SelectedEnemy;
		}

		#endregion
	}
}
