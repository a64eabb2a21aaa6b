/*
 * Button tutorial step that waits for a confirmation popup. A click only clears the highlight
 * effects, and the step advances when a modal popup whose content type matches GetPopupType
 * closes. Subclasses name that type and may override what happens on the match.
 */
using SolraDor.Utils;
using System.Collections.Generic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.ScreenManager;
using UnityEngine;

namespace Assets.Scripts.UI.Tutorial.Flow.Bases
{
    public abstract class TutorialButtonAndConfirmationBase : TutorialButtonClickBase
    {
        protected abstract UIPopup.EContentType GetPopupType();

        public override void Activate()
        {
            base.Activate();
            EventDelegate.Add(Singleton<UIScreenManager>.Instance.onModalScreenPopped, OnModalScreenPopped);
        }

        public override void Deactivate()
        {
            if (!IsActive)
            {   // prevent double de-activation;
                return;
            }

            base.Deactivate();
            EventDelegate.Remove(Singleton<UIScreenManager>.Instance.onModalScreenPopped, OnModalScreenPopped);
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();
            EventDelegate.Remove(Singleton<UIScreenManager>.Instance.onModalScreenPopped, OnModalScreenPopped);
        }

        /// <summary>
        /// Runs after every modal pop while the step is active; modals that are not a UIPopup are
        /// ignored.
        /// </summary>
        private void OnModalScreenPopped()
        {
            // Check if the screen that we just popped is the popup we wanted
            UIScreen prevModal = Singleton<UIScreenManager>.Instance.PreviousModalScreen;

            UIPopup prevModalPopup = prevModal as UIPopup;

            if (prevModalPopup != null)
            {
                // The popup closed, we are waiting for this confirmation
                if (prevModalPopup.CurrentContentType == GetPopupType())
                {
                    OnModalScreenPoppedInternal();
                }
                    // A different popup closed, stay in place
                else
                {
                    // A different popup closed, so the click widget is torn down and prepared
                    // again to put the highlight back on the button.
                    ClearEffects();
                    TidyUpClickWidget();
                    PrepareClickWidget();
                }
            }
        }

        protected virtual void OnModalScreenPoppedInternal()
        {
            // Default action on the matching popup: moves this category's tutorial on to its next
            // step.
            SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.NextStep(Category);
        }

        protected override void OnClickInternal()
        {
            ClearEffects();
        }
    }
}
