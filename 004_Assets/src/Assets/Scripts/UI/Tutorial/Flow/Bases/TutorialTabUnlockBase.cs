/*
 * Tutorial step that waits for a header tab's unlock change to finish. Activate looks up and
 * caches the header button for m_buttoinHeaderType, shows the scene's full-screen blocker and
 * subscribes OnButtonUnlockComplete. When that fires, the category moves to its next step.
 * Deactivate hides the blocker if the scene data still exists. OnDestroyBase removes the
 * subscription and drops the cached button.
 */
using SolraDor.Utils;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.UI.Tutorial.Flow.Bases
{
    public abstract class TutorialTabUnlockBase : TutorialFlowBase
    {
        #region Fields

        [UnityEngine.SerializeField]
        private UIButtonHeader.EHeaderType m_buttoinHeaderType;

        private UIButtonHeader m_buttonHeader;

        #endregion

        public override void Activate()
        {
            if (m_buttonHeader == null)
            {
                // The lookup runs only once. A null result would make the subscription below
                // throw.
                m_buttonHeader = Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.ButtonHeaderManager.GetButtonByHeaderType(m_buttoinHeaderType);
            }

            base.Activate();
            
            Singleton<UIScreenManager>.Instance.SceneData.FullScreenBlocker.SetActive(true);

			// The true argument registers the handler as one-shot, so it is removed after it first
			// fires.
			EventDelegate.Add(m_buttonHeader.OnUnlockChangeCompleted, OnButtonUnlockComplete, true);
        }

        public override void Deactivate()
        {
            base.Deactivate();

            // This is checked because SceneData or its blocker may already be gone when
            // deactivation happens during teardown.
            if (Singleton<UIScreenManager>.Instance.SceneData != null && Singleton<UIScreenManager>.Instance.SceneData.FullScreenBlocker != null)
            {
                Singleton<UIScreenManager>.Instance.SceneData.FullScreenBlocker.SetActive(false);
            }
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();

            if (m_buttonHeader != null)
            {
                // This removes the handler in case it never fired.
                EventDelegate.Remove(m_buttonHeader.OnUnlockChangeCompleted, OnButtonUnlockComplete);
            }
            m_buttonHeader = null;
        }

        private void OnButtonUnlockComplete()
        {
            UiMain.Instance.TutorialManager.NextStep( Category );
        }
    }
}
