/*
 * Drives the equipment slots of the inventory screen. It collects every UIEquipmentGear child and
 * turns their clicks into a single selection that opens an info popup for the clicked item or
 * module. It also turns the forge and details buttons into screen state changes. Profile, assassin
 * and screen-state events all end in closing the popup or clearing the selection. OnScreenInit
 * must fill the slot array before Initialize binds the slots to screen data, and Clear undoes that
 * binding. When the screen finishes opening, it announces at most one newly entitled slot and then
 * plays the per-slot unlock animations.
 */
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Interfaces;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.Animations.ValueObservers;
using Assets.Scripts.UI.Helpers.InfoPopup;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.Audio;
using Assets.Scripts.Database;
using SolraDor.Utils;
using AcierProtocol;
using static SharedBaseLib.Core.SimpleDelegate;

namespace Assets.Scripts.UI.Screens.InventoryScreen
{
    /// <summary>
    /// Handles the equipment slots of the inventory screen.
    /// </summary>
    public class UIEquipmentHandler : UIScreenChild, IInitialized<UIInventoryScreenData>
    {
        /// <summary>
        /// One popup serves both items and modules; its open and close callbacks are relayed
        /// through OnInfoPopUpChange.
        /// </summary>
        [UnityEngine.SerializeField] private UIInfoPopup        m_detailsPopup      = null;
        [UnityEngine.SerializeField] private UIExtendedButton   m_detailsButton     = null;
        [UnityEngine.SerializeField] private UIExtendedButton   m_forgeButton       = null;
        [UnityEngine.SerializeField] private UIAssassinSelectionHelper
                                                                m_assassinSelection = null;
        /// <summary>
        /// Its OnObserverEnable event supplies the duration used to fade the assassin avatar.
        /// </summary>
        [UnityEngine.SerializeField] private UIDurationObserver m_assassinFade      = null;

        /// <summary>
        /// Raised with true when the details popup opens and with false just before it closes.
        /// </summary>
        public event System.Action<bool>                        OnInfoPopUpChange;

        /// <summary>
        /// Starts as an empty array so the loops are harmless before OnScreenInit runs;
        /// OnScreenDestroy sets it to null.
        /// </summary>
        private UIEquipmentGear[]                               m_equipmentSlots    = new UIEquipmentGear[0];
        private UIInventoryScreenData                           m_data              = null;

        protected override void OnScreenInit()
        {
            // Passing true also collects inactive children, so slots that are hidden at init time
            // are still wired.
            m_equipmentSlots = GetComponentsInChildren<UIEquipmentGear>(true);

            // Only the first module slot found is hooked; when its timed module expires the popup
            // closes, so it never shows a module that is gone.
            UIEquipmentModule moduleSlot = m_equipmentSlots.Find(_x => _x is UIEquipmentModule) as UIEquipmentModule;

            if (moduleSlot != null)
            {
                moduleSlot.OnModuleExpire += OnModuleExpire;
            }
        }

        protected override void OnScreenDestroy()
        {
            if (m_equipmentSlots != null)
            {
                UIEquipmentModule module = m_equipmentSlots.Find(_x => _x is UIEquipmentModule) as UIEquipmentModule;

                if (module != null)
                {
                    module.OnModuleExpire -= OnModuleExpire;
                }

                // Initialize and Clear loop over this array, so they rely on OnScreenInit having
                // run and OnScreenDestroy not yet having run.
                m_equipmentSlots = null;
            }
        }

        public void Initialize(UIInventoryScreenData _data)
        {
            m_data = _data;

            for (int i = 0; i < m_equipmentSlots.Length; ++i)
            {
                // Every slot receives the same screen data and assassin helper; the click
                // subscription below is paired with its removal in Clear.
                m_equipmentSlots[i].Initialize(_data, m_assassinSelection);
                m_equipmentSlots[i].OnClickCallback += OnEquipmentClicked;
            }

            StateManager.Instance.ProfileManager.OnAssassinChange.Add(OnAssassinChange);
            StateManager.Instance.ProfileManager.OnProfileUpdate.Add(OnProfileUpdate);

            m_data.OnStateChanged += OnStateChanged;

            // Run once here so the forge button matches the current profile before any profile
            // update event arrives.
            OnProfileUpdate();
            RemoveSelection();
        }

        public void Clear()
        {
            // Clear dereferences m_data, so it is only valid after Initialize.
            m_data.OnStateChanged -= OnStateChanged;
            m_data = null;

            for (int i = 0; i < m_equipmentSlots.Length; ++i)
            {
                m_equipmentSlots[i].Clear();
                m_equipmentSlots[i].OnClickCallback -= OnEquipmentClicked;
            }

			StateManager.Instance.ProfileManager.OnAssassinChange.Remove(OnAssassinChange);
			StateManager.Instance.ProfileManager.OnProfileUpdate.Remove(OnProfileUpdate);

            // Fades the avatar with true over a short 0.1 second duration as the screen data is
            // released.
            m_assassinSelection.FadeAvatar(true, 0.1f);
        }

        private void OnModuleExpire(InventoryElement _inventoryElement)
        {
            m_detailsPopup.Close();
        }

        public void RemoveSelection()
        {
            m_detailsPopup.Close();
        }

        /// <summary>
        /// OnEquipmentClicked clears every slot before setting one, so at most one slot is selected
        /// and this returns that slot or nothing.
        /// </summary>
        public UIEquipmentGear FindSelection()
        {
            return m_equipmentSlots.Find(_e => _e.Selected);
        }

        private void OnEnable()
        {
            // The selection is not kept from one enable to the next.
            ResetSelection();

            // These subscriptions exist only while the handler is enabled, and OnDisable removes
            // each of them.
            m_detailsPopup.OnBeforePopupCloseCallback   += OnPopupClosedCallback;
            m_detailsPopup.OnPopupOpenedCallback        += OnPopupOpenedCallback;
            EventDelegate.Add(m_forgeButton.onClick, OnForgeClicked);
            EventDelegate.Add(m_detailsButton.onClick, OnDetailsClicked);
            m_assassinFade.OnObserverEnable             += AssassinFadeTrigger;
        }
        
        private void OnDisable()
        {
            m_detailsPopup.OnBeforePopupCloseCallback   -= OnPopupClosedCallback;
            m_detailsPopup.OnPopupOpenedCallback        -= OnPopupOpenedCallback;
            EventDelegate.Remove(m_forgeButton.onClick, OnForgeClicked);
            EventDelegate.Remove(m_detailsButton.onClick, OnDetailsClicked);
            m_assassinFade.OnObserverEnable             -= AssassinFadeTrigger;
        }

        private void OnProfileUpdate(params object[] _params)
        {
            // Keeps the forge button in step with whether the forge is unlocked; OnForgeClicked
            // reads this flag.
            m_forgeButton.isEnabled = UIForgeHandler.IsForgeUnlocked();
        }

        /// <summary>
        /// Any screen state change, including the ones to Details or Forge made by the buttons,
        /// closes the popup.
        /// </summary>
        private void OnStateChanged(UIInventoryScreenData.StateChangeData _stateChangeData)
        {
            RemoveSelection();
        }

        private void OnDetailsClicked()
        {
            m_data.State = UIInventoryScreenData.EScreenState.Details;
        }

        private void OnForgeClicked()
        {
            // When the forge is unlocked, a whoosh plays and the state switches to Forge;
            // otherwise a localized on-screen message is shown and the state stays as it is.
            if (m_forgeButton.isEnabled)
            {
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_whoosh_Large);
                m_data.State = UIInventoryScreenData.EScreenState.Forge;
            }
            else
            {
                Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(new StringId(7346)), false, null);
            }
        }

        private void OnPopupOpenedCallback()
        {
            if (OnInfoPopUpChange != null)
            {
                OnInfoPopUpChange(true);
            }
        }

        private void OnPopupClosedCallback()
        {
            if (OnInfoPopUpChange != null)
            {
                OnInfoPopUpChange(false);
            }
            // However the popup closes, every slot is deselected so the highlights match the
            // popup.
            ResetSelection();
        }

        private void OnAssassinChange(params object[] _params)
        {
            // The popup describes the previous assassin's gear, so it is closed and the selection
            // is dropped.
            m_detailsPopup.Close();
            ResetSelection();
        }

        private void OnEquipmentClicked(UIEquipmentGear _gear)
        {
            // Clicking an empty slot closes any open popup at once; the selection toggle below
            // still runs.
            if (_gear.Empty)
            {
                m_detailsPopup.Close();
            }

            // Read before ResetSelection clears it, so the click toggles. For a slot that was
            // selected, this is true, the reset clears it, UpdateSelection(false) runs and the
            // popup closes. For a slot that was not selected, the slot is selected and its popup
            // opens.
            bool selectionState = _gear.Selected;

            ResetSelection();


            UpdateSelection(_gear, !selectionState);
        }

        public void OnScreenOpenFinsihed()
        {
            // If a slot has an entitlement not yet announced, its message is shown and
            // TriggerUnlockAnimation is handed to it; otherwise the animations start right away.
            bool isAnySlotUnlocked = IsSlotUnlocked(NotifySlotUnlockText);

            if (!isAnySlotUnlocked)
            {
                TriggerUnlockAnimation();
            }
        }

        /// <summary>
        /// Chooses the message for the newly entitled slot. Module slots and entitled Outfit or
        /// Insignia slots each have their own string, and any other slot keeps the default string.
        /// </summary>
        private void NotifySlotUnlockText(UIEquipmentGear slotUnlocked)
        {
            StringId stringId = new StringId(2235);

            if (slotUnlocked is UIEquipmentModule)
            {
                stringId = new StringId(7345);
            }
            else if (slotUnlocked is UIEquipmentItem)
            {
                UIEquipmentItem itemSlot = slotUnlocked as UIEquipmentItem;

                if (itemSlot.Category.EntitledToEquip())
                {
                    switch(itemSlot.Category)
                    {
                    case Item.EItemCategory.Outfit:
                        stringId = new StringId(7343);
                        break;

                    case Item.EItemCategory.Insignia:
                        stringId = new StringId(7344);
                        break;
                    }
                }
            }

            // TriggerUnlockAnimation is passed to ShowMessage instead of being called here, so the
            // slot animations are left to the message.
            Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(stringId), true, TriggerUnlockAnimation);
        }

        /// <summary>
        /// Walks the slots in order, stops at the first one that counts as newly unlocked, calls
        /// _callback with it and returns true; returns false when no slot qualifies.
        /// </summary>
        private bool IsSlotUnlocked(System.Action<UIEquipmentGear> _callback)
        {
            UIEquipmentGear slotUnlocked = null;

            for (int i = 0; i < m_equipmentSlots.Length; ++i)
            {
                if (m_equipmentSlots[i] is UIEquipmentModule)
                {
                    // A module slot qualifies when the profile holds the module entitlement and
                    // local storage has not yet recorded that entitlement as shown.
                    slotUnlocked = StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.EquipSlotModuleEntitlementGUID) &&
                                   !Singleton<LocalStorage>.Instance.WasEntitlementShown(StaticEntitlementIds.EquipSlotModuleEntitlementGUID) ?
                                    m_equipmentSlots[i] : null;
                }
                else if (m_equipmentSlots[i] is UIEquipmentItem)
                {
                    UIEquipmentItem itemSlot = m_equipmentSlots[i] as UIEquipmentItem;

                    // Slots whose category is not entitled to equip are skipped; for Outfit and
                    // Insignia only the not-yet-shown flag is then checked.
                    if (!itemSlot.Category.EntitledToEquip())
                    {
                        continue;
                    }
                    switch (itemSlot.Category)
                    {
                    case Item.EItemCategory.Outfit:
                        slotUnlocked = Singleton<LocalStorage>.Instance.WasEntitlementShown(StaticEntitlementIds.EquipSlotOutfitEntitlementGUID) ?
                                       null : m_equipmentSlots[i];
                        break;

                    case Item.EItemCategory.Insignia:
                        slotUnlocked = Singleton<LocalStorage>.Instance.WasEntitlementShown(StaticEntitlementIds.EquipSlotInsigniaEntitlementGUID) ?
                                       null : m_equipmentSlots[i];
                        break;
                    }
                }

                if (slotUnlocked != null && _callback != null)
                {
                    _callback(slotUnlocked);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same conditions as IsSlotUnlocked for every slot, but instead of stopping at
        /// the first match it tells each slot whether to play its unlock animation. Item slots
        /// skipped by the entitlement check get no call.
        /// </summary>
        private void TriggerUnlockAnimation()
        {
            for (int i = 0; i < m_equipmentSlots.Length; ++i)
            {
                bool hasUnlockedSlot = false;

                if (m_equipmentSlots[i] is UIEquipmentModule)
                {
                    hasUnlockedSlot = StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.EquipSlotModuleEntitlementGUID) &&
                                   !Singleton<LocalStorage>.Instance.WasEntitlementShown(StaticEntitlementIds.EquipSlotModuleEntitlementGUID);

                }
                else if (m_equipmentSlots[i] is UIEquipmentItem)
                {
                    UIEquipmentItem itemSlot = m_equipmentSlots[i] as UIEquipmentItem;

                    if (!itemSlot.Category.EntitledToEquip())
                    {
                        continue;
                    }
                    switch (itemSlot.Category)
                    {
                    case Item.EItemCategory.Outfit:
                        hasUnlockedSlot = !Singleton<LocalStorage>.Instance.WasEntitlementShown(StaticEntitlementIds.EquipSlotOutfitEntitlementGUID);
                        break;

                    case Item.EItemCategory.Insignia:
                        hasUnlockedSlot = !Singleton<LocalStorage>.Instance.WasEntitlementShown(StaticEntitlementIds.EquipSlotInsigniaEntitlementGUID);
                        break;
                    }
                }

                m_equipmentSlots[i].PlaySlotUnlockAnim(hasUnlockedSlot);
            }
        }

        private void AssassinFadeTrigger(float _duration)
        {
            // Fade events can arrive before Initialize or after Clear, when there is no screen
            // state to read.
            if(m_data == null)
            {
                return;
            }

            // Passes true only while the screen is in Inventory state, and false for Details,
            // Forge or any other state.
            m_assassinSelection.FadeAvatar(
                m_data.State == UIInventoryScreenData.EScreenState.Inventory,
                _duration);
        }

        private void ResetSelection()
        {
            for (int i = 0; i < m_equipmentSlots.Length; ++i)
            {
                m_equipmentSlots[i].Selected = false;
            }
        }

        private void UpdateSelection(UIEquipmentGear _gear, bool _selected)
        {
            // Selected is set even for an empty slot, so the highlight follows the click whatever
            // the slot holds.
            _gear.Selected          = _selected;
            InventoryElement slotItem = _gear.InventoryElement;

            // The popup opens only for a selected slot that has content; an element that is
            // neither an item nor a module leaves the popup as it is.
            if (slotItem != null && _selected)
            {
                if (slotItem.IsItem())
                {
                    Assassin assassin = StateManager.Instance.ProfileManager.CurrentAssassin;

                    // Items open in Unequip mode, anchored at the slot's transform and evaluated
                    // against the current assassin.
                    ItemInfoPopupHelper.ShowInfoPopup(
                        m_detailsPopup,
                        assassin,
                        ItemInfoPopupHelper.EMode.Unequip,
                        slotItem,
                        null,
                        _gear.transform,
                        null,
                        true,
                        0,
                        string.Empty,
						false);
                }
                else if (slotItem.IsModule())
                {
                    // Modules open with mode None, anchored at the slot's transform.
                    ModuleInfoPopupHelper.ShowInfoPopup(
                        m_detailsPopup,
                        ModuleInfoPopupHelper.EMode.None,
                        slotItem,
                        _gear.transform,
                        true,
                        string.Empty);
                }
            }
            else
            {
                m_detailsPopup.Close();
            }
        }
    }
}
