/*
 * Fills the revive pop-up. It hands the cost list to the shared resource display and sets heading
 * and description, hiding either label when its text is null or empty. It shows the amount the
 * player currently holds, with its small icon, for the first cost resource, and for the second one
 * when two or more costs are given. The boxes are only flagged for repositioning in Render.
 * UpdateLayout then repositions the outer vbox and raises onLayoutFinished from that box's
 * one-shot reposition callback.
 */
namespace Assets.Scripts.UI.Screens.Popup.RevivePlayer
{
    using SolraDor.Utils;
    using System.Collections.Generic;
    using UI.NGUIExtensions;
    using UI.Utils;
    using UI.Utils.Extensions;
    using UnityEngine;

    public class RevivePlayerContent : PopUpContentView<RevivePlayerContent.RevivePlayerData>
    {
#pragma warning disable 649
        [SerializeField]
        private UIAlignmentBox m_vbox;
        [SerializeField]
        private UIAlignmentBox m_iconVBox;

        // Currency left
        [SerializeField]
        private UIExtendedLabel m_currencyLabelLeft;
        [SerializeField]
        private UISprite m_currencySpriteLeft;
        [SerializeField]
        private UIAlignmentBox m_currencyLeftVBox;

        // Currency right
        [SerializeField]
        private UIExtendedLabel m_currencyLabelRight;
        [SerializeField]
        private UISprite m_currencySpriteRight;
        [SerializeField]
        private UIAlignmentBox m_currencyRightVBox;

        [SerializeField]
        private UIExtendedLabel m_description;
        [SerializeField]
        private UIExtendedLabel m_headingLabel;

        [SerializeField]
        private UIPopupResourcesContent m_uiPopupResources;
#pragma warning restore 649

        private void Awake()
        {
        }

        protected override void Render(RevivePlayerData _data)
        {
            // ResourcesCost must contain at least one entry, because index 0 is read
            // unconditionally further down.
            m_uiPopupResources.ConfigurateItemsCost(_data.ResourcesCost, _data.ResourceSymbolAdditive);

            m_headingLabel.text = _data.Headline;
            m_description.text = _data.Description;

            // The check reads the label after assignment, so a null or empty Headline hides the
            // heading object and any other text shows it again.
            if (string.IsNullOrEmpty(m_headingLabel.text))
            {
                m_headingLabel.gameObject.SetActive(false);
            }
            else
            {
                m_headingLabel.gameObject.SetActive(true);
            }

            // The same null-or-empty rule applies to the description label.
            if (string.IsNullOrEmpty(m_description.text))
            {
                m_description.gameObject.SetActive(false);
            }
            else
            {
                m_description.gameObject.SetActive(true);
            }

            // The amounts shown come from the current profile, so they are what the player owns of
            // each cost resource, not the cost itself.
            AcierProtocol.UserProfile profile = Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.Profile;

            // Example: if the first cost entry's resource type is a currency the profile holds 250
            // of, the label shows 250 formatted as a localized integer.
            m_currencyLabelLeft.text = Assets.Scripts.UI.Localization.LocalizationManager.Instance.GetInteger(profile.GetResourceAmountByType(_data.ResourcesCost[0].Resource.type));
            // The resource type's integer value is used directly as the index into
            // CurrencyDescriptions to pick the small icon.
            m_currencySpriteLeft.spriteName = UIDataMapper.Instance.CurrencyDescriptions[(int)_data.ResourcesCost[0].Resource.type].SmallIconName;

            // Only the first two cost entries feed the currency labels. A third or later entry is
            // ignored here and is only passed to the resource display above.
            if (_data.ResourcesCost.Count > 1)
            {
                m_currencyLabelRight.transform.parent.gameObject.SetActive(true);
                m_currencyLabelRight.text = Assets.Scripts.UI.Localization.LocalizationManager.Instance.GetInteger(profile.GetResourceAmountByType(_data.ResourcesCost[1].Resource.type));
                m_currencySpriteRight.spriteName = UIDataMapper.Instance.CurrencyDescriptions[(int)_data.ResourcesCost[1].Resource.type].SmallIconName;
            }
            else
            {
                m_currencyRightVBox.transform.parent.gameObject.SetActive(false);
            }

            // All three boxes are flagged after the texts and sprites are set, so each reposition
            // sees final label sizes.
            m_currencyLeftVBox.RepositionNow = true;
            m_currencyRightVBox.RepositionNow = true;
            m_iconVBox.RepositionNow = true;
        }

        /// <summary>
        /// Update alignment. At this point, content should be already 
        /// rendered (see <see cref="PopUpContentView.SetData"/>), thus sizes of 
        /// all parts of the content should be final.
        /// This is usually not done in Render, because
        /// at this point, all text labels are not necessarily positioned
        /// into their final place, thus early alignment may
        /// be erroneous.
        /// </summary>
        public override void UpdateLayout()
        {
            // Layout goes through the outer vbox only. onLayoutFinished is raised once that box
            // reports its reposition.
            OnIconsAligned();
        }

        private void OnIconsAligned()
        {
            // The final argument registers the callback as one-shot, so repeated UpdateLayout
            // calls do not leave stacked listeners on the vbox.
            EventDelegate.Add(m_vbox.OnReposition, OnAlignmentUpdate, true);
            m_vbox.RepositionNow = true;
        }

        private void OnAlignmentUpdate()
        {
            EventDelegate.Execute(onLayoutFinished);
        }

        /// <summary>
        /// HasResourceContentDisplay returning true makes UIPopup treat this content as showing
        /// resources. In that case it inserts a mid spacer between buttons when there are two or
        /// more buttons and no timer.
        /// </summary>
        public class RevivePlayerData : PopUpContentData
        {
            public List<UIPopupResourcesContent.ResourceConfiguration> ResourcesCost;
            public string Description;
            public string Headline;
            public bool ResourceSymbolAdditive;

            public override UIPopup.EContentType Type
            {
                get
                {
                    return UIPopup.EContentType.RevivePlayer;
                }
            }

            public override bool HasResourceContentDisplay
            {
                get
                {
                    return true;
                }
            }
        }
    }
}
