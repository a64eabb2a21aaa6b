using System;
using System.Collections;
using System.Linq;
using AcierProtocol;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using ErrorPopup = Assets.Scripts.UI.Screens.Popup.ErrorPopup;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using Assets.Scripts.UI.Widget;
using SolraDor;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    public class UIUtil
    {
        public enum ESide
        {
            Left,
            Right,
            Top,
            Bottom
        }

        public static readonly int ReferenceScreenHeight = 1536;
        public static readonly int ReferenceIconSize = 156;
        public static readonly int ReferenceScreenHeightStartUpscale = 768;
        public static readonly float ReferenceDpi = 264;
        public static readonly float MAX_PHONE_INCHES = 5.5f;
        private static readonly float LOW_FACTOR_THRESHOLD = .7f;

        const string s_defaultQualityOverlaySpriteName = "aUI_fra_goods_fade";
        const string s_swordQualityOverlaySpriteName = "aUI_fra_goodsWeapon_fade";

        public static float CalculateRecommendedItemPOW(int _level, float _rank)
        {
            var recommendation = AcierProtocolExtensions.First(Singleton<StateManager>.Instance.TemplateManager
                .Globals.missionLevelMapping, x => x.missionLevel == _level);
            return recommendation.powRecommendation;
        }

        public static int FormatPercentValue(float _factor)
        {
            int val = (int)(_factor * 100f + 0.5f);

            if (_factor < 0.01f && _factor > 0f)
                val = 1;
            else if (_factor > 0.99f && _factor < 1f)
                val = 99;

            return val;
        }
        
        public static float GetScreenInches()
        {
            return Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / GetLayoutDPI();
        }

        public static float GetLayoutDPI()
        {
            float layoutDPI = Screen.dpi;

            if (MathHelper.Approximately(layoutDPI, 0f))
            {
                RuntimePlatform platform = Application.platform;
                layoutDPI = platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer ? 300f : 96f;
            }

            return layoutDPI;
        }

        public static float CalculateScaleFactorFromDpi()
        {
            float dpi = Screen.dpi;
            float scaleFactor = 1f;

            if (!MathHelper.Approximately(dpi, 0f))
            {
                float layoutToReferenceFacor = dpi / ReferenceDpi;

                scaleFactor = (Screen.height / (float)ReferenceScreenHeight) * layoutToReferenceFacor;

                if (GetScreenInches() > MAX_PHONE_INCHES && layoutToReferenceFacor <= LOW_FACTOR_THRESHOLD)
                    scaleFactor *= 2;
            }
            else
            {
                float heightFactor = 1f;

                if (Screen.height < ReferenceScreenHeightStartUpscale)
                    heightFactor += 1f - Screen.height / (float)ReferenceScreenHeightStartUpscale;

                scaleFactor = (Screen.height / (float)ReferenceScreenHeight) * heightFactor;
            }

            return scaleFactor;
        }

        public static void ToggleLeftAndRightAnchorPoints(UIWidget _widget)
        {
            UIRect.AnchorPoint leftAnchor = _widget.leftAnchor;
            UIRect.AnchorPoint rightAnchor = _widget.rightAnchor;

            leftAnchor.relative = Mathf.Abs(leftAnchor.relative - 1);
            rightAnchor.relative = Mathf.Abs(rightAnchor.relative - 1);

            int tempAbsolute = leftAnchor.absolute;
            leftAnchor.absolute = rightAnchor.absolute * -1;
            rightAnchor.absolute = tempAbsolute * -1;
        }

		public static Vector3 GetWidgetCenter(UIWidget _widget)
		{
			Vector3 center = Vector3.zero;
			center.x = _widget.width / 2f * ((0.5f - _widget.pivotOffset.x) / 0.5f);
			center.y = _widget.height / 2f * ((0.5f - _widget.pivotOffset.y) / 0.5f);
			return center;
		}

        public static float GetOffscreenPositionX(UIWidget _widget, float _width, ESide _side)
        {
            _widget.Update();

            return GetOffscreenPositionX(_widget, _width, _widget.pivotOffset.x, _side);
        }

        public static float GetOffscreenPositionX(UIWidget _widget, ESide _side)
        {
            _widget.Update();

            float width = NGUIMath.CalculateRelativeWidgetBounds(_widget.transform, true).size.x;

            return GetOffscreenPositionX(_widget, width, _widget.pivotOffset.x, _side);
        }

        public static float GetOffscreenPositionX(UIWidget _widget, float _width, float _pivotOffsetX, ESide _side)
        {
            float newPosition = _widget.transform.localPosition.x;
            Transform widgetTransform = _widget.transform;
            Camera cam = NGUITools.FindCameraForLayer(_widget.root.gameObject.layer);
            Vector3[] worldSides = NGUITools.GetSides(cam, widgetTransform);

            switch (_side)
            {
                case ESide.Left:
                    float leftOver = _width * Mathf.Abs(_pivotOffsetX - 1);
                    newPosition = Mathf.Floor(widgetTransform.localPosition.x + worldSides[0].x - leftOver);
                    break;
                case ESide.Right:
                    float rightOver = _width * _pivotOffsetX;
                    newPosition = Mathf.Ceil(widgetTransform.localPosition.x + worldSides[2].x + rightOver);
                    break;
            }

            return newPosition;
        }

        public static float GetOffscreenPositionY(UIWidget _widget, float _height, ESide _side)
        {
            _widget.Update();

            return GetOffscreenPositionY(_widget, _height, _widget.pivotOffset.y, _side);
        }

        public static float GetOffscreenPositionY(UIWidget _widget, ESide _side)
        {
            _widget.Update();

            float height = NGUIMath.CalculateRelativeWidgetBounds(_widget.transform, true).size.y;

            return GetOffscreenPositionY(_widget, height, _widget.pivotOffset.y, _side);
        }

        public static float GetOffscreenPositionY(UIWidget _widget, float _height, float _pivotOffsetY, ESide _side)
        {
            float newPosition = _widget.transform.localPosition.y;
            Transform widgetTransform = _widget.transform;
            Camera cam = NGUITools.FindCameraForLayer(_widget.root.gameObject.layer);
            Vector3[] worldSides = NGUITools.GetSides(cam, widgetTransform);

            switch (_side)
            {
                case ESide.Top:
                    float topOver = _height * Mathf.Abs(_pivotOffsetY - 1);
                    topOver *= worldSides[1].y < 0 ? -1 : 1;
                    newPosition = Mathf.Floor(widgetTransform.localPosition.y + worldSides[1].y + topOver);
                    break;
                case ESide.Bottom:
                    float bottomOver = _height * _pivotOffsetY;
                    bottomOver *= worldSides[3].y < 0 ? -1 : 1;
                    newPosition = Mathf.Ceil(widgetTransform.localPosition.y + worldSides[3].y + bottomOver);
                    break;
            }

            return newPosition;
        }

        public static void UpdateLeftAndRightAnchorsForTarget(UIRect _rect, UIRect _anchorTarget)
        {
            _anchorTarget.Update();
            _rect.leftAnchor.target = _anchorTarget.transform;
            _rect.rightAnchor.target = _anchorTarget.transform;
            _rect.leftAnchor.Set(0, 0);
            _rect.rightAnchor.Set(1, 0);
            _rect.ResetAnchors();
            _rect.UpdateAnchors();
            _rect.Update();
        }

        public static int SortResourcesByType(Resource _resA, Resource _resB)
        {
            return GetSortOrderFromReosurceType(_resA.type).CompareTo(GetSortOrderFromReosurceType(_resB.type));
        }

        static int GetSortOrderFromReosurceType(EResourceType _type)
        {
            switch (_type)
            {
                case EResourceType.SoftCurrency:
                    return 2;
                case EResourceType.HardCurrency:
                    return 0;
                case EResourceType.SocialCurrency:
                    return 1;
                default:
                    return 3;
            }
        }
        
        public static void SetupCurrencyWidgets(Resource _cost, UIExtendedLabel _label, UISprite _sprite, bool _largeIcon = false, bool _toggleSpriteParent = false)
        {
            long price = _cost.amount;
            CurrencyDescription currencyDescription;
            bool hasZeroPrice = _cost.amount <= 0;
            GameObject spriteGameObject = _toggleSpriteParent ? _sprite.transform.parent.gameObject : _sprite.gameObject;
            if (!hasZeroPrice && SolraDor.Utils.Singleton<UIDataMapper>.Instance.CurrencyDescriptions.TryGetValue((int)_cost.type, out currencyDescription))
            {
                _sprite.spriteName = _largeIcon ? currencyDescription.IconName : currencyDescription.SmallIconName;
                spriteGameObject.SetActive(true);
            }
            else
                spriteGameObject.SetActive(false);

            if (hasZeroPrice)
            {
                _label.ClearFormatFlags();
                _label.text = LocalizationManager.Instance.Get(StringId.eUpgradeableStatusFree);
            }
            else
                _label.SetAbbreviatedNumberIfNotFit(price);
        }

        public static void UpdateShopItemBannerQuality(ShopBundle _shopBundle, ref Color32 _qualityColor)
        {
            if (_shopBundle.IsHeroicBundle())
            {
                _qualityColor = UIDataMapper.UITextColors.HeroicShopGlowColor;
            }
            else
            {
                _qualityColor = _shopBundle.GetShopBundleItemColor();
                var firstLoot = _shopBundle.GetShopPreviewLootTemplate();
                var itemTemplate = firstLoot != null ? firstLoot.itemTemplate : null;
                var moduleTemplate = _shopBundle.payout.lootTemplates.GetFirstModuleTemplate();
                bool isItem = itemTemplate != null;
                if (firstLoot != null)
                {
                    if ((moduleTemplate != null) && !isItem)
                    {

                    }
                    else if (_shopBundle.ShowShopBundleQuility())
                    {
                        _qualityColor = UIDataMapper.UITextColors.ShopNoQualityColor;

                        if (_shopBundle.quality == Quality.EQuality.Perfect)
                        {
                            _qualityColor = UIItemUtil.GetItemTextQualityColor(_shopBundle.quality);
                        }
                        else if (_shopBundle.quality != Quality.EQuality.Mundane)
                        {
                            _qualityColor = UIItemUtil.GetItemQualityColor(_shopBundle.quality);
                        }
                    }
                    else if (_shopBundle.payout.lootTemplates.Length == 1 &&
                             _shopBundle.payout.lootTemplates[0].mysteryBoxTemplate != null)
                    {
                        _qualityColor = UIDataMapper.UITextColors.ShopNoQualityColor;
                    }
                }
            }
        }

        public static void UpdateShopItemQuality(ShopBundle _shopBundle, ref Color32 _qualityColor, ref Color32 _textQualityColor, UISprite _overlayImage = null)
        {
            _qualityColor = _shopBundle.GetShopBundleItemColor();
            _textQualityColor  = UIDataMapper.UITextColors.ShopMundaneOverideColor;
            var firstLoot = _shopBundle.GetShopPreviewLootTemplate();
            var itemTemplate = firstLoot != null ? firstLoot.itemTemplate : null;
            var moduleTemplate = _shopBundle.payout.lootTemplates.GetFirstModuleTemplate();
            bool isItem = itemTemplate != null;
            if (_overlayImage != null)
                _overlayImage.gameObject.SetActive(false);

            if(firstLoot != null)
            {
                if ((moduleTemplate != null) && !isItem)
                {
                    _qualityColor = UIDataMapper.UITextColors.ShopNoQualityColor;
                    var itemQuality = _shopBundle.GetModuleDisplayItemQuality();
                    if (itemQuality == Quality.EQuality.Mundane)
                    {
                        _textQualityColor = UIDataMapper.UITextColors.ShopMundaneOverideColor;
                    }
                    else if (_overlayImage != null)
                    {
                        _overlayImage.color = _qualityColor;
                        _overlayImage.spriteName = s_defaultQualityOverlaySpriteName;
                        _overlayImage.gameObject.SetActive(true);
                    }
                }
                else if (_shopBundle.ShowShopBundleQuility())
                {
                    _qualityColor = UIDataMapper.UITextColors.ShopNoQualityColor;

                    if(_shopBundle.quality == Quality.EQuality.Perfect)
                    {
                        _qualityColor = UIItemUtil.GetItemTextQualityColor(_shopBundle.quality);
                    }
                    else if (_shopBundle.quality != Quality.EQuality.Mundane)
                    {
                        _qualityColor = UIItemUtil.GetItemQualityColor(_shopBundle.quality);
                    }                    
                    _textQualityColor = UIItemUtil.GetItemTextQualityColor(_shopBundle.quality);
                    if (_overlayImage != null)
                    {
                        _overlayImage.color = _qualityColor;
                        _overlayImage.spriteName = isItem && itemTemplate.category == Item.EItemCategory.Sword ? s_swordQualityOverlaySpriteName : s_defaultQualityOverlaySpriteName;
                        _overlayImage.gameObject.SetActive(true);
                    }
                }
                else if (_shopBundle.payout.lootTemplates.Length == 1 && _shopBundle.payout.lootTemplates[0].mysteryBoxTemplate != null)
                {
                    _qualityColor = UIDataMapper.UITextColors.ShopNoQualityColor;
                    _textQualityColor = UIItemUtil.GetItemTextQualityColor(_shopBundle.quality);
                }
            }

            if (_shopBundle.IsHeroicBundle())
            {
                bool isEvoBundle = _shopBundle.IsCustomLootItemType(ECustomLootTemplateType.Evocube, true);
                if (isEvoBundle || _shopBundle.IsSoloOutFit() || _shopBundle.IsMysteryBox(true) || _shopBundle.HasWalletPayoutResource())
                {
                    _qualityColor = UIDataMapper.UITextColors.HeroicShopGlowColor;
                }
                else if (_shopBundle.quality == Quality.EQuality.Mundane && _shopBundle.IsBundleWithSoloItemType(Item.EItemCategory.Insignia))
                {
                    _qualityColor = UIDataMapper.UITextColors.ShopMundaneInsigniaOverideColor;
                    if (_overlayImage != null)
                        _overlayImage.color = UIDataMapper.UITextColors.ShopMundaneInsigniaOverlayOverideColor;
                }
            }
        }

        public static void PopUpGeneric(StringId _heading, StringId _message, StringMapper _headerParams = null, StringMapper _messageParams = null, EventDelegate.Callback _callback = null)
        {
            PopUpConfiguration config = new PopUpConfiguration
            {
                Heading = LocalizationManager.Instance.Get(_heading, _headerParams),
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                ShowCloseButton = false,
                Data = new ErrorPopup.ErrorContent.ErrorData
                {
                    Description = LocalizationManager.Instance.Get(_message, _messageParams)
                },
                Buttons = new[]
                {
                    new PopUpButtonConfiguration
                    {
                        ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                        Label = LocalizationManager.Instance.Get(new StringId(1780)),
                        OnButtonPressed = _ =>
                        {
                            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                            if (_callback != null)
                                _callback();
                        }
                    }
                }
            };

            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(config);
        }

        public static void UpdateColliderIfTimerPaused()
        {
            // If the timer is paused, the collider gets broken when the collider pressed while the Timer is paused
            // NGUI fails to release it. Once the Timer is released, the collider will start working.
            if (Singleton<Timer>.Instance.IsPaused())
            {
                Main.Instance.StartCoroutine(OnUpdateColiderIfTimerPaused());
            }
        }

        public static void QuitApplication()
        {
            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
            if (AudioManager.Instance != null)
                AudioManager.Instance.Volume = 0;
#if UNITY_STANDALONE || (UNITY_IPHONE && !UNITY_EDITOR) || UNITY_ANDROID
            Application.Quit();
#endif
        }

        private static IEnumerator OnUpdateColiderIfTimerPaused()
        {
            if (Singleton<Timer>.Instance.IsPaused())
            {
                Main.Instance.enabled = false;
                var lastScale = Time.timeScale;
                Time.timeScale = 0.1f;                
                yield return new WaitForFixedUpdate();
                Time.timeScale = lastScale;
                Main.Instance.enabled = true;
            }
        }
    }
}
