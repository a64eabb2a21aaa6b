/*
 * Final assassin creation tutorial step. While active, it listens to the creation result events of
 * the serialized assassin details panel. A successful creation finishes the AssassinCreation
 * tutorial category, and the Mission screen opens once that finish completes through its
 * asynchronous callback.
 */
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Screens.AssassinNamingScreen;
using Assets.Scripts.UI.ScreenManager;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow
{
    public class TutorialAssassinCreateButtonFunctionality : TutorialFlowBase
    {
        #region Serialized fields
        [SerializeField]
        private UICreateAssassinDetails m_assassinDetails;
        #endregion

        #region Private vars

        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);

        #endregion

        #region Methods

        protected void Awake() { }

        /// <summary>
        /// m_assassinDetails must be assigned before activation, because it is dereferenced here
        /// without the null check the cleanup paths use.
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            m_assassinDetails.OnAssassinCreateFailed += OnAssassinCreateFailed;
            m_assassinDetails.OnAssassinCreateSuccess += OnAssassinCreateSuccess;
        }

        public override void Deactivate()
        {
            if (!IsActive)
            {   // prevent double de-activation;
                return;
            }

            base.Deactivate();

            // Cleanup
            if (m_assassinDetails != null)
            {
                m_assassinDetails.OnAssassinCreateFailed -= OnAssassinCreateFailed;
                m_assassinDetails.OnAssassinCreateSuccess -= OnAssassinCreateSuccess;
            }
        }

        /// <summary>
        /// Repeats the unsubscription for objects destroyed while still active; removing a handler
        /// that was never added leaves a C# event unchanged.
        /// </summary>
        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();

            // Cleanup
            if (m_assassinDetails != null)
            {
                m_assassinDetails.OnAssassinCreateFailed -= OnAssassinCreateFailed;
                m_assassinDetails.OnAssassinCreateSuccess -= OnAssassinCreateSuccess;
            }
        }

        private void OnAssassinCreateSuccess()
        {
            SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.FinishCategory(Category, OnFinishedCategory);
        }

        /// <summary>
        /// Callback passed to FinishCategory, so the screen change waits until the category finish
        /// completes instead of running as soon as it is requested.
        /// </summary>
        private void OnFinishedCategory(System.IAsyncResult _ar)
        {
            Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.Mission, new UITweenHandle());
        }

        private void OnAssassinCreateFailed()
        {
            
        }
        #endregion

        #region from TutorialBase
        public override ETutorialCategory Category { get { return ETutorialCategory.TutCatAssassinCreation; } }
        public override STutorialFlowId Index { get { return m_index; } }
        public override string Name { get { return "Assassin Create Button"; } }
        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionDefaultCheck(this, false, false);
        }
        #endregion
    }
}
