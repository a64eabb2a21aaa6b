/*
 * Builds character portraits for UI widgets from a humanoid body, a head, a pair of tint colors
 * and an optional insignia or accessory item. The result is written into a texture model that is
 * passed to the widget's SetMaterialData. Mission entities are read straight from the mission
 * logic and applied at once. Profile assassins report their ids themselves, while hirelings and
 * friends have their guid strings turned into game ids by GetPortraitData. The id-based paths
 * apply textures only inside asset-bundle Provide callbacks, loading the humanoid first and then
 * each item. Every path fills one static model instance, either TextureModel.s_textureModel or
 * HeroicTextureModel.s_heroicTextureModel, just before handing it over.
 */
using System.Collections;

using AcierProtocol;

using Assets.Scripts.Database;
using Assets.Scripts.Engine.ExtensionMethods;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.NGUI_Extensions.Model;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils.Extensions;

using Database;

using UnityEngine;

using SolraDor;

namespace Assets.Scripts.UI.Utils
{
    class UIPortraitUtil
    {
        public UIPortraitUtil()
        {
        }


        /// <summary>
        /// Reads the body, head materials and colors from the mission logic for a live entity and
        /// sets the model at once, without any asset-bundle Provide step. If the entity has no
        /// humanoid def it returns and leaves the widget as it was.
        /// </summary>
        public static void UpdateInMissionPortrait(EntityId _entityId, UIPortraitTexture _itemTexture)
        {
            var humanoidDef = UiMain.Instance.LogicInterface.GetHumanoidDef(_entityId);
            if (humanoidDef == null) { return; }

            GameID headAccessoryId;
            headAccessoryId = GameID.Invalid;
            // Only the local player's entity, and only with networking enabled, gets the profile
            // assassin's head accessory as its theme texture; every other entity keeps
            // GameID.Invalid and gets no insignia.
            if (Main.Instance.IsNetworkEnabled && LogicMain.PlayerEntity.Id == _entityId)
            {
                var assassin = StateManager.Instance.ProfileManager.CurrentAssassin;
                if (assassin != null)
                {
                    headAccessoryId = assassin.GetAssassinHeadAccessoryGameID();
                }
            }

            var appearance = UiMain.Instance.LogicInterface.GetCharacterAppearance(_entityId);
            Texture2D portraitTexture = null;
            // If the head def or its materials are missing, the main texture stays null and only
            // the body layers are set.
            if (appearance.HeadDefinition != null && appearance.HeadMaterials != null)
            {
                portraitTexture = appearance.HeadMaterials.Portrait.GetObject<Texture2D>();
            }

            var colors = new[] { appearance.Color0, appearance.Color1 };

            Texture insigniaTexture = null;
            if (headAccessoryId != GameID.Invalid)
            {
                var gameDb = Main.Instance.GameDB;
                var itemDef = gameDb.GetItem<ItemDef>(headAccessoryId);
                if (itemDef != null)
                {
                    insigniaTexture = itemDef.ItemPortraitImage.GetObject<Texture>();
                }
            }

            var forgroundTexture = humanoidDef.BodyPortrait.GetObject<Texture2D>();
            var maskingTexture = humanoidDef.BodyPortraitMask.GetObject<Texture2D>();
            // The model is a shared static instance, so Clear drops values from the previous
            // portrait before the new ones are assigned.
            var textureData = TextureModel.s_textureModel;
            textureData.Clear();
            textureData.Colors = colors;
            textureData.MainTexture = portraitTexture;
            textureData.MaskingTexture = maskingTexture;
            textureData.ForegroundTexture = forgroundTexture;
            // This path always uses the humanoid's portrait size; it has no full-size or custom UV
            // option.
            textureData.OrgSize = humanoidDef.BodyPortraitOrgSize;
            textureData.ThemeTexture = insigniaTexture;

            _itemTexture.SetMaterialData(textureData);
        }

        /// <summary>
        /// The alpha is set right after the update is requested, so it may apply before the
        /// textures arrive. An unlocked flag of true gives alpha 0.01, and false gives 1.
        /// </summary>
        public static void UpdatePortraitByColorDef(Assassin _assassin, UIPortraitTexture _portraitTexture, bool _fullSize = false, Vector4? _customUV = null)
        {
            bool isUnlocked;

            GameID headId;
            GameID humanoidId;
            GameID colorId;
            GameID insignia;

            _assassin.GetAssasssinPortraitData(out headId, out humanoidId, out colorId, out insignia, out isUnlocked);

            UpdatePortraitByColorDef(headId, humanoidId, colorId, insignia, _portraitTexture, _fullSize, _customUV);
            _portraitTexture.alpha = isUnlocked ? 0.01f : 1;
        }

        /// <summary>
        /// Hirelings get their ids from guid strings. Their alpha is not touched, so the widget
        /// keeps whatever alpha it had before.
        /// </summary>
        public static void UpdatePortraitByColorDef(HirelingAssassin _hireling, UIPortraitTexture _portraitTexture, bool _fullSize = false, Vector4? _customUV = null)
        {
            GameID headId;
            GameID humanoidId;
            GameID colorId;
            GameID insignia;

            GetHirelingAssassinPortraitData(_hireling, out headId, out humanoidId, out colorId, out insignia);

            UpdatePortraitByColorDef(headId, humanoidId, colorId, insignia, _portraitTexture, _fullSize, _customUV);
        }

        public static void UpdatePortraitByColorDef(FriendAssassin _friendAssassin, UIPortraitTexture _portraitTexture, bool _fullSize = false, Vector4? _customUV = null)
        {
            GameID headId;
            GameID humanoidId;
            GameID colorId;
            GameID insignia;

            GetFriendAssassinPortraitData(_friendAssassin, out headId, out humanoidId, out colorId, out insignia);

            UpdatePortraitByColorDef(headId, humanoidId, colorId, insignia, _portraitTexture, _fullSize, _customUV);
        }

        /// <summary>
        /// Loads the humanoid def's asset bundle and then, if an item id is given, the item's
        /// bundle. ApplyUpdateToPortrait runs only inside the last successful callback. If any load
        /// fails, the widget is left unchanged. The widget may therefore not be updated when this
        /// method returns.
        /// </summary>
        public static void UpdatePortraitByColorDef(GameID _headId, GameID _humanoidId, GameID _colorId, GameID _itemId, UIPortraitTexture _portraitTexture, bool _fullSize = false, Vector4? _customUV = null)
        {
            var db = Main.Instance.GameDB;
            var humanoidDef = db.GetItem<HumanoidDef>(_humanoidId);
            humanoidDef.AssetBundleInfo.Provide((_success) =>
            {
                if (!_success) { return; }

                // Retrieve item def only if its a positive valid id.
                if (_itemId == GameID.Invalid)
                {
                    ApplyUpdateToPortrait(humanoidDef, _headId, _colorId, _portraitTexture, null, _fullSize, _customUV);
                }
                else
                {
                    // The item bundle is requested only after the humanoid bundle has loaded, so
                    // the two loads happen one after the other.
                    var itemDef = db.GetItem<ItemDef>(_itemId);
                    itemDef.AssetBundleInfo.Provide((_successItemDef) =>
                    {
                        if (_successItemDef)
                        {
                            ApplyUpdateToPortrait(humanoidDef, _headId, _colorId, _portraitTexture, itemDef, _fullSize, _customUV);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Combines the head portrait, body foreground and mask, the two colors from the ColorDef
        /// and the optional item image into the shared texture model. A null _itemDef leaves the
        /// theme texture empty.
        /// </summary>
        private static void ApplyUpdateToPortrait(HumanoidDef _humanoidDef, GameID _headId, GameID _colorId, UIPortraitTexture _portraitTexture, ItemDef _itemDef, bool _fullSize = false, Vector4? _customUV = null)
        {
            var db = Main.Instance.GameDB;
            var headDef = db.GetItem<HeadDef>(_headId);
            var colorDef = db.GetItem<ColorDef>(_colorId);

            Texture portraitTexture = null;
            // The head portrait comes from the appearance built from this humanoid and head pair;
            // it stays null when no head materials resolve.
            var appearance = new CharacterAppearance(_humanoidDef, headDef);
            if (appearance.HeadMaterials != null)
            {
                portraitTexture = appearance.HeadMaterials.Portrait.GetObject<Texture2D>();
            }

            var forgroundTexture = _humanoidDef.BodyPortrait.GetObject<Texture>();
            var maskingTexture = _humanoidDef.BodyPortraitMask.GetObject<Texture>();
            var colors = new[] { colorDef.Color0, colorDef.Color1 };

            Texture itemTexture = null;
            if (_itemDef != null)
            {
                itemTexture = _itemDef.ItemPortraitImage.GetObject<Texture>();
            }

            var textureData = TextureModel.s_textureModel;
            textureData.Clear();
            textureData.Colors = colors;
            textureData.MainTexture = portraitTexture;
            textureData.MaskingTexture = maskingTexture;
            textureData.ForegroundTexture = forgroundTexture;
            // With _fullSize true, OrgSize is Vector2.zero. Otherwise it is the humanoid's
            // BodyPortraitOrgSize. A null _customUV is passed through as is.
            textureData.OrgSize = _fullSize ? Vector2.zero : _humanoidDef.BodyPortraitOrgSize;
            textureData.UvCoord = _customUV;
            textureData.ThemeTexture = itemTexture;

            _portraitTexture.SetMaterialData(textureData);
        }

        /// <summary>
        /// The heroic frame item comes from the rank's entry in UIDataMapper's
        /// HeroicRankDescription table. The TryGetValue result is not checked before PortraitItem
        /// is read.
        /// </summary>
        public static void UpdateHeroicPortraitByAssassin(Assassin _assassin, int _heroicRank, UIHeroicPortraitTexture _texture, bool _fullSize = false)
        {
            GameID headId;
            GameID humanoid;
            GameID colorDef;
            GameID portraitItem;
            bool isUnlocked;

            //player is local player, so when another player can use a head, assume its unlocked.
            _assassin.GetAssasssinPortraitData(out headId, out humanoid, out colorDef, out portraitItem, out isUnlocked);

            HeroicRankDescription heroicRankDescription;
            // Rank numbers are looked up as given, so a rank with no entry leaves
            // heroicRankDescription at its default.
            UIDataMapper.Instance.HeroicRankDescription.TryGetValue(_heroicRank, out heroicRankDescription);

            UpdateHeroicPortrait(headId, humanoid, colorDef, portraitItem, heroicRankDescription.PortraitItem, _texture, _fullSize);
            _texture.alpha = isUnlocked ? 0.01f : 1;
        }

        /// <summary>
        /// This works like the assassin overload but takes its ids from the hireling's guid strings
        /// and leaves alpha alone.
        /// </summary>
        public static void UpdateHeroicPortraitByHirelingAssassin(HirelingAssassin _hireling, int _heroicRank, UIHeroicPortraitTexture _texture, bool _fullSize = false)
        {
            GameID headId;
            GameID humanoid;
            GameID colorDef;
            GameID portraitItem;
            GetHirelingAssassinPortraitData(_hireling, out headId, out humanoid, out colorDef, out portraitItem);

            HeroicRankDescription heroicRankDescription;
            UIDataMapper.Instance.HeroicRankDescription.TryGetValue(_heroicRank, out heroicRankDescription);

            UpdateHeroicPortrait(headId, humanoid, colorDef, portraitItem, heroicRankDescription.PortraitItem, _texture, _fullSize);
        }

        public static void UpdateHeroicPortraitByFriendAssassin(FriendAssassin _friendAssassin, int _heroicRank, UIHeroicPortraitTexture _texture, bool _fullSize = false)
        {
            GameID headId;
            GameID humanoid;
            GameID colorDef;
            GameID portraitItem;
            GetFriendAssassinPortraitData(_friendAssassin, out headId, out humanoid, out colorDef, out portraitItem);

            HeroicRankDescription heroicRankDescription;
            UIDataMapper.Instance.HeroicRankDescription.TryGetValue(_heroicRank, out heroicRankDescription);

            UpdateHeroicPortrait(headId, humanoid, colorDef, portraitItem, heroicRankDescription.PortraitItem, _texture, _fullSize);
        }

        /// <summary>
        /// Chains three asset-bundle loads: the humanoid, then the heroic frame item, then the
        /// optional portrait item. If any load fails, the chain stops and the widget is not
        /// updated.
        /// </summary>
        private static void UpdateHeroicPortrait(GameID _headId, GameID _humanoidId, GameID _colorId, GameID _itemId, GameID _heroicRankItemRankId, UIHeroicPortraitTexture _portraitTexture, bool _fullSize = false)
        {
            var db = Main.Instance.GameDB;
            var humanoidDef = db.GetItem<HumanoidDef>(_humanoidId);
            humanoidDef.AssetBundleInfo.Provide((_success) =>
            {
                if (!_success) { return; }

                var heroicItemDef = db.GetItem<ItemDef>(_heroicRankItemRankId);
                heroicItemDef.AssetBundleInfo.Provide((_heroicSuccess) =>
                {
                    if (!_heroicSuccess) { return; }

                    // Retrieve item def only if its a positive valid id.
                    if (_itemId == GameID.Invalid)
                    {
                        ApplyUpdateToHeroicPortrait(humanoidDef, _headId, _humanoidId, _colorId, _heroicRankItemRankId, heroicItemDef, _portraitTexture, null, _fullSize);
                    }
                    else
                    {
                        var itemDef = db.GetItem<ItemDef>(_itemId);
                        itemDef.AssetBundleInfo.Provide((_successItemDef) =>
                        {
                            if (_successItemDef)
                            {
                                ApplyUpdateToHeroicPortrait(humanoidDef, _headId, _humanoidId, _colorId, _heroicRankItemRankId, heroicItemDef, _portraitTexture, itemDef, _fullSize);
                            }
                        });
                    }
                });
            });
        }

        /// <summary>
        /// A coroutine that requests the item's bundle and passes the item's image mask texture to
        /// the callback, or null if the load failed. It then yields at each end of frame until the
        /// Provide callback has set done, so the caller can wait on it.
        /// </summary>
        private static IEnumerator RetrieveItemTexture(ItemDef _itemDef, System.Action<Texture> _callback)
        {
            bool done = false;
            var wait = new WaitForEndOfFrame();
            _itemDef.AssetBundleInfo.Provide((_successItemDef) =>
            {
                Texture imageMaskTexture = null;
                if (_successItemDef)
                {
                    imageMaskTexture = _itemDef.ItemImageMask.GetObject<Texture>();
                }

                if (_callback != null)
                {
                    _callback(imageMaskTexture);
                }

                done = true;
            });

            while (!done) { yield return wait; }
        }

        /// <summary>
        /// Builds the heroic model from the same layers as ApplyUpdateToPortrait. It also takes the
        /// frame image and its stencil mask from the heroic rank's item.
        /// </summary>
        private static void ApplyUpdateToHeroicPortrait(HumanoidDef _humanoidDef, GameID _headId, GameID _humanoidId, GameID _colorId, GameID _heroicRankItemRankId, ItemDef _heroicItemDef, UIHeroicPortraitTexture _portraitTexture, ItemDef _itemDef, bool _fullSize = false)
        {
            var db = Main.Instance.GameDB;
            var headDef = db.GetItem<HeadDef>(_headId);
            var colorDef = db.GetItem<ColorDef>(_colorId);

            Texture portraitTexture = null;
            var appearance = new CharacterAppearance(_humanoidDef, headDef);
            if (appearance.HeadMaterials != null)
            {
                portraitTexture = appearance.HeadMaterials.Portrait.GetObject<Texture2D>();
            }

            var colors = new[] { colorDef.Color0, colorDef.Color1 };

            Texture humanoidPortraitTexture = _humanoidDef.BodyPortrait.GetObject<Texture>();
            Texture humanoidMaskTexture = _humanoidDef.BodyPortraitMask.GetObject<Texture>();
            Texture heroicFrameTexture = _heroicItemDef.ItemImage.GetObject<Texture>();
            Texture heroicFrameMaskTexture = _heroicItemDef.ItemImageMask.GetObject<Texture>();

            Texture itemTexture = null;
            if (_itemDef != null)
            {
                itemTexture = _itemDef.ItemPortraitImage.GetObject<Texture>();
            }

            // Only the fields assigned below are written to the shared static heroic model before
            // it is handed to the widget.
            var heroicData = HeroicTextureModel.s_heroicTextureModel;
            heroicData.Colors = colors;
            heroicData.MainTexture = portraitTexture;
            heroicData.MaskingTexture = humanoidMaskTexture;
            heroicData.ForegroundTexture = humanoidPortraitTexture;
            heroicData.HeroicFrameTexture = heroicFrameTexture;
            heroicData.HeroicFrameStencilTexture = heroicFrameMaskTexture;
            // Full size gives Vector2.zero here too, as in the plain portrait path.
            heroicData.OrgSize = _fullSize ? Vector2.zero : _humanoidDef.BodyPortraitOrgSize;
            heroicData.ThemeTexture = itemTexture;

            _portraitTexture.SetMaterialData(heroicData);
        }

        /// <summary>
        /// Passes the friend's guid strings to GetPortraitData; the friend object itself is not
        /// kept.
        /// </summary>
        public static void GetFriendAssassinPortraitData(FriendAssassin _friendAssassin, out GameID _headId, out GameID _humanoidId, out GameID _colorId, out GameID _insignia)
        {
            GetPortraitData(_friendAssassin.headGuid, _friendAssassin.humanoidGuid, _friendAssassin.colorSetting, _friendAssassin.insigniaGuid, out _headId, out _humanoidId, out _colorId, out _insignia);
        }

        public static void GetHirelingAssassinPortraitData(HirelingAssassin _hireling, out GameID _headId, out GameID _humanoidId, out GameID _colorId, out GameID _insignia)
        {
            GetPortraitData(_hireling.headGuid, _hireling.humanoidGuid, _hireling.colorSetting, _hireling.insigniaGuid, out _headId, out _humanoidId, out _colorId, out _insignia);
        }

        /// <summary>
        /// All four ids start as GameID.Invalid. Head, humanoid and color are looked up only when
        /// all three guids parse as valid, and the insignia only when its string is also non-empty.
        /// For example, valid head and humanoid guids with a bad color guid return four Invalid
        /// ids.
        /// </summary>
        private static void GetPortraitData(string _headGuid, string _humanoidGuid, string _colorSetting, string _insigniaGuid, out GameID _headId, out GameID _humanoidId, out GameID _colorId, out GameID _insignia)
        {
            _headId = GameID.Invalid;
            _humanoidId = GameID.Invalid;
            _colorId = GameID.Invalid;
            _insignia = GameID.Invalid;

            var headGuid = new UIGUID(_headGuid);
            var humanoidGuid = new UIGUID(_humanoidGuid);
            var colorGuid = new UIGUID(_colorSetting);

            if (headGuid.Valid && humanoidGuid.Valid && colorGuid.Valid)
            {
                var db = Main.Instance.GameDB;

                _headId = db.FindGameIdFromGuid(headGuid);
                _humanoidId = db.FindGameIdFromGuid(humanoidGuid);
                _colorId = db.FindGameIdFromGuid(colorGuid);

                if (!string.IsNullOrEmpty(_insigniaGuid))
                {
                    // The insignia is looked up by its raw string, while the other three ids are
                    // looked up through their parsed UIGUID.
                    _insignia = db.FindGameIdFromGuid(_insigniaGuid);
                }
            }
        }
    }
}
