/*
 * Shows one equipment slot for a single item category chosen in the inspector. It reads the
 * current assassin's element for that category. It then either commits it at once or plays a swap
 * animation and commits it when the icon raises OnSwapEquipment. Equip and unequip events from the
 * screen data are filtered by category, and changes that alter the assassin's look refresh the
 * avatar. An empty slot shows either an empty category icon or a reserved icon, depending on
 * entitlement.
 */
using AcierProtocol;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Interfaces;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using static SharedBaseLib.Core.SimpleDelegate;
using UnityEngine;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Screens.InventoryScreen
{
    /// <summary>
    /// Representing an item of any kind equipped by the player.
    /// This item also has different behaviors depending on the kind it is.
    /// </summary>
    public class UIEquipmentItem : UIEquipmentGear
    {
        /// <summary>
        /// Animation clip played on the icon while the displayed item is being replaced.
        /// </summary>
        private const string k_equipmentSwap = "EquipmentSwap";

        /// <summary>
        /// Decides which assassin element the slot shows and which equip events it reacts to; stays
        /// None until set in the inspector.
        /// </summary>
        [SerializeField] private Item.EItemCategory m_category      = Item.EItemCategory.None;

        /// <summary>
        /// The item currently displayed; null makes the slot Empty and its icon unclickable.
        /// </summary>
        private InventoryElement                    m_itemData      = null;

        /// <summary>
        /// The next item to display, held between UpdateIcon and OnItemSwap while the swap
        /// animation plays.
        /// </summary>
        private InventoryElement                    m_pendingData   = null;

        public Item.EItemCategory Category
        {
            get
            {
                return m_category;
            }
        }

        public override bool Empty
        {
            get
            {
                return m_itemData == null;
            }
        }

        public override bool Selectable
        {
            get
            {
                return true;
            }
        }

        public override InventoryElement InventoryElement
        {
            get
            {
                return m_itemData;
            }
        }

        public bool HasInsigniaEntitlement()
        {
            return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.EquipSlotInsigniaEntitlementGUID);
        }

        public bool HasOutfitEntitlement()
        {
            return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.EquipSlotOutfitEntitlementGUID);
        }

        protected override void DoInitialize(UIInventoryScreenData _data)
        {
            base.DoInitialize(_data);

            // DoClear undoes each of these subscriptions, so every DoInitialize needs a matching
            // DoClear.
            StateManager.Instance.ProfileManager.OnAssassinChange.Add(AssassinChangeCallback);

            ScreenData.OnEquipItem += OnItemEquipped;
            ScreenData.OnUnEquipItem += OnUnequippItem;

            // The first fill is not animated, so the slot shows its item as soon as the screen
            // opens.
            UpdateIcon(false);

            IconItem.Clickable = !Empty;
        }

        protected override void DoClear()
        {
            base.DoClear();
            StateManager.Instance.ProfileManager.OnAssassinChange.Remove(AssassinChangeCallback);

            ScreenData.OnEquipItem -= OnItemEquipped;
            ScreenData.OnUnEquipItem -= OnUnequippItem;
        }

        protected override void DoEnable()
        {
            base.DoEnable();

            IconItem.OnSwapEquipment += OnItemSwap;
        }

        protected override void DoDisable()
        {
            base.DoDisable();

            IconItem.OnSwapEquipment -= OnItemSwap;
        }

        protected override void DoClicked()
        {
            base.DoClicked();

            // After the base click handling, a slot whose category is not entitled to equip shows
            // that category's missing-entitlement message.
            if (!m_category.EntitledToEquip())
            {
                Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(
                        LocalizationManager.Instance.Get(m_category.MissingEntitlementPopupMessage()), true, null);
            }
        }

        private void UpdateIcon(bool _animate)
        {
            Assassin assassin = StateManager.Instance.ProfileManager.CurrentAssassin;

            if (assassin != null)
            {
                // With no current assassin, nothing here runs and the slot is left unchanged.
                m_pendingData = assassin.GetElementForCategory(m_category);

                if (m_pendingData != null)
                {
                    // Called whenever the assassin has an item in this category, before the swap
                    // is committed.
                    OnUnlockAnimationFinished();
                }

                if (!_animate) {
                    OnItemSwap();
                }
                else {
                    // Sampling at time 0 rewinds the clip before it plays; the swap waits for
                    // IconItem.OnSwapEquipment, which is only subscribed while the slot is
                    // enabled.
                    IconItem.Animation.SampleAnimation(0.0f, k_equipmentSwap);
                    IconItem.Animation.Play(k_equipmentSwap);
                }
            }
        }

        private void OnItemSwap()
        {
            // Commits the pending item and clears it, so a later swap event cannot commit it a
            // second time.
            m_itemData = m_pendingData;
            m_pendingData = null;

            if (m_itemData != null)
            {
                IconItem.UpdateView(m_itemData);
            }
            else if (m_category.EntitledToEquip() && m_category.WasEntitledToEquipShown())
            {
                // Reached with no item when the category is entitled to equip and that entitlement
                // was already shown.
                IconItem.EmptyItem(m_category);
            }
            else
            {
                // Covers every other empty case: not entitled, or entitled but not yet shown.
                IconItem.ReservedSlotIcon();
            }

            IconItem.Clickable = !Empty;
        }

        private void HandleChange(InventoryElement _newItem, InventoryElement _oldItem)
        {
            // Only changes that ItemExtensions.AltersVisuals reports refresh the avatar; the
            // second flag is true only for the Outfit slot.
            if (ItemExtensions.AltersVisuals(m_category, _newItem, _oldItem))
            {
                AssassinSelection.UpdateAssassin(true, m_category == Item.EItemCategory.Outfit);
            }
        }

        private void AssassinChangeCallback(params object[] _params)
        {
            UpdateIcon(false);
        }

        private void OnUnequippItem(InventoryElement _newItem, InventoryElement _oldItem)
        {
            // Matches on the removed item's category; _oldItem itself is read, so it must not be
            // null here.
            if (_oldItem.itemData != null && _oldItem.itemData.category == m_category)
            {
                UpdateIcon(true);
                HandleChange(_newItem, _oldItem);
            }
        }

        private void OnItemEquipped(InventoryElement _newItem, InventoryElement _oldItem)
        {
            // Matches on the newly equipped item's category; unlike unequip, the avatar refresh
            // runs before the icon update.
            if (_newItem.itemData != null && _newItem.itemData.category == m_category)
            {
                HandleChange(_newItem, _oldItem);
                UpdateIcon(true);
            }
        }

        public void OnChangeBackgroundIcon()
        {
            // Replaces the icon with the category's empty icon and leaves m_itemData untouched.
            IconItem.SetEmptyItemIcon(m_category);
        }
    }
}
