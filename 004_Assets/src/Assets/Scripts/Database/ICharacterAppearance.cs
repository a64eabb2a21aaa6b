/*
 * Splits character appearance into a read-only view and a writable one. ICharacterAppearance
 * redeclares each of the five properties with new and adds a setter, so code given only
 * IReadonlyCharacterAppearance has no setter to call.
 */
using Database;
using UnityEngine;

namespace Assets.Scripts.Database
{   
    /*
     * Read only interface since CharacterAppearance data is partially shared amongst npcs using Save()/Load()
     */
    public interface IReadonlyCharacterAppearance
    {
        HeadDef HeadDefinition { get; }
        HeadDef.HeadMaterials HeadMaterials { get; }
        UnityResource HeadAccessoireResource { get; }
        Color Color0 { get; }
        Color Color1 { get; }
    }

    public interface ICharacterAppearance : IReadonlyCharacterAppearance
    {
        new HeadDef HeadDefinition { get; set; }
        new HeadDef.HeadMaterials HeadMaterials { get; set; }
        new UnityResource HeadAccessoireResource { get; set; }
        new Color Color0 { get; set; }
        new Color Color1 { get; set; }
    }
}
