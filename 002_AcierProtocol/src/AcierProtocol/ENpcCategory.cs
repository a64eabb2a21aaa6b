/*
 * Defines the protobuf-net codes 0 to 5 and 10 for NPC categories, some with alias names. Since 0
 * is Enemy_ENpcCategory, an unset field reads as that category.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"ENpcCategory")]
    public enum ENpcCategory
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Enemy_ENpcCategory", Value=0)]
        Enemy_ENpcCategory = 0,
        /// <summary>
        /// Neutral here is 0, the same as Enemy_ENpcCategory, whereas ENpcIdleCategory.Neutral is
        /// 1. The two names share nothing across the enums.
        /// </summary>
        Neutral = Enemy_ENpcCategory,
        Content_Enemy_Robot_Spider = Enemy_ENpcCategory,
        Content_Enemy_Robot_Drone = Enemy_ENpcCategory,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Crowd_ENpcCategory", Value=1)]
        Crowd_ENpcCategory = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Mission_ENpcCategory", Value=2)]
        Mission_ENpcCategory = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Monk_ENpcCategory", Value=3)]
        Monk_ENpcCategory = 3,
        Protector = Monk_ENpcCategory,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Courtesan_ENpcCategory", Value=4)]
        Courtesan_ENpcCategory = 4,
        PuppetTarget = Courtesan_ENpcCategory,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Doctor_ENpcCategory", Value=5)]
        Doctor_ENpcCategory = 5,
        CivilianTaker = Doctor_ENpcCategory,
            
        /// <summary>
        /// Invalid is 10, which leaves 6 to 9 unnamed; a cast of 7 compiles yet matches no member.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Invalid_ENpcCategory", Value=10)]
        Invalid_ENpcCategory = 10
    }

}
