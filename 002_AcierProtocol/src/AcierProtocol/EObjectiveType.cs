/*
 * Enumerates objective types as a protobuf-net contract enum in which several extra names alias an
 * attributed member and share its integer. An alias and its target are therefore indistinguishable
 * once serialized. Because the values are equal, Enum.ToString and Enum.GetName on such a value
 * may return any one of the names that share it.
 */
using ProtoBuf;
using System;

namespace AcierProtocol
{
    [Serializable, ProtoContract(Name = @"EObjectiveType")]
    public enum EObjectiveType
    {
        
        [ProtoEnum(Name = @"Deliver_EObjectiveType", Value = 0)]
        Deliver_EObjectiveType = 0,
        
        [ProtoEnum(Name = @"Kill_EObjectiveType", Value = 1)]
        Kill_EObjectiveType = 1,
        
        [ProtoEnum(Name = @"Find_EObjectiveType", Value = 2)]
        Find_EObjectiveType = 2,
        Codices = Find_EObjectiveType,
        
        [ProtoEnum(Name = @"Loot_EObjectiveType", Value = 3)]
        Loot_EObjectiveType = 3,
        
        [ProtoEnum(Name = @"Plant_EObjectiveType", Value = 4)]
        Plant_EObjectiveType = 4,
        
        [ProtoEnum(Name = @"Escape_EObjectiveType", Value = 5)]
        Escape_EObjectiveType = 5,
        
        [ProtoEnum(Name = @"Assasinate_EObjectiveType", Value = 6)]
        Assasinate_EObjectiveType = 6,
        
        [ProtoEnum(Name = @"Story_EObjectiveType", Value = 7)]
        Story_EObjectiveType = 7,
        /// <summary>
        /// Value 7 has four names: Story_EObjectiveType plus the three aliases here. A switch can
        /// use only one of them as a case label, since duplicate case values do not compile.
        /// </summary>
        Compound = Story_EObjectiveType,
        eBriefing_Story = Story_EObjectiveType,
        EObjectiveType_CustomScriptClientOnly = Story_EObjectiveType,
        
        [ProtoEnum(Name = @"UnknownTarget_EObjectiveType", Value = 8)]
        UnknownTarget_EObjectiveType = 8,
        
        [ProtoEnum(Name = @"Follow_EObjectiveType", Value = 9)]
        Follow_EObjectiveType = 9,
        
        [ProtoEnum(Name = @"Free_EObjectiveType", Value = 10)]
        Free_EObjectiveType = 10,
        ESCORT_MUG = Free_EObjectiveType,
        
        [ProtoEnum(Name = @"Reach_EObjectiveType", Value = 11)]
        Reach_EObjectiveType = 11,

        [ProtoEnum(Name = @"Tutorial_EObjectiveType", Value = 12)]
        Tutorial_EObjectiveType = 12,
        /// <summary>
        /// Value 12 carries the most names, with six aliases of Tutorial_EObjectiveType that all
        /// equal 12.
        /// </summary>
        Tutorial = Tutorial_EObjectiveType,
        eTutorial_Normal = Tutorial_EObjectiveType,
        EOT_COMPLETE_TUTORIAL = Tutorial_EObjectiveType,
        Precendence = Tutorial_EObjectiveType,
        EObjectiveType_CustomScriptControlled = Tutorial_EObjectiveType,
        Halo = Tutorial_EObjectiveType,

        /// <summary>
        /// Values jump from 12 to 42 here. Integers 13 through 41 name no member, and 43 to 46
        /// follow in order after None_EObjectiveType.
        /// </summary>
        [ProtoEnum(Name = @"None_EObjectiveType", Value = 42)]
        None_EObjectiveType = 42,
        CfMissSignal = None_EObjectiveType,
        Sandbox_Play = None_EObjectiveType,
        [ProtoEnum(Name = @"Campaign30", Value = 43)]
        Campaign30 = 43,
        [ProtoEnum(Name = @"SkillUpgradeMission", Value = 44)]
        SkillUpgradeMission = 44,
        [ProtoEnum(Name = @"NetWar_ControlArea", Value = 45)]
        NetWar_ControlArea = 45,
        [ProtoEnum(Name = @"RoundsSurvivalTimed", Value = 46)]
        RoundsSurvivalTimed = 46,

    }
    
}
