/*
 * Last contracts step on the mission screen. While active it takes over the highlighted button's
 * onClick. The existing delegates are saved and cleared, so a press only finishes the contracts
 * category. When that completes, OnStartMission runs the saved delegates so the button's own
 * action still happens. Removing the hook restores the saved delegates to onClick.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using Assets.Scripts.UI.Tutorial.Flow;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.UI.Tutorial.Flow.Contracts
{
    public class TutorialContractsDetails : TutorialButtonClickBase
    {
        #region Fields

        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideShopSelectItem);
        /// <summary>
        /// Holds the button's original click delegates while the tutorial owns the button.
        /// </summary>
        private readonly List<EventDelegate> m_callbacks = new List<EventDelegate>();

        #endregion

        public override string Name { get { return "TutorialContractsDetails"; } }

        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionDefaultCheck(this);
        }

        protected override void AddButtonToEventDelegate(UIWidget[] _widgets)
        {
            // The delegates are copied before clearing, and both happen before the base call runs.
            m_callbacks.AddRange(m_button.onClick);
            m_button.onClick.Clear();
            base.AddButtonToEventDelegate(_widgets);
        }

        protected override void RemoveButtonFromEventDelegate()
        {
            base.RemoveButtonFromEventDelegate();
            // Clears and then re-adds the saved delegates, putting the original list back on the
            // button.
            m_button.onClick.Clear();
            m_button.onClick.AddRange(m_callbacks);
        }

        protected override void OnClickInternal()
        {
            // OnStartMission runs only after finishing completes.
            UiMain.Instance.TutorialManager.FinishCategory( Category, OnStartMission);
        }

        private void OnStartMission(System.IAsyncResult _ar)
        {
            // Runs the saved delegates in their original order.
            for( int index = 0; index < m_callbacks.Count; index++ )
            {
                var callback = m_callbacks[index];
                callback.Execute();
            }
        }

        public override ETutorialCategory Category
        {
            get { return ETutorialCategory.TutCatMs26Contracts; }
        }

        public override STutorialFlowId Index { get { return m_index; } }

        public override EScreenID GetScreenId()
        {
            return EScreenID.Mission;
        }

        public override int GetHeaderText()
        {
            return 7138;
        }

        public override int GetDescriptionText()
        {
            return 7140;
        }
    }
}
