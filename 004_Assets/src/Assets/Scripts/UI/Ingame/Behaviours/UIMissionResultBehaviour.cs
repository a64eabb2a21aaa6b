/*
 * Drives the end-of-mission debriefing screen. It shows the outcome label, the assassin's name,
 * classes and XP gains, reward slots in three rows (main, challenge and extra), and a checklist of
 * the main goal, challenges and additional objectives. Init builds the slide-in tweens and the
 * result data holder, SetMissionRewards stores reward data in that holder, and SetMissionData then
 * fills every widget, so the calls must come in that order for XP and rewards to appear. Filling
 * the rows and goal lists requests NGUI layout passes, and counters gather their completion
 * callbacks so the outer rewards table is laid out, and the main animation started, only once the
 * inner rows have settled. Tapping a reward slot opens an info popup and fades the mission details
 * out until the popup closes.
 */
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.CameraManager;
using Assets.Scripts.UI.Ingame.Behaviours.MissionResult;
using Assets.Scripts.UI.Ingame.Behaviours.Misc;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.LoadoutScreen;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.System.Extensions;
using System;
using System.Collections.Generic;
using SolraDor.Utils;
using AssassinExtensions = Assets.Scripts.UI.Utils.Extensions.AssassinExtensions;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
	using Animation = UnityEngine.Animation;
	/// <summary>
	/// Several members used here come from UIBaseResultBehaviour rather than this class, among them
	/// the retry and next-mission buttons, the mission name label, the main animation and the
	/// return-to-Animus event.
	/// </summary>
	public class UIMissionResultBehaviour : UIBaseResultBehaviour
	{
		[SerializeField]
		private UIMissionResultXpProgressBehaviour m_progressBehaviour;

		[SerializeField]
		private BBTweenAnimation m_objectiveTweenAnimation;

		[SerializeField]
		private BBTweenAnimation m_rewardTweenAnimation;

		[SerializeField]
		private UIPortraitTexture m_assassinPortrait;

		[SerializeField]
		private UIExtendedLabel m_missionResultLabel;

		[SerializeField]
		private UIExtendedLabel m_assassinClassNames;

		[SerializeField]
		private UIExtendedLabel m_assassinName;

		[SerializeField]
		private UIExtendedLabel m_xpFromMainGoalReceived;

		[SerializeField]
		private UIExtendedLabel m_xpFromChallengesReceived;

		[SerializeField]
		private UISprite m_missionIcon;

		[SerializeField]
		private UISprite m_missionIconBackground;

		/// <summary>
		/// Fixed pool of slots for main rewards; rewards beyond its length are not shown, because
		/// the fill methods stop at the array length.
		/// </summary>
		[SerializeField]
		private UIMissionRewardItemBehaviour[] m_mainRewardItems;

		[SerializeField]
		private UIMissionRewardItemBehaviour[] m_challengeRewardItems;

		[SerializeField]
		private UIMissionRewardItemBehaviour[] m_extraRewardItems;

		[SerializeField]
		private UIAlignmentBox m_extraRewardsRow;

		[SerializeField]
		private UIAlignmentBox m_mainRewardsRow;

		[SerializeField]
		private UIAlignmentBox m_challengeRewardsRow;

		[SerializeField]
		private UITable m_rewardsContainerTable;

		/// <summary>
		/// Set up in Init to slide the left container in from off the left edge to its laid-out
		/// position; the right tween does the same from the right edge.
		/// </summary>
		[SerializeField]
		private BBTweenPosition m_leftPositionTween;

		[SerializeField]
		private BBTweenPosition m_rightPositionTween;

		[SerializeField]
		private UIWidget m_leftContainer;

		[SerializeField]
		private UIWidget m_rightContainer;

		[SerializeField]
		private UIExtendedButton m_returnToAnimusButton;

		[SerializeField]
		private UIObjectiveBehaviour m_challenges;

		[SerializeField]
		private UIObjectiveBehaviour m_modifier;

		[SerializeField]
		private UICheckboxBehaviour m_mainGoal;

		[SerializeField]
		private UITable m_missionGoalsTable;

		[SerializeField]
		private UIScrollView m_missionGoalsScrollView;

		[SerializeField]
		private InfoPopup.UIInfoPopup m_infoPopup;

		/// <summary>
		/// Faded out (played in reverse) while a reward info popup is open and played forward again
		/// once the popup has closed.
		/// </summary>
		[SerializeField]
		private BBTweenAlpha m_missionDetailsTweenAlpha;

		/// <summary>
		/// The reward slot whose info popup is open, or null when none is; it is shared by the
		/// click handler and both popup close callbacks.
		/// </summary>
		private UIMissionRewardItemBehaviour m_currentSelectedItem;

		/// <summary>
		/// Counts outstanding reward-row layout passes. Each RepositionRewardItemRow call adds one,
		/// and each completion callback, including the goal-table reposition, subtracts one; the
		/// rewards container table is repositioned when it reaches zero or below.
		/// </summary>
		private int m_missionRepositionCallbackWaitCounter;

		/// <summary>
		/// Counts the goal groups (challenges, additional objectives) whose SetData completion has
		/// not yet called back; the goal table is repositioned when it drops to zero or below.
		/// </summary>
		private int m_objectiveLayoutWaitCounter;

		/// <summary>
		/// Number of main reward slots filled so far; it also serves as the index of the next free
		/// slot while filling.
		/// </summary>
		private int m_numMainRewards;

		private int m_numChallengeRewards;

		private int m_numExtraREwards;

		private UIMissionResultData m_missionResultData;

		/// <summary>
		/// Animations of every filled reward slot, in the order main, challenge, extra; it is
		/// rebuilt by each UpdateItems call and handed to the reward tween animation.
		/// </summary>
		private Animation[] m_rewardAnimations;

		protected override string GetAnimationName()
		{
			return "MissionResultMain";
		}

		protected override void ValidateFields()
		{
			base.ValidateFields();
		}

		public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
		{
			get
			{
				return UIScreenWidgetManager.EUiScreenWidget.MissionResult;
			}
		}

		public override void SetMissionRewards(MissionReward _missionRewardData)
		{
			this.m_missionResultData.SetMissionRewardData(_missionRewardData);
		}

		/// <summary>
		/// The camera reference for this object's layer is registered only around the two tween
		/// setups, which compute off-screen positions, and is released right after.
		/// </summary>
		public override void Init()
		{
			base.Init();
			ValidateFields();
			ResetInfoPoup();
			Singleton<UICameraManager>.Instance.RegisterCameraReference(base.gameObject.layer);
			UpdateTweenPosition(this.m_leftContainer, this.m_leftPositionTween, UIUtil.ESide.Left);
			UpdateTweenPosition(this.m_rightContainer, this.m_rightPositionTween, UIUtil.ESide.Right);
			Singleton<UICameraManager>.Instance.UnRegisterCameraReference(base.gameObject.layer);
			// Created here, so SetMissionRewards and SetMissionData both depend on Init having run
			// first.
			this.m_missionResultData = new UIMissionResultData();
			EventDelegate.Add(this.m_returnToAnimusButton.onClick, new EventDelegate.Callback(this.OnTapReturnToAnimus));
		}

		/// <summary>
		/// Makes the tween end at the widget's current laid-out position and start at the same y
		/// and z, with x moved just off screen on the given side. ForceUpdate runs first so both
		/// positions come from an up-to-date layout.
		/// </summary>
		public void UpdateTweenPosition(UIWidget _widget, BBTweenPosition _tweenPos, UIUtil.ESide _side)
		{
			_widget.ForceUpdate(true);
			_tweenPos.SetEndToCurrentValue();
			Vector3 localPosition = _widget.transform.localPosition;
			localPosition.x = UIUtil.GetOffscreenPositionX(_widget, (float)_widget.width, _widget.pivotOffset.x, _side);
			_tweenPos.from = localPosition;
		}

		public override void SetMissionData(bool _missionCompleted, MissionRootData _missionDescription)
		{
			base.SetMissionData(_missionCompleted, _missionDescription);
			MissionSelectionManager missionSelectionManager = Singleton<StateManager>.Instance.MissionSelectionManager;
			// Samples the main animation at 1 and sets the panel alpha to 0, so the screen is
			// hidden until PlayMainAnimation runs after layout.
			AnimationExtensions.SampleAnimation(this.m_mainAnimation, 1f, string.Empty);
			this.m_missionCompleted = _missionCompleted;
			this.m_missionDescription = _missionDescription;
			this.m_hasAnimationStarted = false;
			base.gameObject.GetComponent<UIPanel>().alpha = 0f;
			// Reset before UpdateItems, which increments it once for each non-empty reward row.
			this.m_missionRepositionCallbackWaitCounter = 0;
			bool isSelectedMissionCampaign = missionSelectionManager.IsSelectedMissionCampaign;
			this.m_returnToAnimusButton.gameObject.SetActive(SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsDebriefingConfirmationVisible(_missionCompleted));
			// The next-mission button shows only for non-campaign missions, when heroic rank 1 is
			// granted and when the tutorial allows the debriefing confirmation.
			this.m_nextMissionButton.gameObject.SetActive(!isSelectedMissionCampaign && EntitlementExtensions.IsHeroicRankGranted(1) && SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsDebriefingConfirmationVisible(_missionCompleted));
			this.m_missionResultLabel.text = LocalizationManager.Instance.Get((!_missionCompleted) ? StringId.StrId_ResultFail_Label : StringId.StrId_ResultSuccess_Label, null);
			// XP and labels, then reward slots, then objectives; the reward rows and goal table
			// all report layout completion through UpdateMissionChildrenReposition.
			UpdateStaticData(_missionCompleted);
			UpdateItems();
			UpdateMissionRelatedData();
			bool canRetry = missionSelectionManager.IsCurrentMissionValid();
			// Retrying is disabled right after the first story mission of the tutorial is
			// completed, even if the current mission is otherwise valid.
			if (_missionCompleted && TutorialHelper.JustFinishedFirstStoryMissionInTutorial(true, _missionDescription))
			{
				canRetry = false;
			}
			this.m_retryButton.isEnabled = canRetry;
			bool haveMissionAfterTutorial = missionSelectionManager.HaveMissionAfterTutorial;
			// Example: if no mission follows the tutorial and the objective type is
			// CustomScriptControlled, the button is disabled but still accepts clicks; if a
			// mission follows, it is enabled and disabled clicks are not allowed.
			this.m_nextMissionButton.AllowDisabledClick = !haveMissionAfterTutorial;
			this.m_nextMissionButton.isEnabled = (haveMissionAfterTutorial || _missionDescription.ObjectiveType != EObjectiveType.EObjectiveType_CustomScriptControlled);
		}

		public override void UpdateScreen()
		{
			// The XP progress child is updated before the base screen update.
			this.m_progressBehaviour.UpdateScreen();
			base.UpdateScreen();
		}

		public override void UpdatePlayerPortrait(EntityId _entityId)
		{
			UIPortraitUtil.UpdateInMissionPortrait(_entityId, this.m_assassinPortrait);
		}

		private void Start()
		{
			// Every slot in all three pools reports clicks to OnRewardItemClicked, including slots
			// that stay hidden; Destroy removes these handlers.
			ConnectRewardItemCallbacks(this.m_mainRewardItems);
			ConnectRewardItemCallbacks(this.m_challengeRewardItems);
			ConnectRewardItemCallbacks(this.m_extraRewardItems);
			this.m_infoPopup.OnBeforePopupCloseCallback += new Action(this.OnBeforePopupCloseCallback);
			this.m_infoPopup.OnPopupClosedCallback += new Action(this.OnPopupClosedCallback);
		}

		private void ConnectRewardItemCallbacks(UIMissionRewardItemBehaviour[] _rewardItems)
		{
			for (int i = 0; i < _rewardItems.Length; i++)
			{
				_rewardItems[i].OnClickCallback += new Action<UIMissionRewardItemBehaviour>(this.OnRewardItemClicked);
			}
		}

		private void DisconnectRewardItemCallbacks(UIMissionRewardItemBehaviour[] _rewardItems)
		{
			for (int i = 0; i < _rewardItems.Length; i++)
			{
				_rewardItems[i].OnClickCallback -= new Action<UIMissionRewardItemBehaviour>(this.OnRewardItemClicked);
			}
		}

		/// <summary>
		/// Undoes the subscriptions made in Start and Init and clears the selected slot.
		/// </summary>
		private void Destroy()
		{
			OnDestroy();
			this.m_currentSelectedItem = null;
			this.m_infoPopup.OnBeforePopupCloseCallback -= new Action(this.OnBeforePopupCloseCallback);
			this.m_infoPopup.OnPopupClosedCallback -= new Action(this.OnPopupClosedCallback);
			DisconnectRewardItemCallbacks(this.m_mainRewardItems);
			DisconnectRewardItemCallbacks(this.m_challengeRewardItems);
			DisconnectRewardItemCallbacks(this.m_extraRewardItems);
			EventDelegate.Remove(this.m_returnToAnimusButton.onClick, new EventDelegate.Callback(this.OnTapReturnToAnimus));
		}

		/// <summary>
		/// Returns the popup to its idle state: popup disabled, no slot selected, and the mission
		/// details snapped to the end of their alpha tween.
		/// </summary>
		private void ResetInfoPoup()
		{
			this.m_infoPopup.IsEnabled = false;
			if (this.m_currentSelectedItem != null)
			{
				this.m_currentSelectedItem.IsSelected = false;
			}
			this.m_currentSelectedItem = null;
			this.m_missionDetailsTweenAlpha.SetTweenToEnd();
		}

		private void OnPopupClosedCallback()
		{
			this.m_missionDetailsTweenAlpha.StartTweenPlayForward();
		}

		private void OnBeforePopupCloseCallback()
		{
			if (this.m_currentSelectedItem != null)
			{
				this.m_currentSelectedItem.IsSelected = false;
			}
			this.m_currentSelectedItem = null;
		}

		/// <summary>
		/// The details fade out only when the first slot is selected; the helper returns the slot
		/// that is now selected, which replaces the current one.
		/// </summary>
		private void OnRewardItemClicked(UIMissionRewardItemBehaviour _rewardItem)
		{
			if (_rewardItem != null && this.m_currentSelectedItem == null)
			{
				this.m_missionDetailsTweenAlpha.StartTweenPlayReverse();
			}
			this.m_currentSelectedItem = UIInfoPopupHelper.UpdateInfoPopupByRewardItem(this.m_infoPopup, this.m_currentSelectedItem, _rewardItem, false);
		}

		private void OnTapReturnToAnimus()
		{
			if (this.OnReturnToAnimusTapped != null)
			{
				this.OnReturnToAnimusTapped();
			}
		}

		/// <summary>
		/// Called once per finished layout pass. When the count reaches zero or below, the outer
		/// rewards table is repositioned and its one-time handler starts the main animation.
		/// </summary>
		private void UpdateMissionChildrenReposition()
		{
			this.m_missionRepositionCallbackWaitCounter--;
			if (this.m_missionRepositionCallbackWaitCounter <= 0)
			{
				this.m_rewardsContainerTable.onReposition += new UITable.OnReposition(this.OnContainerTableReposition);
				this.m_rewardsContainerTable.repositionNow = true;
			}
		}

		/// <summary>
		/// Unsubscribes first, so each reposition request starts PlayMainAnimation only once.
		/// </summary>
		private void OnContainerTableReposition()
		{
			this.m_rewardsContainerTable.onReposition -= new UITable.OnReposition(this.OnContainerTableReposition);
			base.StartCoroutine(PlayMainAnimation());
		}

		/// <summary>
		/// Without valid reward data, or without the pre-mission assassin data, the defaults stay:
		/// zero XP, empty name and class texts, level 0 and no gained levels.
		/// </summary>
		private void UpdateStaticData(bool _missionCompleted)
		{
			long totalXp = 0L;
			long challengeXp = 0L;
			long mainGoalXp = 0L;
			long currentXPRelativeToCurrentLevel = 0L;
			string assassinName = string.Empty;
			string classNames = string.Empty;
			int assassinLevel = 0;
			int gainedLevels = 0;
			bool isMaxLevel = false;
			long currentLevelMaxXP = 0L;
			if (this.m_missionResultData.HasValidRewardData)
			{
				// totalXp is the sum of the main-goal XP and the challenge XP. For example, 120
				// main and 30 challenge give totalXp 150, which is passed to the progress bar as
				// the total gained.
				mainGoalXp = this.m_missionResultData.ExpMain;
				challengeXp = this.m_missionResultData.ExpChallenge;
				totalXp = mainGoalXp + challengeXp;
				if (this.AssassinDataBeforeMissionStart != null)
				{
					assassinName = AssassinExtensions.GetAssassinName(this.AssassinDataBeforeMissionStart);
					// The class name is looked up by the class enum's integer value in the class
					// description table, so that table must hold an entry for every class index in
					// use.
					classNames = LocalizationManager.Instance.Get(SolraDor.Utils.Singleton<UIDataMapper>.Instance.AssassinClassDescriptions[(int)this.AssassinDataBeforeMissionStart.classTypeId].NameId, null);
					if (this.AssassinDataBeforeMissionStart.extendedClassTypeId != Assassin.EClassTypeId.EClassTypeId_None)
					{
						string secondaryClassName = LocalizationManager.Instance.Get(SolraDor.Utils.Singleton<UIDataMapper>.Instance.AssassinClassDescriptions[(int)this.AssassinDataBeforeMissionStart.extendedClassTypeId].NameId, null);
						// With an extended class, both names go into the localized combination
						// template through the Primary_Class_Name and Secondary_Class_Name
						// placeholders.
						classNames = LocalizationManager.Instance.Get(StringId.StrId_AssassinClassNames_CombinationClass, new StringMapper
						{
							{
								"Primary_Class_Name",
								classNames
							},
							{
								"Secondary_Class_Name",
								secondaryClassName
							}
						});
					}
					// Progress figures come from the assassin as it was before the mission, so the
					// bar can animate from the old state.
					currentXPRelativeToCurrentLevel = AssassinExtensions.GetCurrentXPRelativeToCurrentLevel(this.AssassinDataBeforeMissionStart);
					isMaxLevel = AssassinExtensions.IsMaxLevel(this.AssassinDataBeforeMissionStart);
					assassinLevel = this.AssassinDataBeforeMissionStart.level;
					currentLevelMaxXP = AssassinExtensions.GetCurrentLevelMaxXP(this.AssassinDataBeforeMissionStart);
					// Example: level 5 before the mission and level 7 on the current profile give
					// gainedLevels 2.
					gainedLevels = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.level - this.AssassinDataBeforeMissionStart.level;
				}
			}
			this.m_missionResultLabel.text = LocalizationManager.Instance.Get((!_missionCompleted) ? StringId.StrId_ResultFail_Label : StringId.StrId_ResultSuccess_Label, null);
			this.m_assassinName.text = assassinName;
			this.m_assassinClassNames.text = classNames;
			// Each XP line's parent row is shown only for a positive amount, with text such as
			// "+120" made of a plus sign and the localized integer.
			bool hasMainGoalXp = mainGoalXp > 0L;
			this.m_xpFromMainGoalReceived.transform.parent.gameObject.SetActive(hasMainGoalXp);
			if (hasMainGoalXp)
			{
				string mainGoalXpText = (mainGoalXp <= 0L) ? string.Empty : "+";
				mainGoalXpText += LocalizationManager.Instance.GetInteger(mainGoalXp, null);
				this.m_xpFromMainGoalReceived.text = mainGoalXpText;
			}
			bool hasChallengeXp = challengeXp > 0L;
			this.m_xpFromChallengesReceived.transform.parent.gameObject.SetActive(hasChallengeXp);
			if (hasChallengeXp)
			{
				string challengeXpText = (challengeXp <= 0L) ? string.Empty : "+";
				challengeXpText += LocalizationManager.Instance.GetInteger(challengeXp, null);
				this.m_xpFromChallengesReceived.text = challengeXpText;
			}
			this.m_progressBehaviour.SetMissionData(currentXPRelativeToCurrentLevel, assassinLevel, gainedLevels, currentLevelMaxXP, isMaxLevel, totalXp);
		}

		/// <summary>
		/// Example: with 5 slots and 2 rewards, slots 2 to 4 are hidden and the animations of slots
		/// 0 and 1 are appended to m_rewardAnimations.
		/// </summary>
		private void UpdateVisibilityAndAnimations(UIMissionRewardItemBehaviour[] _rewardItems, int _numRewards)
		{
			for (int i = _numRewards; i < _rewardItems.Length; i++)
			{
				_rewardItems[i].SetVisibility(false);
			}
			for (int j = 0; j < _numRewards; j++)
			{
				this.m_rewardAnimations = AcierProtocolExtensions.Add<Animation>(this.m_rewardAnimations, _rewardItems[j].RewardAnimation);
			}
		}

		/// <summary>
		/// Fills extra slots in a fixed order: soft currency, social currency from the heroic
		/// amount, then items, with each taking the next free slot. Example: 50 soft, 0 heroic and
		/// 3 items in 4 slots put the soft currency in slot 0, the items in slots 1 to 3, and leave
		/// the count at 4.
		/// </summary>
		private void UpdateExtraRewards()
		{
			UpdateRewardResourceFromData(ref this.m_numExtraREwards, EResourceType.SoftCurrency, this.m_missionResultData.SoftCurrencyExtra, this.m_extraRewardItems);
			UpdateRewardResourceFromData(ref this.m_numExtraREwards, EResourceType.SocialCurrency, this.m_missionResultData.HeroicCurrencyExtra, this.m_extraRewardItems);
			UpdateRewardItemsFromData(ref this.m_numExtraREwards, this.m_missionResultData.GetExtraItems(), this.m_extraRewardItems);
			// The row's parent is hidden when nothing was added; only non-empty rows request a
			// layout pass and so add to the wait counter.
			this.m_extraRewardsRow.transform.parent.gameObject.SetActive(this.m_numExtraREwards > 0);
			UpdateVisibilityAndAnimations(this.m_extraRewardItems, this.m_numExtraREwards);
			if (this.m_numExtraREwards > 0)
			{
				RepositionRewardItemRow(this.m_extraRewardsRow);
			}
		}

		private void UpdateChallengeRewards()
		{
			UpdateRewardResourceFromData(ref this.m_numChallengeRewards, EResourceType.SoftCurrency, this.m_missionResultData.SoftCurrencyChallenge, this.m_challengeRewardItems);
			UpdateRewardResourceFromData(ref this.m_numChallengeRewards, EResourceType.SocialCurrency, this.m_missionResultData.HeroicCurrencyChallenge, this.m_challengeRewardItems);
			UpdateRewardItemsFromData(ref this.m_numChallengeRewards, this.m_missionResultData.GetChallengeItems(), this.m_challengeRewardItems);
			this.m_challengeRewardsRow.transform.parent.gameObject.SetActive(this.m_numChallengeRewards > 0);
			UpdateVisibilityAndAnimations(this.m_challengeRewardItems, this.m_numChallengeRewards);
			if (this.m_numChallengeRewards > 0)
			{
				RepositionRewardItemRow(this.m_challengeRewardsRow);
			}
		}

		private void UpdateMainRewards()
		{
			UpdateRewardResourceFromData(ref this.m_numMainRewards, EResourceType.SoftCurrency, this.m_missionResultData.SoftCurrencyMain, this.m_mainRewardItems);
			UpdateRewardResourceFromData(ref this.m_numMainRewards, EResourceType.SocialCurrency, this.m_missionResultData.HeroicCurrencyMain, this.m_mainRewardItems);
			UpdateRewardItemsFromData(ref this.m_numMainRewards, this.m_missionResultData.Elements, this.m_mainRewardItems);
			this.m_mainRewardsRow.transform.parent.gameObject.SetActive(this.m_numMainRewards > 0);
			UpdateVisibilityAndAnimations(this.m_mainRewardItems, this.m_numMainRewards);
			if (this.m_numMainRewards > 0)
			{
				RepositionRewardItemRow(this.m_mainRewardsRow);
			}
		}

		/// <summary>
		/// Counts and the animation list are cleared first, because each row's fill methods append
		/// from the current count onward.
		/// </summary>
		private void UpdateItems()
		{
			this.m_rewardAnimations = new Animation[0];
			this.m_numMainRewards = 0;
			this.m_numChallengeRewards = 0;
			this.m_numExtraREwards = 0;
			UpdateMainRewards();
			UpdateChallengeRewards();
			UpdateExtraRewards();
			this.m_rewardTweenAnimation.SetAnimationList(this.m_rewardAnimations, string.Empty);
		}

		/// <summary>
		/// Each element goes into the next free slot and advances the shared count; elements that
		/// arrive once all slots are used are skipped. A null array adds nothing.
		/// </summary>
		private void UpdateRewardItemsFromData(ref int _itemsAdded, InventoryElement[] _elements, UIMissionRewardItemBehaviour[] _rewardItems)
		{
			if (_elements != null)
			{
				for (int i = 0; i < _elements.Length; i++)
				{
					if (_itemsAdded < _rewardItems.Length)
					{
						InventoryElement uiElement = _elements[i];
						UIMissionRewardItemBehaviour uIMissionRewardItemBehaviour = _rewardItems[_itemsAdded];
						uIMissionRewardItemBehaviour.UpdateRewardByItem(uiElement);
						_itemsAdded++;
					}
				}
			}
		}

		/// <summary>
		/// Only positive amounts take a slot, shown as a resource of Mundane quality; zero,
		/// negative or no free slot leaves the count unchanged.
		/// </summary>
		private void UpdateRewardResourceFromData(ref int _numRewards, EResourceType _resType, int _amount, UIMissionRewardItemBehaviour[] _rewardItems)
		{
			if (_amount > 0 && _numRewards < _rewardItems.Length)
			{
				_rewardItems[_numRewards].UpdateRewardByResource(_resType, (long)_amount, Quality.EQuality.Mundane, false);
				_numRewards++;
			}
		}

		/// <summary>
		/// Increments the wait counter before requesting the layout, and registers the finish
		/// callback as one-shot, so each request is counted and answered once.
		/// </summary>
		private void RepositionRewardItemRow(UIAlignmentBox _rowBox)
		{
			this.m_missionRepositionCallbackWaitCounter++;
			EventDelegate.Add(_rowBox.OnReposition, new EventDelegate.Callback(this.OnRepositionRewardItemRowFinished), true);
			_rowBox.RepositionNow = true;
			_rowBox.gameObject.SetActive(true);
		}

		private void OnRepositionRewardItemRowFinished()
		{
			UpdateMissionChildrenReposition();
		}

		protected override void UpdateMissionRelatedData()
		{
			this.m_missionResultData.UpdateChallengeData();
			// The localized mission name depends on the mission's region definition.
			RegionDefinition regionDefinition = this.m_missionDescription.GetRegionDefinition();
			this.m_missionName.text = this.m_missionDescription.LocaName(regionDefinition);
			UpdateObjectives();
		}

		private void UpdateObjectives()
		{
			// The main goal's check state comes from the mission manager's current state, not from
			// the completion flag passed to SetMissionData.
			bool missionSucceeded = SolraDor.Utils.Singleton<MissionManager>.Instance.MissionState == global::Mission.EMissionState.Success;
			UICheckboxBehaviour.ECheckedState mainGoalState = (!missionSucceeded) ? UICheckboxBehaviour.ECheckedState.Fail : UICheckboxBehaviour.ECheckedState.Success;
			List<UIMissionGoals.GoalData> challenges = null;
			List<UIMissionGoals.GoalData> additionalObjectives = null;
			if (this.m_missionResultData.MissionGoals != null)
			{
				// Hidden goals are filtered out of all three lists; only the first visible
				// objective is shown, as the main goal.
				challenges = IListExtensions.Where<UIMissionGoals.GoalData>(this.m_missionResultData.MissionGoals.Challenges, (UIMissionGoals.GoalData x) => !x.Hidden);
				additionalObjectives = IListExtensions.Where<UIMissionGoals.GoalData>(this.m_missionResultData.MissionGoals.AdditionalObjectives, (UIMissionGoals.GoalData x) => !x.Hidden);
				List<UIMissionGoals.GoalData> objectives = IListExtensions.Where<UIMissionGoals.GoalData>(this.m_missionResultData.MissionGoals.Objectives, (UIMissionGoals.GoalData x) => !x.Hidden);
				if (objectives.Count > 0)
				{
					this.m_mainGoal.SetData(objectives[0].Name, mainGoalState);
				}
			}
			else
			{
				// With no goal data, an error text is shown and both lists stay null, so neither
				// goal group is shown.
				this.m_mainGoal.SetData("Error: NO DATA", mainGoalState);
			}
			this.m_objectiveLayoutWaitCounter = 0;
			int challengeCount = 0;
			bool showChallenges = challenges != null && IListExtensions.Any<UIMissionGoals.GoalData>(challenges, (UIMissionGoals.GoalData x) => !x.Hidden);
			this.m_challenges.SetActive(showChallenges);
			if (showChallenges)
			{
				challengeCount = challenges.Count;
				// Each shown group adds one to the layout counter, and its SetData receives
				// StartRepositionMissionGoalTable as the callback that subtracts it again.
				this.m_objectiveLayoutWaitCounter++;
				// On failure, every challenge checkbox is forced to None; on success, null is
				// passed instead.
				UICheckboxBehaviour.ECheckedState? eCheckedState = (!missionSucceeded) ? ((UICheckboxBehaviour.ECheckedState?)UICheckboxBehaviour.ECheckedState.None) : null;
				this.m_challenges.SetData(challenges.ToArray(), new Action(this.StartRepositionMissionGoalTable), false, false, true, eCheckedState);
			}
			bool showModifier = additionalObjectives != null && additionalObjectives.Count > 0;
			this.m_modifier.SetActive(showModifier);
			if (showModifier)
			{
				this.m_objectiveLayoutWaitCounter++;
				this.m_modifier.SetData(additionalObjectives.ToArray(), new Action(this.StartRepositionMissionGoalTable), false, true, false, null);
			}
			// With no group shown, nothing would call back, so the reposition is started directly;
			// the counter then drops to -1, which still counts as done.
			if (this.m_objectiveLayoutWaitCounter == 0)
			{
				this.StartRepositionMissionGoalTable();
			}
			this.m_missionGoalsScrollView.ResetPosition();
			// Custom-script missions pick their icon by objective type with elite off; the others
			// use the base type and the goals' elite flag.
			if (this.m_missionResultData.ObjectiveType == EObjectiveType.EObjectiveType_CustomScriptControlled || this.m_missionResultData.ObjectiveType == EObjectiveType.EObjectiveType_CustomScriptClientOnly)
			{
				UIMissionUtil.UpdateMissionIconByMissionObjectiveType(this.m_missionIcon, this.m_missionResultData.ObjectiveType, false, this.m_missionIconBackground);
			}
			else
			{
				UIMissionUtil.UpdateMissionIconByMissionObjectiveType(this.m_missionIcon, this.m_missionResultData.BaseType, this.m_missionResultData.MissionGoals.IsElite, this.m_missionIconBackground);
			}
			// Slot 0 holds the main goal checkbox and slots 1..challengeCount hold the visible
			// challenges, in list order. challengeCount stays 0 when no challenges are shown.
			// ChallengeEntries must have at least challengeCount entries.
			Animation[] checkboxAnimations = new Animation[challengeCount + 1];
			checkboxAnimations[0] = this.m_mainGoal.CheckboxAnimation;
			for (int i = 0; i < challengeCount; i++)
			{
				checkboxAnimations[i + 1] = this.m_challenges.ChallengeEntries[i].CheckboxAnimation;
			}
			this.m_objectiveTweenAnimation.SetAnimationList(checkboxAnimations, string.Empty);
		}

		/// <summary>
		/// Called once per shown goal group. When the count reaches zero or below, the goal table
		/// is repositioned and OnMissionGoalReposition is subscribed.
		/// </summary>
		private void StartRepositionMissionGoalTable()
		{
			this.m_objectiveLayoutWaitCounter--;
			if (this.m_objectiveLayoutWaitCounter <= 0)
			{
				this.m_missionGoalsTable.repositionNow = true;
				this.m_missionGoalsTable.onReposition += new UITable.OnReposition(this.OnMissionGoalReposition);
			}
		}

		/// <summary>
		/// Unsubscribes so the handler runs once, resets the scroll view to the new layout, then
		/// reports the goal table as one more finished layout pass.
		/// </summary>
		private void OnMissionGoalReposition()
		{
			this.m_missionGoalsTable.onReposition -= new UITable.OnReposition(this.OnMissionGoalReposition);
			this.m_missionGoalsScrollView.ResetPosition();
			UpdateMissionChildrenReposition();
		}
	}
}
