/*
 * Groups push notifications for protobuf-net serialization using values 1 to 13, with no gaps and
 * no aliases. Zero names no member, so default(EPushNotificationGroup) is an unnamed value.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EPushNotificationGroup")]
    public enum EPushNotificationGroup
    {
        
        [ProtoEnum(Name = @"SkillTrainingGroup", Value = 1)]
        SkillTrainingGroup = 1,
        
        [ProtoEnum(Name = @"HirelingGroup", Value = 2)]
        HirelingGroup = 2,
        
        [ProtoEnum(Name = @"BoostGroup", Value = 3)]
        BoostGroup = 3,
        
        [ProtoEnum(Name = @"FriendGroup", Value = 4)]
        FriendGroup = 4,
        
        [ProtoEnum(Name = @"SharedMissionGroup", Value = 5)]
        SharedMissionGroup = 5,
        
        [ProtoEnum(Name = @"MailGroup", Value = 6)]
        MailGroup = 6,
        
        [ProtoEnum(Name = @"EventGroup", Value = 7)]
        EventGroup = 7,
        
        [ProtoEnum(Name = @"PremiumAccountGroup", Value = 8)]
        PremiumAccountGroup = 8,
        /// <summary>
        /// From 9 on, the members are upper-case and written without blank lines between them. They
        /// are still ordinary members: each ProtoEnum name and value equal the C# name and value.
        /// </summary>
        [ProtoEnum(Name = @"NEW_ASSASSIN_PROFILE_ENTITLEMENT", Value = 9)]
        NEW_ASSASSIN_PROFILE_ENTITLEMENT = 9,
        [ProtoEnum(Name = @"NEW_CONTRACT_ALLATTEMPTS", Value = 10)]
        NEW_CONTRACT_ALLATTEMPTS = 10,
        [ProtoEnum(Name = @"NEW_CONTRACT_NORMAL", Value = 11)]
        NEW_CONTRACT_NORMAL = 11,
        [ProtoEnum(Name = @"EXCLUSIVE_CONTENT", Value = 12)]
        EXCLUSIVE_CONTENT = 12,
        [ProtoEnum(Name = @"MASTERY", Value = 13)]
        MASTERY = 13,

    }
    
}
