/*
 * Defines the protobuf-net codes 0 to 22 for where a module came from. Each number in that range
 * is used once by an attributed member, and several also have alias names. Members are not
 * declared in numeric order: 18 and 19 come right after 8, and 9 to 17 follow them. Reading the
 * file top-down therefore does not give the sequence; Enum.GetValues returns the members sorted by
 * value.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EModuleOrigin")]
    public enum EModuleOrigin
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ModuleOrigin_DailyReward", Value=0)]
        ModuleOrigin_DailyReward = 0,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ModuleOrigin_Mission", Value=1)]
        ModuleOrigin_Mission = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ModuleOrigin_Achievement", Value=2)]
        ModuleOrigin_Achievement = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ModuleOrigin_PlayerGift", Value=3)]
        ModuleOrigin_PlayerGift = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ModuleOrigin_Shop", Value=4)]
        ModuleOrigin_Shop = 4,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ModuleOrigin_Support", Value=5)]
        ModuleOrigin_Support = 5,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ModuleOrigin_System", Value=6)]
        ModuleOrigin_System = 6,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ModuleOrigin_Decryption", Value=7)]
        ModuleOrigin_Decryption = 7,
            
        /// <summary>
        /// ModuleOrigin_Invalid is 8, in the middle of the range, so values 9 to 22 are still named
        /// origins. A test such as value &gt;= ModuleOrigin_Invalid would also catch all of them.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ModuleOrigin_Invalid", Value=8)]
        ModuleOrigin_Invalid = 8,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ModuleOrigin_ProgressionQuest", Value=18)]
        ModuleOrigin_ProgressionQuest = 18,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ModuleOrigin_Events", Value=19)]
        ModuleOrigin_Events = 19,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Origin_Facebook", Value=9)]
        Origin_Facebook = 9,
        /// <summary>
        /// Both names here are aliases of 9 and carry no attribute.
        /// </summary>
        EMOACTION_FROM_FB = Origin_Facebook,
        EMOBING_FROM_FACEBOOK = Origin_Facebook,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Origin_HirelingPopup", Value=10)]
        Origin_HirelingPopup = 10,
        HIRELING_MANAGER = Origin_HirelingPopup,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Origin_FriendScreen", Value=11)]
        Origin_FriendScreen = 11,
        /// <summary>
        /// UI equals 11, the value of Origin_FriendScreen, so a check for UI is the same check.
        /// </summary>
        UI = Origin_FriendScreen,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Origin_SocialScreen", Value=12)]
        Origin_SocialScreen = 12,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Origin_CharacterCreation", Value=13)]
        Origin_CharacterCreation = 13,
        /// <summary>
        /// Unknown10 equals 13, not 10; the value 10 is Origin_HirelingPopup.
        /// </summary>
        Unknown10 = Origin_CharacterCreation,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Origin_RollSimulation", Value=14)]
        Origin_RollSimulation = 14,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Origin_Migration", Value=15)]
        Origin_Migration = 15,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Origin_MysteryBox", Value=16)]
        Origin_MysteryBox = 16,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Origin_Forge", Value=17)]
        Origin_Forge = 17,
            
        /// <summary>
        /// After Origin_Forge at 17, the next code declared is 20. The values 18 and 19 belong to
        /// the ModuleOrigin_ members near the top.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Origin_AdColonyReward", Value=20)]
        Origin_AdColonyReward = 20,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Origin_UPlay", Value=21)]
        Origin_UPlay = 21,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Origin_Weibo", Value=22)]
        Origin_Weibo = 22,
        /// <summary>
        /// This long name is one more alias of 22 and serializes the same way.
        /// </summary>
        E_WIRELESS_MOD_WIRELESSADDONS_SERVER_NETWORK_SERVICECONTROLLERMODULE_FBWAL_C_INCLUDES_PROTO_CONTROLLERS_PROFILECONTROLLER_HPP = Origin_Weibo,
    }
}
