using System;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.HUD
{
    /// <summary>
    /// This class is used to logically drive a UIUnitFrameBehaviour, displaying the target currently hit by the hero (if any).
    /// </summary>
    public class UIEnemyUnitFrame : UIUnitFrame<UIEnemyUnitFrameBehaviour>
    {
        /// <summary>
        /// return if the Ui element is initially visible.
        /// </summary>
        public override bool InitiallyVisible
        {
            get { return false; }
        }

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.EnemyUnitFrame; }
        }

        /// <summary>
        /// Shows this instance.
        /// </summary>
        protected override void Show(EntityId _entityId)
        {
            // base.Show runs first. The frame becomes visible only after name, health and buffs
            // are filled in.
            base.Show(_entityId);

            IActiveBuff[] vBuffs = UiMain.Instance.LogicInterface.GetBuffs(_entityId);
            string name = UiMain.Instance.LogicInterface.GetUnitName(_entityId);
            float normalizedHealth = UiMain.Instance.LogicInterface.GetNormalizedHealth(_entityId);
            UnitFrameBehaviour.Show(name, normalizedHealth, vBuffs);

            SetVisible(true);
        }

        public override void OnMissionLoaded()
        {
            base.OnMissionLoaded();
            if (IsActive == false)
            {
                return;
            }

            // The listener is added only when active. OnMissionUnload removes it under the same
            // check, so adds and removes stay paired.
            UiMain.Instance.LogicInterface.AddListener<CombatUiEvent>(OnCombatUiEvent);
        }

        public override void OnMissionOutroStarted()
        {
            base.OnMissionOutroStarted();
            // The frame is hidden when the outro starts, without checking IsActive.
            Hide();
        }

        public override void OnMissionUnload()
        {
            if (IsActive == false)
            {
                return;
            }

            base.OnMissionUnload();
            UiMain.Instance.LogicInterface.RemoveListener<CombatUiEvent>(OnCombatUiEvent);
        }

        /// <summary>
        /// Called when the hud is updating the combat state with a new target.
        /// </summary>
        private void OnCombatUiEvent(CombatUiEvent _message)
        {
            switch (_message.Type)
            {
                case CombatUiEvent.EType.Select:
                    // A null target, or one without portrait data, hides the frame, so a target
                    // that cannot be shown still clears the previous one.
                    if (_message.Target != null && HasValidPortraitData(_message.Target.Id))
                    {
                        Show(_message.Target.Id);
                    }
                    else
                    {
                        Hide();
                    }
                    break;

                case CombatUiEvent.EType.Exit:
                    // Only the shown unit leaving combat hides the frame. Other units leaving have
                    // no effect.
                    if (CurrentTargetId == _message.Target.Id)
                    {
                        // Check to see if the displayed target has exited the combat state. Clear combat target if so.
                        Hide();
                    }
                    break;

                case CombatUiEvent.EType.Hit:
                    // Hits on any unit arrive here, and UpdateHealth drops those that are not for
                    // the current target. Event types that are not listed are ignored.
                    UpdateHealth(_message.Target.Id);
                    break;
            }
        }

        /// <summary>
        /// Displays a new health value for this unit frame.
        /// </summary>
        private void UpdateHealth(EntityId _entityId)
        {
            // Not the one I'm looking for, just ignoring the update.
            if (_entityId != CurrentTargetId)
            {
                // Health is normalised, as in Show.
                return;
            }

            // Update health
            UnitFrameBehaviour.Health = UiMain.Instance.LogicInterface.GetNormalizedHealth(_entityId);
        }
    }
}
