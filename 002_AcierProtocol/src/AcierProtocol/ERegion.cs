/*
 * Identifies map regions for protobuf-net, with values 0 to 15 each used once. Members are
 * declared out of value order, and several carry aliases of the same integer.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"ERegion")]
    public enum ERegion
    {
        
        [ProtoEnum(Name = @"Animus", Value = 0)]
        Animus = 0,
        /// <summary>
        /// The RegionN aliases equal their targets' values for 0 through 7. Region86, below, equals
        /// Forli, which is 9.
        /// </summary>
        Region0 = Animus,
        OLYMPUS = Animus,
        
        [ProtoEnum(Name = @"Monteriggioni", Value = 1)]
        Monteriggioni = 1,
        Region1 = Monteriggioni,
        
        [ProtoEnum(Name = @"Firenze_Palazzo", Value = 2)]
        Firenze_Palazzo = 2,
        Region2 = Firenze_Palazzo,
        
        [ProtoEnum(Name = @"Firenze_SantaCroce", Value = 3)]
        Firenze_SantaCroce = 3,
        Region3 = Firenze_SantaCroce,
        
        [ProtoEnum(Name = @"Roma_Coloseum", Value = 4)]
        Roma_Coloseum = 4,
        Region4 = Roma_Coloseum,
        
        [ProtoEnum(Name = @"Roma_SanAngelo", Value = 5)]
        Roma_SanAngelo = 5,
        Region5 = Roma_SanAngelo,
        
        [ProtoEnum(Name = @"Venezia", Value = 6)]
        Venezia = 6,
        Region6 = Venezia,
        
        [ProtoEnum(Name = @"Forli", Value = 9)]
        Forli = 9,
        Region86 = Forli,
        
        [ProtoEnum(Name = @"Havana", Value = 10)]
        Havana = 10,
        
        [ProtoEnum(Name = @"Nassau", Value = 11)]
        Nassau = 11,
        
        [ProtoEnum(Name = @"Tortuga", Value = 12)]
        Tortuga = 12,
        
        [ProtoEnum(Name = @"ACMS1", Value = 13)]
        ACMS1 = 13,
        
        [ProtoEnum(Name = @"ACMG1", Value = 14)]
        ACMG1 = 14,
        
        /// <summary>
        /// Montreal (7) and Boston (8) are declared after ACMG1 (14), yet they fill the gap below
        /// Forli (9). Declaration order has no effect on the encoded value.
        /// </summary>
        [ProtoEnum(Name = @"Montreal", Value = 7)]
        Montreal = 7,
        Region7 = Montreal,

        [ProtoEnum(Name = @"Boston", Value = 8)]
        Boston = 8,
        /// <summary>
        /// RegionAnimusTutorial, at 15, is the highest value.
        /// </summary>
        [ProtoEnum(Name = @"RegionAnimusTutorial", Value = 15)]
        RegionAnimusTutorial = 15,

    }
    
}
