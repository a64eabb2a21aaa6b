/*
 * Tutorial step that runs the assassin creation flow. On activation it hides the assassin display
 * and the menu bars, opens the assassin selection screen and hides the back button. While it is
 * active, the back button shows only on the assassin creation screen. Deactivation restores the
 * display, menu bars and back button and drops the screen-change handler. OnDestroy drops that
 * handler too, in case the object goes away while still active.
 */
using SolraDor.Utils;
using System;
using AcierProtocol;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow;

namespace Assets.Scripts.UI.Tutorial
{
    public class AssassinCreationTutorial : TutorialFlowBase
    {
        /// <summary>
        /// Uses the same IntroMission flow id as TutorialAssassinCreateButtonFunctionality.
        /// </summary>
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);

        public override void Activate()
        {
            base.Activate();
            Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.gameObject.SetActive(false);
            // Registered before the screen change below, and removed again in Deactivate and
            // OnDestroy.
            EventDelegate.Add(Singleton<UIScreenManager>.Instance.onScreenChanged, OnScreenChanged);
            Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.AssassinSelection, new UITweenHandle(null, null));
            
            Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.Exclude();
            SetTitleHeaderAnchor();
            if (Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.BackButton != null)
            {
                Singleton<UIScreenManager>.Instance.SceneData.BackButton.gameObject.SetActive(false);
            }
            
        }

        public override void Deactivate()
        {
            if (!IsActive)
            {   // prevent double de-activation;
                return;
            }

            base.Deactivate();
            Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.gameObject.SetActive(true);
            EventDelegate.Remove(Singleton<UIScreenManager>.Instance.onScreenChanged, OnScreenChanged);
            Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.Show();
            ResetTitleHeaderAnchor();
            if (Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.BackButton != null)
            {
                Singleton<UIScreenManager>.Instance.SceneData.BackButton.gameObject.SetActive(true);
            }
        }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionDefaultCheck(this, false, false);
        }

        #region from TutorialBase

        public override ETutorialCategory Category { get { return ETutorialCategory.TutCatAssassinCreation; } }
        public override STutorialFlowId Index { get { return m_index; } }
        public override string Name { get { return "Assassin creation"; } }

        #endregion

        protected void OnDestroy()
        {
            // Covers destruction without a prior Deactivate, which would otherwise leave the
            // handler registered on the screen manager.
            EventDelegate.Remove(Singleton<UIScreenManager>.Instance.onScreenChanged, OnScreenChanged);
        }

        /// <summary>
        /// The back button is visible only on the AssassinCreation screen. Every other screen hides
        /// it, including the selection screen this tutorial opens.
        /// </summary>
        void OnScreenChanged()
        {
            EScreenID screenId = Singleton<UIScreenManager>.Instance.CurrentScreenId;
            if (screenId == EScreenID.AssassinCreation)
            {
                if (Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.BackButton != null)
                {
                    Singleton<UIScreenManager>.Instance.SceneData.BackButton.gameObject.SetActive(true);
                }
            }
            else
            {
                if (Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.BackButton != null)
                {
                    Singleton<UIScreenManager>.Instance.SceneData.BackButton.gameObject.SetActive(false);
                }
            }
        }

        private void SetTitleHeaderAnchor()
        {
        }

        private void ResetTitleHeaderAnchor()
        {
        }


    }
}
