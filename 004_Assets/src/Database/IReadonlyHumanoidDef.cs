/*
 * Read-only view of a humanoid definition: resource references, colours, game IDs, booleans, a
 * uint field, enum categories and a list of atlas material names. Every member has only a getter,
 * so code that holds this interface can read these values but cannot assign them through it.
 */
using Database;
using System.Collections.Generic;
using AcierProtocol;
using UnityEngine;

namespace Database
{
    ////////////////////////////////
    //
    // Interface allow Shared to use specific data
    // in Humanoid definition
    // Useful for assassin database, skilltree, etc
    //
    ////////////////////////////////
    public interface IReadonlyHumanoidDef
    {
        UnityResource			Body							{ get; }
        UnityResource			BodyPortrait					{ get; }
        UnityResource			BodyPortraitMask				{ get; }
        /// <summary>
        /// The body portrait, item image and shop image each come as a group of three: resource,
        /// mask and original size.
        /// </summary>
        Vector2					BodyPortraitOrgSize				{ get; }
        UnityResource			BodyItemImage					{ get; }
        UnityResource			BodyItemImageMask				{ get; }
        Vector2					BodyItemImageOrgSize			{ get; }
        UnityResource			BodyItemShopImage				{ get; }
        UnityResource			BodyItemShopImageMask			{ get; }
        Vector2					BodyItemShopImageOrgSize		{ get; }

        /// <summary>
        /// The two body colours are exposed as separate properties rather than as a collection.
        /// </summary>
        Color					BodyColor0						{ get; }
        Color					BodyColor1						{ get; }

        GameID					Head							{ get; }
        GameID					ColorTable						{ get; }
        GameID					AccessoryTable					{ get; }

        bool					RandomColor						{ get; }
        bool					MaySitOnBench					{ get; }
        bool					RandomHeadMaterial				{ get; }

        uint					WeaponFlags						{ get; }

        HumanoidDef.ECharType	CharType						{ get; }
        HumanoidDef.EAtlasPage	AtlasPage						{ get; }

        EEra					Age								{ get; }

        List<string>			BodyAtlasMaterials				{ get; }
    }
}
