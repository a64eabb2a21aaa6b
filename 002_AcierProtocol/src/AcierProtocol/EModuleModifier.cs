using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    /// <summary>
    /// Module effect kinds on the wire; ClientModifier is zero, so an unset field reads as
    /// ClientModifier.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EModuleModifier")]
    public enum EModuleModifier
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ClientModifier", Value=0)]
        ClientModifier = 0,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"SCReward", Value=1)]
        SCReward = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"XPReward", Value=2)]
        XPReward = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ItemFind", Value=3)]
        ItemFind = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"SkillTrainingTimeFactor", Value=4)]
        SkillTrainingTimeFactor = 4,
            
        /// <summary>
        /// Numbers are fixed on the wire; appending is compatible, renumbering is not.
        /// </summary>
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"HTReward", Value=5)]
        HTReward = 5
    }

}
