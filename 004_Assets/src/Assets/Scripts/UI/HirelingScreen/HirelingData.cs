/*
 * Builds and runs the hireling selection screen: a row of hireling tabs and a detail panel for the
 * chosen hireling. On activation the profile's hireling array is sorted and the detail panel shows
 * the first entry. Two chained coroutines, each waiting one frame, then create a tab for every
 * hireling whose class is known, fill the tabs and hand them to HirelingNavigation. Tab clicks
 * refresh the detail panel and store the chosen id on the build definition. UpdateHirelingData is
 * the re-entry point after a foreign assassin is fetched: it patches the matching hireling,
 * re-sorts, and rebinds tabs and selection by position. HirelingDetail renders one hireling's
 * stats, skills and the reward tied to its relation type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.Utils;
using AcierProtocol;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils.Extensions;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.SocialScreen;
using Assets.Scripts.UI.Network;
using SolraDor.Utils;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.HirelingScreen
{
	/// <summary>
	/// UpdateHirelingData assumes that tab i shows the hireling at sorted index i, so tab order and
	/// array order have to stay aligned.
	/// </summary>
	public class HirelingData : UIScreenChild
	{
		[SerializeField] GameObject m_hirelingTabPrefab;
		[SerializeField] HirelingDetail m_hirelingDetail;
		[SerializeField] UIGrid m_tabContainer;
		[SerializeField] GameObject startButton = null;
		[SerializeField] UIWidget m_anchorContainer;

		[SerializeField] private UIFocusChildInScrollView m_focusChildInScrollView;
		
		/// <summary>
		/// Filled by CreateElements and cleared on exit; the same list instance is handed to
		/// HirelingNavigation, which also clears it when destroyed.
		/// </summary>
		private readonly List<HirelingTab> m_hirelingTabList = new List<HirelingTab>();
		/// <summary>
		/// Tab last clicked or last chosen by UpdateHirelingData; null until one of them runs.
		/// </summary>
		private HirelingTab m_clickedTab;
		/// <summary>
		/// Sorted in place with HirelingComparer; set to null on screen exit, which FillData checks
		/// for.
		/// </summary>
		private AcierProtocol.HirelingAssassin[] m_hirelings;
		
		public List<HirelingTab> TabsList
		{
			get
			{
				return m_hirelingTabList;
			}
		}
		public HirelingTab CurrentSelectedTab
		{
			get
			{
				return m_clickedTab;
			}
		}
		
		/// <summary>
		/// Called after a fresh Assassin for _hirelingId was fetched: copies its item power, outfit
		/// look and insignia into the matching hireling, re-sorts, refreshes the detail panel and
		/// every tab, and moves the selection to wherever that hireling now sits.
		/// </summary>
		public void UpdateHirelingData(string _hirelingId, Assassin _hirelingAssassin)
		{
			string lastHirelingIdSelected = m_clickedTab != null ? m_clickedTab.HirelingID : string.Empty;
			m_hirelings = Singleton<StateManager>.Instance.ProfileManager.Hirelings;
			// Position of the updated hireling before sorting; stays 0 when no id matches.
			int previousSelectedIndex = 0;
			for(int i=0; i<m_hirelings.Length; i++)
			{
				HirelingAssassin assassin = m_hirelings[i];
				if (assassin.hirelingId == _hirelingId)
				{
					previousSelectedIndex = i;
					// Item power is recomputed from the fetched assassin so the sort below uses
					// the new value.
					assassin.itemPower = _hirelingAssassin.TotalItemPower();
					
					string outfitGuid = string.Empty;
					string outfitColor = string.Empty;
					InventoryElement outfitElement = _hirelingAssassin.GetElementForSlot(EInventorySlot.AssassinCostume);
					if (outfitElement != null)
					{
						// Guid and color come from the costume slot when one is equipped; values
						// still empty fall back to the assassin's base look below.
						AvatarData.TryGetOutfitModification(outfitElement, out outfitGuid, out outfitColor);
					}
					// if the hireling doesn't have an outfit, we still need to display his default appeareance.
					if(string.IsNullOrEmpty(outfitGuid)) outfitGuid = _hirelingAssassin.humanoidGuid;
					if(string.IsNullOrEmpty(outfitColor)) outfitColor = _hirelingAssassin.colorSetting;
					
					assassin.humanoidGuid = outfitGuid;
					assassin.colorSetting = outfitColor;

					InventoryElement insigniaElement = _hirelingAssassin.GetElementForSlot(EInventorySlot.AssassinInsignia);
					if (insigniaElement != null)
					{
						// Insignia mirrors the insignia slot's guid.
						assassin.insigniaGuid = insigniaElement.guid;
					}
					else
					{
						// Cleared when the slot is empty so an earlier insignia does not linger.
						assassin.insigniaGuid = string.Empty;
					}
					m_hirelings[i] = assassin;
				}
			}
			// The sort can move the updated hireling because its power may have changed; e.g. a
			// FRIEND whose power rose from 400 to 900 moves ahead of a FRIEND with 600.
			Array.Sort(m_hirelings, HirelingComparer);
			//update the detail maintab

			HirelingAssassin selectedHireling = null;
			// Finds the updated hireling again at its post-sort position; stays null if the id is
			// absent.
			for (int i = 0; i < m_hirelings.Length; i++)
			{
				if (m_hirelings[i].hirelingId == _hirelingId)
				{
					selectedHireling = m_hirelings[i];
					break;
				}
			}
			m_hirelingDetail.UpdateTextureData(selectedHireling);
			// UpdateData itself also returns early on null.
			if (m_hirelings.Length > 0)
				m_hirelingDetail.UpdateData(selectedHireling);

			// Walks tabs by position, so tab i is rebound to the hireling now at sorted index i.
			for (int i = 0; i < m_hirelingTabList.Count; ++i)
			{
				HirelingAssassin _hireling = m_hirelings[i];
				
				m_hirelingTabList[i].UpdateData(_hireling);
				
				if (_hireling.hirelingId == _hirelingId)
				{
					int newSelectedIndex = i;
					// Selection animations replay only when the hireling's position changed; e.g.
					// previous index 2 and new index 0 deselect the old tab and select tab 0,
					// while an unchanged position just rebinds m_clickedTab.
					bool forceUpdate = previousSelectedIndex != newSelectedIndex;
					//deselect the existing tab
					if (m_clickedTab != null && forceUpdate)
					{
						m_clickedTab.StartDeselects(true);
					}
					
					m_clickedTab = m_hirelingTabList[i];
					//select the new tab
					if (forceUpdate)
						m_clickedTab.StartSelections(true);
				}
			}
			
			// Scrolls the tab list so the selected tab is in view.
			if (m_clickedTab != null)
				m_focusChildInScrollView.FocusedObject = m_clickedTab.gameObject.transform;
		}

		/// <summary>
		/// Tabs are built only when the screen activates, not at init; the start button stays
		/// hidden until FillData finishes.
		/// </summary>
		protected override void OnScreenInit()
		{
			EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
			EventDelegate.Add(m_screen.onExit, OnScreenExit);
			m_focusChildInScrollView.MoveInstant = true;
			startButton.SetActive(false);
		}

		/// <summary>
		/// Removes the same handlers added in OnScreenInit; m_screen may already be gone here.
		/// </summary>
		protected override void OnScreenDestroy()
		{
			if (m_screen != null)
			{
				EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
				EventDelegate.Remove(m_screen.onExit, OnScreenExit);
			}
		}
		
		/// <summary>
		/// Unhooks click handlers from tabs that still exist, passes each HirelingTab component to
		/// Destroy, and drops the mission-state listener, which is removed on exit as well.
		/// </summary>
		private void OnDestroy()
		{
			for (int i = 0; i < m_hirelingTabList.Count; ++i)
			{
				HirelingTab tab = m_hirelingTabList[i];
				if (tab != null && tab.gameObject != null)
				{
					UIButton uiButton = tab.UIEventTrigger;
					if(uiButton != null)
						EventDelegate.Remove(uiButton.onClick, OnclickedTab);
				}
				UnityEngine.Object.Destroy(tab);
			}
			m_hirelingTabList.Clear();
			m_clickedTab = null;
			Singleton<StateManager>.Instance.MissionSelectionManager.OnMissionStateChanged.Remove(UpdateHirelingDataReward);
		}

		/// <summary>
		/// Runs on every opening: sorts the profile's hirelings, fills the detail panel, then
		/// starts tab creation a frame later.
		/// </summary>
		void OnScreenActivate()
		{
			SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.SetFirstAvailableStep();
			startButton.SetActive(false);
			m_hirelings = Singleton<StateManager>.Instance.ProfileManager.Hirelings;
			// Same ordering as the direct HirelingComparer call in UpdateHirelingData.
			Array.Sort(m_hirelings, (_assassinA, _assassinB) => HirelingComparer(_assassinA, _assassinB));
			
			// Portraits come from GetFirstHireling, which prefers a specific class during the
			// hireling tutorial, while the text details below come from index 0.
			m_hirelingDetail.UpdateTextureData(GetFirstHireling());
			if(m_hirelings.Length > 0) m_hirelingDetail.UpdateData(m_hirelings[0]);
			// CreateElements chains FillData, so tabs are populated two frames after activation.
			StartCoroutine(CreateElements());
			
			// Reward values depend on mission state, so each mission state change refreshes only
			// the reward part of the detail panel.
			Singleton<StateManager>.Instance.MissionSelectionManager.OnMissionStateChanged.Add(UpdateHirelingDataReward);
		}

		/// <summary>
		/// Destroys every tab GameObject and forgets the hireling array; the next activation
		/// rebuilds everything.
		/// </summary>
		void OnScreenExit()
		{
			for (int i = 0; i < m_hirelingTabList.Count; ++i)
			{
				HirelingTab tab = m_hirelingTabList[i];
				if (tab != null && tab.gameObject != null) 
				{
					UIButton uiButton = tab.GetComponent<UIButton>();
					if(uiButton != null) 
						EventDelegate.Remove(uiButton.onClick, OnclickedTab);
					
					//remove the gameObject from the scene.
					UnityEngine.Object.Destroy(tab.gameObject);
				}
			}
			// A FillData coroutine still waiting when the screen exits sees null and skips
			// binding.
			m_hirelings = null;
			m_hirelingTabList.Clear();
			Singleton<StateManager>.Instance.MissionSelectionManager.OnMissionStateChanged.Remove(UpdateHirelingDataReward);
		}

		/// <summary>
		/// During the hireling tutorial returns the first ASSASSIN_TYPE3 entry in sorted order,
		/// falling back to index 0; otherwise index 0.
		/// </summary>
		private HirelingAssassin GetFirstHireling()
		{
			HirelingAssassin firstHireling = null;
			
			if (SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsHirelingTutorialActive())
			{
				for(int i=0; i<m_hirelings.Length; i++)
				{
					if (m_hirelings[i].classTypeId == Assassin.EClassTypeId.ASSASSIN_TYPE3)
					{
						firstHireling = m_hirelings[i];
						break;
					}
				}
				if(firstHireling == null) firstHireling = m_hirelings[0];
			}
			else
			{
				firstHireling = m_hirelings[0];
			}
			
			return firstHireling;
		}

		/// <summary>
		/// Waits one frame, instantiates a tab under the grid for each hireling whose classTypeId
		/// appears in the avatar definition's classes, repositions the grid, then starts FillData.
		/// </summary>
		private IEnumerator CreateElements()
		{
			yield return 0;

			if (m_tabContainer != null)
			{ 
				Transform anchorParentRight = m_anchorContainer.transform; 
				Transform anchorParentLeft = m_anchorContainer.transform; 

				// The array index is stored on each tab, so once a hireling is skipped for an
				// unknown class, positions and indices diverge; e.g. if index 1 is skipped, tab 1
				// holds HirelingIndex 2.
				for (int hirelingIndex = 0; hirelingIndex < m_hirelings.Length; hirelingIndex++)
				{
					HirelingAssassin hireling = m_hirelings[hirelingIndex];

					bool found = false;
					
					foreach (var avatarClass in Singleton<StateManager>.Instance.TemplateManager.AvatarDefinition.classes) {
						if (!avatarClass.classTypeId.Equals(hireling.classTypeId))
							continue;
						found = true;
						break;
					}

					if (found)
					{
						// Both anchor targets of the new widget are set to m_anchorContainer's
						// transform.
						GameObject newTab = NGUITools.AddChild(m_tabContainer.gameObject, m_hirelingTabPrefab);

						HirelingTab hirelingTab = newTab.GetComponent<HirelingTab>();

						UIWidget widget = newTab.GetComponent<UIWidget>();

						hirelingTab.HirelingIndex = hirelingIndex;

						widget.leftAnchor.target = anchorParentLeft;
						widget.rightAnchor.target = anchorParentRight;

						m_hirelingTabList.Add(hirelingTab);
						
						// During the hireling tutorial only one tab is created, for the first
						// hireling with a known class.
						if (SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsHirelingTutorialActive())
						{
							break;						
						}
					}
				}
				// Lays out the new children before their data is filled.
				m_tabContainer.Reposition();
				StartCoroutine(FillData());
			}
		}

		/// <summary>
		/// Waits another frame, binds hirelings and click handlers to the tabs, hands the list to
		/// HirelingNavigation, shows tab 0's hireling in the detail panel and reveals the start
		/// button.
		/// </summary>
		private IEnumerator FillData()
		{
			yield return 0;

			if (m_hirelings != null)
			{
				if (SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsHirelingTutorialActive())
				{
					// In tutorial mode the single tab is bound to GetFirstHireling's choice, the
					// same hireling whose portraits were shown on activation.
					ConnectHirelingToTab(GetFirstHireling(), 0);
				}
				else
				{				
					for (int tabIndex = 0; tabIndex < m_hirelingTabList.Count; tabIndex++)
					{
						// Each tab is bound through its stored HirelingIndex rather than its
						// position.
						ConnectHirelingToTab(m_hirelings[m_hirelingTabList[tabIndex].HirelingIndex], tabIndex);
					}
				}
			}
			// Expects HirelingNavigation on the same GameObject; it adds its own click handler and
			// highlights tab 0.
			GetComponent<HirelingNavigation>().RemoteInitializeWhenDataIsReady(m_hirelingTabList);
			m_hirelingDetail.UpdateData(m_hirelingTabList[0].HirelingData.HirelingAssassinData);
			startButton.SetActive(true);
		}

		/// <summary>
		/// Sort key: relation rank ascending (RECRUIT 1, FRIEND 2, CONTRACT 3, any other 0), then
		/// item power descending, then class type ascending, then hireling id. E.g. a RECRUIT with
		/// power 50 precedes a FRIEND with 900, and between two FRIENDs with 900 and 500 the 900
		/// comes first.
		/// </summary>
		private int HirelingComparer(HirelingAssassin _hirelingAssassinA, HirelingAssassin _hirelingAssassinB)
		{
			if (_hirelingAssassinA.hirelingType != _hirelingAssassinB.hirelingType)
			{
				int orderA = ToSortingValue(_hirelingAssassinA.hirelingType);
				int orderB = ToSortingValue(_hirelingAssassinB.hirelingType);;
				return orderA.CompareTo(orderB); 
			}
			if (_hirelingAssassinA.itemPower != _hirelingAssassinB.itemPower)
			{
				// Operands are swapped so higher power sorts first.
				return _hirelingAssassinB.itemPower.CompareTo(_hirelingAssassinA.itemPower); 
			}
			if (_hirelingAssassinA.classTypeId != _hirelingAssassinB.classTypeId)
			{
				return _hirelingAssassinA.classTypeId.CompareTo(_hirelingAssassinB.classTypeId); 
			}
			// The id tie-breaker gives hirelings with distinct ids a stable order.
			return _hirelingAssassinA.hirelingId.CompareTo(_hirelingAssassinB.hirelingId); 
		 }
		
		/// <summary>
		/// Types not listed map to 0 and so sort ahead of recruits.
		/// </summary>
		private int ToSortingValue(HirelingAssassin.EHirelingType _hirelingType)
		{
			switch (_hirelingType)
			{
				case HirelingAssassin.EHirelingType.FRIEND:
					return 2;
				case HirelingAssassin.EHirelingType.CONTRACT:
					return 3;
				case HirelingAssassin.EHirelingType.RECRUIT:
					return 1;
				default:
					return 0;
			}
		}

		/// <summary>
		/// One handler for every tab button; UIButton.current tells which tab fired. Shows that
		/// tab's hireling in the detail panel and stores its id as Main's BuildDefinition hireling.
		/// </summary>
		void OnclickedTab()
		{
			m_clickedTab = UIButton.current.GetComponent<HirelingTab>();
			m_hirelingDetail.UpdateTextureData(m_clickedTab.HirelingData.HirelingAssassinData);
			m_hirelingDetail.UpdateData(m_clickedTab.HirelingData.HirelingAssassinData);
			Main.Instance.BuildDefinition.Hireling = m_clickedTab.HirelingID;
		}

		/// <summary>
		/// UpdateData has to run before the handler is added because it creates the UIButton that
		/// UIEventTrigger returns.
		/// </summary>
		private void ConnectHirelingToTab(HirelingAssassin _hireling, int _tabIndex)
		{
			HirelingTab tab = m_hirelingTabList[_tabIndex];
			tab.UpdateData(_hireling);
			
			EventDelegate.Add(tab.UIEventTrigger.onClick, OnclickedTab);
		}

		/// <summary>
		/// Matches the mission-state event's params signature; the arguments are ignored.
		/// </summary>
		private void UpdateHirelingDataReward(params object[] _params)
		{
			m_hirelingDetail.UpdateRewardSeperately();
		}
	}

	/// <summary>
	/// Detail panel for one hireling; UpdateData fills everything, and UpdateRewardSeperately can
	/// be called alone to refresh just the reward using the relation type from the last UpdateData.
	/// </summary>
	public class HirelingDetail : MonoBehaviour
	{
		[SerializeField] UIHeroicPortraitTexture m_heroicPortrait;

		public UIExtendedLabel ItemPOW;
		public UIExtendedLabel AssassinsName;
		public UIExtendedLabel Username;
		public UIExtendedLabel ClassName;

		public UIPortraitTexture AssassinPortrait;

		public UIExtendedLabel Reward;
		public UISprite RewardSprite;

		public UIExtendedLabel ActiveSkill;
		public UIExtendedLabel PassiveSkill;
		public UITexture ActiveSkillIcon;
		public UITexture PassiveSkillIcon;
		public UIExtendedLabel ActiveSkillDesc;
		public UIExtendedLabel PassiveSkillDesc;
		public UIExtendedLabel Relation;

		[SerializeField] private UITable m_skillTable;
		[SerializeField] private UIScrollView m_scrollView;
		[SerializeField] private UISprite m_relationSymbol;

		[SerializeField] private UIExtendedLabel m_rewardTypeLabel = null;
		[SerializeField] private UIExtendedLabel m_noRewardLabel = null;
		[SerializeField] private GameObject m_rewardAvailableContainer = null;

		/// <summary>
		/// Relation type of the hireling last passed to UpdateData; picks the reward branch.
		/// </summary>
		private HirelingAssassin.EHirelingType m_relationType;

		/// <summary>
		/// Updates the class-colored portrait and the heroic portrait for the given rank; unlike
		/// UpdateData it does not check _data for null.
		/// </summary>
		public void UpdateTextureData(HirelingAssassin _data)
		{
			UIPortraitUtil.UpdatePortraitByColorDef(_data, AssassinPortrait);
			UIPortraitUtil.UpdateHeroicPortraitByHirelingAssassin(_data, _data.rankIdx, m_heroicPortrait, false);
		}
	
		/// <summary>
		/// Ignores null; otherwise wraps the hireling in HirelingAssassinsData for display values
		/// and refills labels, reward, skills and layout.
		/// </summary>
		public void UpdateData(HirelingAssassin _hirelingAssassinData)
		{
			if(_hirelingAssassinData == null) return;
			HirelingAssassinsData data = new HirelingAssassinsData(_hirelingAssassinData);
			
			ItemPOW.text = LocalizationManager.Instance.GetInteger(data.ItemPow);
			AssassinsName.text = data.AssassinsName;
			ClassName.text = data.ClassName;
			
			// Stored before UpdateRewardSeperately, which switches on it.
			m_relationType = data.RelationType;
			
			UpdateRewardSeperately();

			Relation.text = data.Relation;
			m_relationSymbol.enabled = data.ShowRelationSymbol;

			LocalizationManager localizationManager = LocalizationManager.Instance;
			// Class descriptions are looked up by the class type's integer value.
			ClassDescription classDescription = UIDataMapper.Instance.AssassinClassDescriptions[(int)data.ClassType];
			// A non-empty username goes through the localized player-name template; empty or null
			// shows the localized unknown text.
			Username.text = !string.IsNullOrEmpty(data.Username)? localizationManager.Get(StringId.PROFILE_PLAYER_NAME_SHOW_OTHERS, new StringMapper {{"Player_Name", data.Username}}) : localizationManager.Get(StringId.POPUP_COMMON_UNKNOWN);
			ActiveSkill.text = localizationManager.Get(classDescription.HirelingDescriptionData.ActiveNameId);
			
			// Without an active skill the description and icon keep what an earlier call set; the
			// passive skill below works the same way.
			if (data.ActiveSkill != null)
			{
				StringId resultStringId = classDescription.HirelingDescriptionData.ActiveDescriptionId;
				// Rule values in the description are filled by the skill's rule definition, using
				// item power cast to int.
				ActiveSkillDesc.text = localizationManager.Get(resultStringId, data.ActiveSkill.RuleDefinition.GetStringMapperForRules(resultStringId, (int)data.ItemPow));
				ActiveSkillIcon.mainTexture = data.ActiveSkill.IconUp.GetObject<Texture2D>();
			}
			PassiveSkill.text = localizationManager.Get(classDescription.HirelingDescriptionData.PassiveNameId);
			if (data.PassiveSkill != null)
			{
				StringId resultStringId = classDescription.HirelingDescriptionData.PassiveDescriptionId;
				PassiveSkillDesc.text = localizationManager.Get(resultStringId, data.PassiveSkill.RuleDefinition.GetStringMapperForRules(resultStringId, (int)data.ItemPow));
				PassiveSkillIcon.mainTexture = data.PassiveSkill.IconUp.GetObject<Texture2D>();
			}
			PassiveSkillDesc.Update();
			ActiveSkillDesc.Update();

			m_heroicPortrait.alpha = 0.01f;
			// Each newly shown hireling re-lays out the skill table and returns the scroll view to
			// its start.
			m_skillTable.repositionNow = true;

			m_scrollView.ResetPosition();
		}

		/// <summary>
		/// Visibility is first set from whether the friend list is full, then the relation type
		/// refines it: CONTRACT always shows the no-more-reward message, FRIEND and RECRUIT set the
		/// amount and label but keep the full-list visibility, and any other type hides the reward
		/// container.
		/// </summary>
		public void UpdateRewardSeperately()
		{
			bool isFriendListFull = FriendUtil.IsFriendListFull();

			m_noRewardLabel.gameObject.SetActive(isFriendListFull);
			m_noRewardLabel.SetLocalizationKey(StringId.AM_FRIEND_LIST_FULL);
			m_rewardAvailableContainer.SetActive(!FriendUtil.IsFriendListFull());

			MissionSelectionManager missionSelectionManager = Singleton<StateManager>.Instance.MissionSelectionManager;
			switch (m_relationType)
			{
				case HirelingAssassin.EHirelingType.CONTRACT:
					
					m_rewardAvailableContainer.SetActive(false);
					m_noRewardLabel.gameObject.SetActive(true);
					m_noRewardLabel.SetLocalizationKey(StringId.AM_NO_MORE_REWARD_AVAILABLE);
					
					break;
				case HirelingAssassin.EHirelingType.FRIEND:
					
					var addFriendReward = Singleton<StateManager>.Instance.TemplateManager.Globals.addFriendReward;
					// The FRIEND amount is the first resource of the global add-friend reward;
					// with no resources the Reward text keeps its previous value.
					bool rewardIsAvailable = addFriendReward.resources.Length > 0;
					if (rewardIsAvailable) 
					{
						Reward.text = LocalizationManager.Instance.GetInteger(addFriendReward.resources[0].amount);
					}
					m_rewardTypeLabel.text =  LocalizationManager.Instance.Get(StringId.REWARD_FRIEND);
					
					break;
				case HirelingAssassin.EHirelingType.RECRUIT:
					
					int rewardValue = missionSelectionManager.ContractHirelingReward;
					// The campaign reward replaces the contract reward when mission selection came
					// from the campaign menu.
					if (Singleton<StateManager>.Instance.MissionSelectionManager.IsFromCampaignMenu)rewardValue = missionSelectionManager.CampaignHirelingReward;
					Reward.text = LocalizationManager.Instance.GetInteger(rewardValue);
					m_rewardTypeLabel.text = LocalizationManager.Instance.Get(StringId.REWARD_RECRUIT);
					
					break;
				default: 
					
					m_rewardAvailableContainer.SetActive(false);
					break;
			}
		}
	}
}
