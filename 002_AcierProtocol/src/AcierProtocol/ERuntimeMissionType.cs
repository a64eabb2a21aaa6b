/*
 * Tells how a runtime mission came about, as 1 to 3 for protobuf-net. Generated is another name
 * for RandomMission, and 0 names no member.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"ERuntimeMissionType")]
    public enum ERuntimeMissionType
    {
        
        [ProtoEnum(Name = @"RandomMission", Value = 1)]
        RandomMission = 1,
        Generated = RandomMission,
        
        [ProtoEnum(Name = @"StoryMission", Value = 2)]
        StoryMission = 2,
        
        [ProtoEnum(Name = @"SharedMission", Value = 3)]
        SharedMission = 3,

    }
    
}
