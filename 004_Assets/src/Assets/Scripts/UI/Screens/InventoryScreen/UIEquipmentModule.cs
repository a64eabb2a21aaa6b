/*
 * Shows the assassin's module slot, including the time left on modules whose duration elapses. The
 * element comes from the module inventory slot, and an expired module counts as absent. A new
 * element is committed either at once or after a swap animation that ends in the icon's
 * OnSwapEquipment event. Each frame, an elapsing module either refreshes its remaining-time bar
 * or, once expired, raises OnModuleExpire and reloads the slot. A flag stops a second animated
 * update from restarting the animation while a swap is pending.
 */
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Interfaces;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using static SharedBaseLib.Core.SimpleDelegate;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.InventoryScreen
{
    /// <summary>
    /// Representing a module equipped by the player.
    /// </summary>
    public class UIEquipmentModule : UIEquipmentGear
    {
        private const string                k_equipmentSwap     = "EquipmentSwap";

        /// <summary>
        /// True from the start of a swap animation until SwapModule runs or the slot is disabled.
        /// </summary>
        private bool                       m_isWaitingForSwapingItem;
        /// <summary>
        /// Message shown when the slot is clicked without the module entitlement.
        /// </summary>
        private readonly static StringId    s_noEntitlementId   = new StringId(7197); 

        private InventoryElement           m_element            = null;

        /// <summary>
        /// Module waiting to be committed by SwapModule.
        /// </summary>
        private InventoryElement           m_pendingElement     = null;

        /// <summary>
        /// Module data of the committed element; Empty, the expiry check in Update and the
        /// remaining-time bar all read it.
        /// </summary>
        private ModuleData                 m_module             = null;

        /// <summary>
        /// Raised with the element whose module has just expired; UIEquipmentHandler closes its
        /// popup when this fires.
        /// </summary>
        public event System.Action<InventoryElement>             OnModuleExpire;

        public override bool Empty
        {
            get
            {
                // Emptiness follows the module data, not the element.
                return m_module == null;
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
                return m_element;
            }
        }

        protected override void DoInitialize(UIInventoryScreenData _data)
        {
            base.DoInitialize(_data);

            StateManager.Instance.ProfileManager.OnProfileUpdate.Add(OnProfileUpdate);
			StateManager.Instance.ProfileManager.OnAssassinChange.Add(OnAssassinChange);

            ScreenData.OnEquipItem += OnItemEquipped;

            UpdateModule(false);

            IconItem.Clickable = !Empty;
        }

        protected override void DoClear()
        {
            base.DoClear();
            StateManager.Instance.ProfileManager.OnProfileUpdate.Remove(OnProfileUpdate);
			StateManager.Instance.ProfileManager.OnAssassinChange.Remove(OnAssassinChange);

            ScreenData.OnEquipItem -= OnItemEquipped;
        }

        protected override void DoEnable()
        {
            base.DoEnable();

            IconItem.OnSwapEquipment += SwapModule;
        }

        protected override void DoDisable()
        {
            base.DoDisable();

            IconItem.OnSwapEquipment -= SwapModule;
            // SwapModule is unsubscribed on disable, so the flag is cleared here; otherwise it
            // would stay true and block later animated updates.
            m_isWaitingForSwapingItem = false;
        }

        protected override void DoClicked()
        {
            base.DoClicked();

            if (!HasModuleEntitlement)
            {
                // Display a message indicating that the player needs to buy an entitlement
                Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(s_noEntitlementId), true, null);
            }
        }

        public bool HasModuleEntitlement
        {
            get
            {
                return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.EquipSlotModuleEntitlementGUID);
            }
        }

        private void Update()
        {
            // Only modules with EDurationType.Elapse are polled; modules with other duration types
            // are not checked for expiry here.
            if (m_module != null && m_module.durationType == EDurationType.Elapse)
            {
                if (m_module.Expired())
                {
                    if (OnModuleExpire != null)
                    {
                        OnModuleExpire(m_element);
                    }
                    // Cleared before UpdateModule so the next frame does not raise OnModuleExpire
                    // again for the same module.
                    m_module = null;
                    UpdateModule(true);
                }
                else
                {
                    // While time remains, the bar is refreshed every frame.
                    UpdateFactor();
                }
            }
        }

		private void OnProfileUpdate(params object[] _params)
		{
			// Reloads with animation only when the slot's element is no longer Equivalent to the
			// one shown, so unrelated profile updates leave the slot alone.
			InventoryElement newModule = StateManager.Instance.ProfileManager.CurrentAssassin.GetElementForSlot(EInventorySlot.Module);
			if (!newModule.Equivalent(m_element))
			{
				UpdateModule(true);
			}
		}
		
		private void OnAssassinChange(params object[] _params)
		{
			// Switching assassins reloads the slot without animation.
			UpdateModule(false);
		}
		
		private void OnItemEquipped(InventoryElement _newItem, InventoryElement _oldItem)
        {
            // Any newly equipped module starts an animated reload, which reads the element from
            // the current assassin's slot rather than from _newItem.
            if (_newItem != null && _newItem.IsModule())
            {
                UpdateModule(true);
            }
        }

        private void UpdateModule(bool _animated)
        {
            m_pendingElement = StateManager.Instance.ProfileManager.CurrentAssassin.GetElementForSlot(EInventorySlot.Module);

            // An expired element is dropped here, so the slot shows as empty instead of showing a
            // module with no time left.
            if (m_pendingElement != null && m_pendingElement.moduleData.Expired())
            {
                m_pendingElement = null;
            }

            if (m_pendingElement != null)
            {
                OnUnlockAnimationFinished();
            }

            if (!_animated)
            {
                SwapModule();
            }
            else if (!m_isWaitingForSwapingItem)
            {
                // While a swap is already pending, the animation is not restarted; SwapModule will
                // still commit whatever m_pendingElement holds when it runs.
                m_isWaitingForSwapingItem = true;
                IconItem.Animation.SampleAnimation(0.0f, k_equipmentSwap);
                IconItem.Animation.Play(k_equipmentSwap);
            }
        }

        private void SwapModule()
        {
            m_isWaitingForSwapingItem = false;
            m_element = m_pendingElement;
            m_pendingElement = null;

            // There are three outcomes. A live module updates the view and becomes m_module.
            // Otherwise, an entitled slot whose entitlement was already shown is emptied.
            // Otherwise, the reserved icon appears.
            if (m_element != null && m_element.moduleData != null && !m_element.moduleData.Expired())
            {
                IconItem.UpdateView(m_element);
                m_module = m_element.moduleData;
            }
            else if (HasModuleEntitlement && Singleton<LocalStorage>.Instance.WasEntitlementShown(StaticEntitlementIds.EquipSlotModuleEntitlementGUID))
            {
                // The entitlement was there, clear this equipement item
                IconItem.EmptyModule();
                m_module = null;
            }
            else
            {
                IconItem.ReservedSlotIcon();
            }

            UpdateFactor();

            IconItem.Clickable = !Empty;
        }

        private void UpdateFactor()
        {
            // The bar shows 0 when no module is tracked, and otherwise the module's remaining
            // percentage.
            IconItem.UpdateFactor(m_module != null ? m_module.RemainingPercentage() : 0.0f);
        }

        public void OnChangeBackgroundIcon()
        {
            // Switches to the module icon only when the entitlement is held but not yet recorded
            // as shown.
            if (HasModuleEntitlement && !Singleton<LocalStorage>.Instance.WasEntitlementShown(StaticEntitlementIds.EquipSlotModuleEntitlementGUID))
            {
                IconItem.SetModuleIcon();
            }
        }
    }
}
