using ProtoBuf;
using System;

namespace AcierProtocol
{
    /// <summary>
    /// The spelling "Cevilian" is part of the wire name and has to stay as written. Values 8 and 9
    /// are unused, and Invalid is 10. Military at zero is the default for an unset field.
    /// </summary>
    [Serializable, ProtoContract(Name = @"EPatrolType")]
    public enum EPatrolType
    {
        
        [ProtoEnum(Name = @"Military", Value = 0)]
        Military = 0,
        
        [ProtoEnum(Name = @"CevilianCouple", Value = 1)]
        CevilianCouple = 1,
        
        [ProtoEnum(Name = @"CevilianNarrow", Value = 2)]
        CevilianNarrow = 2,
        
        [ProtoEnum(Name = @"CevilianWide", Value = 3)]
        CevilianWide = 3,
        
        [ProtoEnum(Name = @"CevilianHidingSpot", Value = 4)]
        CevilianHidingSpot = 4,
        
        [ProtoEnum(Name = @"CourtesanHidingSpot", Value = 5)]
        CourtesanHidingSpot = 5,

        [ProtoEnum(Name = @"CapturedNpcs", Value = 6)]
        CapturedNpcs = 6,

        [ProtoEnum(Name = @"Template_EPatrolType", Value = 7)]
        Template_EPatrolType = 7,

        /// <summary>
        /// Invalid sits apart at 10 so that new patrol types can take 8 and 9 without renumbering
        /// it.
        /// </summary>
        [ProtoEnum(Name = @"Invalid_EPatrolType", Value = 10)]
        Invalid_EPatrolType = 10,

    }
    
}
