/*
 * Early-access popup content that shows a headline, a description, resource costs, a percentage
 * bonus line and up to two icons, one for currency and one for the loot chest. Render stores the
 * data, because UpdateLayout reads ShowResources from it, so Render has to run first. Layout
 * happens in two stages: when resources are shown, the icon box repositions first, then the main
 * box repositions, and finally onLayoutFinished fires.
 */
using System.Collections.Generic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using UnityEngine;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Types;
using Assets.Scripts.Mission;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Screens.Popup.EarlyAccess
{
	public class EarlyAccessContent : PopUpContentView<EarlyAccessContent.EarlyAccessData>
	{
		public class EarlyAccessData : PopUpContentData
		{
			public List<UIPopupResourcesContent.ResourceConfiguration> ResourcesCost;
			public string			Description;
			public string			Headline;
			public bool				ResourceSymbolAdditive;
			public float            RewardIncreaseFactor;
            public bool             ShowResources;
            public bool             ShowModifier;

			public override UIPopup.EContentType Type
			{
				get { return UIPopup.EContentType.EarlyAccess; }
			}

			public override bool HasResourceContentDisplay
			{
				get { return true; }
			}
		}

		[SerializeField]
		private UIAlignmentBox m_vbox;
        [SerializeField]
        private UIAlignmentBox m_iconVBox;
        [SerializeField]
        private GameObject m_iconLeft;
        [SerializeField]
        private GameObject m_iconRight;
		[SerializeField]
		private UIExtendedLabel m_description;
        [SerializeField]
		private UIExtendedLabel m_lootLabel;
        [SerializeField]
		private UIExtendedLabel m_resourceLabel;
		[SerializeField]
		private UIExtendedLabel m_headingLabel;
        [SerializeField]
        private UIPortraitTexture m_resourceTexture;
        [SerializeField]
        private UIPortraitTexture m_lootTexture;
		[SerializeField]
		private UIPopupResourcesContent m_uiPopupResources;

		/// <summary>
		/// Set in Render, read in UpdateLayout, and released in OnDestroy.
		/// </summary>
		private EarlyAccessData m_data;

		/// <summary>
		/// These string ids are shared by all instances. The loot id is assigned as a localization
		/// key, while the resource id is resolved with a placeholder mapper.
		/// </summary>
		private static readonly StringId s_lootId = new StringId(StringTableIds.UI_MISSION_PREPARATION_EARLY_ACCESS_LOOT);
		private static readonly StringId s_resourceId = new StringId(StringTableIds.UI_MISSION_PREPARATION_EARLY_ACCESS_RESOURCE);

		void Awake()
		{
		}

		private void OnDestroy()
		{
			m_data = null;
		}

		protected override void Render(EarlyAccessData _data)
		{
			m_data = _data;

			m_uiPopupResources.ConfigurateItemsCost(_data.ResourcesCost, _data.ResourceSymbolAdditive);

			m_lootLabel.LocalizationKey = s_lootId;

			m_headingLabel.text = _data.Headline;
			m_description.text = _data.Description;

			// An empty headline or description deactivates its label; a non-empty one does not
			// reactivate it.
			if (string.IsNullOrEmpty(m_headingLabel.text))
			{
				m_headingLabel.gameObject.SetActive(false);
			}

			if (string.IsNullOrEmpty(m_description.text))
			{
				m_description.gameObject.SetActive(false);
			}
		    // The "more_coins_percentage" placeholder is filled from RewardIncreaseFactor through
		    // UIPercentage.
		    m_resourceLabel.text = LocalizationManager.Instance.Get(s_resourceId, new StringMapper
		    {
                { "more_coins_percentage", new UIPercentage(_data.RewardIncreaseFactor, null) }
            });
            
            if (_data.ShowResources)
            {
                m_iconLeft.SetActive(true);
                GlobalGameIDs globalsGameIDs = Singleton<GlobalGameIDs>.Instance;
                // The left icon uses the global soft-currency stack item, drawn in white.
                UIItemUtil.UpdateItemByColorDef(globalsGameIDs.m_softCurrencyStack, Color.white, true, null, m_resourceTexture, false, UIItemUtil.ItemUVCoordType.ENone, false, 0f);
            }
            else
            {
                m_iconLeft.SetActive(false);
            }

            if (_data.ShowModifier)
            {
                m_iconRight.SetActive(true);
                GlobalGameIDs globalsGameIDs = Singleton<GlobalGameIDs>.Instance;
                // The right icon uses the global additional-loot-chest item drawn in black, and
                // its rarity color is set to fully transparent.
                UIItemUtil.UpdateItemByColorDef(globalsGameIDs.m_additionalLootChest, Color.black, true, null, m_lootTexture, false, UIItemUtil.ItemUVCoordType.ENone, false, 0f);
                m_lootTexture.RarityColor = new Color(0f, 0f, 0f, 0f);
            }
            else
            {
                m_iconRight.SetActive(false);
            }
        }

		/// <summary>
		/// The icon box is repositioned only when ShowResources is set; otherwise layout goes
		/// straight to the main box. Both stages register one-shot callbacks, so each pass fires
		/// its follow-up once.
		/// </summary>
		public override void UpdateLayout()
		{
			if (m_data.ShowResources)
			{
				EventDelegate.Add(m_iconVBox.OnReposition, OnIconsAligned, true);
				m_iconVBox.RepositionNow = true;
			}
			else
			{
				OnIconsAligned();
			}
		}

		private void OnIconsAligned()
        {
            EventDelegate.Add(m_vbox.OnReposition, OnAlignmentUpdate, true);
			m_vbox.RepositionNow = true;
		}

		private void OnAlignmentUpdate()
		{
			EventDelegate.Execute(onLayoutFinished);
		}
	}
}
