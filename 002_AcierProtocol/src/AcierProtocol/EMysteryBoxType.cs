/*
 * Defines the protobuf-net codes 1 to 6 for mystery box types, each with one or more alias names
 * that share its value. No member is 0, so default(EMysteryBoxType) matches no name and
 * Enum.IsDefined returns false for it.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EMysteryBoxType")]
    public enum EMysteryBoxType
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"MysteryBoxItemType", Value=1)]
        MysteryBoxItemType = 1,
        /// <summary>
        /// Item, ITEM, EItemMysteryBox and ItemsModules all equal 1. C# names are case-sensitive,
        /// so Item and ITEM are distinct identifiers for the same value.
        /// </summary>
        Item = MysteryBoxItemType,
        ITEM = MysteryBoxItemType,
        EItemMysteryBox = MysteryBoxItemType,
        ItemsModules = MysteryBoxItemType,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"MysteryBoxRessourceType", Value=2)]
        MysteryBoxRessourceType = 2,
        RESOURCE = MysteryBoxRessourceType,
        Currency = MysteryBoxRessourceType,
        EResourceMysteryBox = MysteryBoxRessourceType,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"MysteryBoxMiscType", Value=3)]
        MysteryBoxMiscType = 3,
        SKIN_SPECIAL = MysteryBoxMiscType,
        kSpecial = MysteryBoxMiscType,
        PREMIUM = MysteryBoxMiscType,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"MysteryBoxItemType_Tutorial", Value=4)]
        MysteryBoxItemType_Tutorial = 4,
        /// <summary>
        /// Specific and Tutorial both equal 4, so a switch may list only one of the three names for
        /// that value.
        /// </summary>
        Specific = MysteryBoxItemType_Tutorial,
        Tutorial = MysteryBoxItemType_Tutorial,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"MysteryBoxBootyChestType", Value=5)]
        MysteryBoxBootyChestType = 5,
        Booty = MysteryBoxBootyChestType,
        Mystery = MysteryBoxBootyChestType,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"MysteryBoxMovieType", Value=6)]
        MysteryBoxMovieType = 6,
        Movie = MysteryBoxMovieType,
    }

}
