/*
 * Drives the in-mission movement widget: a walk/run toggle, a chased display, and a
 * flee-from-combat skill button. Init only finds the widget. InitLogic then resolves the flee
 * skill if the player has it, initialises the widget, subscribes to its profile tap, sets the
 * first state and shows it. While the mission is in progress, each frame handles the gamepad
 * switch button, refreshes the flee button, picks the profile, updates the icon and counts down
 * the walk/run delay. Flee takes priority over chased, and chased over walk/run. Tapping either
 * fires the flee skill or toggles the player's chosen speed.
 */
using System;
using AcierProtocol;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.Ingame.Behaviours.Skills;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.ScreenManager;
using SolraDor.Utils;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.UI;
using UnityEngine;
using CombatController = Assets.Scripts.Mission.Logic.CombatController;

namespace Assets.Scripts.Mission.HUD
{
    public class UIMovement : UISkillBase
    {
        #region Properties

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get
            {
                return UIScreenWidgetManager.EUiScreenWidget.Movement;
            }                
        }

        public override UIBaseBehaviour Details
        {
            get { return m_movementBehaviour; }
        }

        #endregion

        #region Events
        
        /// <summary>
        /// Removes the handler that InitLogic added, so a new widget can be wired on the next
        /// scene.
        /// </summary>
        public override void OnSceneUnload()
        {
            base.OnSceneUnload();
            if (m_movementBehaviour != null)
            {
                m_movementBehaviour.OnTapChangeMoveProfile -= OnTapChangeMoveProfile;
            }
            m_movementBehaviour = null;
        }

        public override void OnMissionUnloaded()
        {
            if (!IsActive)
            {
                return;
            }

            base.OnMissionUnloaded();

            SetVisible(false);
        }

        /// <summary>
        /// Once the outro starts, the controller is hidden and the widget is told to exclude
        /// itself.
        /// </summary>
        public override void OnMissionOutroStarted()
        {
            base.OnMissionOutroStarted();

            if (!IsActive)
            {
                return;
            }

            SetVisible(false);
            if (m_movementBehaviour != null)
            {
                m_movementBehaviour.Exclude();
            }
        }

        public override void OnUIAlignmentChanged(bool _isRightHanded)
        {
            base.OnUIAlignmentChanged(_isRightHanded);
            
            if(m_movementBehaviour != null)
            {
                m_movementBehaviour.OnUIAlignmentChanged(_isRightHanded);
            }
        }

        /// <summary>
        /// The tap is handled by state: in Flee it may fire the flee skill, in Chased it is
        /// ignored, and in any other state it toggles the chosen speed. The widget reference is
        /// used directly, which is safe because the handler is only subscribed when the widget
        /// exists.
        /// </summary>
        public void OnTapChangeMoveProfile()
        {
            if (m_movementBehaviour.CurrentState == UIMovementBehaviour.EProfile.Flee)
            {
                // Do not allow to trigger the 'run' mode if the mission enforces the flee mode
                if (UiMain.UIHideFleeOption)
                {
                    return;
                }
                // Note: this is the return from "optional flee" (not block), so this is not a "auto-Flee under fight". Therefore, trigger only if
                // in combat. Otherwise, this may flag the player as Fleeing while not in combat.
                if (CombatController.IsActive && TriggerSkill(m_skillFleeFromCombat))
                {
                    // Do not update while a skill is updating the Move state
                    m_delayWalkRunUpdateTimer = 0.2f;    // Ignore for 0.2s
                }
            }
            else if (m_movementBehaviour.CurrentState != UIMovementBehaviour.EProfile.Chased)
            {
                // Only Run becomes Walk; any other chosen speed, such as Crawl or SneakA, becomes
                // Run.
                EMovementSpeed newMoveback = UiMain.Instance.LogicInterface.PlayerChosenSpeed == EMovementSpeed.Run ? EMovementSpeed.Walk : EMovementSpeed.Run;
                UiMain.Instance.LogicInterface.SetPlayerSpeed(newMoveback);
            }
        }

        #endregion

        #region Behaviour methods

        public override void UpdateFrame(float _deltaTime)
        {
            base.UpdateFrame(_deltaTime);

            // Nothing runs outside the InProgress state, so the walk/run delay timer is also
            // frozen then.
            if (m_movementBehaviour == null || SolraDor.Utils.Singleton<MissionManager>.Instance.MissionState != global::Mission.EMissionState.InProgress)
            {
                return;
            }

            CheckInput();
            UpdateSkillButtonState(m_movementBehaviour.GetFleeSkillButton());
            UpdateMovementState();
            m_movementBehaviour.UpdateMovementIcon();

            // Decrease the timer
            if (!CombatController.IsActive && m_delayWalkRunUpdateTimer > 0)
            {
                // The timer only counts down outside combat. If flee fires during combat, the
                // walk/run profile stays on hold until combat ends and then for up to 0.2 more
                // seconds.
                m_delayWalkRunUpdateTimer -= _deltaTime;
            }
        }

        /// <summary>
        /// Gamepad press and release for the profile switch. A press marks m_gpWasPressed and
        /// presses the widget. A release counts only after a tracked press, and when UiMain is
        /// available the tutorial manager can refuse it, which leaves the press held.
        /// </summary>
        private void CheckInput()
        {
			// Prevent changing the controller state with gamepad input when behind an active modal screen
			if(Singleton<UIScreenManager>.Instance.CurrentModalScreen != null
                || Singleton<UIScreenManager>.Instance.CurrentScreen != null
                || OptionsScreenHelper.IsOptionsScreen())
			{
				m_movementBehaviour.ClearPressedState();
                return;
			}

            // While the widget is hidden, gamepad input is ignored but any tracked press is kept.
            if (!m_movementBehaviour.MovementWidget.isVisible)
                return;

            GamepadWrapper gamepad = AcierInputHandler.Instance.Gamepad;
            bool pressInput = gamepad.SwitchProfileDown;
            if (pressInput)
            {
                m_gpWasPressed = true;
                m_movementBehaviour.OnPress(true, false);
            }

            if (!m_gpWasPressed)
                return;

            bool releaseInput = gamepad.SwitchProfileUp;
            if (releaseInput && UiMain.IsAvailable)
            {
                releaseInput = UiMain.Instance.TutorialManager.GotInput(m_movementBehaviour.gameObject, "OnPress", false);
            }
            if (releaseInput)
            {
                m_movementBehaviour.OnPress(false, false);
                m_gpWasPressed = false;
            }
        }

        /// <summary>
        /// The flee skill is never reported as abortable by this controller.
        /// </summary>
        protected override bool CanBeAborted(Enum<SkillTypes> _skill)
        {
            return false;
        }

        /// <summary>
        /// Only the widget lookup happens here. If the cast fails, the reference stays null and
        /// InitLogic leaves IsInitialized false.
        /// </summary>
        protected override void Init()
        {
            if (m_movementBehaviour != null)
            {
                return;
            }
            
            var behaviour = SolraDor.Utils.Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);
            if (behaviour != null)
            {
                m_movementBehaviour = behaviour as UIMovementBehaviour;
            }
        }

        protected override void InitLogic()
        {
            m_delayWalkRunUpdateTimer = 0;
            m_hideMovementController = false;
            // The skill is looked up by name and becomes Invalid when the player lacks it, which
            // turns off the Flee branch in UpdateMovementState.
            m_skillFleeFromCombat = SolraDor.Utils.Singleton<UiMain>.Instance.LogicInterface.Has(EnumExtensions.ToEnum<SkillTypes>("Flee_From_Combat")) ? EnumExtensions.ToEnum<SkillTypes>("Flee_From_Combat") : Enum<SkillTypes>.Invalid;

            if (m_movementBehaviour != null)
            {
                m_movementBehaviour.Init(m_skillFleeFromCombat);
                // This subscription is removed in OnSceneUnload.
                m_movementBehaviour.OnTapChangeMoveProfile += OnTapChangeMoveProfile;
                UpdateMovementState();
                m_movementBehaviour.Show();

                IsInitialized = true;
            }
        }

        /// <summary>
        /// Only events for the resolved flee skill update the flee button.
        /// </summary>
        protected override void OnSkillUpdate(SkillEvent _message)
        {
            if (_message.SkillType == m_skillFleeFromCombat)
            {
                OnSkillUpdateButton(_message, m_movementBehaviour.GetFleeSkillButton());
            }
        }



        /// <summary>
        /// Picks the profile in priority order: Flee when the flee skill is valid and escape is
        /// allowed, otherwise Chased, otherwise Walk or Run. The last case applies only once the
        /// delay has run out and combat is not active; otherwise the state is left unchanged. The
        /// controller is hidden only when the flee case applies and the flee option is hidden.
        /// </summary>
        private void UpdateMovementState()
        {
            bool combatController = false;
            if (m_skillFleeFromCombat.IsValid
                && CombatController.IsPlayerEscapeAllowed)
            {
                if (UiMain.UIHideFleeOption)
                {
                    combatController = true;
                }

                UISkillButtonBaseBehaviour skillButton = m_movementBehaviour.GetFleeSkillButton();
                if (skillButton.CurrentSkillStatus == UISkillButtonBaseBehaviour.ESkillStatus.ActivatedCooldown)
                {
                    ILogicInterface skin = SolraDor.Utils.Singleton<UiMain>.Instance.LogicInterface;
                    int turnCurr = skin.GameTurn;
                    int coolDown = skin.GetCoolDownEnd(m_skillFleeFromCombat) - turnCurr;
                    // A button in ActivatedCooldown is shown as CoolDown with the turns remaining;
                    // for example, a cooldown ending on turn 12 at turn 9 shows 3.
                    skillButton.SetSkillState(UISkillButtonBaseBehaviour.ESkillStatus.CoolDown, coolDown, turnCurr);
                }

                m_movementBehaviour.HandleStateChange(UIMovementBehaviour.EProfile.Flee);
            }
            else if (SolraDor.Utils.Singleton<UiMain>.Instance.LogicInterface.IsPlayerBeingChased)
            {
                m_movementBehaviour.HandleStateChange(UIMovementBehaviour.EProfile.Chased);
            }
            else if (m_delayWalkRunUpdateTimer <= 0 && !CombatController.IsActive)
            {
                {
                    // Crawl, Walk and SneakA show the Walk profile; every other speed shows Run.
                    UIMovementBehaviour.EProfile newState = UIMovementBehaviour.EProfile.Run;
                    
                    EMovementSpeed playerSpeed = SolraDor.Utils.Singleton<UiMain>.Instance.LogicInterface.PlayerChosenSpeed;
                    switch (playerSpeed)
                    {
                        case EMovementSpeed.Crawl:
                        case EMovementSpeed.Walk:
                        case EMovementSpeed.SneakA:
                            newState = UIMovementBehaviour.EProfile.Walk;
                            break;
                    }

                    m_movementBehaviour.HandleStateChange(newState);
                }
            }

            // Visibility changes only when the hide flag flips, so the widget is not reset every
            // frame; InitLogic starts the flag at false.
            if (m_hideMovementController != combatController)
            {
                m_hideMovementController = combatController;
                SetVisible(!combatController);
            }
        }

        #endregion

        #region members

        private UIMovementBehaviour m_movementBehaviour;
        /// <summary>
        /// Seconds during which the walk/run refresh is held back after the flee skill fires.
        /// </summary>
        private float m_delayWalkRunUpdateTimer = 0;
        private Enum<SkillTypes> m_skillFleeFromCombat;
        private bool m_hideMovementController;
        /// <summary>
        /// True from a gamepad press until its release is accepted.
        /// </summary>
        private bool m_gpWasPressed = false;

        #endregion
    }
}
