using ProtoBuf;
using System;

namespace AcierProtocol
{
    /// <summary>
    /// The members are not in numeric order. Montreal (7) and Boston (8) are declared last even
    /// though their values fall between Venezia (6) and Forli (9), so code that iterates the enum
    /// in declaration order does not get ascending values. Values are unique from 0 to 14.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ERegion")]
    public enum ERegion
    {
        
        [ProtoEnum(Name = @"Animus", Value = 0)]
        Animus = 0,
        
        [ProtoEnum(Name = @"Monteriggioni", Value = 1)]
        Monteriggioni = 1,
        
        [ProtoEnum(Name = @"Firenze_Palazzo", Value = 2)]
        Firenze_Palazzo = 2,
        
        [ProtoEnum(Name = @"Firenze_SantaCroce", Value = 3)]
        Firenze_SantaCroce = 3,
        
        [ProtoEnum(Name = @"Roma_Coloseum", Value = 4)]
        Roma_Coloseum = 4,
        
        [ProtoEnum(Name = @"Roma_SanAngelo", Value = 5)]
        Roma_SanAngelo = 5,
        
        [ProtoEnum(Name = @"Venezia", Value = 6)]
        Venezia = 6,
        
        [ProtoEnum(Name = @"Forli", Value = 9)]
        Forli = 9,
        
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
        /// Moving this member or renumbering it to follow the declaration order would change what
        /// peers decode.
        /// </summary>
        [ProtoEnum(Name = @"Montreal", Value = 7)]
        Montreal = 7,

        [ProtoEnum(Name = @"Boston", Value = 8)]
        Boston = 8,

    }
    
}
