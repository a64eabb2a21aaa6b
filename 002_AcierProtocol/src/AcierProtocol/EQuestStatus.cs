/*
 * Tracks a quest's status from 0 to 3 for protobuf-net, with extra names for each value.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EQuestStatus")]
    public enum EQuestStatus
    {
        
        [ProtoEnum(Name = @"Created", Value = 0)]
        Created = 0,
        LOCKED = Created,
        Open = Created,
        
        [ProtoEnum(Name = @"InProgress", Value = 1)]
        InProgress = 1,
        Active = InProgress,
        
        [ProtoEnum(Name = @"Finished", Value = 2)]
        Finished = 2,
        EQS_VALIDATED = Finished,
        QUEST_STATUS_COMPLETED = Finished,

        [ProtoEnum(Name = @"Claimed", Value = 3)]
        Claimed = 3,
        /// <summary>
        /// EQS_FINISHED equals Claimed (3), not Finished (2). Finished is the value that
        /// EQS_VALIDATED and QUEST_STATUS_COMPLETED alias.
        /// </summary>
        EQS_FINISHED = Claimed,

    }
    
}
