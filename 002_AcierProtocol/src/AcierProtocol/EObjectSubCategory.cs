/*
 * Defines the protobuf-net codes for object subcategories: eMonster at 0 and twelve more members,
 * each a distinct power of two from 1 to 2048. The enum is declared without [Flags].
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EObjectSubCategory")]
    public enum EObjectSubCategory
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Chest", Value=1)]
        Chest = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"PigeonCoup", Value=2)]
        PigeonCoup = 2,
            
        /// <summary>
        /// Elevated is 4 and 3 is unused. Each nonzero member has a single bit, so an OR such as
        /// Chest | Elevated gives 5, a value with no name. ToString prints that value as "5"
        /// because the enum lacks [Flags].
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Elevated", Value=4)]
        Elevated = 4,
        /// <summary>
        /// eMonster is declared after Elevated but is 0, the default, so an unset field reads as
        /// eMonster.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"eMonster", Value=0)]
        eMonster = 0,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"EliteInformation", Value=8)]
        EliteInformation = 8,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Information", Value=16)]
        Information = 16,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Recruit", Value=32)]
        Recruit = 32,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"MissionObjective", Value=64)]
        MissionObjective = 64,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"DeniedAccess", Value=128)]
        DeniedAccess = 128,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Unit", Value=256)]
        Unit = 256,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"OBJECTSUBCATEGORY_DESTRUCTIBLE", Value=512)]
        OBJECTSUBCATEGORY_DESTRUCTIBLE = 512,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"OBJECTSUBCATEGORY_DESTRUCTIBLE_WOODEN", Value=1024)]
        OBJECTSUBCATEGORY_DESTRUCTIBLE_WOODEN = 1024,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"StaticBeacon", Value=2048)]
        StaticBeacon = 2048,
    }
}
