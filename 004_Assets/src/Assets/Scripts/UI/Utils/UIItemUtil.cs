/*
 * Turns inventory items, resources, mystery boxes, modules, loot templates and shop bundles into
 * game database entries and colors, then fills UIPortraitTexture widgets with the matching icon,
 * mask, background and tints. Most public Update methods differ only in how they choose the
 * entry's GameID, the quality tint color and an optional ColorDef. They all lead through the
 * UpdateItemByColorDef overloads, which turn string GUIDs into GameIDs, down to the GameID
 * overload. That overload waits for the entry's asset bundle, fills the shared
 * TextureModel.s_textureModel and hands it to the widget. Quality colors come from
 * UIDataMapper.ItemQualityDescriptions, indexed by the quality's integer value and resolved to
 * ColorDef entries. The color helpers fall back to white when no ColorDef is found.
 */
using AcierProtocol;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUI_Extensions.Model;
using static Assets.Scripts.UI.Screens.Popup.ItemPopup.ItemPopupContent;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ThemeManager;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using Database;
using System;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    class UIItemUtil
    {
        /// <summary>
        /// Selects which UV rectangle, offset and scale factor the portrait uses.
        /// UpdateItemByColorDef reads only EBanner1x1, EShopItem and ECtaShopItem, and for humanoid
        /// shop images only the first two. Any other value keeps the default UV coordinates and the
        /// widget's current position. EBanner shares its value with EBanner1x1, so the two are
        /// interchangeable.
        /// </summary>
        public enum ItemUVCoordType
        {
            ENone,
            EBanner1x1,
            EShopItem,
            ECtaShopItem,
            ELeaderboard,
            EBGRpg,
            EBanner = EBanner1x1,
        }

        /// <summary>
        /// Quality tint used for resource icons in place of a color taken from a quality, for
        /// example when a loot template holds a resource.
        /// </summary>
        public static readonly Color s_defaultShopItemColor = new Color32(22, 75, 93, 255);

        /// <summary>
        /// Resolves a ColorDef from the main game database by GameID. GetItemQualityColor and the
        /// other Get...Color helpers treat a null result as "no color" and fall back to white,
        /// while several Update methods read Color0 from the result directly.
        /// </summary>
        public static ColorDef GetColorDefForColorGuid(GameID _colorGUID)
        {
            var db = Main.Instance.GameDB;

            var colorDef = db.GetItem<ColorDef>(_colorGUID);
            return colorDef;
        }

        public static ColorDef GetColorDefForQuality(AcierProtocol.Quality.EQuality _itemQuality)
        {
            // Indexes ItemQualityDescriptions by the enum's integer value, so the table needs an
            // entry at each quality value that can be passed in. Returns the fill color, not the
            // text color.
            return GetColorDefForColorGuid(Singleton<UIDataMapper>.Instance.ItemQualityDescriptions[(int) _itemQuality].ColorGUID);
        }

        public static ColorDef GetTextColorDefForQuality(AcierProtocol.Quality.EQuality _itemQuality)
        {
            // Same lookup as GetColorDefForQuality, but reads ColorTextGUID so text can use a
            // color that differs from the icon fill.
            return GetColorDefForColorGuid(Singleton<UIDataMapper>.Instance.ItemQualityDescriptions[(int) _itemQuality].ColorTextGUID);
        }

        public static Color GetItemQualityColor(AcierProtocol.Quality.EQuality _itemQuality)
        {
            // Uses Color0 of the quality's ColorDef, and white when the lookup yields nothing.
            var colorDef = GetColorDefForQuality(_itemQuality);
            if (colorDef != null)
            {
                return colorDef.Color0;
            }

            return Color.white;
        }

        public static Color GetItemTextQualityColor(AcierProtocol.Quality.EQuality _itemQuality)
        {
            // Same fallback rule as GetItemQualityColor, applied to the text color entry.
            var colorDef = GetTextColorDefForQuality(_itemQuality);
            if (colorDef != null)
            {
                return colorDef.Color0;
            }

            return Color.white;
        }

        public static UINGUIFormattedText GetFormattedColoredText(AcierProtocol.Quality.EQuality _quality)
        {
            // Builds a label that shows the quality's localized name, from NameId, in the
            // quality's fill color. It reads Color0 without the null check that
            // GetItemQualityColor makes.
            var colorDef = GetColorDefForColorGuid(Singleton<UIDataMapper>.Instance.ItemQualityDescriptions[(int)_quality].ColorGUID);
            string strText = LocalizationManager.Instance.Get(Singleton<UIDataMapper>.Instance.ItemQualityDescriptions[(int)_quality].NameId);
            var UIContent = new UINGUIFormattedText(strText, new NGUIColoredText(colorDef.Color0));

            return UIContent;
        }

        /// <summary>
        /// Same GameID-to-ColorDef lookup as GetColorDefForColorGuid; the string overload below
        /// uses it once the GUID has been resolved.
        /// </summary>
        public static ColorDef GetColorFromGameId(GameID _colorGameID)
        {
            var gameDB = Main.Instance.GameDB;
            var colorDef = gameDB.GetItem<ColorDef>(_colorGameID);
            return colorDef;
        }

        /// <summary>
        /// Returns null when the GUID is not known to the database, so callers can tell "not found"
        /// apart from a real color.
        /// </summary>
        public static ColorDef GetColorFromGuid(string _colorGuid)
        {
            var gameDB = Main.Instance.GameDB;
            var id = GameID.Invalid;
            // id starts as GameID.Invalid only to satisfy definite assignment; the out parameter
            // overwrites it.
            if (gameDB.TryFindGameIdFromGuid(_colorGuid, out id))
            {
                return GetColorFromGameId(id);
            }
            return null;
        }

        /// <summary>
        /// Color for a widget named by a GUID string; falls back to white when either the GUID or
        /// its ColorDef is missing.
        /// </summary>
        public static Color GetWidgetColor(string _colorGuid)
        {
            var colorDef = GetColorFromGuid(_colorGuid);
            if (colorDef != null)
            {
                return colorDef.Color0;
            }
            return Color.white;
        }

        /// <summary>
        /// GameID version of GetWidgetColor, with the same white fallback.
        /// </summary>
        public static Color GetWidgetColor(GameID _colorGameID)
        {
            var colorDef = GetColorFromGameId(_colorGameID);
            if (colorDef != null)
            {
                return colorDef.Color0;
            }
            return Color.white;
        }

        /// <summary>
        /// Leaves the widget's current color unchanged when no ColorDef is found, unlike
        /// GetWidgetColor, which would give white.
        /// </summary>
        public static void UpdateWidgetColor(GameID _colorGameId, UIWidget _widget)
        {
            var colorDef = GetColorFromGameId(_colorGameId);
            if (colorDef != null)
            {
                _widget.color = colorDef.Color0;
            }
        }

        /// <summary>
        /// PlayerLevelSprite is indexed directly by _avatarRank, so the rank must lie inside that
        /// table. Each entry is cast to UIStringType and loaded from Resources. The "as Texture2D"
        /// cast yields null when the asset is missing or is not a Texture2D, which leaves the
        /// texture empty after ClearTexture.
        /// </summary>
        public static void UpdateRankAvatarByLvl(int _avatarRank, UITexture _texture)
        {
            var uIDataMapper = Singleton<UIDataMapper>.Instance;
            var rank = uIDataMapper.PlayerLevelSprite;
            _texture.ClearTexture();
            _texture.mainTexture = UnityEngine.Resources.Load((UIStringType)rank[_avatarRank]) as Texture2D;
        }

        /// <summary>
        /// Shows a resource icon tinted with a quality color given by the caller. Does nothing when
        /// the resource type has no ResourceDescription. An override ColorDef, when given, supplies
        /// the item color and glow.
        /// </summary>
        public static void UpdateResourceItem(EResourceType _resourceType, Color _quality, bool _turnBackgroundOff, UIPortraitTexture _itemTexture, bool _isShopItem = false, ItemUVCoordType _uvCoordType = ItemUVCoordType.ENone, string _overrideColorDefGuid = "", float _desaturation = 0.0f)
        {
            ResourceDescription resourceDesc = null;
            if (Singleton<UIDataMapper>.Instance.ResourceDescriptions.TryGetValue((int)_resourceType, out resourceDesc))
            {
                ColorDef overrideColorDef = null;

                // With no override GUID, overrideColorDef stays null and UpdateItemByColorDef
                // keeps white for both item color and glow.
                if (!string.IsNullOrEmpty(_overrideColorDefGuid))
                {
                    GameID gameId = Main.SafeGameDb.FindGameIdFromGuid(_overrideColorDefGuid);
                    overrideColorDef = Main.SafeGameDb.GetItem<ColorDef>(gameId);
                }

                float desaturation = _desaturation;

                UpdateItemByColorDef(resourceDesc.ItemGUID, _quality, _turnBackgroundOff, overrideColorDef, _itemTexture, _isShopItem, _uvCoordType, _desaturation: desaturation);
            }
        }

        /// <summary>
        /// Shows an icon for a custom item type. Under the Pirate flavor theme the description's
        /// pirate icon GUID replaces the normal one. No ColorDef is passed, so only the quality
        /// tint colors the icon.
        /// </summary>
        public static void UpdateCustomItem(Extensions.ECustomItemType _customItemType, Color _quality, bool _turnBackgroundOff, UIPortraitTexture _itemTexture, float _desaturation = 0.0f)
        {
            CustomItemDescription customItemDesc = null;
            if (Singleton<UIDataMapper>.Instance.CustomItemDescriptions.TryGetValue((int)_customItemType, out customItemDesc))
            {
                var entryGuid = customItemDesc.ItemGUID;

                if (Singleton<StateManager>.Instance.ThemesManager.ActiveTheme == ThemesManager.EFlavorTheme.Pirate)
                {
                    entryGuid = customItemDesc.PirateThemeIconGUID;
                }
                float desaturation = _desaturation;
                UpdateItemByColorDef(entryGuid, _quality, _turnBackgroundOff, null, _itemTexture, _desaturation: desaturation);
            }
        }

        /// <summary>
        /// The element's mystery box type picks the description table: the item table for
        /// ItemsModules, the resource table for any other type. Both are keyed by the element's
        /// quality. The description only decides whether anything is drawn, since the image comes
        /// from the element's own GUID and its quality enum.
        /// </summary>
        public static void UpdateMysteryBoxElement(InventoryElement _element, bool _turnBackgroundOff, UIPortraitTexture _itemTexture, bool _isShopItem = false, ItemUVCoordType _uvCoordType = ItemUVCoordType.ENone, string _overrideColorDefGuid = "")
        {
            MysteryBoxDescription mysteryBoxDescription = null;
            if (_element.mysteryBoxData.mysteryBoxType == EMysteryBoxType.ItemsModules)
            {
                Singleton<UIDataMapper>.Instance.ItemMysteryBoxDescription.TryGetValue((int)_element.quality, out mysteryBoxDescription);
            }
            else
            {
                Singleton<UIDataMapper>.Instance.ResourceMysteryBoxDescription.TryGetValue((int)_element.quality, out mysteryBoxDescription);
            }

            if (mysteryBoxDescription != null)
            {
                ColorDef overrideColorDef = null;
                if (!string.IsNullOrEmpty(_overrideColorDefGuid))
                {
                    GameID gameId = Main.SafeGameDb.FindGameIdFromGuid(_overrideColorDefGuid);
                    overrideColorDef = Main.SafeGameDb.GetItem<ColorDef>(gameId);
                }

                UpdateItemByColorDef(_element.guid, _element.quality, _turnBackgroundOff, overrideColorDef, _itemTexture);
            }
        }

        /// <summary>
        /// Same as the overload above, but the quality tint is always s_defaultShopItemColor
        /// instead of a caller-given color.
        /// </summary>
        public static void UpdateResourceItem(EResourceType _resourceType, bool _turnBackgroundOff, UIPortraitTexture _itemTexture, bool _isShopItem = false, ItemUVCoordType _uvCoordType = ItemUVCoordType.ENone, string _overrideColorDefGuid = "", float _desaturation = 0.0f)
        {
            ResourceDescription resourceDesc = null;
            if (Singleton<UIDataMapper>.Instance.ResourceDescriptions.TryGetValue((int)_resourceType, out resourceDesc))
            {
                ColorDef overrideColorDef = null;

                if (!string.IsNullOrEmpty(_overrideColorDefGuid))
                {
                    GameID gameId = Main.SafeGameDb.FindGameIdFromGuid(_overrideColorDefGuid);
                    overrideColorDef = Main.SafeGameDb.GetItem<ColorDef>(gameId);
                }
                float desaturation = _desaturation;
                UpdateItemByColorDef(resourceDesc.ItemGUID, s_defaultShopItemColor, _turnBackgroundOff, overrideColorDef, _itemTexture, _isShopItem, _uvCoordType, false, desaturation);
            }
        }

        /// <summary>
        /// Modules are always drawn at the display quality that the module quality mapping gives
        /// for Perfect. That quality's ColorDef is passed both as the quality, from which the tint
        /// is derived again, and as the ColorDef that supplies item color and glow.
        /// </summary>
        public static void UpdateModuleImage(string _moduleGuid, bool _turnBackgroundOff, UIPortraitTexture _itemTexture)
        {
            var moduleQualityMapping = Singleton<StateManager>.Instance.TemplateManager.Globals.moduleQualityMapping;
            var mappedQuality = moduleQualityMapping.GetModuleDisplayItemQuality(AcierProtocol.Quality.EQuality.Perfect);

            var colorDef = GetColorDefForQuality(mappedQuality);
            UpdateItemByColorDef(_moduleGuid, mappedQuality, _turnBackgroundOff, colorDef, _itemTexture);
        }

        /// <summary>
        /// Finds the item's outfit color modification, lets a non-empty override GUID replace it,
        /// and resolves the ColorDef before calling the ColorDef overload. The out parameters are
        /// always assigned, so the GUID override can safely read or overwrite them.
        /// </summary>
        public static void UpdateItem(InventoryElement _item, bool _turnBackgroundOff, UIPortraitTexture _itemTexture, bool _useShopItem = false, string _overrideColorDefGuid = "", float _desaturation = 0.0f)
        {
            GameID getItemDefGuid;
            GameID getItemColorDefGuid;
            AvatarData.TryGetOutfitModification(_item, out getItemDefGuid, out getItemColorDefGuid);

            if (!string.IsNullOrEmpty(_overrideColorDefGuid))
            {
                getItemColorDefGuid = Main.SafeGameDb.FindGameIdFromGuid(_overrideColorDefGuid);
            }

            ColorDef getItemColorDef = Main.SafeGameDb.GetItem<ColorDef>(getItemColorDefGuid);

            UpdateItem(_item, _turnBackgroundOff, _itemTexture, getItemColorDef, _useShopItem, _desaturation);
        }

        /// <summary>
        /// The tint comes from the item's quality. Modules first go through the module quality
        /// mapping, so a module shows its display quality rather than its stored one. The icon
        /// itself is always the entry found from the item's own GUID.
        /// </summary>
        public static void UpdateItem(InventoryElement _item, bool _turnBackgroundOff, UIPortraitTexture _itemTexture, ColorDef _colorDef, bool _useShopItem = false, float _desaturation = 0.0f)
        {
            GameID itemDef;
            GameID itemColorDef;
            AvatarData.TryGetOutfitModification(_item, out itemDef, out itemColorDef);
            
            var itemQuality = _item.quality;
            if (_item.category == EInventoryElementCategory.Module)
            {
                var moduleQualityMapping = Singleton<StateManager>.Instance.TemplateManager.Globals.moduleQualityMapping;
                itemQuality = moduleQualityMapping.GetModuleDisplayItemQuality(itemQuality);
            }

            var itemGameId = Main.Instance.GameDB.FindGameIdFromGuid(_item.guid);

            var itemColor = GetColorDefForQuality(itemQuality);

            // Blueprints and custom loot replace the quality tint with global glow colors.
            // Blueprint is checked first, so an element that matches both gets the blueprint glow.
            if (_item.IsBlueprint())
            {
                itemColor = GetColorDefForColorGuid(Singleton<GlobalGameIDs>.Instance.BlueprintGlowColor);
            }
            else if (_item.IsCustomLoot())
            {
                itemColor = GetColorDefForColorGuid(Singleton<GlobalGameIDs>.Instance.LockpicksGlowColor);
            }

            float desaturation = _desaturation;

            // _colorDef, possibly null, supplies item color and glow, and itemColor.Color0 becomes
            // the quality tint.
            UpdateItemByColorDef(itemGameId, itemColor.Color0, _turnBackgroundOff,
                _colorDef, _itemTexture, _useShopItem, _desaturation: desaturation);
        }

        /// <summary>
        /// The template kind is tested in a fixed order: item template, blueprint, lockpick, then
        /// everything except codex entitlements. The first match wins, so a template with an item
        /// template never reaches the blueprint branch. The item, blueprint and lockpick branches
        /// draw in shop mode (the true argument); the resource and remaining branches do not.
        /// </summary>
        public static void UpdateItemByLootTemplate(LootTemplate _lootTemplate, bool _turnBackgroundOff, UIPortraitTexture _itemTexture, float _desaturation = 0.0f)
        {
            if (_lootTemplate.itemTemplate != null)
            {
                // AvatarData may redirect the image and color to a modified definition; the
                // quality tint still comes from the template's own quality.
                GameID getItemDefGuid = AvatarData.TryGetItemModification(_lootTemplate);
                GameID getItemColorDefGuid = AvatarData.TryGetItemColorModification(_lootTemplate);
                ColorDef getItemColorDef = Main.SafeGameDb.GetItem<ColorDef>(getItemColorDefGuid);
                ColorDef getItemQualityDef = GetColorDefForQuality(_lootTemplate.quality);
                float desaturation = _desaturation;
                UpdateItemByColorDef(getItemDefGuid, getItemQualityDef.Color0, _turnBackgroundOff,
                    getItemColorDef, _itemTexture, true, _desaturation: desaturation);
            }
            else if (_lootTemplate.IsBluePrint())
            {
                var blueprintColor = GetColorDefForColorGuid(Singleton<GlobalGameIDs>.Instance.BlueprintGlowColor);
                float desaturation = _desaturation;
                UpdateItemByColorDef(_lootTemplate.guid, blueprintColor.Color0,
                    _turnBackgroundOff, null, _itemTexture, true, _desaturation: desaturation);
            }
            else if (_lootTemplate.IsCustomItemType(ECustomLootTemplateType.LockPick))
            {
                var lockpickColor = GetColorDefForColorGuid(Singleton<GlobalGameIDs>.Instance.LockpicksGlowColor);
                float desaturation = _desaturation;
                UpdateItemByColorDef(_lootTemplate.guid, lockpickColor.Color0,
                    _turnBackgroundOff, null, _itemTexture, true, _desaturation: desaturation);
            }
            else if (!_lootTemplate.IsCodexEntitlement()) //Codex Entitlement has no item to copy
            {
                // Resource templates draw the highest resource type with the default shop tint.
                // The literal false keeps the background on whatever _turnBackgroundOff says, and
                // _desaturation is not passed on.
                if (_lootTemplate.resourceTemplate != null)
                {
                    UpdateResourceItem(_lootTemplate.resourceTemplate.maxResource.type, s_defaultShopItemColor, false, _itemTexture);
                }
                else
                {
                    // For module templates the displayed quality is mapped, and that quality's
                    // ColorDef also becomes the item color and glow.
                    AcierProtocol.Quality.EQuality itemQuality = _lootTemplate.quality;
                    if (_lootTemplate.moduleTemplate != null)
                    {
                        var moduleQualityMapping = Singleton<StateManager>.Instance.TemplateManager.Globals.moduleQualityMapping;
                        itemQuality = moduleQualityMapping.GetModuleDisplayItemQuality(_lootTemplate.quality);
                    }
                    ColorDef itemColor = GetColorDefForQuality(itemQuality);
                    UpdateItemByColorDef(_lootTemplate.guid, itemQuality, _turnBackgroundOff, itemColor, _itemTexture);
                }
            }
        }

        /// <summary>
        /// A valid override image GameID wins over the bundle and is drawn in shop mode with no
        /// ColorDef. Otherwise the bundle's preview is used. When neither is present the texture is
        /// left untouched.
        /// </summary>
        public static void UpdateShopAdItem(GameID _overrideImagegameId, ShopBundle _shopBundle, Color _quality, bool _turnBackgroundOff, UIPortraitTexture _itemTexture, ItemUVCoordType _uvCoordType = ItemUVCoordType.ENone, float _desaturation = 0.0f)
        {
            if (_overrideImagegameId.Valid())
            {
                UpdateItemByColorDef(_overrideImagegameId, _quality, _turnBackgroundOff, null, _itemTexture, true, _uvCoordType, false, _desaturation);
            }
            else if (_shopBundle != null)
            {
                UpdateShopItem(_shopBundle, _quality, _turnBackgroundOff, _itemTexture, _uvCoordType, _desaturation);
            }
        }

        /// <summary>
        /// String GUID version of the method above, with the same priority: override image first,
        /// then bundle preview, else nothing.
        /// </summary>
        public static void UpdateShopAdItem(string _overrideImageGuid, ShopBundle _shopBundle, Color _quality, bool _turnBackgroundOff, UIPortraitTexture _itemTexture, ItemUVCoordType _uvCoordType = ItemUVCoordType.ENone, float _desaturation = 0.0f)
        {
            if (!string.IsNullOrEmpty(_overrideImageGuid))
            {
                UpdateItemByColorDef(_overrideImageGuid, _quality, _turnBackgroundOff, null, _itemTexture, true, _uvCoordType, _desaturation);
            }
            else if (_shopBundle != null)
            {
                UpdateShopItem(_shopBundle, _quality, _turnBackgroundOff, _itemTexture, _uvCoordType, _desaturation);
            }
        }

        /// <summary>
        /// Same as UpdateShopItem with a bundle, except that the tint is the bundle's reward item
        /// color rather than a color given by the caller.
        /// </summary>
        public static void UpdateShopItemReward(ShopBundle _shopBundle, bool _turnBackgroundOff,
            UIPortraitTexture _itemTexture, ItemUVCoordType _uvCoordType = ItemUVCoordType.ENone, float _desaturation = 0.0f)
        {
            UpdateShopItem(_shopBundle.GetPreviewImageGameID(), _shopBundle.GetPreviewColorGameID(),
                _turnBackgroundOff, _itemTexture, _shopBundle.GetShopBundleRewardItemColor(), _uvCoordType, _desaturation);
        }

        /// <summary>
        /// Draws the bundle's preview image with its preview ColorDef, tinted with the caller's
        /// quality color.
        /// </summary>
        public static void UpdateShopItem(ShopBundle _shopBundle, Color _quality, bool _turnBackgroundOff, UIPortraitTexture _itemTexture, ItemUVCoordType _uvCoordType = ItemUVCoordType.ENone, float _desaturation = 0.0f)
        {
            UpdateShopItem(_shopBundle.GetPreviewImageGameID(), _shopBundle.GetPreviewColorGameID(),
                _turnBackgroundOff, _itemTexture, _quality, _uvCoordType, _desaturation);
        }

        /// <summary>
        /// A configuration without an Item falls back to its ShopBundle's preview image and the
        /// bundle's item color; this branch needs ShopBundle to be set.
        /// </summary>
        public static void UpdateShopItem(PopupItemConfiguration _configuration, bool _turnBackgroundOff, UIPortraitTexture _itemTexture, ItemUVCoordType _uvCoordType = ItemUVCoordType.ENone, float _desaturation = 0.0f)
        {
            if (_configuration.Item == null)
            {
                var itemGameId = _configuration.ShopBundle.GetPreviewImageGameID();

                var colorGameId = _configuration.ShopBundle.GetPreviewColorGameID();
                UpdateShopItem(itemGameId, colorGameId, _turnBackgroundOff, _itemTexture,
                    _configuration.ShopBundle.GetShopBundleItemColor(), _uvCoordType, _desaturation);
            }
            else
            {
                GameID itemDef;
                GameID itemColorDef;
                // For a real item, the outfit modification may point at a HumanoidDef and a
                // ColorDef. The tint comes from the item's quality, with white when its ColorDef
                // is missing.
                AvatarData.TryGetOutfitModification(_configuration.Item.itemData, _configuration.Item.guid, out itemDef, out itemColorDef);

                var shopItemColor = GetItemQualityColor(_configuration.Item.quality);

                var itemHumanoidDef = Main.SafeGameDb.GetItem<HumanoidDef>(itemDef);
                
                var itemColor = Main.SafeGameDb.GetItem<ColorDef>(itemColorDef);

                float desaturation = _desaturation;

                // Draws the modified HumanoidDef when one exists, else the entry found from the
                // item's GUID, always in shop mode.
                UpdateItemByColorDef(itemHumanoidDef == null ? Main.SafeGameDb.FindGameIdFromGuid(_configuration.Item.guid) : itemHumanoidDef.GameID, shopItemColor, _turnBackgroundOff,
                    itemColor, _itemTexture, true, _uvCoordType, _desaturation: desaturation);
            }
        }

        /// <summary>
        /// Common end point of the shop paths: resolves the ColorDef by GameID and draws in shop
        /// mode, so the UV type and the scaled original size apply.
        /// </summary>
        public static void UpdateShopItem(GameID _itemGameId, GameID _colorDefGuid, bool _turnBackgroundOff, UIPortraitTexture _itemTexture, Color _quality, ItemUVCoordType _uvCoordType = ItemUVCoordType.ENone, float _desaturation = 0.0f)
        {
            var shopColor = Main.SafeGameDb.GetItem<ColorDef>(_colorDefGuid);

            float desaturation = _desaturation;

            UpdateItemByColorDef(_itemGameId, _quality, _turnBackgroundOff, shopColor,
                _itemTexture, true, _uvCoordType, _desaturation: desaturation);
        }

        /// <summary>
        /// An invalid GUID returns at once without touching the texture. Otherwise the quality
        /// becomes its fill color, Color0, and the Color-based string overload takes over. This
        /// overload cannot request shop mode or a UV type.
        /// </summary>
        public static void UpdateItemByColorDef(string _guid, AcierProtocol.Quality.EQuality _itemQuality, bool _turnBackgroundOff, ColorDef _colorDef, UIPortraitTexture _itemTexture, float _desaturation = 0.0f)
        {
            var itemGUID = new UIGUID(_guid);
            if (!itemGUID.Valid)
            {
                return;
            }

            var colorDef = GetColorDefForQuality(_itemQuality);

            float desaturation = _desaturation;
            UpdateItemByColorDef(_guid, colorDef.Color0, _turnBackgroundOff, _colorDef, _itemTexture, _desaturation: desaturation);
        }

        /// <summary>
        /// Private step that resolves the GUID through SafeGameDb and forwards all settings to the
        /// GameID overload.
        /// </summary>
        static void UpdateItemByColorDef(string _guid, Color _itemQuality, bool _turnBackgroundOff, ColorDef _colorDef, UIPortraitTexture _itemTexture, bool _isShopItem = false, ItemUVCoordType _uvCoordType = ItemUVCoordType.ENone, float _desaturation = 0.0f)
        {
            float desaturation = _desaturation;

            UpdateItemByColorDef(Main.SafeGameDb.FindGameIdFromGuid(_guid), _itemQuality, _turnBackgroundOff, _colorDef, _itemTexture,
                _isShopItem, _uvCoordType, _desaturation: desaturation);
        }

        /// <summary>
        /// Unknown items get their own background texture; every other item uses the common icon
        /// background.
        /// </summary>
        static string GetTextureBackground(bool _isItemUnknown)
        {
            return _isItemUnknown ? "UI/Texture/icon_bg_unknown_quality" : "UI/Texture/icon_background_03";
        }

        /// <summary>
        /// Draws nothing when the GameID has no database entry. Otherwise all work waits until the
        /// entry's asset bundle is provided, and a failed load leaves the widget as it was.
        /// Defaults are white item color and glow, the default UV rectangle, zero original size and
        /// the widget's current local position, so fields that no branch sets keep these neutral
        /// values.
        /// </summary>
        public static void UpdateItemByColorDef(GameID _gameID, Color _itemQuality, bool _turnBackgroundOff, ColorDef _colorDef, UIPortraitTexture _itemTexture, bool _isShopItem = false, ItemUVCoordType _uvCoordType = ItemUVCoordType.ENone, bool _isUnknownItem = false, float _desaturation = 0.0f)
        {
            var db = Main.Instance.GameDB;
            var bgTexturePath = GetTextureBackground(_isUnknownItem);
            var def = db.GetItem<DBEntry>(_gameID);
            if (def != null)
            {
                def.AssetBundleInfo.Provide(_success =>
                {
                    if (!_success)
                    {
                        return;
                    }

                    Texture itemTexture = null;
                    Texture itemMask = null;
                    Color itemColor = Color.white;
                    Color itemGlow = Color.white;
                    Vector2 orgSize = Vector2.zero;
                    var uvCoord = UIPortraitTexture.s_defaultUVCoord;
                    // Offset starts as the widget's own position, so only the shop and CTA UV
                    // types move the image.
                    var offset = _itemTexture.transform.localPosition;
                    if (_colorDef != null)
                    {
                        itemColor = _colorDef.Color0;
                        itemGlow = _colorDef.Color1;
                    }

                    // For an ItemDef, the base scale is ItemImageScaleFactor and the UV type may
                    // replace both the scale and the UV rectangle. The scaled original size is set
                    // only in shop mode. For example, ItemImageOrgSize (200, 100) with a banner
                    // scale of 0.5 gives an orgSize of (100, 50).
                    if (def is ItemDef)
                    {
                        var itemDef = (ItemDef)def;
                        itemTexture = itemDef.ItemImage.GetObject<Texture>();
                        itemMask = itemDef.ItemImageMask.GetObject<Texture>();

                        float scaleFactor = itemDef.ItemImageScaleFactor;

                        switch (_uvCoordType)
                        {
                            case ItemUVCoordType.EBanner1x1:
                            {
                                uvCoord = itemDef.BannerUVPosition;
                                scaleFactor = itemDef.BannerImageScaleFactor;
                                break;
                            }

                            case ItemUVCoordType.EShopItem:
                            {
                                offset = itemDef.ItemOffset;
                                uvCoord = itemDef.ItemUVPosition;
                                scaleFactor = itemDef.ItemImageScaleFactor;
                                break;
                            }

                            case ItemUVCoordType.ECtaShopItem:
                            {
                                offset = itemDef.CtaOffset;
                                uvCoord = itemDef.CtaUVPosition;
                                scaleFactor = itemDef.CtaImageScaleFactor;
                                break;
                            }
                        }

                        if (_isShopItem)
                        {
                            orgSize = itemDef.ItemImageOrgSize * scaleFactor;
                        }
                    }
                    else if (def is HumanoidDef)
                    {
                        var humanoidDef = (HumanoidDef)def;

                        // Humanoid shop images start with a scale of 1. So ItemUVCoordType.ENone
                        // keeps the shop image at its original size, while the non-shop body image
                        // always uses its unscaled size and ignores the UV type.
                        if (_isShopItem)
                        {
                            itemTexture = humanoidDef.BodyItemShopImage.GetObject<Texture>();
                            itemMask = humanoidDef.BodyItemShopImageMask.GetObject<Texture>();
                            float scaleFactor = 1;

                            switch (_uvCoordType)
                            {
                                case ItemUVCoordType.EBanner1x1:
                                {
                                    uvCoord = humanoidDef.BannerUVPosition;
                                    scaleFactor = humanoidDef.BannerImageScaleFactor;
                                    break;
                                }

                                case ItemUVCoordType.EShopItem:
                                {
                                    offset = humanoidDef.ShopItemOffset;
                                    uvCoord = humanoidDef.ShopItemUVPosition;
                                    scaleFactor = humanoidDef.ShopImageScaleFactor;
                                    break;
                                }
                            }

                            orgSize = humanoidDef.BodyItemShopImageOrgSize * scaleFactor;
                        }
                        else
                        {
                            itemTexture = humanoidDef.BodyItemImage.GetObject<Texture>();
                            itemMask = humanoidDef.BodyItemImageMask.GetObject<Texture>();
                            orgSize = humanoidDef.BodyItemImageOrgSize;
                        }
                    }
                    else
                    {
                        // Any other entry type only raises a debug assertion. Drawing then goes on
                        // with null textures and the default layout.
                        Debug.Assert(false, string.Format("Unknown def: {0}", def));
                    }

                    // Color order matters to the TextureModel consumer: item color, then glow,
                    // then the quality tint.
                    var colors = new Color[] { itemColor, itemGlow, _itemQuality };

                    // A single static TextureModel serves every call, so Clear removes values left
                    // by the previous icon before the fields are refilled and passed to
                    // SetMaterialData.
                    var textureModel = TextureModel.s_textureModel;
                    textureModel.Clear();
                    textureModel.Colors = colors;
                    textureModel.MainTexture = UnityEngine.Resources.Load<Texture>(bgTexturePath);
                    textureModel.MaskingTexture = itemMask;
                    textureModel.ForegroundTexture = itemTexture;
                    textureModel.HideBackground = _turnBackgroundOff;
                    textureModel.Desaturation = _desaturation;

                    textureModel.OrgSize = orgSize;
                    textureModel.UvCoord = uvCoord;
                    textureModel.OffsetPos = offset;
                    _itemTexture.SetMaterialData(textureModel);
                });
            }
        }

        /// <summary>
        /// An invalid GUID returns without changing the sprite, and _onCompleted is not called.
        /// </summary>
        public static void UpdateUITexture(string _guid, UIBasicSprite _texture, Action<ItemDef> _onCompleted = null)
        {
            var itemGUID = new UIGUID(_guid);
            if (!itemGUID.Valid)
            {
                return;
            }

            var gameId = Main.SafeGameDb.FindGameIdFromGuid(itemGUID);
            UpdateUITexture(gameId, _texture, _onCompleted);
        }

        /// <summary>
        /// Sets the sprite's main texture to the ItemDef image once the bundle is ready. Any other
        /// entry type clears the texture and passes null to _onCompleted. The callback runs only
        /// after a successful load; it never runs when the entry is missing or the load fails.
        /// </summary>
        public static void UpdateUITexture(GameID _gameId, UIBasicSprite _texture, Action<ItemDef> _onCompleted = null)
        {
            var db = Main.Instance.GameDB;

            var def = db.GetItem<DBEntry>(_gameId);
            if (def != null)
            {
                def.AssetBundleInfo.Provide(_success =>
                {
                    if (!_success)
                    {
                        return;
                    }

                    Texture itemTexture = null;

                    var itemDef = def as ItemDef;
                    if (itemDef != null)
                    {
                        itemTexture = itemDef.ItemImage.GetObject<Texture>();
                    }

                    _texture.mainTexture = itemTexture;

                    if (_onCompleted != null)
                    {
                        _onCompleted(itemDef);
                    }
                });
            }
        }
    }
}
