/*
 * Names a client device platform for protobuf-net. AppleDevice is 0, so an unset value reads as
 * AppleDevice rather than Unknown, which is 2.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EPlatform")]
    public enum EPlatform
    {
        
        [ProtoEnum(Name = @"AppleDevice", Value = 0)]
        AppleDevice = 0,

        [ProtoEnum(Name = @"GoogleDevice", Value = 1)]
        GoogleDevice = 1,

        [ProtoEnum(Name = @"Unknown", Value = 2)]
        Unknown = 2,

    }
    
}
