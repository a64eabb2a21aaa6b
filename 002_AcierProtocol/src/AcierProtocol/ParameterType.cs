/*
 * Declares the fixed set of type tags that protocol messages use to say how a parameter value is
 * to be read, serialized by protobuf-net under wire names identical to the C# member names.
 */
using ProtoBuf;

using AcierProtocol;

namespace AcierProtocol
{
    /// <summary>
    /// Numbering runs from 1 to 12 with no member at 0, so default(ParameterType) is an unnamed
    /// value; the number, not the name, travels on the wire, so renumbering would misread data
    /// encoded earlier.
    /// </summary>
    [ProtoContract(Name=@"ParameterType")]
    public enum ParameterType
    {
            
        [ProtoEnum(Name=@"Integer_ParameterType", Value=1)]
        Integer_ParameterType = 1,
            
        [ProtoEnum(Name=@"Float_ParameterType", Value=2)]
        Float_ParameterType = 2,
            
        [ProtoEnum(Name=@"Double_ParameterType", Value=3)]
        Double_ParameterType = 3,
            
        [ProtoEnum(Name=@"String_ParameterType", Value=4)]
        String_ParameterType = 4,
            
        [ProtoEnum(Name=@"EAlertLevel_ParameterType", Value=5)]
        EAlertLevel_ParameterType = 5,
            
        [ProtoEnum(Name=@"ECompare_ParameterType", Value=6)]
        ECompare_ParameterType = 6,
            
        [ProtoEnum(Name=@"ELimitType_ParameterType", Value=7)]
        ELimitType_ParameterType = 7,
            
        [ProtoEnum(Name=@"EObjectSubCategory_ParameterType", Value=8)]
        EObjectSubCategory_ParameterType = 8,
            
        [ProtoEnum(Name=@"Boolean_ParameterType", Value=9)]
        Boolean_ParameterType = 9,
            
        [ProtoEnum(Name=@"ETemplateTargetKind_ParameterType", Value=10)]
        ETemplateTargetKind_ParameterType = 10,
            
        [ProtoEnum(Name=@"ENpcInteractionType_ParameterType", Value=11)]
        ENpcInteractionType_ParameterType = 11,
            
        /// <summary>
        /// Highest value in the set, and the last of the three E-prefixed tags added after Boolean
        /// at 9.
        /// </summary>
        [ProtoEnum(Name=@"EMissionAreaType_ParameterType", Value=12)]
        EMissionAreaType_ParameterType = 12
    }
  
}
