/*
 * Tutorial step that completes when the screen manager reports a change to the screen named by
 * GetNextScreenId. Activate shows the optional PanelBlocker and subscribes to onScreenChanged. The
 * handler is removed on Deactivate, on destroy, and as soon as the target screen is reached. The
 * event-delegate hooks are empty, so no button click ends this step; only a screen change does.
 */
using SolraDor.Utils;
using System.Collections.Generic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.UI.Tutorial.Flow.Bases
{
    public abstract class TutorialGotoBase : TutorialClickBase
    {
        #region Fields

        [UnityEngine.SerializeField]
        protected UIPanel PanelBlocker;

        #endregion

        public override void Activate()
        {
            base.Activate();

            EventDelegate.Add(Singleton<UIScreenManager>.Instance.onScreenChanged, OnScreenChanged);

            if( PanelBlocker != null )
            {
                PanelBlocker.gameObject.SetActive(true);
            }
        }

        public override void Deactivate()
        {
            if (!IsActive)
                return;

            // The base tidy-up and popup hiding run first. The panel is hidden and the
            // subscription removed afterwards.
            base.Deactivate();

            if( PanelBlocker != null )
            {
                PanelBlocker.gameObject.SetActive(false);
            }

            EventDelegate.Remove(Singleton<UIScreenManager>.Instance.onScreenChanged, OnScreenChanged);
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();

            // The subscription is removed here as well, because the handler may still be
            // registered if the object is destroyed while active.
            EventDelegate.Remove(Singleton<UIScreenManager>.Instance.onScreenChanged, OnScreenChanged);
        }

        #region private methods

        /// <summary>
        /// Example: TutorialCodexTab returns CodexScreen. A change to any other screen leaves the
        /// handler subscribed, while reaching CodexScreen advances once. If GetNextScreenId returns
        /// Invalid, the first screen change of any kind advances.
        /// </summary>
        private void OnScreenChanged()
        {
            EScreenID currScreenId = Singleton<UIScreenManager>.Instance.CurrentScreenId;

            EScreenID nextScreenId = GetNextScreenId();

            // nextScreenId should be invalid if we want to use multiple screen changes
            if (nextScreenId == EScreenID.Invalid || currScreenId == nextScreenId)
            {
                OnScreenChangedInternal();

                // Removing the handler here keeps a later screen change from advancing the
                // category again.
                EventDelegate.Remove(Singleton<UIScreenManager>.Instance.onScreenChanged, OnScreenChanged);
            }
        }

        #endregion



        #region protectedmethods

        protected virtual void OnScreenChangedInternal()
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
        /// Returning EScreenID.Invalid makes any screen change complete the step.
        /// </summary>
        protected abstract EScreenID GetNextScreenId();
        #endregion
    }
}
