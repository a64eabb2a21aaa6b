/*
 * Gives shader LOD levels as protobuf-net values spaced by 100 from 0 to 500. Low, Medium and High
 * alias 200, 300 and 500.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EQualityShaderLOD")]
    public enum EQualityShaderLOD
    {
        
        [ProtoEnum(Name = @"None_0", Value = 0)]
        None_0 = 0,
        
        [ProtoEnum(Name = @"VertexLit_100", Value = 100)]
        VertexLit_100 = 100,
        
        [ProtoEnum(Name = @"Diffuse_200", Value = 200)]
        Diffuse_200 = 200,
        /// <summary>
        /// The aliases keep numeric order, so comparisons work across names. For example, Medium
        /// (300) is greater than Low (200), and BumpedSpecular_400 lies between Medium and High.
        /// </summary>
        Low = Diffuse_200,
        
        [ProtoEnum(Name = @"Bumped_300", Value = 300)]
        Bumped_300 = 300,
        Medium = Bumped_300,
        
        [ProtoEnum(Name = @"BumpedSpecular_400", Value = 400)]
        BumpedSpecular_400 = 400,

        [ProtoEnum(Name = @"Maximum_500", Value = 500)]
        Maximum_500 = 500,
        High = Maximum_500,

    }
    
}
