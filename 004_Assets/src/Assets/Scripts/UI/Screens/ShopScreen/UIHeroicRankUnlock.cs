/*
 * Plays a heroic-rank unlock popup. Init fills the header, message and reward texture from the
 * rank and bundle. Enabling the object starts a coroutine that pauses notification popups and
 * marks an animation as playing until the Animation component stops, then deactivates the object.
 * m_isPausing records that those flags are set, so OnDisable can clear them when the object is
 * disabled mid-animation and the coroutine never reaches its own reset.
 */
using System.Collections;
using JetBrains.Annotations;
using AcierProtocol;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using UnityEngine;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Screens.ShopScreen
{
	using Animation = UnityEngine.Animation;
	public class UIHeroicRankUnlock : MonoBehaviour
	{
		#region Serialized
		
		[SerializeField]
		private UIPortraitTexture m_heroicRankTexture;
		[SerializeField]
		private UIExtendedLabel m_headerText;
		[SerializeField]
		private UIExtendedLabel m_messageText;

		#endregion

		private Animation m_animation;
		private bool m_isPausing;

		public void Awake()
		{
			m_animation = GetComponent<Animation>();
		}
		
		public void OnEnable()
		{
			StartCoroutine(RunAnimation());
		}

		public void OnDisable()
		{
			if (m_isPausing)
			{
				m_isPausing = false;
				Singleton<UiMain>.Instance.GetSubSystemByType<UINotificationPopup>().IsShowingNotificationPaused = false;
				Singleton<UiMain>.Instance.FlowHandler.IsAnimationPlaying = false;
			}
		}
		
		public void Init(int _rank, ShopBundle _shopBundle)
		{
			HeroicRankDescription heroicRankDescription;
			// The rank's name id supplies both the header's heroic_rank value and the message
			// text.
			UIDataMapper.Instance.HeroicRankDescription.TryGetValue(_rank, out heroicRankDescription);

			var rankName = LocalizationManager.Instance.Get(heroicRankDescription.NameId);
			m_headerText.text = LocalizationManager.Instance.Get(StringId.Shop_HeroicRank_UnlockTitle, new StringMapper
				{
					{"heroic_rank", rankName},
				});

			UIItemUtil.UpdateShopItemReward(_shopBundle, true, m_heroicRankTexture);
			
			m_messageText.text = rankName;
		}
		
		private IEnumerator RunAnimation()
		{
			var popup = Singleton<UiMain>.Instance.GetSubSystemByType<UINotificationPopup>();

			popup.IsShowingNotificationPaused = true;
			Singleton<UiMain>.Instance.FlowHandler.IsAnimationPlaying = true;
			m_isPausing = true;

			m_animation.Play();
			// This polls once per frame until the animation finishes.
			while (m_animation.isPlaying)
			{
				yield return 0;
			}
			
			popup.IsShowingNotificationPaused = false;
			Singleton<UiMain>.Instance.FlowHandler.IsAnimationPlaying = false;
			m_isPausing = false;
			// Deactivating the object triggers OnDisable, which finds m_isPausing already false
			// and does nothing.
			gameObject.SetActive(false);
		}
	}
}
