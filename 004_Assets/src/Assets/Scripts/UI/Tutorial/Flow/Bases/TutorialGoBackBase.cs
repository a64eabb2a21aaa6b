/*
 * Tutorial step whose click target is the scene's back button. Activate stops the button's own
 * back tap and points m_buttonWidget at it before base activation, so the highlight goes on the
 * back button. The tap then reaches OnClick through OnBeforeTapBack. A click finishes the
 * category. Only when that completes does OnFinishedCallback re-enable the back tap and trigger
 * the return to m_BackScreenID.
 */
using SolraDor.Utils;
using System;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.UI.Tutorial.Flow.Bases
{
    public abstract class TutorialGoBackBase : TutorialClickBase
    {
        #region Fields

        [UnityEngine.SerializeField]
        private EScreenID m_BackScreenID = EScreenID.Invalid;

        #endregion

        public override void Activate()
        {
            Singleton<UIScreenManager>.Instance.SceneData.BackButton.StopBackTapEvent = true;
            // This is set before base.Activate so it is in place when the click widget is
            // prepared.
            m_buttonWidget = Singleton<UIScreenManager>.Instance.SceneData.BackButton.GetComponent<UIWidget>();

            base.Activate();

            ActivateBackButton(true);
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();

            m_buttonWidget = null;
        }

        protected override void AddButtonToEventDelegate(UIWidget[] _widgets)
        {
            EventDelegate.Add(Singleton<UIScreenManager>.Instance.SceneData.BackButton.OnBeforeTapBack, OnClick);
        }

        protected override void RemoveButtonFromEventDelegate()
        {
            EventDelegate.Remove(Singleton<UIScreenManager>.Instance.SceneData.BackButton.OnBeforeTapBack, OnClick);
        }

        protected override void OnClickInternal()
        {
            // FinishCategory is used here instead of NextStep. The navigation waits for the
            // callback.
            UiMain.Instance.TutorialManager.FinishCategory( Category, OnFinishedCallback );
        }

        private void OnFinishedCallback(IAsyncResult ar)
        {
            // The tap is re-enabled before the trigger so the triggered go-back is not stopped.
            Singleton<UIScreenManager>.Instance.SceneData.BackButton.StopBackTapEvent = false;
            Singleton<UIScreenManager>.Instance.SceneData.BackButton.TriggerGoBack(m_BackScreenID);
        }
    }
}
