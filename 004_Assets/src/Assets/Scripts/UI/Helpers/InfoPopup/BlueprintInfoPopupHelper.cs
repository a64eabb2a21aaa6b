/*
 * Shows a blueprint item in an info popup, with buttons to add it to the forge, remove it, or
 * start forging. Callers describe each button with a Button that holds its mode, whether it is
 * active and an optional click handler. CreateButtons turns these, in order, into popup button
 * configurations whose press runs OnButtonClicked. That method calls the button's own handler with
 * its active flag and then, for add and remove, triggers the matching static callback with the
 * popup and the item.
 */
using System.Collections.Generic;
using AcierProtocol;
using Database;
using UnityEngine;
using SolraDor.Utils;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.InfoPopup.Content;
using SharedBaseLib.Core;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Helpers.InfoPopup
{
    /// <summary>
    /// Describes one popup button; when pressed, OnClick receives the Active flag.
    /// </summary>
    public sealed class Button
    {
        public enum ButtonMode
        {
            AddToForge,
            RemoveFromForge,
            StartForge
        }

        public ButtonMode Mode;
        public bool Active;
        public System.Action<bool> OnClick;
    };

    public static class BlueprintInfoPopupHelper
    {
        #region Callbacks
        /// <summary>
        /// Triggered with the popup and the item. StartForge has no static callback and relies only
        /// on the button's OnClick.
        /// </summary>
        public static SimpleDelegate OnAddToForgeCallback = new SimpleDelegate(null, typeof(UIInfoPopup), typeof(InventoryElement));
        public static SimpleDelegate OnRemoveFromForgeCallback = new SimpleDelegate(null, typeof(UIInfoPopup), typeof(InventoryElement));
        #endregion

        #region Internal

        /// <summary>
        /// Localization string ids for the labels of the add and remove buttons.
        /// </summary>
        private const int k_addToForge = 6738;
        private const int k_removeFromForge = 6739;

        #endregion

        #region Methods
        public static void ShowBlueprintInfoPopup(UIInfoPopup _infoPopup, InventoryElement _item, Button[] _buttons, bool _showCloseButton = true, Transform _indicatorTarget = null, string _itemColorOverrride = "")
        {
            // The frame colour is fixed. The item colour is the blueprint glow colour unless an
            // override guid is given, in which case the guid is first resolved to a game id.
            ColorDef frameColorDef = UIItemUtil.GetColorDefForColorGuid(SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.BlueprintFrameColor);
            ColorDef itemColorDef = UIItemUtil.GetColorDefForColorGuid(string.IsNullOrEmpty(_itemColorOverrride) ? SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.BlueprintGlowColor : Main.Instance.GameDB.FindGameIdFromGuid(_itemColorOverrride));

            _infoPopup.IndicatorTarget = _indicatorTarget;
            // The heading comes from the item's neutral language key, and the quality text uses
            // the frame colour rather than the item colour.
            _infoPopup.Configure(new InfoPopUpConfiguration()
                                {
                                    Buttons = CreateButtons(_buttons, _item, _infoPopup).ToArray(),
                                    QualityColor = itemColorDef.Color0,
                                    FrameColor = frameColorDef.Color0,
                                    QualityTextColor = frameColorDef.Color0,
                                    Heading = LocalizationManager.Instance.Get((StringId)_item.langKey.neutral),
                                    OnCloseButtonClicked = null,
                                    ShowCloseButton = _showCloseButton,
                                    Data = new BlueprintInfoPopupContent.BlueprintInfoPopUpData{
                                        Element = _item,
                                        ItemColordef = itemColorDef
                                    }
                                });
        }
        #endregion

        #region PrivateMethods

        private static List<ScreenManager.PopUpButtonConfiguration> CreateButtons(Button[] _buttons, InventoryElement _element, UIInfoPopup _infoPopup)
        {
            // The list is sized to the input, and the buttons keep the caller's order.
            List<ScreenManager.PopUpButtonConfiguration> buttons = new List<ScreenManager.PopUpButtonConfiguration>(_buttons.Length);
            foreach (Button button in _buttons)
            {
                buttons.Add(CreateButton(button, _element, _infoPopup));
            }

            return buttons;
        }

        private static ScreenManager.PopUpButtonConfiguration CreateButton(Button _button, InventoryElement _element, UIInfoPopup _infoPopup)
        {
            // Each press handler ignores the popup's data argument and instead captures this
            // button, the item and the popup.
            switch (_button.Mode)
            {
                // Add is the suggested click and allows clicks while disabled, so OnButtonClicked
                // still runs and passes false to OnClick when the button is inactive.
                case Button.ButtonMode.AddToForge:
                    return new ScreenManager.PopUpButtonConfiguration
                    {
                        ButtonType = ScreenManager.PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                        Label = LocalizationManager.Instance.Get((StringId)k_addToForge),
                        IsEnabled = _button.Active,
                        IconSpriteName = string.Empty,
                        OnButtonPressed = new ScreenManager.PopUpButtonConfiguration.ButtonPressHandler((_data) => OnButtonClicked(_button, _element, _infoPopup)),
                        SoundIntent = Behaviours.Buttons.EButtonIntent.Ok,
                        IsDisabledClickAllowed = true
                    };
                case Button.ButtonMode.RemoveFromForge:
                    return new ScreenManager.PopUpButtonConfiguration
                    {
                        ButtonType = ScreenManager.PopUpButtonConfiguration.EButtonType.eNormal,
                        Label = LocalizationManager.Instance.Get((StringId)k_removeFromForge),
                        IsEnabled = _button.Active,
                        IconSpriteName = string.Empty,
                        OnButtonPressed = new ScreenManager.PopUpButtonConfiguration.ButtonPressHandler((_data) => OnButtonClicked(_button, _element, _infoPopup)),
                        SoundIntent = Behaviours.Buttons.EButtonIntent.Ok,
                    };
                // Start shows a forge icon from the Animus atlas instead of a text label.
                case Button.ButtonMode.StartForge:
                    return new ScreenManager.PopUpButtonConfiguration
                    {
                        ButtonType = ScreenManager.PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                        Label = string.Empty,
                        IconSpriteAtlas = ScreenManager.UIScreenManager.EAtlasType.Animus,
                        IconSpriteName = "aUI_icon_forge",
                        IsEnabled = _button.Active,
                        OnButtonPressed = new ScreenManager.PopUpButtonConfiguration.ButtonPressHandler((_data) => OnButtonClicked(_button, _element, _infoPopup)),
                        SoundIntent = Behaviours.Buttons.EButtonIntent.Ok,
                    };
            }

            // Reached only for a mode value outside the three declared cases.
            return null;
        }

        private static void OnButtonClicked(Button _button, InventoryElement _element, UIInfoPopup _infoPopup)
        {
            // OnClick runs first, for every mode, before any static callback is triggered.
            if (_button.OnClick != null)
            {
                _button.OnClick(_button.Active);
            }

            switch (_button.Mode)
            {
                case Button.ButtonMode.AddToForge:
                    OnAddToForgeCallback.Trigger(_infoPopup, _element);
                    break;
                case Button.ButtonMode.RemoveFromForge:
                    OnRemoveFromForgeCallback.Trigger(_infoPopup, _element);
                    break;
            }
        }
        #endregion
    }
}
