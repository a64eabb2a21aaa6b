/*
 * Tutorial step that completes when the mission selection manager switches to the sub-menu named
 * by GetNextSubMenu. Activate shows the optional PanelBlocker and subscribes to OnSubMenuChanged.
 * The handler is removed in Deactivate, on destroy, and once the target sub-menu is reached. As in
 * the screen-change variant, the click hooks are empty, so only a sub-menu change ends the step.
 */
using SolraDor.Utils;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;

namespace Assets.Scripts.UI.Tutorial.Flow.Bases
{
    public abstract class TutorialGotoMissionSubMenu : TutorialClickBase
    {
        #region Fields

        [UnityEngine.SerializeField]
        protected UIPanel PanelBlocker;

        #endregion

        public override void Activate()
        {
            base.Activate();

            Singleton<StateManager>.Instance.MissionSelectionManager.OnSubMenuChanged += OnSubMenuChanged;

            if( PanelBlocker != null )
            {
                PanelBlocker.gameObject.SetActive(true);
            }
        }

        public override void Deactivate()
        {
            // The handler is removed before the IsActive guard, so it is removed even when the
            // step is already inactive.
            Singleton<StateManager>.Instance.MissionSelectionManager.OnSubMenuChanged -= OnSubMenuChanged;

            if (!IsActive)
                return;

            base.Deactivate();

            if( PanelBlocker != null )
            {
                PanelBlocker.gameObject.SetActive(false);
            }
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();

            Singleton<StateManager>.Instance.MissionSelectionManager.OnSubMenuChanged -= OnSubMenuChanged;
        }

        #region private methods

        /// <summary>
        /// The event arguments are ignored and the manager's current SubMenuType is read instead.
        /// For example, TutorialContractsTab completes only on ContractMissions.
        /// </summary>
        private void OnSubMenuChanged(params object[] _params)
        {	
            if (Singleton<StateManager>.Instance.MissionSelectionManager.SubMenuType == GetNextSubMenu())
            {
                // The handler is removed before advancing, so it cannot fire again for this step
                // even if advancing changes the sub-menu.
                Singleton<StateManager>.Instance.MissionSelectionManager.OnSubMenuChanged -= OnSubMenuChanged;

                OnSubMenuChangedInternal();
            }
        }

        #endregion



        #region protectedmethods

        protected virtual void OnSubMenuChangedInternal()
        {
			UiMain.Instance.TutorialManager.NextStep( Category );
        }

        protected override void AddButtonToEventDelegate(UIWidget[] _widgets)
        {
            // we are higher up in hierarchy then buttons so we don't need to handle anything
        }

        protected override void RemoveButtonFromEventDelegate()
        {
            // we are higher up in hierarchy then buttons so we don't need to handle anything
        }

        /// <summary>
        /// The sub-menu whose selection completes this step.
        /// </summary>
        protected abstract MissionSelectionManager.EMissionMenu GetNextSubMenu();

        #endregion
    }
}
