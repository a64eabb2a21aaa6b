/*
 * Encodes an objective's outcome as 0, 1 or 2 through protobuf-net. None, Complete and Failed are
 * second names for those same three values, and 0 is also the type's default.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EObjectiveResult")]
    public enum EObjectiveResult
    {
        
        [ProtoEnum(Name = @"Undefined_EObjectiveResult", Value = 0)]
        Undefined_EObjectiveResult = 0,
        None = Undefined_EObjectiveResult,
        
        [ProtoEnum(Name = @"Succeeded_EObjectiveResult", Value = 1)]
        Succeeded_EObjectiveResult = 1,
        Complete = Succeeded_EObjectiveResult,

        [ProtoEnum(Name = @"Failed_EObjectiveResult", Value = 2)]
        Failed_EObjectiveResult = 2,
        Failed = Failed_EObjectiveResult,

    }
    
}
