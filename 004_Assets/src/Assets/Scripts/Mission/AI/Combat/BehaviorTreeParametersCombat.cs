namespace Assets.Scripts.Mission.AI.Combat
{
    /// <summary>
    /// Invalid is 0. The order here differs from the crowd enum of the same name, so the numbers
    /// cannot be swapped between them.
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
    /// Numbered from 0. Same-named enums in other namespaces give their entries other numbers.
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
    }

    /// <summary>
    /// HPPercent and HPPercentTarget are health-based checks. RandomChance and FleeRoll are random
    /// rolls.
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
        DodgeRollNoFeint
    }

    /// <summary>
    /// Flee is 0. The Consume entries handle ally events that were queued.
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
        ConsumeQueuedAllyFled
    }

    /// <summary>
    /// IsIdle is 0. This is the only combat set of conditionals without parameters.
    /// </summary>
    public enum EConditionalType
    {
        IsIdle = 0,
        IsTaunting,
        IsAttacked,
        AttackedByKillMove,
        ActionQueued,
        DodgeRoll
    }

}
