/*
 * Builds the info popup for an inventory module and, when the Equip flag is set, adds an equip
 * button that leads to a network equip request. ShowInfoPopup takes its heading, quality colours
 * and content data from the element, and gets its buttons from CreateButtons. A button press
 * passes through OnModeButtonClicked to OnEquipItem. If the current assassin's gadget slot already
 * holds an unexpired element, OnEquipItem first shows a confirmation popup; otherwise it calls
 * DoEquipItem straight away. DoEquipItem sends a blocked request; on success it closes the info
 * popup and fires the shared static OnModuleChangedCallback, and on error it re-enables the
 * popup's buttons.
 */
using System;
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.InfoPopup.Content;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.ModulePopup;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using UIScreenManager = Assets.Scripts.UI.ScreenManager.UIScreenManager;

namespace Assets.Scripts.UI.Helpers.InfoPopup
{
    public static class ModuleInfoPopupHelper
    {
        private const int s_equipId = 1576;
        
        /// <summary>
        /// Bit flags: callers combine modes with bitwise OR, and CreateButtons tests each bit
        /// separately, so every new mode needs its own power-of-two value.
        /// </summary>
        [Flags]
        public enum EMode
        {
            None        = 0,
            Equip       = 1 << 0
        }

        /// <summary>
        /// Shared by every caller, it is triggered with the equipped InventoryElement once an equip
        /// request succeeds; subscribers run after the info popup has closed.
        /// </summary>
        public static SimpleDelegate OnModuleChangedCallback = new SimpleDelegate(null, typeof(InventoryElement));
        
        /// <summary>
        /// The display quality is read once and drives both the quality and frame colour. The
        /// indicator target is assigned before Configure, and the override colour guid is passed
        /// unchanged to the module content data.
        /// </summary>
        public static void ShowInfoPopup(UIInfoPopup _infoPopup, EMode _modes, InventoryElement _element, Transform _indicatorTarget = null, bool _showCloseButton = true, 
            string _overrideModuleColorGuid = "")
        {
            Quality.EQuality actualQuality = _element.GetItemDisplayQuality();
            Color moduleQualityColor = UIItemUtil.GetItemQualityColor(actualQuality);
            Color moduleQualityTextColor = UIItemUtil.GetItemTextQualityColor(actualQuality);
            // Buttons are built before Configure so the configuration receives them as an array;
            // with no mode flags the array is empty.
            List<PopUpButtonConfiguration> buttons = CreateButtons(_infoPopup, _modes, _element);

            _infoPopup.IndicatorTarget = _indicatorTarget;
            _infoPopup.Configure(new InfoPopUpConfiguration
            {
                Buttons             = buttons.ToArray(),
                Heading             = _element.GetTitle(),
                QualityColor        = moduleQualityColor,
                FrameColor          = moduleQualityColor,
                QualityTextColor    = moduleQualityTextColor,
                OnCloseButtonClicked = null,
                ShowCloseButton     = _showCloseButton,
                Data = new ModuleInfoPopupContent.ModuleInfoPopUpData
                {
                    Element = _element,
                    OverrideModuleColorGuid = _overrideModuleColorGuid
                }                
            });
        }

        /// <summary>
        /// Equippability is decided by the element's own check against the given assassin, not by
        /// slot or expiry.
        /// </summary>
        public static bool ModuleEquippable(Assassin _assassin, InventoryElement _element)
        {
            return _element.IsItemEquippable(_assassin);
        }

        private static List<PopUpButtonConfiguration> CreateButtons(UIInfoPopup _infoPopup, EMode _modesFlags, 
            InventoryElement _element = null)
        {
            var buttons = new List<PopUpButtonConfiguration>();

            // The button is enabled only when the current assassin can equip the element, the
            // element is non-null and EntitledToEquip holds; a disabled button is still created
            // and shown.
            if ((_modesFlags & EMode.Equip) == EMode.Equip)
            {
                buttons.Add(new PopUpButtonConfiguration
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                    Label = LocalizationManager.Instance.Get((StringId)s_equipId),
                    IsEnabled = ModuleEquippable(StateManager.Instance.ProfileManager.CurrentAssassin, _element) 
                                && _element != null && _element.EntitledToEquip(),
                    OnButtonPressed = _data => { OnModeButtonClicked(_infoPopup, EMode.Equip, _element); },
                    SoundIntent = EButtonIntent.Equip
                });
            }

            return buttons;
        }

        /// <summary>
        /// Does nothing when either argument is null. Only EMode.Equip has a case, so any other
        /// mode value is ignored.
        /// </summary>
        private static void OnModeButtonClicked(UIInfoPopup _infoPopup, EMode _mode, InventoryElement _module = null)
        {
            if (_module == null || _infoPopup == null)
            {
                return;
            }
            
            switch (_mode)
            {
                case EMode.Equip:
                {
                    // UIButton.current is the button dispatching this click, so its enabled state
                    // decides between equipping and showing the not-equippable message.
                    if (UIButton.current.isEnabled)
                    {
                        OnEquipItem(_infoPopup, _module);
                    }
                    else
                    {
                        UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>()
                            .ShowMessage(LocalizationManager.Instance.Get(StringId.RoleNotEquippable));
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Checks the enabled state again, then looks at the gadget slot. An unexpired element
        /// there triggers a confirmation popup that names the element being replaced; an empty or
        /// expired slot goes straight to DoEquipItem.
        /// </summary>
        private static void OnEquipItem(UIInfoPopup _infoPopup, InventoryElement _module)
        {
            if (UIButton.current.isEnabled)
            {
                InventoryElement element = StateManager.Instance.ProfileManager.CurrentAssassin.GetElementForSlot(EInventorySlot.Gadget);
                if (element != null && !element.moduleData.Expired())
                {
                    string message      = LocalizationManager.Instance.Get(StringId.InventoryPopupEquipModule);
                    string heading      = LocalizationManager.Instance.Get(StringId.InventoryPopupEquipModuleQuestion);
                    string moduleName   = element.GetTitle();
                    Quality.EQuality elementQuality = element.GetItemDisplayQuality();
                    // The quality description table is indexed by the enum's integer value, so its
                    // order must match Quality.EQuality.
                    string qualityName  = LocalizationManager.Instance.Get(UIDataMapper.Instance.ItemQualityDescriptions[(int) elementQuality].NameId);
                    string description  = LocalizationManager.Instance.Get(StringId.InventoryPopupEquipModuleDescription, 
                            new StringMapper {{"Module_Active", moduleName}, {"Module_Rarity", qualityName}});

                    var yesButton = new PopUpButtonConfiguration
                    {
                        Label = message,
                        ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                        OnButtonPressed = _ =>
                        {
                            // The confirmation popup is hidden first, so the equip request's
                            // blocking and the info popup's close act on the info popup rather
                            // than the confirmation.
                            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                            DoEquipItem(_infoPopup, _module);
                        },
                        SoundIntent = EButtonIntent.Equip
                    };
                    var buttons = new [] {yesButton};
                    var popup = new PopUpConfiguration
                    {
                        ShowCloseButton = true,
                        OnCloseButtonClicked = () => { Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(); },
                        Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                        Heading = heading,
                        Buttons = buttons,
                        Data = new ModulePopupContent.ModulePopupData
                        {
                            Description = description,
                            Module = new ModulePopupContent.PopupModuleConfiguration(element)
                        }
                    };
                    Singleton<UIScreenManager>.Instance.ShowPopUpScreen(popup);
                }
                else
                {
                    DoEquipItem(_infoPopup, _module);
                }
            }
            else
            {
                UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>()
                    .ShowMessage(LocalizationManager.Instance.Get(StringId.RoleNotEquippable));
            }
        }

        /// <summary>
        /// The assassin is read when the equip starts, and its id goes into the request. The
        /// callback closes the info popup only on success, so after an error the user can press the
        /// re-enabled buttons and try again.
        /// </summary>
        private static void DoEquipItem(UIInfoPopup _infoPopup, InventoryElement _module)
        {
            AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_inventory_equip_booster);
            
            Assassin assassin = StateManager.Instance.ProfileManager.CurrentAssassin;
            var asyncCallback = new AsyncCallback(delegate(IAsyncResult _ar)
            {
                if (_ar.IsError())
                {
                    _infoPopup.ReActivateButtons();
                    return;
                }
                else
                {
                    _infoPopup.Close();
                    if (OnModuleChangedCallback != null)
                    {
                        OnModuleChangedCallback.Trigger(_module);
                    }
                }
            });
            UINetworkAdaptor.BlockedNetworkRequest(delegate(AsyncCallback _asyncResult)
            {
                StateManager.Instance.ProfileManager.EquipElement(assassin.id, _module.id, _asyncResult, null);
            }, null, asyncCallback);
        }
    }
}
