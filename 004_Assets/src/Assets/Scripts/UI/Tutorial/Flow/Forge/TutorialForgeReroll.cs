/*
 * Forge-tutorial step on the inventory screen that advances once a reroll has been made and the
 * forge popup has closed. The base's action-callback hooks attach OnReroll to
 * ItemInfoPopupHelper.OnReRollCallback. A reroll then registers OnModalScreenPopped on the screen
 * manager's onModalScreenPopped delegate. When a modal screen pops, the previous modal screen is
 * inspected. A forge popup leads through the virtual OnModalScreenPoppedInternal to NextStep; any
 * other popup rebuilds the click highlight. Deactivate and OnDestroyBase remove the modal
 * listener, and destroy also detaches OnReroll.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using SharedBaseLib.Core;
using SolraDor.Utils;
using Assets.Scripts.UI.Helpers.InfoPopup;

namespace Assets.Scripts.UI.Tutorial.Flow.Forge
{
    internal class TutorialForgeReroll : TutorialInfoPopUpBase
    {
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideForgeReroll);
        
        public override void Deactivate()
        {
            // An inactive step skips both the base deactivation and the listener removal.
            if (!IsActive) return;

            base.Deactivate();

            // Without this removal, later modal pops would still reach OnModalScreenPopped after
            // the step ends.
            EventDelegate.Remove(Singleton<UIScreenManager>.Instance.onModalScreenPopped, OnModalScreenPopped);
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();
            ItemInfoPopupHelper.OnReRollCallback -= OnReroll;
            EventDelegate.Remove(Singleton<UIScreenManager>.Instance.onModalScreenPopped, OnModalScreenPopped);
        }

        private void OnModalScreenPopped()
        {
            // The as-cast yields null when the previous modal screen is not a UIPopup or is
            // absent, and then nothing happens.
            UIScreen previousModalScreen = Singleton<UIScreenManager>.Instance.PreviousModalScreen;
            UIPopup popup = previousModalScreen as UIPopup;
            if (popup != null)
            {
                if (popup.CurrentContentType == UIPopup.EContentType.Forge)
                {
                    OnModalScreenPoppedInternal();
                }
                else
                {
                    // A popup other than the forge one closed: effects are cleared and the click
                    // widget is torn down and prepared again, restoring the step's highlight.
                    ClearEffects();
                    TidyUpClickWidget();
                    PrepareClickWidget();
                }
            }
        }

        protected virtual void OnModalScreenPoppedInternal()
        {
            // Virtual so a subclass can change what follows a closed forge popup; this version
            // passes null as the IAsyncResult to OnRerollFinished.
            OnRerollFinished(null);
        }

        protected override void OnClickInternal()
        {
            // A click only clears effects; advancing waits for the reroll and the forge popup
            // closing.
            ClearEffects();
        }

        protected override void AddActionCallback()
        {
            ItemInfoPopupHelper.OnReRollCallback += OnReroll;
        }

        protected override void RemoveActionCallback()
        {
            ItemInfoPopupHelper.OnReRollCallback -= OnReroll;
        }

        private void OnReroll(params object[] _params)
        {
            // Registered per reroll instead of at setup, so modal pops before the first reroll are
            // ignored; it stays until Deactivate or destroy removes it.
            EventDelegate.Add(Singleton<UIScreenManager>.Instance.onModalScreenPopped, OnModalScreenPopped);
        }

        private void OnRerollFinished(IAsyncResult _ar)
        {
            SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.NextStep(Category);
        }

        public override string Name { get { return "TutorialForgeReroll"; } }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideForge(this);
        }

        public override ETutorialCategory Category
        {
            get { return ETutorialCategory.TutCatMs25Forge; }
        }

        public override STutorialFlowId Index
        {
            get { return m_index; }
        }

        public override EScreenID GetScreenId()
        {
            return EScreenID.InventoryScreen;
        }

        public override int GetHeaderText()
        {
            return 6923;
        }

        public override int GetDescriptionText()
        {
            return 6933;
        }
    }
}
