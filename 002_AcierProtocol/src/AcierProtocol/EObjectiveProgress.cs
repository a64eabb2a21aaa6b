/*
 * Gives an objective's progress state as a protobuf-net contract enum with values 0 to 4. Each
 * attributed member is paired with a second, unattributed name for the same value.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EObjectiveProgress")]
    public enum EObjectiveProgress
    {
        
        [ProtoEnum(Name = @"NotStarted_EObjectiveProgress", Value = 0)]
        NotStarted_EObjectiveProgress = 0,
        /// <summary>
        /// Unknown is NotStarted_EObjectiveProgress under another name, so the two compare equal
        /// and both are what default(EObjectiveProgress) yields.
        /// </summary>
        Unknown = NotStarted_EObjectiveProgress,
        
        [ProtoEnum(Name = @"Succeeded_EObjectiveProgress", Value = 1)]
        Succeeded_EObjectiveProgress = 1,
        Success = Succeeded_EObjectiveProgress,
        
        [ProtoEnum(Name = @"Failed_EObjectiveProgress", Value = 2)]
        Failed_EObjectiveProgress = 2,
        Failure = Failed_EObjectiveProgress,
        
        [ProtoEnum(Name = @"InRange_EObjectiveProgress", Value = 3)]
        InRange_EObjectiveProgress = 3,
        AtDestination = InRange_EObjectiveProgress,

        [ProtoEnum(Name = @"InProgress_EObjectiveProgress", Value = 4)]
        InProgress_EObjectiveProgress = 4,
        InProgress = InProgress_EObjectiveProgress,

    }
    
}
