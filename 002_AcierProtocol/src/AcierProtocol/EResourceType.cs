/*
 * Names resource kinds for protobuf-net. The currencies take 1 to 3 and the slot and energy
 * resources take 18 to 20, leaving 0 and 4 through 17 without a member; 0 is also the type's
 * default.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EResourceType")]
    public enum EResourceType
    {
        
        [ProtoEnum(Name = @"HardCurrency", Value = 1)]
        HardCurrency = 1,
        
        [ProtoEnum(Name = @"SoftCurrency", Value = 2)]
        SoftCurrency = 2,
        
        [ProtoEnum(Name = @"SocialCurrency", Value = 3)]
        SocialCurrency = 3,
        
        [ProtoEnum(Name = @"AssassinSlot", Value = 18)]
        AssassinSlot = 18,
        
        [ProtoEnum(Name = @"MaxEnergyExtension", Value = 19)]
        MaxEnergyExtension = 19,

        [ProtoEnum(Name = @"InventorySlot", Value = 20)]
        InventorySlot = 20,

    }
    
}
