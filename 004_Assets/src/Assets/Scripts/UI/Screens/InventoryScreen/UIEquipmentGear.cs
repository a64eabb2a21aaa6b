namespace Assets.Scripts.UI.Screens.InventoryScreen
{
    using System;
    using AcierProtocol;
    using Assets.Scripts.Database;
    using Assets.Scripts.UI.Behaviours;
    using Assets.Scripts.UI.Interfaces;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Utils.Extensions;
    using SolraDor.Utils;
    using UnityEngine;

    /// <summary>
    /// Base class for all gear slots (module, weapon, outfit and insignia).
    /// </summary>
    public abstract class UIEquipmentGear : MonoBehaviour, IInitialized<UIInventoryScreenData, UIAssassinSelectionHelper>
    {
        /// <summary>
        /// Icon view.
        /// </summary>
        [SerializeField]
        private UIInventoryItemView m_itemView = null;

        /// <summary>
        /// Delegate to be called when user clicks something.
        /// </summary>
        public event Action<UIEquipmentGear> OnClickCallback;

        /// <summary>
        /// Gets a value indicating if current element is empty or not.
        /// </summary>
        public abstract bool Empty { get; }

        /// <summary>
        /// Gets a value indicating if this element can be selected.
        /// </summary>
        public abstract bool Selectable { get; }

        /// <summary>
        /// Gets or sets a value indicating whether view is selected.
        /// </summary>
        public bool Selected
        {
            get
            {
                return m_itemView.Selected;
            }

            set
            {
                m_itemView.Selected = value;
            }
        }

        /// <summary>
        /// Gets screen data used to initialize this instance.
        /// </summary>
        protected UIInventoryScreenData ScreenData { get; private set; }

        /// <summary>
        /// Gets assassin selection helper.
        /// </summary>
        protected UIAssassinSelectionHelper AssassinSelection { get; private set; }

        /// <summary>
        /// Gets inventory element for this category.
        /// </summary>
        public abstract InventoryElement InventoryElement { get; }

        /// <summary>
        /// Gets icon item.
        /// </summary>
        public UIInventoryItemView IconItem
        {
            get { return m_itemView; }
        }

        /// <summary>
        /// Displays lock/unlock placeholder.
        /// </summary>
        /// <param name="_lockState">A value indicating the state of lock, true for lock state of false for unlock state.</param>
        public void SetLock(bool _lockState)
        {
            m_itemView.IsLocked = _lockState;
        }

        #region IInitialized

        /// <summary>
        /// Called when screen has been initialized.
        /// </summary>
        /// <param name="_data">Data passed.</param>
        /// <param name="_helper">Assassin selection helper.</param>
        public void Initialize(UIInventoryScreenData _data, UIAssassinSelectionHelper _helper)
        {
            // ScreenData and AssassinSelection are assigned before DoInitialize so overrides can
            // use them.
            m_itemView.Init();
            AssassinSelection = _helper;

            ScreenData = _data;
            DoInitialize(_data);

            // Subscribed last, after the subclass setup. Clear removes it, and calling Initialize
            // twice without Clear subscribes twice.
            m_itemView.OnViewClicked += OnIconClickCallback;
        }

        /// <summary>
        /// Called when screen is cleared.
        /// </summary>
        public void Clear()
        {
            m_itemView.OnViewClicked -= OnIconClickCallback;
            DoClear();
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Called when icon is clicked.
        /// </summary>
        /// <param name="_view">Icon that was clicked.</param>
        private void OnIconClickCallback(UIInventoryItemView _view)
        {
            // DoClicked runs on every click. The callback fires only when the slot is Selectable
            // and something is listening.
            DoClicked();

            if (OnClickCallback != null && Selectable)
            {
                OnClickCallback(this);
            }
        }

        #endregion

        #region MonoBehaviour

        /// <summary>
        /// Called when class has been initialized.
        /// </summary>
        private void Awake()
        {
            DoAwake();
        }

        /// <summary>
        /// Called when object has been enabled.
        /// </summary>
        private void OnEnable()
        {
            DoEnable();
        }

        /// <summary>
        /// Called when object has been disabled.
        /// </summary>
        private void OnDisable()
        {
            DoDisable();
        }

        #endregion

        #region Subclass extension points

        /// <summary>
        /// Called when item is clicked.
        /// </summary>
        protected virtual void DoClicked()
        {
        }

        /// <summary>
        /// Called when screen has been initialized.
        /// </summary>
        /// <param name="_data">Data passed.</param>
        protected virtual void DoInitialize(UIInventoryScreenData _data)
        {
        }

        /// <summary>
        /// Called when screen is cleared.
        /// </summary>
        protected virtual void DoClear()
        {
        }

        /// <summary>
        /// Called when class has been initialized.
        /// </summary>
        protected virtual void DoAwake()
        {
        }

        /// <summary>
        /// Called when object has been enabled.
        /// </summary>
        protected virtual void DoEnable()
        {
        }

        /// <summary>
        /// Called when object has been disabled.
        /// </summary>
        protected virtual void DoDisable()
        {
        }

        #endregion

        #region UnlockSlotAnimation

        /// <summary>
        /// Play the unlock slot animation.
        /// </summary>
        /// <param name="_playUnlockAnim">State play/stop unlock slot animation.</param>
        internal void PlaySlotUnlockAnim(bool _playUnlockAnim)
        {
            // Slot have something in it. Clear the flags.
            if (InventoryElement != null)
            {
                // A filled slot marks its entitlements shown at once and has its animation
                // stopped.
                OnUnlockAnimationFinished();
                _playUnlockAnim = false; // Don't play cause already finished.
            }
            else if (_playUnlockAnim)
            {
                // Tween added when each GO has to wait for the end of the animation.
                EventDelegate.Add(m_itemView.BackgroundIconTween.onFinished, OnUnlockAnimationFinished, true);
            }

            // When playing, the finish listener added above is one-shot, so it marks the
            // entitlements only once for each play.
            m_itemView.PlaySlotUnlockAnimation(_playUnlockAnim);
        }

        /// <summary>
        /// Determine the slot flags which has to be unset in local storage.
        /// </summary>
        protected void OnUnlockAnimationFinished()
        {
            // Only module and item slots mark entitlements; other subclasses leave local storage
            // untouched.
            if (this is UIEquipmentModule)
            {
                UIEquipmentModule test = (UIEquipmentModule)this;
                if (test.HasModuleEntitlement)
                {
                    Singleton<LocalStorage>.Instance.SetEntitlementShown(StaticEntitlementIds.EquipSlotModuleEntitlementGUID);
                }
            }
            else if (this is UIEquipmentItem)
            {
                UIEquipmentItem test = (UIEquipmentItem)this;
                // Only slots whose category is entitled to equip are considered, and only insignia
                // and outfit have flags; other categories do nothing.
                if (test.Category.EntitledToEquip())
                {
                    switch (test.Category)
                    {
                        case Item.EItemCategory.Insignia:
                            if (test.HasInsigniaEntitlement())
                            {
                                Singleton<LocalStorage>.Instance.SetEntitlementShown(StaticEntitlementIds.EquipSlotInsigniaEntitlementGUID);
                            }

                            break;

                        case Item.EItemCategory.Outfit:
                            if (test.HasOutfitEntitlement())
                            {
                                Singleton<LocalStorage>.Instance.SetEntitlementShown(StaticEntitlementIds.EquipSlotOutfitEntitlementGUID);
                            }

                            break;
                    }
                }
            }
        }

        #endregion
    }
}
