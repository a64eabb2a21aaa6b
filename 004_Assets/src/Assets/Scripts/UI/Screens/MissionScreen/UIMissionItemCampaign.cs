/*
 * Shows one story-campaign mission in the mission list. UpdateCampaignMission stores the mission
 * and region, then computes the lock and completion state at once through UpdateGrantedStatus. It
 * also sets flags so that the next Update fills in the title, the level requirement, the reward
 * portraits and, if asked, the banner through NextFrameUpdateCampaignMission. UpdateMissionStatus
 * re-runs the state check and schedules another deferred refresh. A mission counts as unlocked
 * only when local progress data says its unlock was shown and the profile holds its required
 * entitlements. It counts as completed when the profile already owns entitlements from the current
 * rank's reward loot templates.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Loading;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.MissionScreen
{
	using Animation = UnityEngine.Animation;
	public class UIMissionItemCampaign : UIMissionItemBase
	{
		[CheckAssigned]
		[SerializeField]
		private UIExtendedLabel m_level;
		[CheckAssigned]
		[SerializeField]
		private BBTweenColor m_levelColorTween;
		[CheckAssigned]
		[SerializeField]
		private BBTweenColor m_mainColorTween;
		[SerializeField]
		[CheckAssigned]
		private UISprite m_checkMarkIcon;
		[SerializeField]
		[CheckAssigned]
		private BBTweenColor m_lockedIconColorTween;
		[CheckAssigned]
		[SerializeField]
		private UIWidget m_lootableContainer;
		[CheckAssigned]
		[SerializeField]
		private UIAlignmentBox m_lootableItemsBox;
		[CheckAssigned]
		[SerializeField]
		private UIPortraitTexture[] m_lootableItems;
		[CheckAssigned]
		[SerializeField]
		private Animation m_unlockMissionAnimation;
		[SerializeField]
		[CheckAssigned]
		private Animation m_completeMissionAnimation;
		/// <summary>
		/// When true, the next deferred refresh also reloads the banner. UpdateMissionStatus clears
		/// it unless a refresh is still pending, so a status-only refresh keeps the current image.
		/// </summary>
		private bool m_updateTexture;
		/// <summary>
		/// Resolved from the region definition in UpdateCampaignMission and passed to
		/// GetRegionBanner in UpdateTexture, so the banner depends on both RegionData and this
		/// option.
		/// </summary>
		private RegionDefinition.AppearanceOption m_appearanceOption;
		/// <summary>
		/// Set by UpdateCampaignMission and UpdateMissionStatus; Update consumes it, running
		/// NextFrameUpdateCampaignMission once per setting.
		/// </summary>
		private bool m_updateEntryDate;
		/// <summary>
		/// Recomputed by each UpdateGrantedStatus and reset to false first, so a locked mission
		/// always reports false here.
		/// </summary>
		public bool HasCompletedMission
		{
			get;
			private set;
		}

		public bool HasCompletedMissionChallenge
		{
			get;
			private set;
		}

		/// <summary>
		/// Mirrors WasCompletedShown from local storage; it is false when the mission has no
		/// progress data.
		/// </summary>
		public bool HasFinishedCompletedMissionAnimation
		{
			get;
			private set;
		}

		public MissionInfo MissionInfo
		{
			get;
			private set;
		}

		public StoryMissionRewardMapping.Entry RewardEntry
		{
			get;
			private set;
		}

		public Animation UnlockMissionAnimation => this.m_unlockMissionAnimation;

		public Animation CompleteMissionAnimation => this.m_completeMissionAnimation;

		protected override void OnAwake()
		{
			// Starts the item with an empty level label and with the check mark and loot container
			// hidden, before any mission is assigned.
			this.Clear();
		}

		public override void Clear()
		{
			base.Clear();
			this.m_level.text = string.Empty;
			this.m_checkMarkIcon.gameObject.SetActive(false);
			this.m_lootableContainer.gameObject.SetActive(false);
		}

		/// <summary>
		/// Status visuals change immediately, while the text and portraits wait for the next
		/// Update; both flags are set so that pass also reloads the banner.
		/// </summary>
		public void UpdateCampaignMission(MissionInfo _missionInfo, LocationSet _location, int _index)
		{
			this.Index = _index;
			this.ItemId = _missionInfo.baseName;
			this.MissionInfo = _missionInfo;
			this.RegionData = _location.GetRegionDefinition();
			this.m_appearanceOption = this.RegionData.GetRegionAppearanceOption(_missionInfo.regionAppearanceOption);
			this.UpdateGrantedStatus();
			long missionLevelRequirement = this.MissionInfo.GetMissionLevelRequirement();
			// The level label is shown only for a positive requirement, and its active state also
			// decides whether ActivateTweens touches the level color tween.
			this.m_level.gameObject.SetActive(missionLevelRequirement > 0);
			this.m_updateEntryDate = true;
			this.m_updateTexture = true;
		}

		public void UpdateMissionStatus()
		{
			// Nothing can be refreshed before UpdateCampaignMission has assigned a mission, or
			// after OnDestroyItem has cleared it.
			if (this.MissionInfo == null)
			{
				return;
			}
			this.UpdateGrantedStatus();
			this.ItemId = this.MissionInfo.baseName;
			long missionLevelRequirement = this.MissionInfo.GetMissionLevelRequirement();
			this.m_level.gameObject.SetActive(missionLevelRequirement > 0);
			// Example: UpdateCampaignMission followed by UpdateMissionStatus in the same frame
			// gives true && true, so the banner still loads. Once Update has run,
			// m_updateEntryDate is false, so this yields false and only the text and rewards
			// refresh.
			this.m_updateTexture = this.m_updateTexture && this.m_updateEntryDate;
			this.m_updateEntryDate = true;
		}

		protected override void SetActivated(bool _completeInstantly)
		{
			base.SetActivated(_completeInstantly);
			this.ActivateTweens(_completeInstantly);
		}

		protected override void SetDeActivated(bool _completeInstantly)
		{
			base.SetDeActivated(_completeInstantly);
			this.ActivateTweens(_completeInstantly);
		}

		/// <summary>
		/// Activation and deactivation both play forward, so the colors reached depend on the
		/// from/to values set elsewhere; a hidden level label's tween is left alone.
		/// </summary>
		private void ActivateTweens(bool _completeInstantly)
		{
			if (_completeInstantly)
			{
				if (this.m_level.gameObject.activeSelf)
				{
					this.m_levelColorTween.SetTweenToEnd();
				}
				this.m_mainColorTween.SetTweenToEnd();
				this.m_lockedIconColorTween.SetTweenToEnd();
			}
			else
			{
				if (this.m_level.gameObject.activeSelf)
				{
					this.m_levelColorTween.StartTweenPlayForward();
				}
				this.m_mainColorTween.StartTweenPlayForward();
				this.m_lockedIconColorTween.StartTweenPlayForward();
			}
		}

		private void UpdateGrantedStatus()
		{
			// A null result means no progress was recorded; it makes the mission locked and the
			// completion animation count as not finished.
			LocalStorage.IMissionProgressData missionProgressData = SolraDor.Utils.Singleton<LocalStorage>.Instance.GetMissionProgressData(this.MissionInfo.baseName);
			this.IsUnlocked = (missionProgressData != null && missionProgressData.WasUnlockShown && Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlements(this.MissionInfo.reqEntitlements));
			// Both flags are cleared before the unlocked check, so a locked mission never keeps
			// completion state from an earlier evaluation.
			this.HasCompletedMission = false;
			this.HasCompletedMissionChallenge = false;
			if (this.IsUnlocked)
			{
				this.RewardEntry = this.MissionInfo.GetMissionReward();
				StoryMissionRewardMapping.Entry.RankEntry currentRankNormalRewards = this.RewardEntry.GetCurrentRankNormalRewards();
				if (currentRankNormalRewards != null)
				{
					// Completion is inferred from owning entitlements that the current rank's
					// normal reward loot already grants, not from a stored completion flag.
					this.HasCompletedMission = currentRankNormalRewards.lootTemplates.HasEntitlementsFomLootTemplates();
				}
				StoryMissionRewardMapping.Entry.RankEntry currentRankChallengesRewards = this.RewardEntry.GetCurrentRankChallengesRewards();
				if (currentRankChallengesRewards != null)
				{
					this.HasCompletedMissionChallenge = currentRankChallengesRewards.lootTemplates.HasEntitlementsFomLootTemplates();
				}
			}
			this.HasFinishedCompletedMissionAnimation = (missionProgressData != null && missionProgressData.WasCompletedShown);
			// The check mark and the end sample of the completion animation appear only when the
			// mission is completed and its completion animation has been shown; otherwise the
			// animation is sampled at 0.
			this.m_checkMarkIcon.gameObject.SetActive(this.HasCompletedMission && this.HasFinishedCompletedMissionAnimation);
			this.m_completeMissionAnimation.SampleAnimation((!this.HasCompletedMission || !this.HasFinishedCompletedMissionAnimation) ? 0 : 1);
			// The lock icon is hidden once unlocked, and the unlock animation is sampled at 1 so
			// an unlocked item shows that animation's end state.
			this.m_lockedIconColorTween.gameObject.SetActive(!this.IsUnlocked);
			this.m_unlockMissionAnimation.SampleAnimation((!this.IsUnlocked) ? 0 : 1);
		}

		protected override void OnDestroyItem()
		{
			this.MissionInfo = null;
			this.m_appearanceOption = null;
		}

		/// <summary>
		/// Applies the deferred refresh at most once per flag setting, one Update after the data
		/// changed.
		/// </summary>
		private void Update()
		{
			if (this.m_updateEntryDate)
			{
				this.NextFrameUpdateCampaignMission();
				this.m_updateEntryDate = false;
			}
		}

		private void NextFrameUpdateCampaignMission()
		{
			this.m_title.text = this.MissionInfo.LocaName();
			long missionLevelRequirement = this.MissionInfo.GetMissionLevelRequirement();
			if (missionLevelRequirement > 0)
			{
				this.m_level.SetLocalizationKey(StringId.MISSION_LEVEL_COURAGE_REQ, new StringMapper
				{
					{
						"Unlock_Level",
						missionLevelRequirement
					}
				});
			}
			// Reward portraits are built only for unlocked missions, and the container stays
			// hidden when no slot was filled.
			bool hasRewardItems = false;
			if (this.IsUnlocked)
			{
				hasRewardItems = this.UpdateRewardItems();
			}
			this.m_lootableContainer.gameObject.SetActive(this.IsUnlocked && hasRewardItems);
			if (this.m_updateTexture)
			{
				base.StartCoroutine(this.UpdateTexture());
			}
		}

		/// <summary>
		/// Fills the portraits with normal rewards, skipped once the mission is completed, then
		/// with challenge rewards, skipped once the challenge is completed, continuing at the next
		/// free slot. Example: with 4 slots, 3 normal rewards and 2 challenge rewards, slots 0 to 2
		/// get normal rewards and slot 3 gets one challenge reward, and the result is true. Unused
		/// trailing slots are hidden.
		/// </summary>
		private bool UpdateRewardItems()
		{
			int filledSlots = 0;
			if (!this.HasCompletedMission)
			{
				StoryMissionRewardMapping.Entry.RankEntry currentRankNormalRewards = this.RewardEntry.GetCurrentRankNormalRewards();
				if (currentRankNormalRewards != null)
				{
					filledSlots += UIMissionItemCampaign.UpdateRewardItemsByLootTemplate(currentRankNormalRewards.lootTemplates, this.m_lootableItems, filledSlots);
				}
			}
			if (!this.HasCompletedMissionChallenge)
			{
				StoryMissionRewardMapping.Entry.RankEntry currentRankChallengesRewards = this.RewardEntry.GetCurrentRankChallengesRewards();
				if (currentRankChallengesRewards != null)
				{
					filledSlots += UIMissionItemCampaign.UpdateRewardItemsByLootTemplate(currentRankChallengesRewards.lootTemplates, this.m_lootableItems, filledSlots);
				}
			}
			for (int i = filledSlots; i < this.m_lootableItems.Length; i++)
			{
				this.m_lootableItems[i].gameObject.SetActive(false);
			}
			// Asks the alignment box to lay its children out again after their active states
			// changed.
			this.m_lootableItemsBox.RepositionNow = true;
			return filledSlots > 0;
		}

		/// <summary>
		/// Fills _items from _startItemCounter in a fixed order: item templates, mystery boxes,
		/// modules, then resources. Once the array is full, the remaining templates are still
		/// visited but ignored. Returns only the number this call filled. Example: start 2, array
		/// length 5 and 4 templates fill slots 2, 3 and 4 and return 3.
		/// </summary>
		public static int UpdateRewardItemsByLootTemplate(LootTemplate[] _lootTemplates, UIPortraitTexture[] _items, int _startItemCounter)
		{
			int itmeCounter = _startItemCounter;
			_lootTemplates.DoForItemTemplateWrappers(delegate(LootTemplate _template)
			{
				if (itmeCounter < _items.Length)
				{
					UIItemUtil.UpdateItemByLootTemplate(_template, false, _items[itmeCounter], 0f);
					_items[itmeCounter].gameObject.SetActive(true);
					itmeCounter++;
				}
			});
			_lootTemplates.DoForMysteryBoxTemplateWrappers(delegate(LootTemplate _template)
			{
				if (itmeCounter < _items.Length)
				{
					UIItemUtil.UpdateItemByLootTemplate(_template, false, _items[itmeCounter], 0f);
					_items[itmeCounter].gameObject.SetActive(true);
					itmeCounter++;
				}
			});
			_lootTemplates.DoForModuleTemplateWrappers(delegate(LootTemplate _template)
			{
				if (itmeCounter < _items.Length)
				{
					UIItemUtil.UpdateItemByLootTemplate(_template, false, _items[itmeCounter], 0f);
					_items[itmeCounter].gameObject.SetActive(true);
					itmeCounter++;
				}
			});
			_lootTemplates.DoForResourceTemplates(delegate(LootTemplate.ResourceTemplate _resource)
			{
				if (itmeCounter < _items.Length)
				{
					Resource maxResource = _resource.maxResource;
					// A resource reward is shown by the type of its maxResource only.
					UIItemUtil.UpdateResourceItem(maxResource.type, false, _items[itmeCounter], false, UIItemUtil.ItemUVCoordType.ENone, string.Empty, 0f);
					_items[itmeCounter].gameObject.SetActive(true);
					itmeCounter++;
				}
			});
			return itmeCounter - _startItemCounter;
		}

		private IEnumerator UpdateTexture()
		{
			// Clearing first keeps the previous mission's banner from showing while the new one is
			// resolved or loaded.
			this.m_texture.mainTexture = null;
			string imagePath;
			// A tutorial mapping entry with a non-empty path overrides the region banner and is
			// loaded synchronously from Resources, with no yield.
			if (SolraDor.Utils.Singleton<UIDataMapper>.Instance.TutorialMissionDescription.TryGetValue(this.MissionInfo.baseName, out imagePath) && !string.IsNullOrEmpty(imagePath))
			{
				Texture2D textureAtlas = (Texture2D)UnityEngine.Resources.Load(imagePath, typeof(Texture2D));
				this.m_texture.mainTexture = textureAtlas;
			}
			else
			{
				UnityResource resource = this.RegionData.GetRegionBanner(this.m_appearanceOption);
				LoadAnimationManager loadManager = Singleton<UIScreenManager>.Instance.SceneData.LoadAnimationManager;
				yield return base.StartCoroutine(loadManager.BeginLoadUnityResource(resource, new LoadAnimationManager.SLoadObjectInfo(this.m_texture)));
				// After the wait, the banner is looked up again and applied only if it is the same
				// resource, so a change to RegionData or m_appearanceOption during the load leaves
				// the texture untouched.
				UnityResource banner = this.RegionData.GetRegionBanner(this.m_appearanceOption);
				if (resource == banner)
				{
					this.m_texture.mainTexture = banner.AccessObject<Texture>();
				}
			}
		}
	}
}
