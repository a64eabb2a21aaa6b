/*
 * Defines the protobuf-net codes for object categories: 0 to 3, a count at 4, Key and Distraction
 * at 5 and 6, and an invalid code at 10. The values 0 to 3 also carry alias names.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EObjectCategory")]
    public enum EObjectCategory
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"HidingSpot_EObjectCategory", Value=0)]
        HidingSpot_EObjectCategory = 0,
        Hideout = HidingSpot_EObjectCategory,
        Default = HidingSpot_EObjectCategory,
        Entrance = HidingSpot_EObjectCategory,
        /// <summary>
        /// OBJECTCATEGORY_CHEST is 0, an alias of HidingSpot_EObjectCategory. It has no tie to
        /// EObjectSubCategory.Chest, which is 1.
        /// </summary>
        OBJECTCATEGORY_CHEST = HidingSpot_EObjectCategory,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Codex_EObjectCategory", Value=1)]
        Codex_EObjectCategory = 1,
        Collectible = Codex_EObjectCategory,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Mission_EObjectCategory", Value=2)]
        Mission_EObjectCategory = 2,
        Interactable = Mission_EObjectCategory,
        Object = Mission_EObjectCategory,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Portal_EObjectCategory", Value=3)]
        Portal_EObjectCategory = 3,
        Instanciated = Portal_EObjectCategory,
            
        /// <summary>
        /// Count_EObjectCategory is 4 and so counts only the codes 0 to 3; Key (5) and Distraction
        /// (6) lie above it.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Count_EObjectCategory", Value=4)]
        Count_EObjectCategory = 4,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Invalid_EObjectCategory", Value=10)]
        Invalid_EObjectCategory = 10,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Key", Value=5)]
        Key = 5,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Distraction", Value=6)]
        Distraction = 6,
    }
}
