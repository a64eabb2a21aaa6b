/*
 * Drives the player's own unit frame in the HUD. When a mission loads it shows the player's name,
 * health fraction, buffs, notoriety and alert level on the frame. After that, it refreshes health,
 * notoriety and alert level every frame until the mission ends, and it hides the frame when the
 * outro starts. Widget lookup, the buff listener and the current target id all come from the
 * shared unit-frame base.
 */
using AcierProtocol;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.HUD
{
	public class UIPlayerUnitFrame : UIUnitFrame<UIPlayerUnitFrameBehaviour>
	{
		/// <summary>
		/// The base class's Init fetches the widget by this type, so this value picks which HUD
		/// widget the frame drives.
		/// </summary>
		public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
		{
			get { return UIScreenWidgetManager.EUiScreenWidget.PlayerUnitFrame; }
		}

		public override void OnMissionLoaded()
		{
			base.OnMissionLoaded();
			if (!IsActive)
			{
				return;
			}

			// Showing the player's id makes it the frame's CurrentTargetId, so the base buff
			// handler passes on only the player's buffs.
			Show(Singleton<UiMain>.Instance.LogicInterface.PlayerId);
		}

		public override void OnMissionOutroStarted()
		{
			base.OnMissionOutroStarted();
			Hide();
		}

		public override void UpdateFrame(float _deltaTime)
		{
			// Once the mission has ended, the frame stops reading player stats.
			if (HasMissionEnded)
			{
				return;
			}
			base.UpdateFrame(_deltaTime);

			UnitFrameBehaviour.Health = GetPlayerHealth();
			var notoriety = Singleton<UiMain>.Instance.LogicInterface.PlayerNotoriety;
			var alertLevel = Singleton<UiMain>.Instance.LogicInterface.PlayerAlertLevel;
			UnitFrameBehaviour.SetNotoriety(notoriety, alertLevel);
		}

		protected override void Show(EntityId _entityId)
		{
			base.Show(_entityId);

			var buffs = Singleton<UiMain>.Instance.LogicInterface.GetBuffs(_entityId);

			var notoriety = Singleton<UiMain>.Instance.LogicInterface.PlayerNotoriety;
			var alertLevel = Singleton<UiMain>.Instance.LogicInterface.PlayerAlertLevel;

			var health = GetPlayerHealth();

			var playerName = Singleton<UiMain>.Instance.LogicInterface.PlayerName;

			UnitFrameBehaviour.Show(playerName, health, buffs, notoriety, alertLevel);
		}

		/// <summary>
		/// Health is shown as current over actual max health. For example, 30 of 120 gives 0.25.
		/// </summary>
		private static float GetPlayerHealth()
		{
			var playerStats = Singleton<UiMain>.Instance.LogicInterface.PlayerId.GetEntity<PlayerCharacter>().PlayerStats;
			var currentHealth = playerStats.Get_float(EStatType.Character_Conflict_Health);
			var currentMaxHealth = playerStats.Get_float(EStatType.Character_Conflict_ActualMaxHealth);
			var health = currentHealth/currentMaxHealth;
			return health;
		}
	}
}
