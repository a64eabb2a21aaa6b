/*
 * Drives one row of the event or daily-quest list. It binds a UIEventBaseModel to its view
 * presenter and reward slots, shows the lock, checkbox and progress state, and runs the claim
 * flow. Initialize resets claim state and then calls UpdateController, which the parent screen
 * also calls on later refreshes. While a claim request is in flight, UpdateController only stores
 * the newest model, and the claim callback applies it once claiming ends. Clicks and successful
 * claims go up to listeners through OnItemClicked and OnItemClaimed, and
 * UIEventScreenChild.IsWaitingForItemClaim is raised and lowered around each claim.
 */
using System;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Models.DailyQuest;
using Assets.Scripts.UI.MVC.Models.Events;
using Assets.Scripts.UI.MVC.UIView.Events;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.Controllers.Events
{
    public class UIEventItemController : UIControllerBase
    {
        /// <summary>
        /// Raised with this row whenever any of its reward slots is clicked; the slot itself is not
        /// passed on.
        /// </summary>
        public Action<UIEventItemController> OnItemClicked { get; set; }
        /// <summary>
        /// Raised only after a successful claim; the bool is the model callback's
        /// extra-item-sent-to-inventory flag, not the main-item flag.
        /// </summary>
        public Action<UIEventItemController, bool> OnItemClaimed { get; set; }

        public UIEventBaseModel Model { get; private set; }

        public bool IsClaimed { get; private set; }

        public bool IsClaimable
        {
            // Reads false while no model is bound, so it can be queried before Initialize.
            get { return Model != null && Model.IsClaimable; }
        }

        public UIWidget ClaimButtonWidget
        {
            get { return m_itemView.ClaimButton; }
        }

        #region Serialized
        [CheckAssigned] [SerializeField] private UIEventItemViewPresenter m_itemView;

        [SerializeField]
        [CheckAssigned]
        private Misc.UIRewardItemController[] m_rewardItemsController;
        #endregion

        /// <summary>
        /// True from the start of a claim request until its callback runs; while set,
        /// UpdateController defers instead of applying.
        /// </summary>
        private bool m_isClaiming;

        /// <summary>
        /// Reused placeholder map for the progress headline; both keys are created in OnAwakeUnity
        /// and overwritten in UpdateCounter.
        /// </summary>
        private StringMapper m_progressMapper;

        /// <summary>
        /// Only the most recent model passed during a claim is kept; earlier ones are overwritten.
        /// </summary>
        private UIEventBaseModel m_modelAfterClaimingDone;

        /// <summary>
        /// Returns null when the index is at or past the slot count, e.g. index 3 with three slots.
        /// </summary>
        public Misc.UIRewardItemController GetRewardControllerByIndex(int _rewardIndex)
        {
            if (m_rewardItemsController.Length > _rewardIndex)
                return m_rewardItemsController[_rewardIndex];

            return null;
        }

        /// <summary>
        /// Pending claim state is dropped first so UpdateController applies the model immediately,
        /// and highlights are cleared after the slots have been rebuilt.
        /// </summary>
        public void Initialize(UIEventBaseModel _model)
        {
            Show();
            m_modelAfterClaimingDone = null;
            m_isClaiming = false;
            UpdateController(_model);
            ClearRewardItemHighlight();

            IsInitialized = true;
        }

        public void UpdateController(UIEventBaseModel _model)
        {
            // Deferring keeps the row from being rebound while reward claim animations run; the
            // claim callback replays the stored model.
            if (m_isClaiming)
            {
                m_modelAfterClaimingDone = _model;
                return;
            }

            // UIEventItemModel rows anchor the centre widget's right edge 446 units inside the
            // root's right side, other models 238, giving different room on the right.
            if (_model is UIEventItemModel)
            {
                m_itemView.CenterWidget.rightAnchor.Set(m_itemView.ViewRoot.transform, 1, -446f);
            }
            else
            {
                m_itemView.CenterWidget.rightAnchor.Set(m_itemView.ViewRoot.transform, 1, -238f);
            }

            // Applies the new anchor at once, before labels and rewards are set.
            m_itemView.CenterWidget.ForceUpdate(true);

            Model = _model;
            // UpdateData runs before any model property below is read.
            Model.UpdateData();
            UpdateRewardItems();
            IsClaimed = Model.IsClaimed;

            m_itemView.HeaderLabel = Model.HeaderText;
            m_itemView.ShowLockBackground = Model.IsLocked;
            m_itemView.ShowLockIcon = Model.IsLocked;
            m_itemView.ShowCheckBoxFrame = !Model.IsLocked;
            // The marker shows for claimed or claimable rows but never on locked ones.
            m_itemView.ShowChekBoxMarker = (IsClaimed || IsClaimable) && !Model.IsLocked;

            // Check marks are cleared on every slot, including slots hidden by UpdateRewardItems.
            for (int i = 0; i < m_rewardItemsController.Length; ++i)
            {
                m_rewardItemsController[i].IsCheckMarkVisible = false;
            }

            UpdateCounter();
        }

        /// <summary>
        /// Unlike ClearRewardItemHighlight, this also calls Close on each slot.
        /// </summary>
        public void DeselectRewardItem()
        {
            for (int i = 0; i < m_rewardItemsController.Length; ++i)
            {
                Misc.UIRewardItemController rewardController = m_rewardItemsController[i];
                rewardController.IsHighlighted = false;
                rewardController.Close();
            }
        }

        public void ClearRewardItemHighlight()
        {
            for (int i = 0; i < m_rewardItemsController.Length; ++i)
            {
                m_rewardItemsController[i].IsHighlighted = false;
            }
        }

        #region Events
        public void OnClaimClick()
        {
            // A click on a row that is not claimable, or whose model refuses the claim, only shows
            // the localized ineligible message.
            if (!Model.IsClaimable
                || !Model.CanClaimItem)
            {
                SolraDor.Utils.Singleton<Mission.UI.UiMain>.Instance.GetSubSystemByType<Mission.HUD.UIOnScreenMessage>()
                    .ShowMessage(LocalizationManager.Instance.Get(StringId.NGUI_PROGRESSION_INELIGIBLE_MESSAGE), false,
                        null);
                return;
            }
            // Set before the request so any update arriving meanwhile is deferred; the shared
            // counter gets one increment here and one decrement in the callback, whatever the
            // outcome.
            m_isClaiming = true;
            UIEventScreenChild.IsWaitingForItemClaim = true;
            // Wallet profile sync stays off while the claim is pending; the callback turns it back
            // on.
            UIScreenManager.Instance.SceneData.UIMenuBars.WalletHandler.ProfileSyncEnabled = false;
            Model.OnClaimItem((_successful, _wasItemSentToInventory, _wasExtraItemSentToInventory) =>
            {
                if (_successful)
                {
                    IsClaimed = true;

                    for (int i = 0; i < m_rewardItemsController.Length; ++i)
                    {
                        // Only slots the model flags play the claim animation; each is told
                        // whether the main item went to inventory.
                        var shouldPlayClaimAnimation = Model.ShouldPlayClaimAnimationForReward(i);
                        if (shouldPlayClaimAnimation)
                        {
                            m_rewardItemsController[i].ClaimReward(_wasItemSentToInventory);
                        }
                    }

                    if (OnItemClaimed != null)
                        OnItemClaimed(this, _wasExtraItemSentToInventory);
                    // While the coin animation is still playing, this callback leaves profile sync
                    // disabled.
                    if (!UIScreenManager.Instance.SceneData.RecivedItemMgr.IsCoinAnimationPlaying)
                    {
                        UIScreenManager.Instance.SceneData.UIMenuBars.WalletHandler.ProfileSyncEnabled = true;
                    }
                }
                else
                {
                    UIScreenManager.Instance.SceneData.UIMenuBars.WalletHandler.ProfileSyncEnabled = true;
                    IsClaimed = false;
                }

                // Cleared before replaying the deferred model, otherwise UpdateController would
                // just store it again.
                m_isClaiming = false;

                if (m_modelAfterClaimingDone != null)
                {
                    UpdateController(m_modelAfterClaimingDone);
                    m_modelAfterClaimingDone = null;
                }

                // The counter drops only after any deferred update has been applied, for both
                // outcomes.
                UIEventScreenChild.IsWaitingForItemClaim = false;
            });
        }
        #endregion

        #region MonoBehaviors
        public override void Show()
        {
            base.Show();
            gameObject.SetActive(true);
        }

        public override void Hide()
        {
            base.Hide();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Both placeholder keys start at 0; every slot uses the large coin texture for claim
        /// rewards and reports clicks to this row.
        /// </summary>
        protected override void OnAwakeUnity()
        {
            base.OnAwakeUnity();
            m_progressMapper = new StringMapper
            {
                {"value", 0},
                {"max_value", 0}
            };

            for (int i = 0; i < m_rewardItemsController.Length; ++i)
            {
                Misc.UIRewardItemController rewardItemController = m_rewardItemsController[i];
                rewardItemController.UseLargeCoinItemTextureAsClaimReward = true;
                rewardItemController.OnClicked += OnRewardItemClicked;
            }
        }

        /// <summary>
        /// Slots that are already destroyed or unassigned are skipped when unsubscribing.
        /// </summary>
        protected override void OnDestroyUnity()
        {
            base.OnDestroyUnity();

            for (int i = 0; i < m_rewardItemsController.Length; ++i)
            {
                Misc.UIRewardItemController rewardItemController = m_rewardItemsController[i];
                if (rewardItemController != null)
                    rewardItemController.OnClicked -= OnRewardItemClicked;
            }
        }

        /// <summary>
        /// Snaps any running view tween to its end state so the row is not left half-animated.
        /// </summary>
        protected override void OnDisableUnity()
        {
            if (m_itemView != null)
            {
                m_itemView.SetTweenToEnd();
            }
        }
        #endregion

        #region Private
        private void OnRewardItemClicked(Misc.UIRewardItemController _controller)
        {
            if (OnItemClicked != null)
                OnItemClicked(this);
        }

        /// <summary>
        /// Slots past the model's reward count are hidden, and rewards past the slot count are not
        /// shown: 2 rewards with 4 slots initialize slots 0–1 and hide 2–3.
        /// </summary>
        private void UpdateRewardItems()
        {
            int count = Model.RewardItemCount();
            for (int i = 0; i < count; ++i)
            {
                if (i < m_rewardItemsController.Length)
                    Model.InitializeRewardItem(i, m_rewardItemsController[i]);
            }
            for (int i = count; i < m_rewardItemsController.Length; ++i)
            {
                m_rewardItemsController[i].Hide();
            }

            m_itemView.AlignRewardContainer();
        }

        /// <summary>
        /// Progress text and bar are written only for rows that are not claimable; claimable rows
        /// keep whatever was last set.
        /// </summary>
        private void UpdateCounter()
        {
            var manager = LocalizationManager.Instance;

            m_itemView.ChangeViewState(Model.IsClaimable);

            m_itemView.IsClaimButtonEnabled = Model.IsClaimable && Model.CanClaimItem;

            if (!Model.IsClaimable)
            {
                m_itemView.HeaderDescription = Model.HeaderDescription;

                m_progressMapper["value"] = manager.GetInteger(Model.CurrentValue);
                m_progressMapper["max_value"] = manager.GetInteger(Model.MaxValue);
                var progressText = manager.Get(StringId.NGUI_PROGRESSION_PROGRESS_HEADLINE, m_progressMapper);
                // The float cast avoids integer division: 3 of 5 gives 0.6 rather than 0, and the
                // thumb shows until the current value reaches the max.
                m_itemView.EventProgress = Model.CurrentValue/(float) Model.MaxValue;
                m_itemView.EventProgressText = progressText;
                m_itemView.ShowProgressThumb = Model.CurrentValue < Model.MaxValue;
            }
        }
        #endregion
    }
}
