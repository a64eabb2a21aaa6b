using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Ingame;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.ScreenManager;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Mission.HUD
{
    /// <summary>
    /// Drives the action button. Press, hold and release go to the input handler's default action.
    /// While the skills wheel is open, the button shows the selected skill's icon.
    /// </summary>
    public class UIAction : UISkillBase
    {
        private UIActionBehaviour m_actionBehaviour;
        private UISkillsWheelBehaviour m_skillsWheelBehaviour;

        /// <summary>
        /// returns if the button is currently held down.
        /// </summary>
        public bool IsHoldDown { get; private set; }

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.Action; }
        }

        public override UIBaseBehaviour Details
        {
            get { return m_actionBehaviour; }
        }

        /// <summary>
        /// return if the Ui element is initially visible.
        /// </summary>
        public override bool InitiallyVisible
        {
            get { return true; }
        }

        #region IScreenManager

        /// <summary>
        /// This function is called when the scen is unloaded
        /// </summary>
        public override void OnSceneUnload()
        {
            base.OnSceneUnload();

            // These removals match the subscriptions in InitLogic, so no handler stays attached to
            // a behaviour that outlives the scene.
            if (m_actionBehaviour != null)
            {
                m_actionBehaviour.OnTriggerAction -= OnTriggerAction;
                m_actionBehaviour.OnPrepareAction -= OnPrepareAction;
                m_actionBehaviour.OnCancelAction -= OnCancelAction;
            }
            m_actionBehaviour = null;
        }

        public override void OnMissionUnloaded()
        {
            if (IsActive == false)
            {
                return;
            }
            
            base.OnMissionUnloaded();
            SetVisible(false);
        }

        public override void OnMissionEnded()
        {
            base.OnMissionEnded();
            // The hold is cleared, so the next mission never starts with the button held.
            IsHoldDown = false;
        }

        public override void OnMissionOutroStarted()
        {
            base.OnMissionOutroStarted();

            if (IsActive == false)
            {
                return;
            }

            SetVisible(false);

            // Set behavior into exclusion mode.
            if (m_actionBehaviour != null)
            {
                // After the button is hidden, the behaviour is put into exclusion mode.
                m_actionBehaviour.Exclude();
            }
        }

        #endregion

        /// <summary>
        /// reacts to changes from one handed mode to left handed and vice versa.
        /// </summary>
        /// <param name="_isRightHanded">
        /// Sets if the player is on right handed mode.
        /// </param>
        public override void OnUIAlignmentChanged(bool _isRightHanded)
        {
            base.OnUIAlignmentChanged(_isRightHanded);

            // Notify current action state handler for mirroring.
            if (m_actionBehaviour != null)
            {
                m_actionBehaviour.OnUIAlignmentChanged(_isRightHanded);
            }
        }

        /// <summary>
        /// called when the action is triggered.
        /// </summary>
        /// <returns>true if the event is handled.</returns>
        public bool OnTriggerAction()
        {
            IsHoldDown = false;
            return AcierInputHandler.Instance.TriggerDefaultAction();
        }

        /// <summary>
        /// called when the action is prepared.
        /// </summary>
        /// <returns>true if the event is handled.</returns>
        public bool OnPrepareAction()
        {
            // The flag is cleared first, so an open skills wheel leaves it false.
            IsHoldDown = false;

            // Ignore during selection to lock nothing.
            if (SkillsWheelOpen)
            {
                return false;
            }

            // The flag is set before the call, so UpdateFrame repeats the prepare every frame
            // until a trigger or a cancel clears it.
            IsHoldDown = true;
            return AcierInputHandler.Instance.PrepareDefaultAction();
        }

        /// <summary>
        /// Called when the action is canceled.
        /// </summary>
        /// <returns>true if the event is handled.</returns>
        public bool OnCancelAction()
        {
            // The hold ends even when the wheel is open and the cancel is not forwarded.
            IsHoldDown = false;

            // Ignore cancellation while selecting a skill.
            if (SkillsWheelOpen)
            {
                return false;
            }

            return AcierInputHandler.Instance.CancelDefaultAction();
        }

        #region BaseUI

        /// <summary>
        /// updates the skill value in the ui.
        /// </summary>
        /// <param name="_deltaTime">time of the current frame.</param>
        public override void UpdateFrame(float _deltaTime)
        {
            base.UpdateFrame(_deltaTime);
            // Input and icon updates run only while the mission is in progress.
            if (m_actionBehaviour == null || Singleton<MissionManager>.Instance.MissionState != global::Mission.EMissionState.InProgress)
            {
                return;
            }

            CheckInput();

            UpdateActionState();

            // Call action update if we're holding down.
            if (IsHoldDown)
            {
                // If the wheel opens during a hold, this call clears IsHoldDown and the repetition
                // stops.
                OnPrepareAction();
            }
        }

        /// <summary>
        /// reads input and creates/sends input messages.
        /// </summary>
        private void CheckInput()
        {
            GamepadWrapper gamepad = AcierInputHandler.Instance.Gamepad;

            bool actionButtonDown = gamepad.ActionDown;
            bool actionButtonUp = gamepad.ActionUp;

            UIIngamePopup popup = UiMain.Instance.GetSubSystemByType<UIIngamePopup>();

            // Closing the popup uses up the press. The pressed state is cleared so no release
            // follows for it.
            if (actionButtonDown && popup.IsClosedableByGamepad)
            {
                // If someone presses on the action button while an NMS etc is opened we close this.
                popup.OnPopupDismissed();
                m_actionBehaviour.ClearPressedState();
                return;
            }

            // If a modal screen is open we don't use input, such as quick time events, etc.
            if (UIScreenManager.Instance.CurrentModalScreen != null
                || UIScreenManager.Instance.CurrentScreen != null
                || OptionsScreenHelper.IsOptionsScreen())
            {
                // The pressed state is cleared, so a release after the screen closes does not
                // trigger an action.
                m_actionBehaviour.ClearPressedState();
                return;
            }

            // While the button is inactive, no press or release is processed and the pressed state
            // is kept.
            if (!m_actionBehaviour.gameObject.activeInHierarchy)
            {
                return;
            }

            // Resolve input, might cause a received up being ignored
            // we need this to activate 'PressedFingers' in UIBaseBehaviour
            if (actionButtonDown)
            {
                m_actionBehaviour.OnPress(true, false);
            }

            // Only send release when we're down -Regardless of gamepad status- to ensure we always receive release
            // A lot of tutorial trigger on release only however they NEED to see 'down' first!
            // this is to ensure it.
            if (m_actionBehaviour.IsButtonPressed)
            {
                // If tutorial didn't allow the input, we suppress the release!
                // this happens on red circle when a tutorial wants to see EnterCombat and triple taps (for example Tombs of Histria)
                if (actionButtonUp && UiMain.IsAvailable)
                {
                    // The tutorial can refuse the release. The button then stays pressed, and a
                    // later release is tried again.
                    actionButtonUp = UiMain.Instance.TutorialManager.GotInput(m_actionBehaviour.gameObject, "OnPress", false);
                }

                if (actionButtonUp)
                {
                    m_actionBehaviour.OnPress(false, false);
                }
            }
        }

        /// <summary>
        /// Must return whether or not the currently running skill can be aborted.
        /// </summary>
        protected override bool CanBeAborted(Enum<SkillTypes> _skill)
        {
            // Cannot be aborted by restarting, because it's already 'running' normally
            return false;
        }

        /// <summary>
        /// initializes the ui.
        /// </summary>
        protected override void Init()
        {
            // Once a behaviour is found, Init does nothing more. A missing widget or a failed cast
            // leaves the field null, so the lookup is tried again on the next call.
            if (m_actionBehaviour != null)
            {
                return;
            }

            UIBaseBehaviour behavior = UIScreenWidgetManager.Instance.GetWidgetByType(ScreenWidgetType);
            if (behavior != null)
            {
                m_actionBehaviour = behavior as UIActionBehaviour;
            }
        }

        protected override void InitLogic()
        {
            if (m_actionBehaviour != null)
            {
                m_actionBehaviour.OnTriggerAction += OnTriggerAction;
                m_actionBehaviour.OnPrepareAction += OnPrepareAction;
                m_actionBehaviour.OnCancelAction += OnCancelAction;
                m_actionBehaviour.Show();

                UpdateActionState();

                // IsInitialized is set only when the behaviour exists. The hold is cleared either
                // way.
                IsInitialized = true;
            }

            IsHoldDown = false;
        }

        protected override void OnSkillUpdate(SkillEvent _message)
        {
            // Do nothing for now, this "skill" is in fact something special; at least not clearly a skill.
        }

        private void UpdateActionState()
        {
            UISkillsWheelBehaviour wheelBehaviour = SkillsWheelBehaviour;

            bool skillsWheelOpen = wheelBehaviour != null && wheelBehaviour.IsOpen;
            if (skillsWheelOpen)
            {
                Texture2D iconTexture = null;
                bool iconEnabled = false;

                // With no selection, the Invalid icon is shown in the disabled state.
                UISkillButtonBehaviour selectedSkill = wheelBehaviour.SkillWheelBehaviour.CurrentSelected;
                if (selectedSkill != null)
                {
                    // There is a selected skill, prepare icon from there for action hint.
                    iconTexture = selectedSkill.GetSkillTexture();
                    iconEnabled = selectedSkill.IsSkillEnabled;
                }
                else
                {
                    // No selection, use "Invalid".
                    iconTexture = SolraDor.Utils.Singleton<IconManager>.Instance.GetTexture(IconMaterial.Invalid);
                }

                // Set texture and state for skill.
                m_actionBehaviour.HandleSkillTextureChange(iconTexture, iconEnabled);
            }
            else
            {
                // Get recommended action hint.
                IconMaterial icon = AcierInputHandler.Instance.GetDefaultActionIcon();

                // Default action hint.
                m_actionBehaviour.HandleIconChange(icon);
            }
        }

        private bool SkillsWheelOpen
        {
            get
            {
                UISkillsWheelBehaviour wheelBehaviour = SkillsWheelBehaviour;
                return wheelBehaviour != null && wheelBehaviour.IsOpen;
            }
        }

        private UISkillsWheelBehaviour SkillsWheelBehaviour
        {
            get
            {
                // The wheel is cached after the first hit. A null result is looked up again on
                // every access.
                if (m_skillsWheelBehaviour != null)
                {
                    return m_skillsWheelBehaviour;
                }

                UISkills skills = UiMain.Instance.GetSubSystemByType<UISkills>();
                m_skillsWheelBehaviour = skills.Details as UISkillsWheelBehaviour;
                return m_skillsWheelBehaviour;
            }
        }

        #endregion
    }
}
