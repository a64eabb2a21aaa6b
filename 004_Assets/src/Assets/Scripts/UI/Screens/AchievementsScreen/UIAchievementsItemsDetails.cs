/*
 * Fills a wrapping scroll list with one category's achievements, putting completed (claimable)
 * ones first, then focuses and animates unread ones one at a time. UpdateAchievementList splits
 * the category's definitions into two lists, and OnUpdateItem maps each wrap index onto them:
 * indices below the claimable count come from the claimable list, the rest from the remaining
 * list. Update drains a queue of unread claimable indices every 1.5 seconds and asks the container
 * to focus each one. The animation plays from OnItemFocused or, if the row is bound later, from
 * OnUpdateItem. Per-category state survives repeated updates of the same category and is cleared
 * on a category change or in OnDisable.
 */
namespace Assets.Scripts.UI.Screens.AchievementsScreen
{
    using System;
    using UnityEngine;
    using System.Collections.Generic;
    using Scripts.Achievements;
    using Assets.Scripts.Database;
    using Assets.Scripts.Engine;
    using Assets.Scripts.UI.Behaviours;
    using Assets.Scripts.UI.Interaction;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Utils;
    using Assets.Scripts.UI.Utils.Extensions;

    using SharedBaseLib.System.Extensions;

    public class UIAchievementsItemsDetails : MonoBehaviour
    {
        [SerializeField]
        private UIWidget m_anchorTarget = null;
        [SerializeField]
        private UIExtendedWrapContent m_wraperContainer = null;
        [SerializeField]
        private UIShareOnSocialMediaBehaviour m_shareOnSocialMedia = null;
        private const float c_animationNewAchievementWaitTime = 1.5f;

        /// <summary>
        /// Category shown by the last update; a different id on the next call resets the claimable
        /// list and the animation queue.
        /// </summary>
        private string m_lastCategoryId = String.Empty;

        /// <summary>
        /// Seconds until the next queued new achievement is focused; zero after a reset, so the
        /// first one starts on the next tick with a positive delta time.
        /// </summary>
        private float m_animateNewTimeLeft = 0;

        /// <summary>
        /// Wrap index waiting for its new-achievement animation, or -1 when none is pending;
        /// cleared once the animation is triggered so it plays only once.
        /// </summary>
        private int m_newItemAnimationIndex = -1;

        /// <summary>
        /// Queue of claimable-list indices for unread completed achievements; these are also wrap
        /// indices, because claimable items come first.
        /// </summary>
        private readonly List<int> m_newAchievementsIndex = new List<int>();
        /// <summary>
        /// Completed achievements shown at the top; kept across updates of the same category so
        /// earlier entries keep their positions and indices.
        /// </summary>
        private readonly List<AcierProtocol.AchievementMapping.Definition> m_claimableAchievementsDefList = new List<AcierProtocol.AchievementMapping.Definition>();
        private List<AcierProtocol.AchievementMapping.Definition> m_achievementsDefList = new List<AcierProtocol.AchievementMapping.Definition>();
        /// <summary>
        /// Handlers are attached before Init so callbacks raised while the container initialises
        /// are not missed.
        /// </summary>
        void Awake()
        {
            this.m_wraperContainer.OnUpdateItem += OnUpdateItem;
            this.m_wraperContainer.OnItemCreated += OnItemCreated;
            this.m_wraperContainer.Init();
        }

        /// <summary>
        /// Rebuilds both lists for the category. With _shouldReposition the item count is reset and
        /// the view scrolled back to the start; otherwise rows already bound (Index &gt;= 0) are
        /// rebound in place and the scroll position is kept. Ends with one Update call so a pending
        /// focus can begin without waiting for the next frame.
        /// </summary>
        public void UpdateAchievementList(AchievementCategoryData _categoryDate, bool _shouldReposition = true)
        {
            // reset
            if (this.m_lastCategoryId != _categoryDate.CategoryId)
            {
                this.m_animateNewTimeLeft = 0f;
                this.m_newItemAnimationIndex = -1;
                this.m_newAchievementsIndex.Clear();
                this.m_claimableAchievementsDefList.Clear();
                this.m_lastCategoryId = _categoryDate.CategoryId;
            }

            // Refilled on every call, unlike the claimable list, which is only cleared on a
            // category change.
            this.m_achievementsDefList.Clear();
            _categoryDate.GetAllAchievements(ref m_achievementsDefList);
            
            SortAndCollectDataFromAchievementsDefList();
            
            if (_shouldReposition)
            {
                // Total rows are claimable ones first, then the rest; e.g. 2 claimable and 5
                // others gives 7.
                this.m_wraperContainer.ItemCount = this.m_achievementsDefList.Count + this.m_claimableAchievementsDefList.Count;
                if (this.m_wraperContainer.ItemCount > 0)
                {
                    this.m_wraperContainer.WrapScrollView.ResetPosition();
                }

            }
            else
            {
                for (int i = 0; i < this.m_wraperContainer.Children.Count; ++i)
                {
                    UIAchievementsItemDetails entry = this.m_wraperContainer.Children[i].GetComponent<UIAchievementsItemDetails>();
                    if (entry.Index >= 0)
                    {
                        this.OnUpdateItem(this.m_wraperContainer.Children[i], entry.Index);
                    }
                }
            }

            this.Update();

        }

        /// <summary>
        /// Moves completed achievements out of the remaining list into the claimable list. Example:
        /// claimable empty, list [A completed unread, B open, C completed read]; A moves and index
        /// 0 is queued, B stays, C moves unqueued, giving claimable [A, C] and remaining [B], shown
        /// as A, C, B.
        /// </summary>
        private void SortAndCollectDataFromAchievementsDefList()
        {
            // Without this, items already claimable from an earlier update of the same category
            // would be appended to the claimable list a second time.
            this.m_achievementsDefList = this.m_achievementsDefList.Except(this.m_claimableAchievementsDefList); // remove already claimable once to display in the beginning
            AchievementsManager databaseFacade = StateManager.Instance.AchievementsManager;

            for (int i = 0; i < this.m_achievementsDefList.Count;)
            {
                AcierProtocol.AchievementMapping.Definition achievementMapEntry = this.m_achievementsDefList[i];
                AchievementCategoryData achievementCategoryData = databaseFacade.GetAchievementCategoryData(achievementMapEntry.categoryId);
                AcierProtocol.Achievement playerAchievement;
                // Definitions without a player entry in their category stay in the remaining list.
                if (achievementCategoryData.IdToAchievements.TryGetValue(achievementMapEntry.id, out playerAchievement))
                {
                    AcierProtocol.AchievementRank currentActiveRank = playerAchievement.GetNextAvailableAchievementRank();
                    if (currentActiveRank.state == AcierProtocol.EAchievementState.COMPLETED)
                    {
                        this.m_claimableAchievementsDefList.Add(this.m_achievementsDefList[i]);
                        bool isAchievementRead = LocalStorage.Instance.IsAchievementRead(achievementMapEntry.id, currentActiveRank.idx);
                        if (isAchievementRead == false)
                        {
                            // Index of the item just added to the claimable list, which equals its
                            // wrap index.
                            this.m_newAchievementsIndex.Add(this.m_claimableAchievementsDefList.Count - 1);
                        }

                        // Removing shifts the next item into slot i, so i is not advanced here.
                        this.m_achievementsDefList.RemoveAt(i);


                        continue;
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Each time the countdown drops below zero, the next queued index becomes pending, the
        /// timer restarts at 1.5 s and the container focuses that row. OnItemFocused is added as a
        /// one-shot handler for the end of the focus.
        /// </summary>
        void Update()
        {
            if (this.m_newAchievementsIndex.Count > 0)
            {
                this.m_animateNewTimeLeft -= RealTime.deltaTime;
                if (this.m_animateNewTimeLeft < 0)
                {

                    this.m_newItemAnimationIndex = this.m_newAchievementsIndex[0];

                    this.m_animateNewTimeLeft = UIAchievementsItemsDetails.c_animationNewAchievementWaitTime;
                    
                    EventDelegate.Add(m_wraperContainer.OnFocusFinishedEvent, OnItemFocused, true);
                    this.m_wraperContainer.SetFocusOnChildByIndex(this.m_newItemAnimationIndex);

                    this.m_newAchievementsIndex.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Plays the animation on the visible row with the pending index. If that row is not among
        /// the children, the index stays pending and OnUpdateItem plays it when the row is bound.
        /// </summary>
        void OnItemFocused()
        {
            for (int i = 0; i < this.m_wraperContainer.Children.Count; ++i)
            {
                Transform child = this.m_wraperContainer.Children[i];
                UIAchievementsItemDetails achievementchild = child.GetComponent<UIAchievementsItemDetails>();
                if (achievementchild.Index == this.m_newItemAnimationIndex)
                {
                    this.m_newItemAnimationIndex = -1;
                    achievementchild.ShowNewAchievementAnimation();
                    break;
                }
            }
        }

        /// <summary>
        /// Full reset, including the category id, so reopening the same category rebuilds the
        /// claimable list and queues unread items again.
        /// </summary>
        private void OnDisable()
        {
            this.m_lastCategoryId = String.Empty;
            this.m_animateNewTimeLeft = 0f;
            this.m_newItemAnimationIndex = -1;
            this.m_newAchievementsIndex.Clear();
            this.m_claimableAchievementsDefList.Clear();
            this.m_achievementsDefList.Clear();
        }

        /// <summary>
        /// Null checks cover the container or its children being destroyed first.
        /// </summary>
        void OnDestroy()
        {
            if (this.m_wraperContainer != null)
            {
                this.m_wraperContainer.OnUpdateItem -= OnUpdateItem;
                this.m_wraperContainer.OnItemCreated -= OnItemCreated;

                if (this.m_wraperContainer.Children != null)
                {
                    for (int i = 0; i < this.m_wraperContainer.Children.Count; ++i)
                    {
                        Transform child = this.m_wraperContainer.Children[i];
                        if (child != null)
                        {
                            UIAchievementsItemDetails achievementchild = child.GetComponent<UIAchievementsItemDetails>();
                            if (achievementchild != null)
                            {
                                achievementchild.OnItemClaimed -= OnAchievementItemClaimed;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs for each row object the container creates: stretches the row horizontally to the
        /// anchor target and forwards its claim events.
        /// </summary>
        void OnItemCreated(Transform _transform)
        {
            UIAchievementsItemDetails child = _transform.GetComponent<UIAchievementsItemDetails>();
            if (child != null)
            {
                UIWidget widget = child.GetComponent<UIWidget>();

                UIUtil.UpdateLeftAndRightAnchorsForTarget(widget, m_anchorTarget);
                child.OnItemClaimed += OnAchievementItemClaimed;
            }

        }

        /// <summary>
        /// Maps a wrap index to a definition: e.g. with 2 claimable items, index 1 is claimable[1]
        /// and index 4 is remaining[2]. Indices outside both lists leave the row unchanged.
        /// </summary>
        void OnUpdateItem(Transform _transform, int _index)
        {
            UIAchievementsItemDetails child = _transform.GetComponent<UIAchievementsItemDetails>();

            AcierProtocol.AchievementMapping.Definition itemDefinition = null;
            if (_index < this.m_claimableAchievementsDefList.Count)
            {
                itemDefinition = this.m_claimableAchievementsDefList[_index];
            }
            else
            {
                var trueindex = _index - this.m_claimableAchievementsDefList.Count;
                if (trueindex >= 0 && trueindex < this.m_achievementsDefList.Count)
                {
                    itemDefinition = this.m_achievementsDefList[trueindex];
                }
            }

            if (itemDefinition != null)
            {
                var shouldPlayAnimation = _index == this.m_newItemAnimationIndex;

                child.UpdateChild(itemDefinition, false, shouldPlayAnimation, _index);
                if (shouldPlayAnimation)
                {
                    this.m_newItemAnimationIndex = -1;
                }                
            }

        }

        void OnAchievementItemClaimed(AcierProtocol.AchievementMapping.Definition _claimedItem)
        {
            this.m_shareOnSocialMedia.OnAchievementClaimed(_claimedItem);
        }
    }
}
