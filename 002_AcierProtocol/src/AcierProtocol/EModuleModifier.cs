/*
 * Defines the protobuf-net codes 0 to 10 for kinds of module modifier. The values 0 and 4 also
 * carry alias names.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace AcierProtocol
{
    [global::ProtoBuf.ProtoContractAttribute(Name=@"EModuleModifier")]
    public enum EModuleModifier
    {
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ClientModifier", Value=0)]
        ClientModifier = 0,
        /// <summary>
        /// EClientModifier, Skill, DataBase and None all equal 0, as does ClientModifier, which is
        /// also the default. A test for None is therefore true for every ClientModifier value and
        /// for any unset field.
        /// </summary>
        EClientModifier = ClientModifier,
        Skill = ClientModifier,
        DataBase = ClientModifier,
        None = ClientModifier,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"SCReward", Value=1)]
        SCReward = 1,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"XPReward", Value=2)]
        XPReward = 2,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"ItemFind", Value=3)]
        ItemFind = 3,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"SkillTrainingTimeFactor", Value=4)]
        SkillTrainingTimeFactor = 4,
        /// <summary>
        /// TrainingCostPercent is 4, the same as SkillTrainingTimeFactor, so the two cannot be told
        /// apart at runtime or on the wire.
        /// </summary>
        TrainingCostPercent = SkillTrainingTimeFactor,
            
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"HTReward", Value=5)]
        HTReward = 5,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"DestroyChance", Value=6)]
        DestroyChance = 6,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"HealAmount", Value=7)]
        HealAmount = 7,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"Priority", Value=8)]
        Priority = 8,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"UsageRate", Value=9)]
        UsageRate = 9,
        [global::ProtoBuf.ProtoEnumAttribute(Name=@"UsageDestroyChance", Value=10)]
        UsageDestroyChance = 10,
    }

}
