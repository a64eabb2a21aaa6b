/*
 * Shows one contract mission in the mission list. UpdateContractItem stores the mission, its
 * region, elite flag and loot filters, tints the header, and flags a LateUpdate refresh. That
 * refresh writes the title, which is wrapped in an elite template for elite missions, and sets the
 * objective icon and elite frame. It then builds reward previews from the loot filters and loads
 * the background for the mission kind. Contracts are always unlocked, and IsMissionValid checks
 * that the mission is still in the current rank's set. The level color tween follows selection,
 * and SetupTweenersForAnimation prepares a horizontal slide in or out.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Mission;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.MissionScreen
{
	using Animation = UnityEngine.Animation;
	public class UIMissionItemContract : UIMissionItemBase
	{
		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_level;
		[CheckAssigned]
		[SerializeField]
		private BBTweenColor m_levelColorTween;
		[SerializeField]
		[CheckAssigned]
		private UISprite m_objctiveIconContainer;
		[CheckAssigned]
		[SerializeField]
		private UISprite m_objctiveIcon;
		[SerializeField]
		[CheckAssigned]
		private UISprite m_objectiveEliteFrame;
		[SerializeField]
		[CheckAssigned]
		private UISprite m_headerBackground;
		[CheckAssigned]
		[SerializeField]
		private UIWidget m_lootableContainer;
		[SerializeField]
		[CheckAssigned]
		private UIAlignmentBox m_lootableItemsBox;
		[SerializeField]
		[CheckAssigned]
		private UIPortraitTexture[] m_lootableItems;
		[CheckAssigned]
		[SerializeField]
		private GameObject m_lockedContainer;
		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_lockedLabel;
		[SerializeField]
		[CheckAssigned]
		private Animation m_refreshAnimation;
		[CheckAssigned]
		[SerializeField]
		private BBTweenPosition m_itemTweenPosition;
		/// <summary>
		/// Derived from the mission kind in UpdateContractItem; UpdateRewardItems turns them into
		/// preview slots.
		/// </summary>
		private LootFilter[] m_lootFilters;
		public AcierProtocol.Mission MissionData
		{
			get;
			private set;
		}

		public Animation RefreshAnimation => this.m_refreshAnimation;

		private bool UpdateEntryDate
		{
			get;
			set;
		}

		/// <summary>
		/// Valid only while the profile has current rank missions and they still contain this
		/// ItemId.
		/// </summary>
		public override bool IsMissionValid()
		{
			MissionCollection.RankMissions currrentRankMissions = Singleton<StateManager>.Instance.ProfileManager.CurrrentRankMissions;
			return currrentRankMissions != null && currrentRankMissions.GetMissionByID(this.ItemId) != null;
		}

		public void UpdateContractItem(AcierProtocol.Mission _mission, int _index)
		{
			this.Index = _index;
			this.ItemId = _mission.id;
			this.MissionData = _mission;
			this.RegionData = _mission.GetRegionDefinition();
			// Contracts have no lock state, so the locked container is also hidden in
			// LateUpdateContractItem.
			this.IsUnlocked = true;
			this.IsElite = this.MissionData.eliteMission;
			// Elite headers are tinted mid grey (0.5, 0.5, 0.5); other headers are white.
			this.m_headerBackground.color = ((!this.IsElite) ? Color.white : new Color(0.5f, 0.5f, 0.5f));
			this.m_lootFilters = this.MissionData.missionKind.GetLootFiltersForContractMissionKind();
			this.UpdateEntryDate = true;
		}

		public void SetupTweenersForAnimation(bool _fadeIn)
		{
			UIWidget widget = base.GetComponent<UIWidget>();
			// The slide distance is 1.2 times the offscreen position, so an offscreen X of 500
			// slides from or to 600.
			float offscreenX = UIUtil.GetOffscreenPositionX(widget, UIUtil.ESide.Right) * 1.2f;
			if (_fadeIn)
			{
				this.m_itemTweenPosition.to = Vector3.zero;
				this.m_itemTweenPosition.from = new Vector3(offscreenX, 0f);
			}
			else
			{
				this.m_itemTweenPosition.from = Vector3.zero;
				this.m_itemTweenPosition.to = new Vector3(offscreenX, 0f);
			}
			// Snaps the item to the start pose right away: offscreen for a fade in, in place for a
			// fade out.
			this.m_itemTweenPosition.SetTweenToBeginning();
		}

		protected override void OnDestroyItem()
		{
			this.MissionData = null;
		}

		/// <summary>
		/// Play forward runs for both activation and deactivation; the target color comes from
		/// UpdateTweenColors.
		/// </summary>
		protected override void SetActivated(bool _completeInstantly)
		{
			base.SetActivated(_completeInstantly);
			if (_completeInstantly)
			{
				this.m_levelColorTween.SetTweenToEnd();
			}
			else
			{
				this.m_levelColorTween.StartTweenPlayForward();
			}
		}

		protected override void SetDeActivated(bool _completeInstantly)
		{
			base.SetDeActivated(_completeInstantly);
			if (_completeInstantly)
			{
				this.m_levelColorTween.SetTweenToEnd();
			}
			else
			{
				this.m_levelColorTween.StartTweenPlayForward();
			}
		}

		protected override void UpdateTweenColors()
		{
			base.UpdateTweenColors();
			if (this.IsSelected)
			{
				this.m_levelColorTween.to = UIDataMapper.UITextColors.SelectedHeaderText;
				// The idle color is the elite title color for elite missions and the inactive
				// header color otherwise. Selected items tween from idle to selected, unselected
				// items the other way, so playing forward always ends on the current state.
				this.m_levelColorTween.from = ((!this.IsElite) ? UIDataMapper.UITextColors.InactiveHeaderText : UIDataMapper.UITextColors.EliteMissionTitleColor);
			}
			else
			{
				this.m_levelColorTween.to = ((!this.IsElite) ? UIDataMapper.UITextColors.InactiveHeaderText : UIDataMapper.UITextColors.EliteMissionTitleColor);
				this.m_levelColorTween.from = UIDataMapper.UITextColors.SelectedHeaderText;
			}
		}

		private void LateUpdate()
		{
			if (this.UpdateEntryDate)
			{
				this.LateUpdateContractItem();
				this.UpdateEntryDate = false;
			}
		}

		private void LateUpdateContractItem()
		{
			string text = this.MissionData.LocaObjectiveLang(this.RegionData);
			if (this.IsElite)
			{
				// Elite missions put the objective name into a localized template through the
				// elite_mission_name placeholder.
				text = LocalizationManager.Instance.Get(StringId.ELITE_MISSION, new StringMapper
				{
					{
						"elite_mission_name",
						text
					}
				});
			}
			this.m_title.text = text;
			// Contracts show no level text.
			this.m_level.text = string.Empty;
			UIMissionUtil.UpdateMissionIconByMissionObjectiveType(this.m_objctiveIcon, this.MissionData.missionKind, false, null);
			// Elite missions show the elite frame instead of the normal icon container.
			this.m_objctiveIconContainer.enabled = !this.IsElite;
			this.m_objectiveEliteFrame.enabled = this.IsElite;
			this.m_lockedContainer.SetActive(false);
			this.UpdateRewardItems();
			this.UpdateTexture();
		}

		/// <summary>
		/// Only filters with null or at most one item category produce a preview; multi-category
		/// filters are skipped. Example: 3 filters where the middle one has 2 categories, with 4
		/// slots, fill slots 0 and 1 and hide slots 2 and 3. The loop stops early once every slot
		/// is filled.
		/// </summary>
		private void UpdateRewardItems()
		{
			int filledSlots = 0;
			for (int i = 0; i < this.m_lootFilters.Length; i++)
			{
				LootFilter lootFilter = this.m_lootFilters[i];
				if (lootFilter.lootTypes.itemCategories == null || lootFilter.lootTypes.itemCategories.Length <= 1)
				{
					if (filledSlots >= this.m_lootableItems.Length)
					{
						break;
					}
					// The preview item is always taken at Mundane quality, while the tint comes
					// from the minimum quality for the current heroic rank and the elite flag.
					GameID itemDefPreview = lootFilter.GetItemDefPreview(Quality.EQuality.Mundane);
					int heroicMissionRank = Singleton<StateManager>.Instance.MissionSelectionManager.HeroicMissionRank;
					Quality.EQuality minQualityForHeroicRank = Singleton<StateManager>.Instance.TemplateManager.GetMinQualityForHeroicRank(heroicMissionRank, this.IsElite);
					ColorDef colorDefForQuality = UIItemUtil.GetColorDefForQuality(minQualityForHeroicRank);
					UIItemUtil.UpdateItemByColorDef(itemDefPreview, colorDefForQuality.Color0, false, null, this.m_lootableItems[filledSlots], false, UIItemUtil.ItemUVCoordType.ENone, true, 0f);
					this.m_lootableItems[filledSlots].gameObject.SetActive(true);
					filledSlots++;
				}
			}
			for (int j = filledSlots; j < this.m_lootableItems.Length; j++)
			{
				this.m_lootableItems[j].gameObject.SetActive(false);
			}
			this.m_lootableItemsBox.RepositionNow = true;
			this.m_lootableContainer.gameObject.SetActive(filledSlots > 0);
		}

		private void UpdateTexture()
		{
			MissionKindDescription missionKindDescription = null;
			// A mission kind without a description returns early and leaves the existing texture
			// unchanged.
			if (!SolraDor.Utils.Singleton<UIDataMapper>.Instance.MissionKindDescriptions.TryGetValue((int)this.MissionData.missionKind, out missionKindDescription))
			{
				return;
			}
			// Loaded synchronously from Resources, so the texture is set in the same LateUpdate.
			Texture2D texture2D = (Texture2D)UnityEngine.Resources.Load(missionKindDescription.BackgrounPath, typeof(Texture2D));
			this.m_texture.mainTexture = texture2D;
		}
	}
}
