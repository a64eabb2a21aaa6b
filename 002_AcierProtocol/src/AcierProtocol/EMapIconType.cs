/*
 * Defines the codes that protobuf-net reads and writes for kinds of map icon. In each member, the
 * ProtoEnum Value equals the C# constant, so the number on the wire is the member's own integer.
 * Codes run from 0 to 31, but 10, 13 and 14 have no member. A cast such as (EMapIconType)13 still
 * compiles, and Enum.IsDefined returns false for it. The attribute Name always matches the C#
 * identifier.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EMapIconType")]
    public enum EMapIconType
    {
            
        /// <summary>
        /// Because this member is 0, a new field or array element of this enum reads as
        /// Invalid_EMapIconType until something assigns it.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Invalid_EMapIconType", Value=0)]
        Invalid_EMapIconType = 0,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Target_EMapIconType", Value=1)]
        Target_EMapIconType = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Assassinate_EMapIconType", Value=2)]
        Assassinate_EMapIconType = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Codex_EMapIconType", Value=3)]
        Codex_EMapIconType = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Coins_EMapIconType", Value=4)]
        Coins_EMapIconType = 4,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Courtesan_EMapIconType", Value=5)]
        Courtesan_EMapIconType = 5,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Deliver_EMapIconType", Value=6)]
        Deliver_EMapIconType = 6,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Doctor_EMapIconType", Value=7)]
        Doctor_EMapIconType = 7,
            
        /// <summary>
        /// Escape_EMapIconType is 8, EObjective.Escape is 16 and
        /// EMissionAreaType.Escape_EMissionAreaType is 4. These enums share no numbering, so a
        /// value cast from one to another lands on an unrelated member.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Escape_EMapIconType", Value=8)]
        Escape_EMapIconType = 8,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Find_EMapIconType", Value=9)]
        Find_EMapIconType = 9,
            
        /// <summary>
        /// Find is 9 and Gather jumps to 11, so no member has the value 10. Counting up from 0
        /// therefore does not walk only named icons.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Gather_EMapIconType", Value=11)]
        Gather_EMapIconType = 11,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Hide_EMapIconType", Value=12)]
        Hide_EMapIconType = 12,
            
        /// <summary>
        /// After Hide at 12 the next code is 15, so 13 and 14 have no name.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Loot_EMapIconType", Value=15)]
        Loot_EMapIconType = 15,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Plant_EMapIconType", Value=16)]
        Plant_EMapIconType = 16,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Player_EMapIconType", Value=17)]
        Player_EMapIconType = 17,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Enemy_EMapIconType", Value=18)]
        Enemy_EMapIconType = 18,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"MovingCover_EMapIconType", Value=19)]
        MovingCover_EMapIconType = 19,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"FreeCaptured_EMapIconType", Value=20)]
        FreeCaptured_EMapIconType = 20,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Follow_EMapIconType", Value=21)]
        Follow_EMapIconType = 21,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Reach_EMapIconType", Value=22)]
        Reach_EMapIconType = 22,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"UnknownTarget_EMapIconType", Value=23)]
        UnknownTarget_EMapIconType = 23,
            
        /// <summary>
        /// Highest value of the original set; the members after it take 25 to 31. A received
        /// number outside this set is not one of these named members.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Chest_EMapIconType", Value=24)]
        Chest_EMapIconType = 24,
        /// <summary>
        /// From here on, neither the members nor their attribute Names carry the _EMapIconType
        /// suffix. Only the number is encoded, so the change in naming has no effect on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Civilian", Value=25)]
        Civilian = 25,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Helicopter", Value=26)]
        Helicopter = 26,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Camera", Value=27)]
        Camera = 27,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"AlarmPoint", Value=28)]
        AlarmPoint = 28,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"RestrictedZone", Value=29)]
        RestrictedZone = 29,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Archer", Value=30)]
        Archer = 30,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Champion", Value=31)]
        Champion = 31,
    }
}
