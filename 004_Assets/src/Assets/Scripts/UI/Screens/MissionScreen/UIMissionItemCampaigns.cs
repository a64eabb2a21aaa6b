/*
 * Shows one campaign in the campaign list and plays its unlock animation once it becomes
 * available. UpdateCampaignData stores the campaign and flags a LateUpdate refresh, which sets the
 * title and locked text and restarts the banner-load coroutine. When that load finishes, and on
 * every profile update while the item is enabled, ScheduleUnlockStatusChanged may start
 * OnPlayUnlockAnimation. That coroutine waits for the banner load, the UI flow handler and the
 * bundle preview before it plays the animation and records the campaign's entitlements as shown.
 * The two private flags coordinate these coroutines.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Loading;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using SharedBaseLib.Core;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.MissionScreen
{
	using Animation = UnityEngine.Animation;
	public class UIMissionItemCampaigns : UIMissionItemBase
	{
		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_lockedText;
		[SerializeField]
		[CheckAssigned]
		private Animation m_unlockMissionAnimation;
		/// <summary>
		/// True while UpdateTexture is loading the banner; IsAllowedToStartUnlockAnimation refuses
		/// to start until it is false again.
		/// </summary>
		private bool m_waitignForTextureLoad;
		/// <summary>
		/// Keeps profile updates and texture completion from starting more than one unlock
		/// coroutine; UpdateCampaignData resets it.
		/// </summary>
		private bool m_unlockAnimationStarted;
		public CampaignDefinition CampaignDefinition
		{
			get;
			private set;
		}

		public CampaignCatalog.Campaign Campaign
		{
			get;
			private set;
		}

		private bool UpdateEntryDate
		{
			get;
			set;
		}

		public override bool IsUnlocked
		{
			get
			{
				return this.m_isUnlocked;
			}
			protected set
			{
				this.m_isUnlocked = value;
			}
		}

		protected override void OnAwake()
		{
		}

		public void UpdateCampaignData(CampaignCatalog.Campaign _campaign, int _index)
		{
			this.Index = _index;
			this.ItemId = _campaign.id;
			this.Campaign = _campaign;
			this.CampaignDefinition = _campaign.GetCampaignDefinition();
			this.RegionData = _campaign.GetRegionDefinitionForCampaign();
			// A campaign whose unlock animation has not played yet is shown as locked, so
			// OnPlayUnlockAnimation can reveal it later.
			this.IsUnlocked = (_campaign.IsCampaignUnlocked() && _campaign.HasUnlockAnimationBeenPlayed());
			this.m_unlockAnimationStarted = false;
			this.UpdateEntryDate = true;
			this.m_unlockMissionAnimation.SampleAnimation((!this.IsUnlocked) ? 0 : 1);
		}

		public void ScheduleUnlockStatusChanged()
		{
			// Starts the animation only for a campaign that is unlocked, whose animation has not
			// been played, and which has no coroutine already started.
			if (this.Campaign.IsCampaignUnlocked() && !this.Campaign.HasUnlockAnimationBeenPlayed() && !this.m_unlockAnimationStarted)
			{
				base.StartCoroutine(this.OnPlayUnlockAnimation());
			}
		}

		protected override void OnDestroyItem()
		{
			this.RegionData = null;
		}

		private void OnEnable()
		{
			// The profile subscription lasts only while the item is enabled; OnDisable removes it.
			Singleton<StateManager>.Instance.ProfileManager.OnProfileUpdate += new SimpleDelegate.CallbackFunction(this.OnProfileUpdate);
		}

		private void OnDisable()
		{
			Singleton<StateManager>.Instance.ProfileManager.OnProfileUpdate -= new SimpleDelegate.CallbackFunction(this.OnProfileUpdate);
		}

		private void LateUpdate()
		{
			if (this.UpdateEntryDate)
			{
				this.LateUpdateCampaignData();
				this.UpdateEntryDate = false;
			}
		}

		private bool IsAllowedToStartUnlockAnimation()
		{
			return !this.m_waitignForTextureLoad && SolraDor.Utils.Singleton<UiMain>.Instance.FlowHandler.HasCompleted() && !Singleton<UIScreenManager>.Instance.SceneData.UnlockMissionBundlePreview.gameObject.activeInHierarchy;
		}

		private void LateUpdateCampaignData()
		{
			this.m_title.SetLocalizationKey((StringId)this.CampaignDefinition.NameLocaKey.Key, null);
			if (!this.IsUnlocked)
			{
				// The locked text is shown only when the campaign has shop items.
				bool gameObjectActive = this.Campaign.GetShopItemsByCampaignId().Count > 0;
				this.m_lockedText.gameObject.SetActive(gameObjectActive);
				this.m_lockedText.SetLocalizationKey(StringId.MISSION_ALERT, null);
			}
			// Stops every coroutine on this component, including a pending unlock coroutine.
			// ScheduleUnlockStatusChanged is called again at the end of UpdateTexture, and
			// UpdateCampaignData has reset m_unlockAnimationStarted beforehand, so the unlock can
			// restart.
			base.StopAllCoroutines();
			base.StartCoroutine(this.UpdateTexture());
		}

		private void OnProfileUpdate(params object[] _params)
		{
			this.ScheduleUnlockStatusChanged();
		}

		private IEnumerator OnPlayUnlockAnimation()
		{
			// Set before waiting, so calls that arrive during the wait do not start a second
			// coroutine.
			this.m_unlockAnimationStarted = true;
			WaitForEndOfFrame wait = new WaitForEndOfFrame();
			// Checks the start conditions again at the end of each frame until all of them pass.
			while (!this.IsAllowedToStartUnlockAnimation())
			{
				yield return wait;
			}
			this.m_unlockMissionAnimation.Play();
			for (int i = 0; i < this.Campaign.reqEntitlements.Length; i++)
			{
				SolraDor.Utils.Singleton<LocalStorage>.Instance.SetEntitlementShown(this.Campaign.reqEntitlements[i], true);
			}
			// IsUnlocked is refreshed from the campaign itself only after the animation has
			// started.
			this.IsUnlocked = this.Campaign.IsCampaignUnlocked();
			this.m_waitignForTextureLoad = false;
			yield break;
		}

		private IEnumerator UpdateTexture()
		{
			this.m_waitignForTextureLoad = true;
			UnityResource resource = this.CampaignDefinition.Banner;
			LoadAnimationManager loadManager = Singleton<UIScreenManager>.Instance.SceneData.LoadAnimationManager;
			yield return base.StartCoroutine(loadManager.BeginLoadUnityResource(resource, new LoadAnimationManager.SLoadObjectInfo(this.m_texture)));
			this.m_texture.mainTexture = this.CampaignDefinition.Banner.AccessObject<Texture>();
			this.m_waitignForTextureLoad = false;
			// Re-checks the unlock state now that the texture wait flag is cleared, so a pending
			// animation can begin.
			this.ScheduleUnlockStatusChanged();
			yield break;
		}
	}
}
