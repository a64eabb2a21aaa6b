/*
 * Names a server environment for protobuf-net as 0 to 3, with Trunk at 0 and therefore the default
 * value.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EServerEnvironment")]
    public enum EServerEnvironment
    {
        
        [ProtoEnum(Name = @"Trunk", Value = 0)]
        Trunk = 0,
        
        [ProtoEnum(Name = @"Trunk2", Value = 1)]
        Trunk2 = 1,
        
        [ProtoEnum(Name = @"Stable", Value = 2)]
        Stable = 2,

        [ProtoEnum(Name = @"External", Value = 3)]
        External = 3,

    }
    
}
