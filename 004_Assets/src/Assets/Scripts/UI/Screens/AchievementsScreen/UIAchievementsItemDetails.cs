/*
 * Displays one achievement entry on the achievements screen, with its rank, description, counter
 * progress, reward and claim button, and runs the claim flow. Callers queue data through the
 * public UpdateChild, and LateUpdate applies it. Applying the data first resolves which rank to
 * show, then fills in the award, progress, header, container layout and icon texture, in that
 * order. A claim tap sends a blocked network request. On success, reward fly animations start and
 * are counted in WaitForAnimationCounter; when the count drops back to zero, the button and reward
 * display are refreshed. Queued data waits while a claim request is pending, and all state is
 * cleared on disable.
 */
namespace Assets.Scripts.UI.Screens.AchievementsScreen
{
    using SolraDor.Utils;
    using System;
    using System.Collections;
    using Assets.Scripts.Achievements;
    using Assets.Scripts.Audio;
    using Assets.Scripts.Database;
    using Assets.Scripts.Mission.HUD;
    using Assets.Scripts.Mission.UI;
    using Assets.Scripts.UI.Animations;
    using Assets.Scripts.UI.Behaviours;
    using Assets.Scripts.UI.Behaviours.Buttons;
    using Assets.Scripts.UI.Loading;
    using Assets.Scripts.UI.Localization;
    using Assets.Scripts.UI.NGUIExtensions;
    using Assets.Scripts.UI.NGUIExtensions.Tweens;
    using Assets.Scripts.UI.Network;
    using Assets.Scripts.UI.ScreenManager;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Types;
    using Assets.Scripts.UI.Utils;
    using Assets.Scripts.UI.Utils.Development;
    using Assets.Scripts.UI.Utils.Extensions;
    using UnityEngine;
    using AcierProtocol;
    using static AcierProtocol.AchievementMapping;

    #region UIAchievementsItemDetails

    public class UIAchievementsItemDetails : MonoBehaviour
    {
    #region Events

        /// <summary>
        /// Raised at the end of a successful claim with the definition that was claimed, after the
        /// reward animations have been started.
        /// </summary>
        public Action<Definition> OnItemClaimed;

    #endregion

        [CheckAssigned][SerializeField] private UIExtendedLabel m_headerLabel;
        [CheckAssigned][SerializeField] private UIExtendedLabel m_infoText;
        [CheckAssigned][SerializeField] private UIExtendedLabel m_extraAwardText;
        [CheckAssigned][SerializeField] private UISprite m_rewardIcon;
        [CheckAssigned][SerializeField] private UIExtendedLabel m_rewardValue;
        [CheckAssigned][SerializeField] private GameObject m_rewardContainer;
        [CheckAssigned][SerializeField] private ParticleSystem m_rewardParticle;
        [CheckAssigned][SerializeField] private UISprite m_awardType;
        [CheckAssigned][SerializeField] private UISprite m_awardProgressThumb;
        [CheckAssigned][SerializeField] private UIProgressBar m_awardProgress;
        [CheckAssigned][SerializeField] private UIExtendedLabel m_progressValue;
        [CheckAssigned][SerializeField] private GameObject m_goldFrame;
        [CheckAssigned][SerializeField] private UIWidget m_awardContainer;
        [CheckAssigned][SerializeField] private UIPortraitTexture m_awardItem;
        [CheckAssigned][SerializeField] private UITexture m_awardSimpleTexture;
        [CheckAssigned][SerializeField] private UISprite m_newIndicator;
        [CheckAssigned][SerializeField] private UIAchievementTexture m_achievementTexture;
        [CheckAssigned][SerializeField] private Animation m_achievementUpgradeEffect;
        [CheckAssigned][SerializeField] private ParticleEffectsToolDynamic m_claimEffect;
        [CheckAssigned][SerializeField] private AnimateAchievementHighlight m_highLight;
        [CheckAssigned][SerializeField] private UIAlignmentBox m_alignmentBox;
        [CheckAssigned][SerializeField] private GameObject m_buttonContainer;
        [CheckAssigned][SerializeField] private GameObject m_progressbarContainer;
        [CheckAssigned][SerializeField] private GameObject m_highlightFrame;
        [CheckAssigned][SerializeField] private BBTweenScale m_selectScaleTween;
        [CheckAssigned][SerializeField] private BBTweenAlpha m_selectHighlightTween;

        [CheckAssigned][SerializeField] private Texture[] m_awardRankFrames;

        [CheckAssigned][SerializeField] private UIButtonProxy m_claimButton;

        /// <summary>
        /// Values 0, 1 and 2 come from the number of ranks minus the shown rank index. They are
        /// used as the key into the achievement configurations and as the starting index into
        /// m_awardRankFrames.
        /// </summary>
        public enum EAchimentRank
        {
            Gold,
            Silver,
            Bronze
        }

        public string Id { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// True while any reward fly animation started by a successful claim has not reported
        /// completion. While true, the claim button stays disabled and the reward container stays
        /// hidden.
        /// </summary>
        public bool IsWaitingForClaimAnimation { get { return WaitForAnimationCounter > 0; } }
        /// <summary>
        /// Set from the claim tap until the server result arrives. While set, LateUpdate holds
        /// queued data back, so the definition and rank used by the claim callback cannot change
        /// underneath it.
        /// </summary>
        bool IsWaitingForClaimCallback { get; set; }
        int WaitForAnimationCounter
        {
            get { return m_waitForAnimationCounter; }
            // The setter drops repeated values and anything below zero, so a late decrement after
            // the count was reset directly to zero is ignored. Reaching zero through the setter
            // refreshes the claim button and rewards and plays the reward particle. The direct
            // assignments to the backing field in UpdateChild and OnDisable skip this refresh.
            set
            {
                if (m_waitForAnimationCounter == value || value < 0)
                    return;
                m_waitForAnimationCounter = value;

                if (m_waitForAnimationCounter == 0)
                    UpdateChildAfterAnimations(true);
            }
        }

        /// <summary>
        /// State for what is currently on screen. It is filled when queued data is applied and
        /// cleared in OnDisable.
        /// </summary>
        EAchimentRank m_currentRank;
        Definition m_achievementDef;
        AchievementDefinition m_achievementDBDef;
        RankDefinition m_rankDef;
        EAchievementState m_achievementState;
        long m_unlockTimeInSeconds;
        bool m_isUnRead;

        /// <summary>
        /// Pending data from the public UpdateChild. A non-null m_nextAchievementDef means
        /// LateUpdate still has to apply it.
        /// </summary>
        Definition m_nextAchievementDef;
        bool m_nextShowLastClaimed;
        bool m_nextShowNewAnimation;

        AchievementConfig m_achievementConfig;

        IAudioHandle m_audioClaim;

        int m_waitForAnimationCounter;

        /// <summary>
        /// Flags a sister item to pay an animation when 'UpdateChild' is called
        /// </summary>
        public void ShowNewAchievementAnimation()
        {
            if (m_nextAchievementDef != null || m_achievementDef == null)
            {
                m_nextShowNewAnimation = true;
                return;
            }

            m_nextShowNewAnimation = false;

            // The read flag is stored per rank, so reaching a new rank of the same achievement
            // plays the effect again.
            if (SolraDor.Utils.Singleton<LocalStorage>.Instance.IsAchievementRead(m_achievementDef.id, m_rankDef.idx))
                return;
            SolraDor.Utils.Singleton<LocalStorage>.Instance.SetAchievementRead(m_achievementDef.id, m_rankDef.idx);
            m_achievementUpgradeEffect.gameObject.SetActive(true);
            m_achievementUpgradeEffect.Play("AchievementUnlocked");
            m_highLight.gameObject.SetActive(true);
            StartCoroutine(m_highLight.AnimateHighlight(m_achievementConfig.EffectHighlightColor));
        }

        public void UpdateChild(Definition _achievementDef, bool _showLastClaimed, bool _showNewAnimation, int _index)
        {
            // Index is set at once, but the definition and flags take effect in the next
            // LateUpdate. Calling this twice in one frame keeps only the last values.
            Index = _index;

            m_nextAchievementDef = _achievementDef;
            m_nextShowLastClaimed = _showLastClaimed;
            m_nextShowNewAnimation = _showNewAnimation;
        }

        public void OnClaimTap()
        {
            // The button is enabled only by UpdateChildAfterAnimations. A disabled button with no
            // pending animation therefore means the loot templates reported no inventory space,
            // and only then is the on-screen message shown.
            if (m_claimButton.isEnabled)
            {
                IsWaitingForClaimCallback = true;
                // Wallet profile sync is turned off for the claim. It is turned back on here on
                // error or when no resource animation starts.
                Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.ProfileSyncEnabled = false;

                UINetworkAdaptor.BlockedNetworkRequest(_asyncCallback =>
                {
                    // The claim uses the id and rank index captured when the data was applied.
                    // Queued data cannot replace them until the callback clears the waiting flag.
                    Singleton<StateManager>.Instance.ProfileManager.ClaimAchievement(m_achievementDef.id, m_rankDef.idx, _asyncCallback, null);
                }, null, OnClaimAchievement);
            }
            else
            {
                if (IsWaitingForClaimAnimation == false)
                    UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId._4625), false, null);
            }
        }

    #region MonoBehaviour functions

        void Awake()
        {
            // Keeps the progress thumb in step with any change of the bar value, including changes
            // made by SetProgress.
            EventDelegate.Add(m_awardProgress.onChange, OnProgressChanged);
        }

        void OnDestroy()
        {
            // The null check covers the progress bar already having been destroyed, since
            // destroyed Unity objects compare equal to null.
            if (m_awardProgress != null)
            {
                EventDelegate.Remove(m_awardProgress.onChange, OnProgressChanged);
            }
        }

        void OnEnable()
        {
            // Counter updates only redraw progress for the data already applied. The subscription
            // is removed in OnDisable.
            Singleton<StateManager>.Instance.AchievementsManager.CountersUpdated += OnCounterUpdated;
            m_audioClaim = AudioManager.Instance.CreateHandle(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_dailyrewards_claim, ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadCurrent);
            m_audioClaim.Load();
        }

        void OnDisable()
        {
            // Clearing the pending definition means a re-enabled item shows nothing new until
            // UpdateChild is called again. The counter is cleared directly so no refresh runs on
            // this disabled item.
            m_rankDef = null;
            m_achievementDBDef = null;
            m_achievementDef = null;
            m_nextAchievementDef = null;
            m_nextShowLastClaimed = false;
            m_nextShowNewAnimation = false;
            m_achievementConfig = null;
            m_waitForAnimationCounter = 0;
            m_awardSimpleTexture.mainTexture = null;
            m_audioClaim.Unload();

            Singleton<StateManager>.Instance.AchievementsManager.CountersUpdated -= OnCounterUpdated;
        }

    #endregion

        void OnCounterUpdated()
        {
            SetProgress();
        }

        void OnProgressChanged()
        {
            // A claimed entry keeps the thumb hidden even though its bar is forced to full.
            if (m_achievementState != EAchievementState.Claimed)
            {
                m_awardProgressThumb.alpha = m_awardProgress.value > 0 ? 1 : 0;
            }
        }

        void OnClaimAchievement(IAsyncResult _ar)
        {
            IsWaitingForClaimCallback = false;

            // On error the button and data stay as they were, and only wallet sync is restored.
            if (_ar.IsError())
            {
                Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.ProfileSyncEnabled = true;
                return;
            }
            // Assigning zero refreshes the button and rewards only if animations from an earlier
            // claim were still counted.
            WaitForAnimationCounter = 0;
            m_claimEffect.createParticlesDynamically();
            m_audioClaim.Play();

            var recivedItemMgr = Singleton<UIScreenManager>.Instance.SceneData.RecivedItemMgr;
            var resoAnimationStarted = false;
            // Each resource template with a positive minimum amount adds one to the counter and
            // flies a coin from the reward icon, and its completion callback takes one away. For
            // example, two positive templates raise the count to 2, and the refresh runs when the
            // second animation finishes.
            m_rankDef.lootTemplates.DoForResourceTemplates(_template =>
            {
                if (_template.minResource.amount > 0)
                {
                    WaitForAnimationCounter++;
                    recivedItemMgr.StartReciveCoinAnimation(_template.minResource, m_rewardIcon.gameObject, null, false, null, () =>
                    {
                        WaitForAnimationCounter--;
                    }, true);
                    resoAnimationStarted = true;
                }
            });

            if (resoAnimationStarted == false)
            {
                Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.ProfileSyncEnabled = true;
            }
            // Only one item-style animation runs. The portrait award takes precedence, and the
            // codex texture is used only when it is the active award, both as set up by
            // SetAwardItem.
            if (m_awardItem.gameObject.activeInHierarchy)
            {
                WaitForAnimationCounter++;
                recivedItemMgr.StartReciveItemAnimation(m_awardItem, m_awardItem.gameObject, null, () =>
                {
                    WaitForAnimationCounter--;
                    AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_claim);
                }, null, UIButtonHeader.EHeaderType.Assassin);
            }
            else if (m_awardSimpleTexture.gameObject.activeInHierarchy)
            {
                WaitForAnimationCounter++;
                recivedItemMgr.StartReciveTextureAnimation(m_awardSimpleTexture, m_awardSimpleTexture.gameObject, null, UIButtonHeader.EHeaderType.Codex, () =>
                {
                    WaitForAnimationCounter--;
                    AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_claim);
                }, null);
            }

            //Raise claim event
            var handler = OnItemClaimed;
            if (handler != null)
            {
                handler(m_achievementDef);
            }
        }

    #region Update

        /// <summary>
        /// Queued data is applied in LateUpdate, so several UpdateChild calls in one frame lead to
        /// a single refresh.
        /// </summary>
        void LateUpdate()
        {
            UpdateChild();
        }

        void UpdateChild()
        {
            // Nothing is applied while a claim request is pending. The queued data stays and is
            // applied in the first LateUpdate after the callback.
            if (m_nextAchievementDef == null || IsWaitingForClaimCallback)
                return;

            m_achievementUpgradeEffect.gameObject.SetActive(false);
            m_highLight.gameObject.SetActive(false);

            // Switching to a different achievement drops the animation count left over from the
            // previous one. Later decrements from those animations are then ignored because the
            // setter rejects values below zero.
            if (m_achievementDef == null || m_achievementDef.id != m_nextAchievementDef.id)
                m_waitForAnimationCounter = 0;

            var achievementMgr = Singleton<StateManager>.Instance.AchievementsManager;

            m_achievementDef = m_nextAchievementDef;
            m_achievementDBDef = achievementMgr.GetAchievementDefinition(m_achievementDef.id);

            SetAchievementData(m_nextShowLastClaimed);

            // For example, with three ranks, index 1 gives 2 (Bronze) and index 3 gives 0 (Gold).
            // With a single rank, index 1 gives Gold. m_rankDef must already have been set by
            // SetAchievementData.
            m_currentRank = (EAchimentRank)(m_achievementDef.ranks.Length - m_rankDef.idx);
            m_achievementConfig = null;
            // If no configuration exists for the rank, the award type sprite keeps its previous
            // name and m_achievementConfig stays null.
            if (UIDataMapper.Instance.AchievementConfigurations.TryGetValue((int)m_currentRank, out m_achievementConfig))
            {
                if (m_currentRank == EAchimentRank.Gold && m_achievementDef.ranks.Length > 1)
                {
                    m_awardType.spriteName = m_achievementConfig.SingleRankSpriteName;
                }
                else
                {
                    m_awardType.spriteName = m_achievementConfig.MultiRankSpriteName;
                }
            }

            SetAwardItem();
            SetProgress();

            m_headerLabel.SetLocalizationKey((StringId)m_achievementDBDef.NameLocaKey.Key);
            m_newIndicator.gameObject.SetActive(m_isUnRead);
            SetContainerState();

            // The icon texture is reloaded only when Id differs from the incoming id. Id is not
            // assigned in this class.
            if (Id != m_nextAchievementDef.id)
            {
                StartCoroutine(UpdateAwardTexture());
            }

            // The pending definition is cleared before the deferred animation runs, so
            // ShowNewAchievementAnimation takes its direct path instead of deferring again.
            m_nextAchievementDef = null;
            m_nextShowLastClaimed = false;
            if (m_nextShowNewAnimation)
            {
                ShowNewAchievementAnimation();
            }

            UpdateChildAfterAnimations(false);
        }

        void UpdateChildAfterAnimations(bool _playEffect)
        {
            // Enabled only when the rank's loot fits the inventory and no claim animation is still
            // counting down.
            m_claimButton.isEnabled = m_rankDef.lootTemplates.HasInventorySpaceForLootTemplates() && !IsWaitingForClaimAnimation;

            SetRewards(_playEffect);
        }

    #endregion

    #region SetData

        /// <summary>
        /// Chooses the rank to show and its state. The last claimed rank is used when requested;
        /// otherwise the next available rank is used. A claimed rank that is neither the highest
        /// nor requested is skipped, and the following rank index is shown as Locked. If the
        /// achievement or a rank is not found, rank index 1 is shown as Locked.
        /// </summary>
        void SetAchievementData(bool _showLastClaimed)
        {
            var achievementMgr = Singleton<StateManager>.Instance.AchievementsManager;

            var idxToSearch = 1;
            //Reset
            m_rankDef = null;
            //Check if we have new achievements to claim/where we are
            m_isUnRead = false;
            m_unlockTimeInSeconds = 0;
            m_achievementState = EAchievementState.Locked;

            Achievement achievement=null;
            var catData = achievementMgr.GetAchievementCategoryData(m_achievementDef.categoryId);
            if (catData.IdToAchievements.TryGetValue(m_achievementDef.id, out achievement))
            {

                AchievementRank rank = null;
                if (_showLastClaimed)
                {
                    rank = achievement.GetLastClaimedAchievementRank();
                }
                else
                {
                    rank = achievement.GetNextAvailableAchievementRank();
                }

                if (rank != null)
                {
                    var isHighestRank = rank.idx == m_achievementDef.GetHighestRankIdx();
                    if (isHighestRank || _showLastClaimed || rank.state != EAchievementState.Claimed)
                    {
                        m_achievementState = rank.state;
                        m_unlockTimeInSeconds = rank.unlockDate;
                        m_isUnRead = rank.state == EAchievementState.Claimable;
                        m_rankDef = m_achievementDef.GetRankDefinitionByIdx(rank.idx);
                    }
                    else
                    {
                        // For example, when rank 1 is claimed and rank 2 exists, rank 2 is shown
                        // as Locked, with no unlock time and not marked unread.
                        idxToSearch = rank.idx + 1;
                    }
                }
            }

            if (m_rankDef == null)
            {
                m_rankDef = m_achievementDef.GetRankDefinitionByIdx(idxToSearch);
            }
        }

        /// <summary>
        /// Only the first condition of the rank is shown. The counter is clamped to its goal; for
        /// example, a counter of 25 with a goal of 10 shows 10 of 10 and a full bar. With no
        /// conditions, the bar shows 0 of 1.
        /// </summary>
        void SetProgress()
        {
            if (m_achievementDef == null)
                return;

            var achievementMgr = Singleton<StateManager>.Instance.AchievementsManager;

            var progressValue = 0L;
            var progressMax = 1L;
            ECounterType type = 0;
            if (m_rankDef.conditions.Length > 0)
            {
                var achievmentCondition = m_rankDef.conditions[0];
                progressMax = achievmentCondition.goal;
                progressValue = (long)Mathf.Min(achievementMgr.GetCounterValue(achievmentCondition.counterType), progressMax);
                type = achievmentCondition.counterType;
            }

            var progress = new UIAchievementGoal(progressValue, type);
            var progressMaxStringMapper = new UIAchievementGoal(progressMax, type);

            //Set Texts
            m_infoText.SetLocalizationKey((StringId)m_achievementDBDef.DescriptionLocaKey.Key, new StringMapper { { "goal", progressMaxStringMapper } });

            // A claimed rank shows its unlock date instead of a count, fills the bar, hides the
            // thumb and shows the gold frame.
            if (m_achievementState == EAchievementState.Claimed)
            {
                var claimedDate = ServerTimeManager.ToLocalTime(m_unlockTimeInSeconds);
                m_progressValue.SetLocalizationKey(StringId._5629, new StringMapper { { "date", new UIDate(claimedDate, UIDate.EDisplayType.DateTime) } });
                m_awardProgress.value = 1;
                m_awardProgressThumb.alpha = 0;
                m_awardProgress.gameObject.SetActive(true);
                m_goldFrame.SetActive(true);
            }
            else
            {
                m_progressValue.SetLocalizationKey(StringId._5630, new StringMapper { { "value", progress }, { "max_value", progressMaxStringMapper } });
                // For example, a counter of 3 with a goal of 10 gives 0.3 and a visible thumb.
                m_awardProgress.value = (float)progressValue / (float)progressMax;
                m_awardProgressThumb.alpha = m_awardProgress.value > 0 ? 1 : 0;
                m_goldFrame.SetActive(false);
            }

            // An empty bar is hidden entirely. This includes a locked rank whose counter is still
            // zero.
            m_awardProgress.gameObject.SetActive(m_awardProgress.value > 0);

            m_awardProgress.ForceUpdate();
        }

        void SetRewards(bool _playEffect)
        {
            // Because of short-circuit evaluation, the templates are not visited while animations
            // are counting or the rank is claimed, and the container is then hidden. With several
            // resource templates, each visit overwrites the same icon and amount label.
            if (IsWaitingForClaimAnimation == false && m_achievementState != EAchievementState.Claimed && m_rankDef.lootTemplates.DoForResourceTemplates(_template =>
            {
                CurrencyDescription currencyDef;
                if (UIDataMapper.Instance.CurrencyDescriptions.TryGetValue((int)_template.minResource.type, out currencyDef))
                {
                    m_rewardIcon.spriteName = currencyDef.SmallIconName;
                }
                m_rewardValue.text = LocalizationManager.Instance.GetInteger(_template.minResource.amount);
            }) > 0)
            {
                m_rewardContainer.SetActive(true);
                if (_playEffect)
                {
                    m_rewardParticle.Play(true);
                }
            }
            else
            {
                m_rewardContainer.SetActive(false);
            }
        }

        /// <summary>
        /// Every award widget is hidden first. Item templates, then module templates, then
        /// entitlement templates are tried, and the first kind whose pass returns more than zero is
        /// shown. A name key of -1 is looked up when a template has no name keys.
        /// </summary>
        void SetAwardItem()
        {
            var locaMgr = LocalizationManager.Instance;
            var itemName = string.Empty;

            m_awardContainer.gameObject.SetActive(false);
            m_awardItem.gameObject.SetActive(false);
            m_awardSimpleTexture.gameObject.SetActive(false);
            m_extraAwardText.UseLocalizedText = false;
            m_extraAwardText.text = string.Empty;

            if (m_rankDef.lootTemplates.DoForItemTemplateWrappers(_template =>
            {
                var nameId = _template.nameKeys.Length > 0 ? _template.nameKeys[0] : -1;
                itemName = locaMgr.Get((StringId)nameId);
                UIItemUtil.UpdateItemByLootTemplate(_template, false, m_awardItem);
            }) > 0)
            {
                m_awardItem.gameObject.SetActive(true);
                m_awardContainer.gameObject.SetActive(true);
            }
            else if (m_rankDef.lootTemplates.DoForModuleTemplateWrappers(_template =>
            {
                var nameId = _template.nameKeys.Length > 0 ? _template.nameKeys[0] : -1;
                StringMapper stringMapper = new StringMapper();
                _template.FillLootTemplatetringBuilder(ref stringMapper);
                itemName = locaMgr.Get((StringId)nameId, stringMapper);
                UIItemUtil.UpdateItemByLootTemplate(_template, false, m_awardItem);
            }) > 0)
            {
                m_awardItem.gameObject.SetActive(true);
                m_awardContainer.gameObject.SetActive(true);
            }
            else if (m_rankDef.lootTemplates.DoForEntitlementTemplateWrappers(_template =>
            {
                // The codex texture loads asynchronously, so its widgets are activated later by
                // SetupCodexTexture rather than in this branch.
                StartCoroutine(SetupCodexTexture(_template));
            }) > 0)
            {
                itemName = LocalizationManager.Instance.Get(StringId._3804);
            }

            // The extra award line is filled only for locked ranks. SetContainerState decides
            // afterwards whether the label itself is visible.
            if (!string.IsNullOrEmpty(itemName) &&
               m_achievementState == EAchievementState.Locked)
            {
                m_extraAwardText.SetLocalizationKey(StringId._5663, new StringMapper() { { "name", itemName } });
            }
        }

        /// <summary>
        /// Only codex entitlements get a texture. Any other entitlement leaves the award container
        /// hidden.
        /// </summary>
        IEnumerator SetupCodexTexture(LootTemplate _template)
        {
            if (_template.IsCodexEntitlement())
            {
                var codexDef = Singleton<StateManager>.Instance.CodexManager.GetCodexDefinitionByEntitlementGuid(_template.entitlementTemplate.gameIdGuid);
                // The thumbnail is prepared on the Main coroutine runner, and this item waits for
                // it before assigning the texture.
                yield return Main.Instance.StartCoroutine(codexDef.Thumbnail.PrepareAsync());

                Texture texture = codexDef.Thumbnail.AccessObject<Texture>();
                m_awardSimpleTexture.mainTexture = texture;
                m_awardSimpleTexture.gameObject.SetActive(true);
                m_awardContainer.gameObject.SetActive(true);
            }
        }

        void SetContainerState()
        {
            m_progressbarContainer.SetActive(false);
            m_extraAwardText.gameObject.SetActive(false);
            m_buttonContainer.SetActive(false);

            // Locked and claimed ranks show progress and the extra award text. Claimable ranks
            // show only the claim button. Any other state leaves all three hidden.
            switch (m_achievementState)
            {
                case EAchievementState.Locked:
                case EAchievementState.Claimed:
                    m_progressbarContainer.SetActive(true);
                    m_extraAwardText.gameObject.SetActive(true);
                    break;
                case EAchievementState.Claimable:
                    m_buttonContainer.SetActive(true);
                    break;
            }

            m_alignmentBox.RepositionNow = true;
        }
    #endregion

        IEnumerator UpdateAwardTexture()
        {
            // The rank is captured before the icon load yields, while the state and rank index are
            // read after it.
            int rank = (int)m_currentRank;

            LoadAnimationManager loadManager = Singleton<UIScreenManager>.Instance.SceneData.LoadAnimationManager;
            yield return StartCoroutine(loadManager.BeginLoadUnityResource(m_achievementDBDef.Icon, new LoadAnimationManager.SLoadObjectInfo(m_achievementTexture)));

            // Checked after the yield because OnDisable clears the definition while the load may
            // still be in progress.
            if (m_achievementDBDef != null)
            {
                float desaturaion = 0;
                if (m_achievementState == EAchievementState.Locked)
                {
                    // A locked first rank uses frame index 1, fully desaturated. Other locked
                    // ranks step one frame index up, clamped to 0 to 2. For example, locked rank 2
                    // of 3 gives a current rank of 1, so frame index 2 is used with no
                    // desaturation.
                    if (m_rankDef.idx == 1)
                    {
                        rank = 1;
                        desaturaion = 1;
                    }
                    else
                    {
                        rank = Math.Min(Math.Max(rank + 1, 0), 2);
                    }
                }
                m_achievementTexture.SetMaterialData(m_achievementDBDef.Icon.AccessObject<Texture>(), m_awardRankFrames[rank], desaturaion);
            }
        }
    }

    #endregion
}
