/*
 * Popup content that shows a class's localized name, its avatar sprite, a description and a list
 * of resource costs. Render fills the widgets and hides any label that ends up empty. UpdateLayout
 * asks the vertical alignment box to reposition, and once that finishes it fires onLayoutFinished
 * so the popup can complete its own layout.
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
using Assets.Scripts.Mission;

namespace Assets.Scripts.UI.Screens.Popup.ChooseSecondClass
{
    public class ChooseSecondClassContent : PopUpContentView<ChooseSecondClassContent.ChooseSecondClassData>
    {
        public class ChooseSecondClassData : PopUpContentData
        {
            public List<UIPopupResourcesContent.ResourceConfiguration> ResourcesCost;
            public string              Description;
            public bool                ResourceSymbolAdditive;
            public ClassDescription    ClassDescription;

            public override UIPopup.EContentType Type
            {
                get { return UIPopup.EContentType.ChooseSecondClass; }
            }

            public override bool HasResourceContentDisplay
            {
                get { return true; }
            }
        }

        [SerializeField]
        private UIAlignmentBox m_vbox;
        [SerializeField]
        private UIExtendedLabel m_description;
        [SerializeField]
        private UIExtendedLabel m_headingLabel;
        [SerializeField]
        private UIPopupResourcesContent m_uiPopupResources;
        [SerializeField]
        private UISprite m_classSprite;

        void Awake()
        {
        }

        /// <summary>
        /// The heading is looked up from the class's NameId, while the description is used exactly
        /// as given. A label is only deactivated when its text is empty; it is never activated
        /// again here.
        /// </summary>
        protected override void Render(ChooseSecondClassData _data)
        {
            m_uiPopupResources.ConfigurateItemsCost(_data.ResourcesCost, _data.ResourceSymbolAdditive);

            m_headingLabel.text = LocalizationManager.Instance.Get(_data.ClassDescription.NameId);
            m_description.text = _data.Description;
            m_classSprite.spriteName = _data.ClassDescription.AvatarCreation;

            if (string.IsNullOrEmpty(m_headingLabel.text))
            {
                m_headingLabel.gameObject.SetActive(false);
            }

            if (string.IsNullOrEmpty(m_description.text))
            {
                m_description.gameObject.SetActive(false);
            }
        }

        public override void UpdateLayout()
        {
            OnIconsAligned();
        }

        /// <summary>
        /// The true argument registers the callback as one-shot, so repeated layout passes do not
        /// pile up handlers. Setting RepositionNow then makes the box call it after it rearranges.
        /// </summary>
        private void OnIconsAligned()
        {
            EventDelegate.Add(m_vbox.OnReposition, OnAlignmentUpdate, true);
            m_vbox.RepositionNow = true;
        }

        /// <summary>
        /// Signals the popup that this content's layout is done.
        /// </summary>
        private void OnAlignmentUpdate()
        {
            EventDelegate.Execute(onLayoutFinished);
        }
    }
}
