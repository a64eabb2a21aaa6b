/*
 * Fills in an entity's head, head materials, head accessory and two colours when the entity is
 * registered. For an NPC, it passes the humanoid definition and this component to the humanoid
 * factory to randomize, and copies colours from the NPC's colour set if one is found. For an
 * assassin with a head ID, it loads that head and its base material, taking colours from the
 * avatar's colour set or, when that ID is invalid, from the first entry of the humanoid's colour
 * table. Without a head ID, the assassin's humanoid is randomized instead. Entities that are
 * neither are left untouched.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
    using SolraDor.Utils;
    using Assets.Scripts.Database;
    using Assets.Scripts.Mission.Logic.Entities;

    using global::Database;

    using Humanoids;

    using UnityEngine;

    public class CharacterAppearance : Component, IReadonlyCharacterAppearance, ICharacterAppearance
    {
        public CharacterAppearance(IEntity _entity) : base(_entity)
        {
        }

       
        public override int Priority
        {
            get { return (int)LogicConstants.ComponentPriorities.CharacterAppearance; }
        }

        public HeadDef HeadDefinition { get; set; }

        public HeadDef.HeadMaterials HeadMaterials { get; set; }

        public UnityResource HeadAccessoireResource { get; set; }

        public Color Color0 { get; set; }

        public Color Color1 { get; set; }

        public override void OnRegistered()
        {
            base.OnRegistered();

            var character = Entity as NpcCharacter;
            if (character != null)
            {
                var npcDef = character.NpcDefinition.Definition;

                var humanoidDef = Main.Instance.GameDB.GetItem<HumanoidDef>(npcDef.HumanoidGameID);
                // This component is handed to the factory together with the humanoid definition.
                Singleton<HumanoidFactory>.Instance.RandomizeHumanoid(humanoidDef, this, false);

                var colorDef = Main.Instance.GameDB.GetItem<ColorDef>(npcDef.ColorSet);

                // A missing colour definition leaves both colours at their defaults.
                if (colorDef != null)
                {
                    this.Color0 = colorDef.Color0;
                    this.Color1 = colorDef.Color1;
                }
            }
            else
            {
                var assassin = Entity as AssassinCharacter;
                if (assassin != null)
                {
                    var avatarDef = assassin.AvatarDefinition.Definition;

                    // This branch runs when Verify returns true for a valid head ID; otherwise the
                    // humanoid is randomized in the else branch.
                    if (Assets.Scripts.Engine.Helpers.Verify(GameID.IsValid(avatarDef.HeadGameID), "Player character without HEAD GUID!"))
                    {
                        HeadDefinition = Main.SafeGameDb.GetItem<HeadDef>(assassin.AvatarDefinition.Definition.HeadGameID);
                        // The assassin wears the head's base material, not a random one.
                        HeadMaterials = HeadDefinition.GetHeadMaterial(false);

                        if (!GameID.IsValid(avatarDef.ColorSet))
                        {
                            // fallback scenario to properly initialize color
                            var humanoidDef = Main.SafeGameDb.GetItem<HumanoidDef>(avatarDef.HumanoidGameID);
                            var colorTable = Main.SafeGameDb.GetItem<ColorTableDef>(humanoidDef.ColorTable);
                            // The fallback colours come from the first entry of the humanoid's
                            // colour table.
                            var colorDef = Main.SafeGameDb.GetItem<ColorDef>(colorTable.Colors[0]);
                            Color0 = colorDef.Color0;
                            Color1 = colorDef.Color1;
                        }
                        else
                        {
                            var colorDef = Main.Instance.GameDB.GetItem<ColorDef>(avatarDef.ColorSet);
                            if (colorDef != null)
                            {
                                Color0 = colorDef.Color0;
                                Color1 = colorDef.Color1;
                            }
                        }
                    }
                    else
                    {
                        var humanoidDef = Main.SafeGameDb.GetItem<HumanoidDef>(assassin.CharacterDefinition.Definition.HumanoidGameID);
                        Singleton<HumanoidFactory>.Instance.RandomizeHumanoid(humanoidDef, this, true);
                    }

                    // The accessory check runs whether or not a head ID was present.
                    if (GameID.IsValid(avatarDef.HeadAccessoireGameID))
                    {
                        ItemDef itemDef = Main.SafeGameDb.GetItem<ItemDef>(avatarDef.HeadAccessoireGameID);
                        // An accessory with an empty prefab path leaves HeadAccessoireResource
                        // unset.
                        if (!string.IsNullOrEmpty(itemDef.ItemPrefab.GetResourcePath()))
                        {
                            HeadAccessoireResource = itemDef.ItemPrefab;
                        }
                    }
                }
            }
        }
    }
}
