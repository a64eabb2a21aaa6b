/*
 * Chooses an asset bundle quality for protobuf-net. High is 0 and hence the default, and Undefined
 * is 2.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EQualityAssetBundle")]
    public enum EQualityAssetBundle
    {
        
        [ProtoEnum(Name = @"High", Value = 0)]
        High = 0,

        [ProtoEnum(Name = @"Low", Value = 1)]
        Low = 1,
        [ProtoEnum(Name = @"Undefined", Value = 2)]
        Undefined = 2,

    }
    
}
