/*
 * Enumerations naming the parameter types, actions and conditions of combat behaviour trees. Every
 * action and condition has a BT_ alias with the same number, so either spelling stores and
 * compares equal. These enums share names with the crowd and NPC enums in other namespaces but not
 * numbers, so converting between them by number picks a different member.
 */
namespace Assets.Scripts.Mission.AI.Combat
{
    /// <summary>
    /// The order differs from the crowd enum of the same name: FloatParameters is 2 here but 1
    /// there, and BoolParameters is 7 here but 3 there.
    /// </summary>
    public enum EParametersType
    {
        Invalid = 0,
        CompareFloatParameters,
        FloatParameters,
        RandomFloatParameters,
        CompareIntParameters,
        IntParameters,
        StringParameters,
        BoolParameters,
        ActiveCombatBehaviorParameters,
        ActionQueuedTypeParameters,
    }

    /// <summary>
    /// Each BT_ name repeats a plain one, for example BT_Cooldown and Cooldown are both 4, so only
    /// seven distinct numbers exist, 0 to 6.
    /// </summary>
    public enum EActionParameterizedType
    {
        QueueActionWithWarning = 0,
        QueueAction,
        SetParry,
        SetParryKillMove,
        Cooldown,
        SetGlobalSchedulerCooldownMultiplier,
        SetGlobalFleeChanceMultiplier,
        BT_QueueActionWithWarning = QueueActionWithWarning,
        BT_QueueAction = QueueAction,
        BT_SetParry = SetParry,
        BT_SetParryKillMove = SetParryKillMove,
        BT_Cooldown = Cooldown,
        BT_SetGlobalSchedulerCooldownMultiplier = SetGlobalSchedulerCooldownMultiplier,
        BT_SetGlobalFleeChanceMultiplier = SetGlobalFleeChanceMultiplier,
    }

    /// <summary>
    /// RandomChance is 6 here but 0 in the crowd enum of the same name; the eleven BT_ aliases add
    /// no new numbers.
    /// </summary>
    public enum EConditionalParameterizedType
    {
        AllyCount = 0,
        EnemyCount,
        ActiveCombatBehavior,
        TargetActiveCombatBehavior,
        HPPercent,
        HPPercentTarget,
        RandomChance,
        TargetFacingAngle,
        FleeRoll,
        AttackedByComboCount,
        DodgeRollNoFeint,
        BT_AllyCount = AllyCount,
        BT_EnemyCount = EnemyCount,
        BT_ActiveCombatBehavior = ActiveCombatBehavior,
        BT_TargetActiveCombatBehavior = TargetActiveCombatBehavior,
        BT_HPPercent = HPPercent,
        BT_HPPercentTarget = HPPercentTarget,
        BT_RandomChance = RandomChance,
        BT_TargetFacingAngle = TargetFacingAngle,
        BT_FleeRoll = FleeRoll,
        BT_AttackedByComboCount = AttackedByComboCount,
        BT_DodgeRollNoFeint = DodgeRollNoFeint,
    }

    /// <summary>
    /// Flee is 0, so default(EActionType) in this namespace means Flee rather than an invalid
    /// value.
    /// </summary>
    public enum EActionType
    {
        Flee = 0,
        QueueAction,
        CancelAction,
        EnableDodge,
        ConsumeAllyWasAttacked,
        ConsumeAllyWasComboKilled,
        ConsumeQueuedAllyDied,
        ConsumeQueuedAllyFled,
        BT_Flee = Flee,
        BT_QueueAction = QueueAction,
        BT_CancelAction = CancelAction,
        BT_EnableDodge = EnableDodge,
        BT_ConsumeAllyWasAttacked = ConsumeAllyWasAttacked,
        BT_ConsumeAllyWasComboKilled = ConsumeAllyWasComboKilled,
        BT_ConsumeQueuedAllyDied = ConsumeQueuedAllyDied,
        BT_ConsumeQueuedAllyFled = ConsumeQueuedAllyFled,
    }

    /// <summary>
    /// Six distinct numbers, 0 to 5, with a BT_ alias for each.
    /// </summary>
    public enum EConditionalType
    {
        IsIdle = 0,
        IsTaunting,
        IsAttacked,
        AttackedByKillMove,
        ActionQueued,
        DodgeRoll,
        BT_IsIdle = IsIdle,
        BT_IsTaunting = IsTaunting,
        BT_IsAttacked = IsAttacked,
        BT_AttackedByKillMove = AttackedByKillMove,
        BT_ActionQueued = ActionQueued,
        BT_DodgeRoll = DodgeRoll,
    }

}
