/*
 * Builds and shows info popups for inventory elements, resources, item categories and unrevealed
 * loot, and handles the action buttons on them. Each ShowInfoPopup overload picks frame and text
 * colours from a quality description, works out a heading, asks CreateButtons for buttons from an
 * EMode flag set, and hands one InfoPopUpConfiguration to the popup. Every button press goes
 * through OnModeButtonClicked. It either runs a local handler that sends a blocking request
 * through UINetworkAdaptor, or fires one of the public static callbacks. Forge and re-roll actions
 * leave this class only through those shared static callbacks.
 */
#region

using System;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.InfoPopup.Content;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Screens.MysteryBox;
using Assets.Scripts.UI.Screens.Popup;
using static Assets.Scripts.UI.Screens.Popup.ItemPopup.ItemPopupContent;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using AcierProtocol;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;
using Item = AcierProtocol.Item;

#endregion

namespace Assets.Scripts.UI.Helpers.InfoPopup
{
    public static class ItemInfoPopupHelper
    {
        /// <summary>
        /// Static callbacks fired by the handlers below. The type list given to each SimpleDelegate
        /// matches the arguments later passed to Trigger. For equip this is popup, newly equipped
        /// item, previously equipped item, and true for equip or false for unequip.
        /// </summary>
        public static SimpleDelegate OnEquipedItemCallback = new SimpleDelegate(null, typeof (UIInfoPopup), typeof (InventoryElement), typeof (InventoryElement), typeof (bool));
        public static SimpleDelegate OnClameItemCallback = new SimpleDelegate(null, typeof (UIInfoPopup), typeof (InventoryElement));
        public static SimpleDelegate OnAddToForgeCallback = new SimpleDelegate(null, typeof (UIInfoPopup), typeof (InventoryElement));
        public static SimpleDelegate OnRemoveFromForgeCallback = new SimpleDelegate(null, typeof (UIInfoPopup), typeof (InventoryElement));
        public static SimpleDelegate OnReRollCallback = new SimpleDelegate(null, typeof (UIInfoPopup), typeof (InventoryElement));
        /// <summary>
        /// Localization string ids for the button labels built in CreateButtons, passed straight to
        /// LocalizationManager.Get.
        /// </summary>
        private const int k_equipId = 1576;
        private const int k_unequipId = 1579;
        private const int k_claimId = 1808;
        private const int k_sellId = 1828;
        private const int k_addToForge = 6738;
        private const int k_removeFromForge = 6739;
        private const int k_openMysteryBox = 6684;
        private const int k_reRollId = 6803;

        /// <summary>
        /// Bit flags so a caller can ask for several buttons at once, for example Equip | Sell
        /// gives two buttons.
        /// </summary>
        [Flags]
        public enum EMode
        {
            None             = 0x00,
            Equip            = 0x01,
            Unequip          = 0x02,
            Claim            = 0x04,
            Sell             = 0x08,
            OpenMysteryBox   = 0x10,
            AddToForge       = 0x20,
            RemoveForge      = 0x40,
            ReRoll           = 0x80,
            /// <summary>
            /// Disabled adds no button of its own; it only greys out the AddToForge and RemoveForge
            /// buttons.
            /// </summary>
            Disabled         = 0x100,
            ForgeClaim       = 0x200
        }

        /// <summary>
        /// Category-only popup with no item instance and no buttons.
        /// </summary>
        public static void ShowInfoPopup(UIInfoPopup _infoPopup, Item.EItemCategory _category, Transform _indicatorTarget = null, bool _showCloseButton = true, int _itemPowerOverride = 0)
        {
            StringId nameId = UIDataMapper.Instance.ItemCategoryDescriptions[(int) _category].CategoryNameId;
            // Retrieve quality description
            ItemQualityDescription qualityDescription = UIDataMapper.Instance.ItemQualityDescriptions[(int)Quality.EQuality.Common];
            ColorDef color = UIItemUtil.GetColorDefForColorGuid(qualityDescription.ColorGUID);
            ColorDef colorText = UIItemUtil.GetColorDefForColorGuid(qualityDescription.ColorTextGUID);
            _infoPopup.IndicatorTarget = _indicatorTarget;
            _infoPopup.Configure(new InfoPopUpConfiguration
            {
                Buttons = null,
                Heading = LocalizationManager.Instance.Get(nameId),
                QualityColor = color.Color0,
                FrameColor = color.Color0,
                QualityTextColor = colorText.Color0,
                OnCloseButtonClicked = null,
                ShowCloseButton = _showCloseButton,
                Data = new ItemInfoPopupContent.ItemInfoPopUpData
                {
                    Category = _category,
                    ItemPowerOverride = _itemPowerOverride,
                    ItemQualityDescription = qualityDescription
                }
            });
        }


        public static void ShowInfoPopup(UIInfoPopup _infoPopup, Assassin _assassin, EMode _modes, InventoryElement _item, InventoryElement _compareToItem = null, Transform _indicatorTarget = null, ItemQualityDescription _qualityDescription = null, bool _showCloseButton = true, int _itemPowerOverride = 0, string _itemColorOverrride = "", bool _hideCurrencyIcons = false)
        {
            // When the caller gives no quality description, the item's own quality indexes
            // ItemQualityDescriptions, so the popup follows the item's rarity unless overridden.
            if (_qualityDescription == null)
            {
                _qualityDescription = UIDataMapper.Instance.ItemQualityDescriptions[(int) _item.quality];
            }

            ColorDef color = UIItemUtil.GetColorDefForColorGuid(_qualityDescription.ColorGUID);
            ColorDef colorText = UIItemUtil.GetColorDefForColorGuid(_qualityDescription.ColorTextGUID);

            // Only this overload passes the item into CreateButtons. That makes Equip, Unequip and
            // Sell usable here, because those branches read the item.
            List<PopUpButtonConfiguration> buttons = CreateButtons(_infoPopup, _modes, _item,_hideCurrencyIcons);
            _infoPopup.IndicatorTarget = _indicatorTarget;
            _infoPopup.Configure(new InfoPopUpConfiguration
            {
                Buttons = buttons.ToArray(),
                Heading = LocalizationManager.Instance.Get(_item.langKey.neutral),
                QualityColor = color.Color0,
                FrameColor = color.Color0,
                QualityTextColor = colorText.Color0,
                OnCloseButtonClicked = null,
                ShowCloseButton = _showCloseButton,
                Data = new ItemInfoPopupContent.ItemInfoPopUpData
                {
                    Assassin = _assassin,
                    IsOutFit = _item.IsItem() && _item.itemData.category == Item.EItemCategory.Outfit,
                    IsMysteryBox = _item.mysteryBoxData != null,
                    Element = _item,
                    ItemColorOverride = _itemColorOverrride,
                    ItemPowerOverride = _itemPowerOverride,
                    CompareToElement = _compareToItem,
                    ItemQualityDescription = _qualityDescription,
                    ShowItemQuality = true
                }
            });
        }

        /// <summary>
        /// Resource popup. Buttons are built without an item, so OnModeButtonClicked returns early
        /// for any of them and pressing one does nothing.
        /// </summary>
        public static void ShowInfoPopup(UIInfoPopup _infoPopup, EMode _modes, Resource _resource, Transform _indicatorTarget = null, ItemQualityDescription _qualityDescription = null, bool _showCloseButton = true, int _itemPowerOverride = 0, string _itemColorOverrride = "")
        {
            ResourceDescription resourceDesc = null;
            // TryGetValue leaves resourceDesc null when the type is not mapped. The heading below
            // reads it directly, so the resource type must have an entry in ResourceDescriptions.
            UIDataMapper.Instance.ResourceDescriptions.TryGetValue((int) _resource.type, out resourceDesc);

            // Defaults when no quality is given: the shop item colour for the frame and a fixed
            // resource header colour. A quality description replaces both.
            Color resultingItemColor = UIItemUtil.s_defaultShopItemColor;
            Color32 resultingHeaderColor = UIDataMapper.UITextColors.ResourceInfoPopupHeaderColor;
            if (_qualityDescription != null)
            {
                // The frame colour comes straight from GameDB, while the text colour goes through
                // UIItemUtil. Both read Color0 of the resulting ColorDef.
                ColorDef color = Main.Instance.GameDB.GetItem<ColorDef>(_qualityDescription.ColorGUID);
                ColorDef colorText = UIItemUtil.GetColorDefForColorGuid(_qualityDescription.ColorTextGUID);
                
                resultingItemColor = color.Color0;
                resultingHeaderColor = colorText.Color0;
            }
            
            List<PopUpButtonConfiguration> buttons = CreateButtons(_infoPopup, _modes);
            _infoPopup.IndicatorTarget = _indicatorTarget;
            _infoPopup.Configure(new InfoPopUpConfiguration
            {
                Buttons = buttons.ToArray(),
                Heading = LocalizationManager.Instance.Get(resourceDesc.InfoHeadingId),
                QualityColor = resultingItemColor,
                FrameColor = resultingItemColor,
                QualityTextColor = resultingHeaderColor,
                OnCloseButtonClicked = null,
                ShowCloseButton = _showCloseButton,
                Data = new ItemInfoPopupContent.ItemInfoPopUpData
                {
                    Resource = _resource,
                    ItemColorOverride = _itemColorOverrride,
                    ItemPowerOverride = _itemPowerOverride,
                    ItemQualityDescription = _qualityDescription,
                    ShowItemQuality = _qualityDescription != null
                }
            });
        }

        /// <summary>
        /// Popup for loot that is not yet known, described by an item definition and a loot filter.
        /// It uses UnknownItemPopupContent data instead of the regular item content.
        /// </summary>
        public static void ShowInfoPopup(UIInfoPopup _infoPopup, EMode _modes, ItemDef _itemDef, LootFilter _lootFilter, Item.EItemCategory _category = Item.EItemCategory.None, Transform _indicatorTarget = null, ItemQualityDescription _qualityDescription = null, bool _showCloseButton = true, int _itemPowerOverride = 0, string _itemColorOverrride = "")
        {
            Color resultingItemColor = UIItemUtil.s_defaultShopItemColor;
            // Text defaults to white here, unlike the resource overload, which uses a configured
            // header colour.
            Color resultingTextColor = Color.white;

            // Retrieve quality description
            if (_qualityDescription != null)
            {
                ColorDef colorItem = Main.Instance.GameDB.GetItem<ColorDef>(_qualityDescription.ColorGUID);
                ColorDef colorText = UIItemUtil.GetColorDefForColorGuid(_qualityDescription.ColorTextGUID);

                resultingItemColor = colorItem.Color0;
                resultingTextColor = colorText.Color0;
            }

            List<PopUpButtonConfiguration> buttons = CreateButtons(_infoPopup, _modes);
            // With no quality description the heading is built as if the quality were Common,
            // although ShowItemQuality is then false and the content hides the quality.
            string headingText = GetHeadingString(_lootFilter, _category, _qualityDescription != null ? _qualityDescription.Quality : Quality.EQuality.Common);
            _infoPopup.IndicatorTarget = _indicatorTarget;
            _infoPopup.Configure(new InfoPopUpConfiguration
            {
                Heading = headingText,
                Buttons = buttons.ToArray(),
                QualityColor = resultingItemColor,
                FrameColor = resultingItemColor,
                QualityTextColor = resultingTextColor,
                OnCloseButtonClicked = null,
                ShowCloseButton = _showCloseButton,
                Data = new UnknownItemPopupContent.UnknownItemInfoPopUpData
                {
                    LootFilter = _lootFilter,
                    ItemCategory = _category,
                    ItemDefinition = _itemDef,
                    ItemQualityDescription = _qualityDescription,
                    ShowItemQuality = _qualityDescription != null
                }
            });
        }

        /// <summary>
        /// Builds the heading for unknown loot. Plain loot gets a localized template filled with
        /// quality and type names. Mystery-box loot gets the box's own name. When no box
        /// description matches, an empty string is returned.
        /// </summary>
        private static string GetHeadingString(LootFilter _lootFilter, Item.EItemCategory _category, Quality.EQuality _Quality)
        {
            string typeString = string.Empty;
            // An empty mysteryBoxTypes array means ordinary item loot. Otherwise only the first
            // box type is looked at.
            if (_lootFilter.lootTypes.mysteryBoxTypes.Length == 0)
            {
                // The template text fetched with StringId 7703 receives two named values,
                // "quality" and "type". Both are already localized before they are inserted.
                StringMapper nameMapper = new StringMapper();
                nameMapper.Add("quality", LocalizationManager.Instance.Get(UIDataMapper.Instance.ItemQualityDescriptions[(int) _Quality].NameId));

                // A None category has no entry to look up, so a fixed string id stands in for the
                // type name.
                if (_category == Item.EItemCategory.None)
                {
                    nameMapper.Add("type", LocalizationManager.Instance.Get(new StringId(7718)));
                }
                else
                {
                    nameMapper.Add("type", LocalizationManager.Instance.Get(UIDataMapper.Instance.ItemCategoryDescriptions[(int) _category].CategoryNameId));
                }

                typeString = LocalizationManager.Instance.Get(new StringId(7703), nameMapper);
            }
            else
            {
                EMysteryBoxType mysteryBoxType = _lootFilter.lootTypes.mysteryBoxTypes[0];
                MysteryBoxDescription desc = null;
                // Item boxes and resource boxes keep separate description tables, both keyed by
                // quality. For example, an item box of a given quality is looked up in
                // ItemMysteryBoxDescription under that quality's integer value.
                if(mysteryBoxType == EMysteryBoxType.EItemMysteryBox)
                {
                    UIDataMapper.Instance.ItemMysteryBoxDescription.TryGetValue((int) _Quality, out desc);
                }
                else
                {
                    UIDataMapper.Instance.ResourceMysteryBoxDescription.TryGetValue((int)_Quality, out desc);
                }

                if (desc != null)
                {
                    typeString = LocalizationManager.Instance.Get(desc.nameId);
                }
            }

            return typeString;
        }

        /// <summary>
        /// Turns the flag set into an ordered button list: claim, equip, unequip, sell, re-roll,
        /// open box, then forge. _item may be null only when none of Equip, Unequip or Sell is set,
        /// since those branches call methods on it.
        /// </summary>
        public static List<PopUpButtonConfiguration> CreateButtons(UIInfoPopup _infoPopup, EMode _modesFlags, InventoryElement _item = null, bool _hideCurrencyIcons = false)
        {
            List<PopUpButtonConfiguration> buttons = new List<PopUpButtonConfiguration>();

            // Claim and ForgeClaim share a label and are exclusive. When both flags are set only
            // the Claim button is added.
            if ((_modesFlags & EMode.Claim) == EMode.Claim)
            {
                buttons.Add(new PopUpButtonConfiguration
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                    Label = LocalizationManager.Instance.Get(k_claimId),
                    IsEnabled = true,
                    OnButtonPressed = delegate(object _data) { OnModeButtonClicked(_infoPopup, EMode.Claim, _item); },
                    SoundIntent = EButtonIntent.Claim
                });
            }
            else if ((_modesFlags & EMode.ForgeClaim) == EMode.ForgeClaim)
            {
                // Unlike Claim, this button sets no SoundIntent. OnModeButtonClicked sends both
                // modes to the same OnClaimItem.
                buttons.Add(new PopUpButtonConfiguration
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                    Label = LocalizationManager.Instance.Get(k_claimId),
                    IsEnabled = true,
                    OnButtonPressed = delegate(object _data) { OnModeButtonClicked(_infoPopup, EMode.ForgeClaim, _item); }
                });
            }

            if ((_modesFlags & EMode.Equip) == EMode.Equip)
            {
                buttons.Add(new PopUpButtonConfiguration
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                    Label = LocalizationManager.Instance.Get(k_equipId),
                    IsEnabled = _item.CanEquipItem(Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin),
                    OnButtonPressed = delegate(object _data) { OnModeButtonClicked(_infoPopup, EMode.Equip, _item); },
                    IsDisabledClickAllowed = true
                });
            }

            if ((_modesFlags & EMode.Unequip) == EMode.Unequip)
            {
                buttons.Add(new PopUpButtonConfiguration
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                    Label = LocalizationManager.Instance.Get(k_unequipId),
                    IsEnabled = _item.HasInventorySpaceForItem(),
                    OnButtonPressed = delegate(object _data) { OnModeButtonClicked(_infoPopup, EMode.Unequip, _item); },
                    SoundIntent = EButtonIntent.Unequip
                });
            }

            if ((_modesFlags & EMode.Sell) == EMode.Sell)
            {
                buttons.Add(new PopUpButtonConfiguration
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                    Label = LocalizationManager.Instance.Get(k_sellId),
                    IsEnabled = _item.CanSell(),
                    Resource = _item.CanSell() ? _item.SellValue() : null,
                    OnButtonPressed = delegate(object _data) { OnModeButtonClicked(_infoPopup, EMode.Sell, _item); },
                    SoundIntent = EButtonIntent.Default
                });
            }

            if ((_modesFlags & EMode.ReRoll) == EMode.ReRoll)
            {
                buttons.Add(new PopUpButtonConfiguration
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                    Label = LocalizationManager.Instance.Get(k_reRollId),
                    IsEnabled = true,
                    Resource = _hideCurrencyIcons ? null : new Resource {amount = 0, type = EResourceType.SoftCurrency},
                    OnButtonPressed = delegate(object _data) { OnModeButtonClicked(_infoPopup, EMode.ReRoll, _item); },
                    SoundIntent = EButtonIntent.Default
                });
            }

            if ((_modesFlags & EMode.OpenMysteryBox) == EMode.OpenMysteryBox)
            {
                buttons.Add(new PopUpButtonConfiguration
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                    Label = LocalizationManager.Instance.Get(k_openMysteryBox),
                    IsEnabled = true,
                    OnButtonPressed = delegate(object _data) { OnModeButtonClicked(_infoPopup, EMode.OpenMysteryBox, _item); },
                    SoundIntent = EButtonIntent.Ok
                });
            }

            // AddToForge and RemoveForge start a fresh list, dropping every button added above. A
            // forge popup therefore shows a single button. If both flags are set, RemoveForge,
            // which runs last, wins.
            if ((_modesFlags & EMode.AddToForge) == EMode.AddToForge)
            {
                buttons = new List<PopUpButtonConfiguration>();
                buttons.Add(new PopUpButtonConfiguration
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                    Label = LocalizationManager.Instance.Get(k_addToForge),
                    IsEnabled = (_modesFlags & EMode.Disabled) != EMode.Disabled,
                    OnButtonPressed = delegate(object _data) { OnModeButtonClicked(_infoPopup, EMode.AddToForge, _item); },
                    SoundIntent = EButtonIntent.Ok
                });
            }
            
            if ((_modesFlags & EMode.RemoveForge) == EMode.RemoveForge)
            {
                buttons = new List<PopUpButtonConfiguration>();
                buttons.Add(new PopUpButtonConfiguration
                {
                    ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                    Label = LocalizationManager.Instance.Get(k_removeFromForge),
                    IsEnabled = (_modesFlags & EMode.Disabled) != EMode.Disabled,
                    OnButtonPressed = delegate(object _data) { OnModeButtonClicked(_infoPopup, EMode.RemoveForge, _item); },
                    SoundIntent = EButtonIntent.Default
                });
            }

            return buttons;
        }

        /// <summary>
        /// Dispatches a button press by mode. A null item or popup ends the call silently, which
        /// covers every button made by the resource and unknown-loot overloads.
        /// </summary>
        private static void OnModeButtonClicked(UIInfoPopup _infoPopup, EMode _mode, InventoryElement _item = null)
        {
            if (_item == null || _infoPopup == null)
            {
                return;
            }

            switch (_mode)
            {
                case EMode.Equip:
                    // UIButton.current is the button being clicked, so its enabled state decides
                    // between equipping and showing a reason.
                    if (UIButton.current.isEnabled)
                    {
                        OnEquipItem(_infoPopup, _item);
                    }
                    else
                    {
                        StringId failedReasonId = StringId.Invalid;
                        // Reasons are checked in order: missing entitlement first, then assassin
                        // level. If both pass, the id stays invalid and nothing is shown or
                        // played.
                        if (!_item.EntitledToEquip())
                        {
                            failedReasonId = _item.MissingEntitlementPopupMessage();
                        }
                        else if (!_item.IsAssassinLevelReachedForItem(Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin))
                        {
                            failedReasonId = new StringId(4575);
                        }

                        if (failedReasonId.Valid)
                        {
                            UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(failedReasonId));
                            AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_menu_global_deny);
                        }
                    }
                    break;
                case EMode.Unequip:
                    OnUnEquipItem(_infoPopup, _item);
                    break;
                case EMode.Claim:
                case EMode.ForgeClaim:
                    // Disabled claim buttons are ignored silently. There is no message path like
                    // the one for equip.
                    if (UIButton.current.isEnabled)
                    {
                        OnClaimItem(_infoPopup, _mode, _item);
                    }
                    break;
                case EMode.Sell:
                    OnSellItem(_infoPopup, _item);
                    break;
                case EMode.ReRoll:
                    // Re-roll, AddToForge and RemoveForge do no work here. They only fire their
                    // static callbacks with the popup and item.
                    OnReRollCallback.Trigger(_infoPopup, _item);
                    break;
                case EMode.OpenMysteryBox:
                    // If the profile cannot take the box rewards for this box type and quality, a
                    // full-inventory popup is shown first. Opening goes ahead only through the
                    // continuation passed to it.
                    if (!Singleton<StateManager>.Instance.ProfileManager.Profile.CanClaimMysteryBoxRewards(_item.mysteryBoxData.mysteryBoxType, _item.quality))
                    {
                        UIMysteryBoxScreen.ShowInventoryAndMailIsFullPopup(() => OnOpenMysteryBox(_item), _item.mysteryBoxData.mysteryBoxType, _item.quality);
                        
                    }
                    else
                    {
                        OnOpenMysteryBox(_item);
                    }

                    break;
                case EMode.AddToForge:
                    OnAddToForgeCallback.Trigger(_infoPopup, _item);
                    break;
                case EMode.RemoveForge:
                    OnRemoveFromForgeCallback.Trigger(_infoPopup, _item);
                    break;
            }
        }

        /// <summary>
        /// Claims locally with no network request. It records the item id in LocalStorage, raises
        /// the inventory notification change, starts the fly-out animation, fires the claim
        /// callback and closes the popup after 1.5 seconds. _mode does not change the steps.
        /// </summary>
        private static void OnClaimItem(UIInfoPopup _infoPopup, EMode _mode, InventoryElement _item = null)
        {
            AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_generic_animmovement);
            
            // The id is recorded in LocalStorage before the notification event fires, so listeners
            // reading LocalStorage on that event already see the claimed item.
            LocalStorage.Instance.ItemAdd(_item.id);
            EventDelegate.Execute(Singleton<StateManager>.Instance.ItemNotificationManager.onInventoryNotificationChange);
            
            UIPortraitTexture portraitTexture = _infoPopup.GetPortraitTexture();
            UIRecivedItemManager recivedItemManager = Singleton<UIScreenManager>.Instance.SceneData.RecivedItemMgr;
            // The animation starts from the popup's portrait texture. The claim sound plays in the
            // completion delegate, after the generic movement sound played at the start.
            recivedItemManager.StartReciveItemAnimation(portraitTexture, portraitTexture.gameObject, null, delegate { AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_generic_claim); });

	        if (OnClameItemCallback != null)
	        {
		        OnClameItemCallback.Trigger(_infoPopup, _item);
	        }

	        // Closing is delayed rather than immediate, so the portrait the animation started from
	        // stays in place for 1.5 seconds.
	        _infoPopup.CloseWithDelayed(1.5f);
        }

        /// <summary>
        /// Sends an equip request for the current assassin. On success it closes the popup and
        /// fires OnEquipedItemCallback with the new item, the item it replaced, and true. On error
        /// it reactivates the buttons and leaves the popup open.
        /// </summary>
        private static void OnEquipItem(UIInfoPopup _infoPopup, InventoryElement _item)
        {
            // The equip sound plays as soon as the button is pressed, before the server answers.
            GameID equipSoundId = _item.GetEquipSoundGameIDByItemType();
            AudioManager.Instance.Play(equipSoundId);

            UIAssasinId assassin = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassinId;
            // The replaced item is read before the request is sent. It has to be captured now,
            // because after a successful equip the profile no longer holds it as equipped.
            InventoryElement currentEquipedItem = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.GetEquipedEquivalent(_item);

            AsyncCallback asyncCallback = delegate(IAsyncResult ar)
            {
                if (ar.IsError())
                {
                    _infoPopup.ReActivateButtons();
                    return;
                }

                _infoPopup.Close();

                if (OnEquipedItemCallback != null)
                {
                    OnEquipedItemCallback.Trigger(_infoPopup, _item, currentEquipedItem, true);
                }
            };

            // The assassin id is read into a local before the request. The lambda then sends the
            // id that was current when the button was pressed.
            UINetworkAdaptor.BlockedNetworkRequest(_asyncResult => { Singleton<StateManager>.Instance.ProfileManager.EquipElement(assassin, _item.id, _asyncResult); }, null, asyncCallback);
        }

        /// <summary>
        /// Mirrors OnEquipItem for unequipping. The callback receives null as the new item, the
        /// removed item as the previous one, and false.
        /// </summary>
        private static void OnUnEquipItem(UIInfoPopup _infoPopup, InventoryElement _item)
        {
            // The inventory space check is repeated here because the button's enabled state was
            // fixed when the popup opened. Without room, a localized message is shown and no
            // request is sent.
            if (!_item.HasInventorySpaceForItem())
            {
                UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(new StringId(4578)));
                return;
            }

            UIAssasinId assassin = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassinId;
            AsyncCallback asyncCallback = delegate(IAsyncResult ar)
            {
                if (ar.IsError())
                {
                    _infoPopup.ReActivateButtons();
                    return;
                }

                _infoPopup.Close();

                if (OnEquipedItemCallback != null)
                {
                    OnEquipedItemCallback.Trigger(_infoPopup, null, _item, false);
                }
            };

            UINetworkAdaptor.BlockedNetworkRequest(_asyncResult => { Singleton<StateManager>.Instance.ProfileManager.UnequipElement(assassin, _item.id, _asyncResult); }, null, asyncCallback);
        }

        /// <summary>
        /// Opens a separate confirmation popup. Nothing is sold until its single button is pressed.
        /// Closing it only hides it and leaves the item and the info popup as they were.
        /// </summary>
        private static void OnSellItem(UIInfoPopup _infoPopup, InventoryElement _item)
        {
            var buttons = new[]
            {
                new PopUpButtonConfiguration
                {
                    Label = LocalizationManager.Instance.Get(1780),
                    OnButtonPressed = delegate
                    {
                        // Confirming hides the confirmation popup, removes the item id from
                        // LocalStorage and raises the notification change. It does this before the
                        // sell request is sent, so the local state changes even if the server
                        // later reports an error.
                        Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                        LocalStorage.Instance.ItemRemove(_item.id);
                        EventDelegate.Execute( Singleton<StateManager>.Instance.ItemNotificationManager.onInventoryNotificationChange);
                        OnSellItemAsync( _infoPopup, _item );
                    },
                    SoundIntent = EButtonIntent.Buy
                }
            };

            // The whole stack is listed, with _item.stackSize as its count.
            var items = new[] {new PopupItemConfiguration(_item, _item.stackSize)};
            var popUpConfiguration = new PopUpConfiguration
            {
                ShowCloseButton = true,
                OnCloseButtonClicked = delegate
                                       {
                                           Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                                       },
                
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                Heading = LocalizationManager.Instance.Get(_item.langKey.neutral),
                Buttons = buttons,
                Data = new ItemPopupData
                {
                    Description = LocalizationManager.Instance.Get(2244),
                    Items = items,
                    ResourcesCost = new List<UIPopupResourcesContent.ResourceConfiguration>
                    {
                        new UIPopupResourcesContent.ResourceConfiguration
                        {
                            // The sell value is shown as a resource line with HasEnoughResources
                            // forced true, since the player receives this amount rather than pays
                            // it.
                            HasEnoughResources = true,
                            Resource = _item.SellValue()
                        }
                    },
                }
            };

            Singleton<UIScreenManager>.Instance.ShowPopUpScreen( popUpConfiguration );
        }   

        /// <summary>
        /// Opens a mystery box through a blocking request for the current assassin. On success it
        /// stores the returned mystery-box chain in StateManager and switches to the MysteryBox
        /// screen.
        /// </summary>
        private static void OnOpenMysteryBox(InventoryElement _element)
        {
            AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_mysterybox_unlock);

            // For resource boxes, wallet profile sync is switched off before the request. This
            // method never switches it back on.
            if(_element.mysteryBoxData.mysteryBoxType == EMysteryBoxType.EResourceMysteryBox)
            {
                Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.ProfileSyncEnabled = false;
            }

            UINetworkAdaptor.BlockedNetworkRequest(delegate(AsyncCallback asyncRequest)
            {
                Singleton<StateManager>.Instance.ProfileManager.OpenMysteryBox(_element.quality, _element.mysteryBoxData.mysteryBoxType, Singleton<StateManager>.Instance.ProfileManager.CurrentAssassinId, _element.id, true, false, asyncRequest);
            }, null, result =>
            {
                if (!result.IsError())
                {
                    // The success result is cast to AsyncDataResult<OpenMysteryBoxResponse>, so
                    // the request made by OpenMysteryBox must complete with that result type.
                    Singleton<StateManager>.Instance.CurrentChain = ((AsyncDataResult<OpenMysteryBoxResponse>) result).Result().mysteryBoxChain;
                    // The slot count is set to -1 before the screen changes, so the MysteryBox
                    // screen starts from that value instead of an earlier stored count.
                    LocalStorage.Instance.MysteryBoxSlotCount = -1;
                    Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.MysteryBox);
                }
            });
        }

        /// <summary>
        /// Sends the sell request after confirmation. Success closes the info popup and shows a
        /// localized on-screen message. Failure reactivates the popup's buttons.
        /// </summary>
        private static void OnSellItemAsync(UIInfoPopup _infoPopup, InventoryElement _item)
        {
            AsyncCallback asyncCallback = delegate(IAsyncResult ar)
            {
                if (ar.IsError())
                {
                    _infoPopup.ReActivateButtons();
                    return;
                }

                _infoPopup.Close();
                UiMain.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(4576));
            };

            UINetworkAdaptor.BlockedNetworkRequest(asyncResult => { Singleton<StateManager>.Instance.ProfileManager.SellItem(_item.id, asyncResult); }, null, asyncCallback);
        }
    }
}
