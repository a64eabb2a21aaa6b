/*
 * Marks a shop product with no label, most popular or best value, as 0 to 2 for protobuf-net. None
 * aliases NoLabel, which is the default.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EShopProductLabel")]
    public enum EShopProductLabel
    {
        
        [ProtoEnum(Name = @"NoLabel", Value = 0)]
        NoLabel = 0,
        None = NoLabel,
        
        [ProtoEnum(Name = @"MostPopular", Value = 1)]
        MostPopular = 1,

        [ProtoEnum(Name = @"BestValue", Value = 2)]
        BestValue = 2,

    }
    
}
