/*
 * Builds the look of a character from one of three sources: a humanoid and head pair, an Assassin
 * record, or an avatar definition. The look is a head definition, its head materials, two colors
 * and an optional head accessory prefab. Each constructor looks the parts up in the game database.
 * When no explicit color set is found, it falls back to the first ColorDef in the humanoid's color
 * table and takes both colors from that one entry. The parameterless constructor leaves every
 * property at its default so callers can fill it through the settable properties.
 */
using AcierProtocol;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.AvatarData;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using Humanoids;
using UnityEngine;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Database
{
    public class CharacterAppearance : IReadonlyCharacterAppearance, ICharacterAppearance
    {
        public CharacterAppearance()
        {
        }
        
        /// <summary>
        /// Both colors come from the first entry of the humanoid's color table, so that table must
        /// hold at least one color.
        /// </summary>
        public CharacterAppearance(HumanoidDef _humanoid, HeadDef _head)
        {
            HeadDefinition = _head;
            HeadMaterials = HeadDefinition.GetHeadMaterial();

            ColorTableDef colorTable = Main.SafeGameDb.GetItem<ColorTableDef>(_humanoid.ColorTable);
            ColorDef colorDef = Main.SafeGameDb.GetItem<ColorDef>(colorTable.Colors[0]);

            Color0 = colorDef.Color0;
            Color1 = colorDef.Color1;
        }

        public CharacterAppearance(Assassin _assassin)
        {
            HeadDefinition = Main.Instance.GameDB.GetItem<HeadDef>(Main.Instance.GameDB.FindGameIdFromGuid(_assassin.headGuid));
            HeadMaterials = HeadDefinition.GetHeadMaterial();

            // Scans the equipped elements in order for an insignia item whose guid resolves to an
            // ItemDef with a non-empty prefab path. The break stops the scan at the first such
            // item, so later insignia are ignored.
            foreach (EquippedElement element in _assassin.equippedElements)
            {
                InventoryElement item = element.element;
                if (item.IsItem())
                {
                    ItemData itemData = item.itemData;
                    if (itemData.category == Item.EItemCategory.Insignia && !string.IsNullOrEmpty(item.guid))
                    {
                        GameID accessoryGameId;
                        // An insignia whose guid is not found is skipped, and the scan moves on to
                        // the next element.
                        if (Main.Instance.GameDB.TryFindGameIdFromGuid(item.guid, out accessoryGameId))
                        {
                            ItemDef accessoryDef = Main.Instance.GameDB.GetItem<ItemDef>(accessoryGameId);
                            if (!string.IsNullOrEmpty(accessoryDef.ItemPrefab.GetResourcePath()))
                            {
                                HeadAccessoireResource = accessoryDef.ItemPrefab;
                                break;
                            }
                        }
                    }
                }
            }

            ColorDef colorSetting = Main.SafeGameDb.GetItem<ColorDef>(Main.SafeGameDb.FindGameIdFromGuid(_assassin.colorSetting));
            // When the assassin's color setting yields null, the colors fall back to the first
            // entry of the humanoid's color table.
            if (colorSetting == null)
            {
                HumanoidDef humanoidDef = Main.Instance.GameDB.GetItem<HumanoidDef>(Main.Instance.GameDB.FindGameIdFromGuid(_assassin.humanoidGuid));

                ColorTableDef colorTable = Main.SafeGameDb.GetItem<ColorTableDef>(humanoidDef.ColorTable);
                colorSetting = Main.SafeGameDb.GetItem<ColorDef>(colorTable.Colors[0]);
            }

            Color0 = colorSetting.Color0;
            Color1 = colorSetting.Color1;
        }

        public CharacterAppearance(IAvatarDefinition _definition)
        {
            // With a valid head GameID, the head and colors come from the definition. Otherwise
            // this object is handed to HumanoidFactory.Instance.RandomizeHumanoid together with
            // the humanoid definition.
            if (Helpers.Verify(GameID.IsValid(_definition.HeadGameID), "Assassin character without HEAD GUID!"))
            {
                HeadDefinition = Main.SafeGameDb.GetItem<HeadDef>(_definition.HeadGameID);
                HeadMaterials = HeadDefinition.GetHeadMaterial();

                bool hasColor = false;
                if (GameID.IsValid(_definition.ColorSet))
                {
                    ColorDef colorDef = Main.SafeGameDb.GetItem<ColorDef>(_definition.ColorSet);
                    if (colorDef != null)
                    {
                        Color0 = colorDef.Color0;
                        Color1 = colorDef.Color1;
                        hasColor = true;
                    }
                }
                // hasColor stays false when ColorSet is invalid or does not resolve to a ColorDef.
                // Only then is the first color of the humanoid's table used.
                if (!hasColor)
                {
                    HumanoidDef humanoid = Main.SafeGameDb.GetItem<HumanoidDef>(_definition.HumanoidGameID);
                    ColorTableDef colorTable = Main.SafeGameDb.GetItem<ColorTableDef>(humanoid.ColorTable);
                    ColorDef colorDef = Main.SafeGameDb.GetItem<ColorDef>(colorTable.Colors[0]);

                    Color0 = colorDef.Color0;
                    Color1 = colorDef.Color1;
                }
            }
            else
            {
                HumanoidDef humanoid = Main.SafeGameDb.GetItem<HumanoidDef>(_definition.HumanoidGameID);
                HumanoidFactory.Instance.RandomizeHumanoid(humanoid, this);
            }

            // The accessory is set only when the id is valid and its prefab has a resource path.
            // Otherwise HeadAccessoireResource keeps whatever value it already had.
            if (GameID.IsValid(_definition.HeadAccessoireGameID))
            {
                ItemDef accessoryDef = Main.SafeGameDb.GetItem<ItemDef>(_definition.HeadAccessoireGameID);
                if (!string.IsNullOrEmpty(accessoryDef.ItemPrefab.GetResourcePath()))
                {
                    HeadAccessoireResource = accessoryDef.ItemPrefab;
                }
            }
        }

        public HeadDef HeadDefinition { get; set; }
        public HeadDef.HeadMaterials HeadMaterials { get; set; }

        public UnityResource HeadAccessoireResource { get; set; }

        public Color Color0 { get; set; }
        public Color Color1 { get; set; }
    }
}
