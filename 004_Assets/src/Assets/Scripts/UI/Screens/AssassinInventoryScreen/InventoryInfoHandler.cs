/*
 * Shows how much inventory space is free and handles the buy-space and show-all buttons, raising
 * BuyInventory and ShowAll for a listener. Init sets the label from a Data snapshot. The show-all
 * button toggles FilterActive before raising ShowAll, so the listener sees the new state. Button
 * handlers are attached in OnEnable and removed in OnDisable.
 */
namespace Assets.Scripts.UI.Screens.AssassinInventoryScreen
{
    using Behaviours.Buttons;
    using Scripts.UI.Utils;
    using State;
    using UnityEngine;
    using Utils;

    public class InventoryInfoHandler : MonoBehaviour
    {
        #region - Inspector - 

        [SerializeField]
        private UIButtonProxy m_buyButton = null;

        [SerializeField]
        private UIButtonProxy m_showAllButton = null;

        private bool m_filterActive = false;

        [SerializeField]
        private UIExtendedLabel m_label = null;
        #endregion


        /// <summary>
        /// Space snapshot. FreeSpace is derived: 50 total and 48 used gives 2, and it goes negative
        /// when more is used than exists.
        /// </summary>
        public struct Data
        {
            public int TotalSpace;
            public int UsedSpace;
            public int FreeSpace
            {
                get { return TotalSpace - UsedSpace; }
            }
        }

        #region - Event -

        public event SenderDelegate BuyInventory;

        public event SenderDelegate ShowAll;

        public delegate void SenderDelegate(InventoryInfoHandler _sender);
        #endregion

        #region - Accessors -

        public bool Enable
        {
            get;
            set;
        }

        public bool FilterActive
        {
            get { return this.m_filterActive; }
            set
            {
                this.m_filterActive = value;
                this.UpdateCategoryButton();
            }
        }
        #endregion

        #region - Public - 

        /// <summary>
        /// The "used_space" placeholder receives FreeSpace, not UsedSpace. The label turns to the
        /// negative color when nothing is free, e.g. 50 of 50 used.
        /// </summary>
        public void Init(Data _data)
        {
            // build a nested StringMapper
            this.m_label.text = Localization.LocalizationManager.Instance.Get(Localization.StringIdLegacy.STR_SPACE_SECURED,
                new Localization.StringMapper()
                {
                   { "used_space", Localization.LocalizationManager.Instance.GetInteger(_data.FreeSpace) },
                   { "total_space", Localization.LocalizationManager.Instance.GetInteger(_data.TotalSpace) }
                });

            if (_data.TotalSpace - _data.UsedSpace <= 0)
            {
                this.m_label.color = UIDataMapper.UITextColors.NegativeColor; ;
            }
            else
            {
                this.m_label.color = Color.white;
            }

            UpdateCategoryButton();
        }
        #endregion

        #region - Private - 

        void InvokeBuyInventory()
        {
            // Copied to a local so the null check and the call use the same delegate.
            SenderDelegate handler = BuyInventory;
            if (handler != null) handler(this);
        }

        void InvokeShowAll()
        {
            SenderDelegate handler = ShowAll;
            if (handler != null) handler(this);
        }
        #endregion

        #region - Monobehaviour -

        void Awake()
        {
        }

        void OnBuyButtonClick()
        {
            this.InvokeBuyInventory();
        }

        void OnDisable()
        {
            // Enable is only reset here; nothing else in this class reads it.
            this.Enable = false;
            EventDelegate.Remove(this.m_buyButton.onClick, OnBuyButtonClick);
            EventDelegate.Remove(this.m_showAllButton.onClick, OnShowAllButtonClick);
        }

        void OnEnable()
        {
            EventDelegate.Add(this.m_buyButton.onClick, OnBuyButtonClick);
            EventDelegate.Add(this.m_showAllButton.onClick, OnShowAllButtonClick);
            // The show-all button starts disabled; UpdateCategoryButton enables it only while the
            // filter is active.
            this.m_showAllButton.Button.isEnabled = false;
            UpdateCategoryButton();
        }

        void OnShowAllButtonClick()
        {
            // Toggled before ShowAll is raised, and the setter refreshes the button first.
            this.FilterActive = !this.FilterActive;
            this.InvokeShowAll();
        }

        /// <summary>
        /// The buy button is visible only while the profile can expand the inventory. While
        /// filtering, the show-all button shows its icon and the selected-categories text;
        /// otherwise it shows the show-all text. This method can enable the button but never
        /// disables it.
        /// </summary>
        void UpdateCategoryButton()
        {
            this.m_buyButton.gameObject.SetActive(StateManager.Instance.ProfileManager.CanExpandInventory);
            m_showAllButton.ShowIcon = FilterActive;
            m_showAllButton.TranslationKey = FilterActive ? Localization.StringIdLegacy.STR_SELECTED_CATEGORIES : Localization.StringIdLegacy.STR_SHOW_ALL;
            if(FilterActive == true)
                this.m_showAllButton.Button.isEnabled = true;
        }
        #endregion
    }
}
