/*
 * Names a texture format for protobuf-net as 0, 1 or 2. Standard is another name for Generic,
 * which is 0 and the default.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EQualityTextureType")]
    public enum EQualityTextureType
    {
        
        [ProtoEnum(Name = @"Generic", Value = 0)]
        Generic = 0,
        Standard = Generic,
        
        [ProtoEnum(Name = @"DXT", Value = 1)]
        DXT = 1,

        [ProtoEnum(Name = @"ETC2", Value = 2)]
        ETC2 = 2,

    }
    
}
