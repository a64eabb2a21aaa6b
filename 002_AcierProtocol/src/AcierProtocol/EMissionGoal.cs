/*
 * Defines the protobuf-net codes 1 to 3 for kinds of mission goal; 0, which is the default, has no
 * name.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EMissionGoal")]
    public enum EMissionGoal
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Objective_EMissionGoal", Value=1)]
        Objective_EMissionGoal = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Modifier_EMissionGoal", Value=2)]
        Modifier_EMissionGoal = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Challenge_EMissionGoal", Value=3)]
        Challenge_EMissionGoal = 3,
        /// <summary>
        /// Challenge is an alias of 3 with no attribute of its own, so it reads and writes exactly
        /// as Challenge_EMissionGoal does.
        /// </summary>
        Challenge = Challenge_EMissionGoal,
    }

}
