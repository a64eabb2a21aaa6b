/*
 * Controls the daily quest tab header. It picks the header text by whether the model carries a
 * rank quest chain. When it does, it shows one reward item, with a check mark and progress bar,
 * per quest in the chain. Reward item clicks are subscribed on awake and removed on destroy; each
 * click moves the highlight to the clicked item and raises the base class's OnItemClicked.
 * ClaimRewards forwards a claim to every reward item controller.
 */
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.MVC.Models.DailyQuest;
using Assets.Scripts.UI.MVC.Models.Misc;
using Assets.Scripts.UI.MVC.UIView.Events;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Utils.Development;
using AcierProtocol;
using static AcierProtocol.ProgressionQuests.RankQuests;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.Controllers.DailyQuest
{
    public class UIDailyQuestHeaderController : UITabButtonHeaderController
    {
        [CheckAssigned]
        [SerializeField]
        private UIEventHeaderViewPresenter m_headerView;

        [CheckAssigned]
        [SerializeField]
        private UIProgressBar[] m_questProgressBars;

        [SerializeField]
        [CheckAssigned]
        private UIRewardItemController[] m_rewardItemController;
        
        [SerializeField]
        [CheckAssigned]
        private UIAlignmentBox m_rewardAlignmentBox;

        /// <summary>
        /// Last clicked reward item, cleared by Initialize. DeselectRewardItem unhighlights and
        /// closes it.
        /// </summary>
        private UIRewardItemController m_currentSelected;
        
        private UIDailyQuestModel m_dailyQuestModel;
        
        public override void DeselectRewardItem()
        {
            if (m_currentSelected != null)
            {
                m_currentSelected.IsHighlighted = false;
                m_currentSelected.Close();
            }
        }

        public override void Initialize(UITabButtonModel _model)
        {
            m_currentSelected = null;

            UpdateController(_model); 
            IsInitialized = true;
        }

        public override void UpdateController(UITabButtonModel _model)
        {
            // The as-cast leaves the field null for any other model type. In that case the plain
            // quest description is shown, the reward box is hidden, and UpdateQuestStatus returns
            // at once.
            m_dailyQuestModel = _model as UIDailyQuestModel;
            
            bool isShowingRankQuest = m_dailyQuestModel != null && m_dailyQuestModel.RankQuest != null;
            
            m_rewardAlignmentBox.gameObject.SetActive(isShowingRankQuest);
            
            StringId headerStringID = Static.NewQuestDescription;
            
            if(isShowingRankQuest)
            {
                headerStringID = Static.NewRankQuestDescription;
            }
            
            m_headerView.HeaderDescription = LocalizationManager.Instance.Get(headerStringID);
            
            // A daily quest model without a rank quest stops here, leaving the reward items as
            // they were last set.
            if(m_dailyQuestModel != null && m_dailyQuestModel.RankQuest == null)
            {
                return;
            }
            
            UpdateQuestStatus();
            
            if(isShowingRankQuest)
            {
                // Lays the reward items out again after UpdateQuestStatus has shown or hidden some
                // of them.
                m_rewardAlignmentBox.RepositionNow = true;
            }
        }

        public override void Show()
        {
            base.Show();
            m_headerView.gameObject.SetActive(true);
        }

        public override void Hide()
        {
            base.Hide();
            m_headerView.gameObject.SetActive(false);
        }

        public void ClaimRewards(bool _isSentToInventory)
        {
            for (int i = 0; i < m_rewardItemController.Length; i++)
            {
                m_rewardItemController[i].ClaimReward(_isSentToInventory);
            }
        }
        
        protected override void OnAwakeUnity()
        {
            base.OnAwakeUnity();
            for (int i = 0; i < m_rewardItemController.Length; i++)
            {
                m_rewardItemController[i].OnClicked += OnRewardItemClicked;
            }
        }

        protected override void OnDestroyUnity()
        {
            base.OnDestroyUnity();
            m_dailyQuestModel = null;

            // Unity's overloaded null check skips reward items that were already destroyed.
            for (int i = 0; i < m_rewardItemController.Length; i++)
            {
                if (m_rewardItemController[i] != null)
                {
                    m_rewardItemController[i].OnClicked -= OnRewardItemClicked;
                }
            }
        }

        private void UpdateQuestStatus()
        {
            if(m_dailyQuestModel == null || m_dailyQuestModel.RankQuest == null)
            {
                return;
            }
            
            // Index i pairs the i-th quest with the i-th reward item and progress bar. Controllers
            // past the chain length, or whose quest is null, are hidden.
            Quest[] questLine = m_dailyQuestModel.RankQuest.questChain;
            
            for (int i = 0; i < m_rewardItemController.Length; i++)
            {
                if (questLine.Length > i && questLine[i] != null)
                {
                    var quest = questLine[i];

                    m_rewardItemController[i].Initialize(quest.reward);
                    
                    m_rewardItemController[i].IsCheckMarkVisible = quest.status == EQuestStatus.QUEST_STATUS_COMPLETED;
                    
                    if (m_questProgressBars.Length > i && m_questProgressBars[i] != null)
                    {
                        // Float division: a progress of 3 out of 5 times to perform gives 0.6. The
                        // progress bar array may be shorter than the reward array; missing entries
                        // are skipped.
                        m_questProgressBars[i].value = (float) quest.progress / quest.numberOfTimesToPerform;
                    }
                }
                else
                {
                    m_rewardItemController[i].Hide();
                }
            }
        }
        
        private void OnRewardItemClicked(UIRewardItemController _controller)
        {
            // Only a different previous item loses its highlight; clicking the same item again
            // keeps it.
            if (m_currentSelected != null && m_currentSelected != _controller)
            {
                m_currentSelected.IsHighlighted = false;
            }

            m_currentSelected = _controller;

            if (OnItemClicked != null)
            {
                OnItemClicked();
            }
        }
    }
}
