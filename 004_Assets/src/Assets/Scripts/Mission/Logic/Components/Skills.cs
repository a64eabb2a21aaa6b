/*
 * Keeps track of the skills an entity has. Each skill gets its own record, which moves between
 * idle, selected, triggered, rule-applied, active and removed states and works out its activity
 * and cooldown end turns from the buffed stats of the rule for its current rank. OnRegistered
 * builds these records from the entity's skill stat list. It fills a lookup by type, a map from
 * every rank of a skill to the type actually held, and the slot, hireling-passive and wheel lists.
 * Callers select and trigger skills, SetRuleApplied moves a triggered skill on, and each frame
 * update advances every record. Every resulting change goes out both through OnSkillEvent and as a
 * messenger broadcast.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.NpcData;
using static Assets.Scripts.Mission.Definitions.RuleData;
using static Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;
using SolraDor;
using SolraDor.Messenger;
using SolraDor.Utils;
using UnityEngine;
using PreventMovementExceptionTypes = AcierProtocol.PreventMovementExceptionTypes;

namespace Assets.Scripts.Mission.Logic.Components
{
    /// <summary>
    /// Frame-updated component whose update order comes from the Skills component priority. Most
    /// public queries take any rank variant of a skill type and resolve it to the held record
    /// through the rank map.
    /// </summary>
    public class Skills : FrameUpdateableComponent
    {
        #region event
        /// <summary>
        /// Handler signature for local listeners. The same event object is also broadcast on the
        /// messenger afterwards.
        /// </summary>
        public delegate void SkillEventHandler(SkillEvent _event);

        /// <summary>
        /// Raised before the messenger broadcast for every skill event this component produces.
        /// </summary>
        public event SkillEventHandler OnSkillEvent;
        #endregion

        /// <summary>
        /// Holds every record created at registration, in stat-list order. Frame update, respawn,
        /// triggered-count and blocking checks all iterate this list.
        /// </summary>
        private readonly BBList<SkillInfo> m_SkillInfos = new BBList<SkillInfo>();
        /// <summary>
        /// Holds only the records whose definition is an ApproachSkillDefinition. After
        /// registration it is sorted by ascending definition priority, so approach lookups try
        /// lower priority values first.
        /// </summary>
        private readonly BBList<SkillInfo> m_ApproachSkillInfos = new BBList<SkillInfo>();

        /// <summary>
        /// Indexed by the integer value of the held skill type. Entries stay null for types the
        /// entity never had.
        /// </summary>
        private readonly SkillInfo[] m_SkillInfosByType = new SkillInfo[Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>.Count];

        /// <summary>
        /// Maps each rank variant of a held skill to the type actually held. For example, if the
        /// held type is rank 2 of some base, the entries for base+0 up to base+MaxRank all point to
        /// that rank-2 type, so callers may pass any rank. Unheld types map to Invalid.
        /// </summary>
        private readonly Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>[] m_CurrentSkillRankMap = new Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>[Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>.Count];

        /// <summary>
        /// Slot skills (TriggerSlot or SelectSlot), sorted by definition priority. Remove takes
        /// entries out of this list.
        /// </summary>
        private readonly BBSimpleList<Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>> m_SkillSlots = new BBSimpleList<Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>>(0);
        /// <summary>
        /// Wheel entries in stat-list order, unsorted. Empty stat entries add Invalid placeholders,
        /// so positions can contain gaps.
        /// </summary>
        private readonly BBSimpleList<Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>> m_SkillWheel = new BBSimpleList<Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>>(0);
        /// <summary>
        /// Skills with the PassiveHireling activation type, sorted by definition priority.
        /// </summary>
        private readonly BBSimpleList<Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>> m_SkillSlotsHirelingPassive = new BBSimpleList<Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>>(0);

        /// <summary>
        /// Only one skill can be selected at a time. Invalid means none is selected.
        /// </summary>
        private Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> m_SelectedType = Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>.Invalid;

        /// <summary>
        /// Per-skill runtime record. It holds the state, the turn numbers for start, activity end
        /// and cooldown end, the rank bonus and the payload, and drives its own transitions in
        /// FrameUpdate.
        /// </summary>
        private class SkillInfo
        {
            private readonly Skills m_Skills;

            public SkillInfo(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type, Skills _skills)
            {
                Type = _type;
                // Definition of the type as held. Buffed properties further down derive a
                // different rank from its base type.
                Definition = Singleton<Assets.Scripts.Mission.Definitions.SkillData>.Instance.GetDefinition(_type);

                m_Skills = _skills;

                // Reset sets all turn fields to -1. For any turn of zero or more, IsActive is then
                // false until the rule is applied.
                Reset();
            }

            /// <summary>
            /// Scratch list shared by all records. AbortEffects clears it at the start of each
            /// call, so its contents only hold until the next call.
            /// </summary>
            private static readonly BBList<IEffectInstaceResult> s_EffectInstanceResults = new BBList<IEffectInstaceResult>();

            public Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> Type { get; private set; }

            public Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> BaseType
            {
                get { return Definition.BaseSkillType; }
            }

            public ISkillDefinition Definition { get; private set; }
            public ESkillState State { get; set; }

            public int StartTime { get; private set; }
            public int ActivityEnd { get; private set; }
            /// <summary>
            /// Inclusive bound: a skill with ActivityEnd 12 still counts as active during turn 12.
            /// </summary>
            public bool IsActive
            {
                get { return LogicMain.CurrentTurn <= ActivityEnd; }
            }

            public int CoolDownEnd { get; private set; }
            public bool IsCoolingDown
            {
                get { return false; }
            }

            /// <summary>
            /// Held rank plus accumulated buffs; for example, rank 1 with a bonus of 2 gives 3.
            /// </summary>
            public int BuffedRank
            {
                get { return Definition.Rank + RankBonus; }
            }
            public int RankBonus { get; set; }

            /// <summary>
            /// Base skill type offset by the buffed rank, e.g. base+3 for a buffed rank of 3. The
            /// rule and stats below follow from this type.
            /// </summary>
            public Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> BuffedSkillType
            {
                get { return Helpers.Plus(Definition.BaseSkillType, BuffedRank); }
            }
            public ISkillDefinition BuffedDefinition
            {
                get { return Helpers.GetDefinition(BuffedSkillType); }
            }

            public Enum<RuleTypes> BuffedRuleType
            {
                get { return Helpers.GetDefinition(BuffedSkillType).RuleType; }
            }
            public IRuleDefinition BuffedRuleDefinition
            {
                get { return Helpers.GetDefinition(BuffedRuleType); }
            }
            /// <summary>
            /// Delegates to the outer component so the duration comes from the buffed rule's stats
            /// with the entity's super buffs applied.
            /// </summary>
            public int BuffedSkillDuration
            {
                get { return m_Skills.GetBuffedSkillDuration(Type); }
            }
            public int BuffedCooldownDuration
            {
                get { return m_Skills.GetBuffedCooldownDuration(Type); }
            }

            /// <summary>
            /// Read from the carrier's live rules collection, unlike GetBuffedRule further down,
            /// which reads the entity definition's collection.
            /// </summary>
            public IRule BuffedRule
            {
                get { return m_Skills.RulesCarrier.Rules.RulesCollection.GetRule(BuffedRuleType); }
            }

            public ISkillPayload Payload { get; set; }

            public TPayload GetPayload<TPayload>() where TPayload : class, ISkillPayload
            {
                return Payload as TPayload;
            }

            /// <summary>
            /// Requires SelectSlot activation, not cooling down, not active, and the buffed rule's
            /// category flags matching the carrier's current ones.
            /// </summary>
            public bool CanBeSelected
            {
                get { return (Definition.ActivationType == ESkillActivationType.SelectSlot) && !IsCoolingDown && !IsActive && m_Skills.RulesCarrier.Rules.RulesCollection.GetRule(BuffedRuleType).GetAreCategoryFlagsMatching(m_Skills.RulesCarrier); }
            }

            /// <summary>
            /// True only when the owner is an assassin, the payload names a living enemy, the
            /// buffed skill's categories are exactly InCombat, the carrier's current trigger flags
            /// pass the Contains check, and the assassin may approach that enemy for combat.
            /// Trigger uses this to hand the skill to the approach state machine instead of arming
            /// it.
            /// </summary>
            public bool CanInitiateCombat(ISkillPayload _payload)
            {
                AssassinCharacter assassin = m_Skills.Entity as AssassinCharacter;

                if (assassin == null)
                    return false;

                IEntityIdSkillPayload payload = _payload as IEntityIdSkillPayload;

                if (payload == null)
                    return false;

                EnemyCharacter enemy = payload.Id.TryGetEntity<EnemyCharacter>();

                if (enemy == null)
                    return false;

                if (enemy.GetIsDead())
                    return false;

                return (BuffedDefinition.Categories == ETriggerCategoryFlags.InCombat) && 
                       RulesHelper.Contains
                        (
                            RulesHelper.Include(ETriggerCategoryFlags.Roaming | ETriggerCategoryFlags.BeingChased, ETriggerCategoryFlags.NonInteractive),
                            m_Skills.RulesCarrier.Rules.CurrentTriggerCategoryFlags
                        ) &&
                        assassin.AssassinInteraction.CanApproachNpc(payload.Id, EInteractionReason.Combat);
            }

            /// <summary>
            /// A combat-initiating payload short-circuits to true and leaves the flags at Unknown.
            /// Otherwise the rule system decides, with the predicate filtering which triggers
            /// count.
            /// </summary>
            public bool CanBeTriggered(ISkillPayload _payload, Predicate<ITrigger, IRulesCarrier> _predicate, out ESkillAvailabilityFlags _availabilityFlags)
            {
                _availabilityFlags = ESkillAvailabilityFlags.Unknown;

                if (CanInitiateCombat(_payload))
                    return true;

                // note: override payload for check only
                ISkillPayload prevPayload = Payload;

                // The candidate payload is installed only around the IsFulfilled call. The
                // previous payload is put back afterwards, so a check never replaces the stored
                // payload.
                Payload = _payload;

                bool fulfilled = RulesHelper.IsFulfilled(m_Skills.RulesCarrier, BuffedRuleType, _predicate, out _availabilityFlags);

                Payload = prevPayload;

                return fulfilled;
            }

            public bool MeetsActivityConditions(ISkillPayload _payload, out ESkillAvailabilityFlags _availabilityFlags)
            {
                // note: override payload for check only

                ISkillPayload prevPayload = Payload;

                Payload = _payload;

                // Same temporary payload swap as in CanBeTriggered, but this checks the conditions
                // that keep an already active skill running.
                bool meetActivityConditions = RulesHelper.MeetsActivityConditions(m_Skills.RulesCarrier, BuffedRuleType, out _availabilityFlags);

                Payload = prevPayload;

                return meetActivityConditions;
            }

            /// <summary>
            /// A triggered skill can always be aborted. Otherwise the definition must be abortable
            /// and the skill must still be within its activity window.
            /// </summary>
            public bool CanBeAborted
            {
                get
                {
                    if (State == ESkillState.Triggered)
                        return true;

                    if (!Definition.Abortable)
                        return false;

                    return IsActive;
                }
            }

            public bool CanBeRemoved
            {
                get { return true; }
            }

            #region methods
            /// <summary>
            /// Non-passive skills are aborted. A cooldown that still runs past the current turn is
            /// then pulled in to one turn after ActivityEnd and announced as finished right away.
            /// For example, after an abort at turn 10 (ActivityEnd 11), CoolDownEnd becomes 12.
            /// </summary>
            public void Respawn()
            {
                // Skills with any Passives activation bit keep their effects across a respawn.
                if((BuffedDefinition.ActivationType & ESkillActivationType.Passives) == 0)
                    Abort();

                if (CoolDownEnd > LogicMain.CurrentTurn)
                {
                    CoolDownEnd = ActivityEnd + 1;

                    m_Skills.InvokeSkillEvent(new SkillEvent(m_Skills.Entity.Id, ESkillEventType.CooldownFinished, Type));
                }
            }

            /// <summary>
            /// Effects are only aborted for states at or after RuleApplied in the enum's declared
            /// order. The return value tells the caller whether that happened, and the state ends
            /// Idle either way.
            /// </summary>
            public bool Abort()
            {
                bool wasActive = false;

                if (State >= ESkillState.RuleApplied)
                {
                    bool skipCooldown = AbortEffects();

                    ActivityEnd = LogicMain.CurrentTurn + 1; // next turn
                    // Worked example at turn 10 with cooldown 8 and duration 3: ActivityEnd
                    // becomes 11 and CoolDownEnd becomes 11 + max(8-3, 1) = 16. If every aborted
                    // effect allows skipping, CoolDownEnd becomes 12 instead.
                    CoolDownEnd = skipCooldown ? (LogicMain.CurrentTurn + 2) : (ActivityEnd + Math.Max(BuffedCooldownDuration - BuffedSkillDuration, 1));

                    wasActive = true;
                }

                State = ESkillState.Idle;

                return wasActive;
            }

            public void Remove()
            {
                // Effects of all ranks are aborted before Reset clears the timing and payload. The
                // final Removed state makes Has report false from then on.
                AbortEffects();

                Reset();

                State = ESkillState.Removed;
            }

            /// <summary>
            /// Advances one step per call according to State. After the switch, during turn
            /// updates, it raises the activity-end or cooldown-finished event when the current turn
            /// hits the matching turn number.
            /// </summary>
            public void FrameUpdate()
            {
                switch (State)
                {
                    case ESkillState.Selected:
                    {
                        // A selected skill that stops qualifying, for example because it became
                        // active or its category flags no longer match, clears the component-wide
                        // selection.
                        if(!CanBeSelected)
                            m_Skills.Select(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>.Invalid);
                        break;
                    }

                    case ESkillState.Triggered:
                    {
                        ESkillAvailabilityFlags flags;

                        // A triggered skill is rechecked every frame with the default predicate.
                        // On failure it reports an abort with elapsed turns and the failure flags,
                        // then returns to Idle through Reset without aborting effects.
                        if (!CanBeTriggered(Payload, s_CanTriggerSkillPredicate.Value, out flags))
                        {
                            m_Skills.InvokeSkillEvent(new SkillEvent(m_Skills.Entity.Id, ESkillEventType.Abort, Type, Math.Max(LogicMain.CurrentTurn - StartTime, 0), flags));

                            Reset();
                        }

                        break;
                    }

                    case ESkillState.RuleApplied:
                    {
                        StartTime = LogicMain.CurrentTurn;
                        ActivityEnd = StartTime + Math.Max(BuffedSkillDuration, 1);
                        // Timing starts here. Worked example at turn 20 with duration 3 and
                        // cooldown 2: ActivityEnd is 23 and CoolDownEnd is max(22, 24) = 24, so
                        // the cooldown always ends at least one turn after the activity does.
                        CoolDownEnd = Math.Max(StartTime + Math.Max(BuffedCooldownDuration, 1), ActivityEnd + 1);

                        State = ESkillState.Active;

                        // The NPC type is included in the start event only when the payload
                        // carries an id that resolves to an NPC character; otherwise it stays
                        // null.
                        NpcType npcType = null;

                        IEntityIdSkillPayload payload = GetPayload<IEntityIdSkillPayload>();

                        if (payload != null)
                        {
                            NpcCharacter npc = payload.Id.TryGetEntity<NpcCharacter>();
                            
                            if (npc != null)
                                npcType = npc.NpcDefinition.Definition.Type;
                        }

                        m_Skills.InvokeSkillEvent(new SkillEvent(m_Skills.Entity.Id, ESkillEventType.ActivityStart, Type, npcType));

                        break;
                    }

                    case ESkillState.Active:
                    {
                        if (IsActive)
                        {
                            if (LogicMain.CurrentTurn - StartTime > 3) // NOTE: allow for 3 turns of proximity or wait for user input expiry
                            {
                                ESkillAvailabilityFlags flags;

                                if (!MeetsActivityConditions(Payload, out flags))
                                {
                                    m_Skills.InvokeSkillEvent(new SkillEvent(m_Skills.Entity.Id, ESkillEventType.Abort, Type, Math.Max(LogicMain.CurrentTurn - StartTime, 0), flags));

                                    Abort();
                                }
                            }
                        }
                        else
                        {
                            // Once the current turn passes ActivityEnd the skill just goes Idle.
                            // Abort is not called on this path.
                            State = ESkillState.Idle;
                        }

                        break;
                    }
                }

                // NOTE: start 'fast forward' turns are updated before FrameUpdate - include 'now'

                if (LogicMain.IsInTurnUpdate)
                {
                    // Because of the else-if, at most one of the two events fires per frame. The
                    // timing rules above keep CoolDownEnd after ActivityEnd, so both are reached
                    // on separate turns.
                    if (LogicMain.CurrentTurn == ActivityEnd)
                        m_Skills.InvokeSkillEvent(new SkillEvent(m_Skills.Entity.Id, ESkillEventType.ActivityEnd, Type, Math.Max(LogicMain.CurrentTurn - StartTime, 0)));
                    else if (LogicMain.CurrentTurn == CoolDownEnd)
                        m_Skills.InvokeSkillEvent(new SkillEvent(m_Skills.Entity.Id, ESkillEventType.CooldownFinished, Type));
                }
            }

            /// <summary>
            /// Also called by Trigger before arming, so a fresh trigger never carries turns or a
            /// payload from an earlier use.
            /// </summary>
            public void Reset()
            {
                State = ESkillState.Idle;
                StartTime = -1;
                CoolDownEnd = -1;
                ActivityEnd = -1;

                Payload = null;
            }
            #endregion
        
            /// <summary>
            /// Aborts the rule effects of every rank from 0 to MaxRank, because rank buffs may have
            /// changed which rank's rule is running. It returns true only when at least one result
            /// came back and every result is a skill result that allows skipping the cooldown; an
            /// empty result list gives false.
            /// </summary>
            private bool AbortEffects()
            {
                bool canSkipCooldown = false;

                s_EffectInstanceResults.ClearIfNotEmpty();

                Rules rules = m_Skills.RulesCarrier.Rules;

                // NOTE: need to abort all ranks

                for (int rank = 0; rank <= Definition.MaxRank; ++rank)
                {
                    // Rank variant type is the base type plus rank, resolved to that variant's
                    // rule type.
                    Enum<RuleTypes> ruleType = Helpers.GetDefinition(Helpers.Plus(Definition.BaseSkillType, rank)).RuleType;

                    rules.AbortEffects(ruleType, s_EffectInstanceResults);
                }

                for (int i = 0; i < s_EffectInstanceResults.Count; ++i)
                {
                    ISkillEffectInstanceResult result = s_EffectInstanceResults[i] as ISkillEffectInstanceResult;

                    if (result == null || !result.AllowsSkipCooldown)
                    {
                        canSkipCooldown = false;
                        break;
                    }

                    canSkipCooldown = true;
                }

                return canSkipCooldown;
            }
        }
        
        /// <summary>
        /// Trigger filter handed to the rule check. It returns false for a skill trigger flagged
        /// DelayedCheck and true for every other trigger.
        /// </summary>
        private class CanTriggerSkillPredicate
        {
            public virtual bool Value(ITrigger _trigger, IRulesCarrier _entity)
            {
                ISkillTrigger skillTrigger = _trigger as ISkillTrigger;

                if (skillTrigger != null && skillTrigger.DelayedCheck)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Adds a list of trigger types that the filter also rejects, after the base check passes.
        /// </summary>
        private class CanTriggerSkillWithIgnoredTriggersPredicate : CanTriggerSkillPredicate
        {
            private readonly int[] m_IgnoredTriggerTypes;

            public CanTriggerSkillWithIgnoredTriggersPredicate(int[] _ignoredTriggerTypes)
            {
                m_IgnoredTriggerTypes = _ignoredTriggerTypes;
            }

            public override bool Value(ITrigger _trigger, IRulesCarrier _entity)
            {
                if (!base.Value(_trigger, _entity))
                    return false;

                for (int i = 0; i < m_IgnoredTriggerTypes.Length; ++i)
                {
                    // Compares against the integer value of the trigger's type.
                    if (m_IgnoredTriggerTypes[i] == (int)_trigger.Type)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Default filter, used by Trigger, the public CanBeTriggered and the per-frame recheck of
        /// triggered skills.
        /// </summary>
        private static readonly CanTriggerSkillPredicate s_CanTriggerSkillPredicate = new CanTriggerSkillWithIgnoredTriggersPredicate(new int [] { 15 });
        /// <summary>
        /// Strict and sloppy approach filters. The sloppy one rejects the strict list plus two more
        /// trigger types; GetAvailableApproachSkill chooses between them with its strict flag.
        /// </summary>
        private static readonly CanTriggerSkillPredicate s_CanTriggerApproachSkillPredicate = new CanTriggerSkillWithIgnoredTriggersPredicate(new int [] { 16, 21 });
        private static readonly CanTriggerSkillPredicate s_CanTriggerApproachSkillPredicateSloppy = new CanTriggerSkillWithIgnoredTriggersPredicate(new int [] { 16, 21, 15, 12 });

        public Skills(IEntity _entity) : base(_entity)
        {
        }
        
        /// <summary>
        /// Returns a copy, so callers cannot change the internal slot list.
        /// </summary>
        public Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>[] SkillSlots
        { 
            get { return m_SkillSlots.ToArray(); }
        }

        public Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>[] SkillSlotsHirelingPassive
        {
            get { return m_SkillSlotsHirelingPassive.ToArray(); }
        }

        public Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>[] SkillWheel
        {
            get { return m_SkillWheel.ToArray(); }
        }

        /// <summary>
        /// Returns the first approach skill, in priority order, that is triggered or inside its
        /// activity window, or null if none is.
        /// </summary>
        public IApproachSkillDefinition ActiveApproachSkill
        {
            get
            {
                for (int i = 0; i < m_ApproachSkillInfos.Count; ++i)
                {
                    SkillInfo info = m_ApproachSkillInfos[i];

                    if (info.State == ESkillState.Triggered || info.IsActive)
                        return (ApproachSkillDefinition)info.Definition;
                }

                return null;
            }
        }

        /// <summary>
        /// Walks the approach skills in ascending priority and returns the first eligible one that
        /// can be triggered. Eligible means it is the preferred definition or, when the preferred
        /// one needs no slot, any approach skill that needs no slot. The walk stops at the
        /// preferred definition if it fails, so lower-ranked fallbacks are never tried, and only
        /// the preferred definition's failure flags are reported.
        /// </summary>
        public IApproachSkillDefinition GetAvailableApproachSkill(ISkillPayload _skillPayload, IApproachSkillDefinition _preferredApproachSkillDefinition, bool _strict, out ESkillAvailabilityFlags _availabilityFlags)
        {
            _availabilityFlags = ESkillAvailabilityFlags.Unknown;

            // Becomes true when the preferred skill has any Slots activation bit. In that case
            // only the preferred skill itself is eligible.
            bool requiresSlot = _preferredApproachSkillDefinition != null && (_preferredApproachSkillDefinition.ActivationType & ESkillActivationType.Slots) != 0;

            for (int i = 0; i < m_ApproachSkillInfos.Count; ++i)
            {
                ESkillAvailabilityFlags availabilityFlags = ESkillAvailabilityFlags.Unknown;

                IApproachSkillDefinition definition = (IApproachSkillDefinition)m_ApproachSkillInfos[i].Definition;

                // NOTE: if the preferred approach skill requires a slot skill an extra-approach must always use a slot
                if (definition == _preferredApproachSkillDefinition || (!requiresSlot && (definition.ActivationType & ESkillActivationType.Slots) == 0))
                {
                    if (CanBeTriggered(definition.Type, _skillPayload, _strict ? s_CanTriggerApproachSkillPredicate : s_CanTriggerApproachSkillPredicateSloppy, out availabilityFlags))
                        return definition;
                }

                if (definition == _preferredApproachSkillDefinition) // NOTE: sets flags of preferred definition
                {
                    // Flags of non-preferred candidates are discarded, so a null result with
                    // Unknown flags means the preferred skill was not among the approach skills.
                    _availabilityFlags = availabilityFlags;
                    break;
                }
            }

            return null;
        }

        /// <summary>
        /// Forwards to every record. Each one aborts non-passive effects and shortens any running
        /// cooldown.
        /// </summary>
        public void Respawn()
        {
            for (int i = 0; i < m_SkillInfos.Count; ++i)
            {
                var info = m_SkillInfos[i];
                
                info.Respawn();
            }
        }

        #region Component Methods
        /// <summary>
        /// Rebuilds all lookups from the definition's skill stat list. Records already in
        /// m_SkillInfos are not cleared here, so OnUnregistered is expected to have run first.
        /// </summary>
        public override void OnRegistered()
        {
            base.OnRegistered();

            IsActive = true;
            
            m_SkillSlots.Clear();
            m_SkillSlotsHirelingPassive.Clear();
            m_SkillWheel.Clear();

            // Clears the rank map before refilling it, so types no longer held map to Invalid.
            for (int i = 0; i < Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>.Count; ++i )
                m_CurrentSkillRankMap[i] = Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>.Invalid;

            // Each entry in the definition's Character_Skills stat value is a skill type name.
            // Order in this list decides wheel order.
            IReadonlyStatCollectionValue skillStatValues = Entity.Definition.EntityDefinition.StatValueCollection.GetReadonlyStatCollectionValue(StatTypes.EStatType.Character_Skills);

            for (int i = 0; i < skillStatValues.Count; ++i)
            {
                string skillName = skillStatValues.Get_string(i);

                {
                    // An empty name keeps its position in the wheel as an Invalid gap and creates
                    // no record.
                    if (string.IsNullOrEmpty(skillName))
                    {
                        m_SkillWheel.Add(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>.Invalid);
                        continue;
                    }
                }

                Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> type = skillStatValues.Get_string(i).ToEnum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>();

                SkillInfo skillInfo = new SkillInfo(type, this);

                // If the same type appears twice, the later record replaces the earlier one in the
                // lookup while both remain in m_SkillInfos.
                m_SkillInfosByType[(int)type] = skillInfo;

                m_SkillInfos.Add(skillInfo);

                if (skillInfo.Definition is ApproachSkillDefinition)
                    m_ApproachSkillInfos.Add(skillInfo);

                // Ranks are enumerated from the base definition's MaxRank, not from the held
                // rank's definition.
                ISkillDefinition definition = Helpers.GetDefinition(skillInfo.Definition.BaseSkillType);

                for (int rank = 0; rank <= definition.MaxRank; ++rank)
                    m_CurrentSkillRankMap[(int)Helpers.Plus(definition.Type, rank)] = skillInfo.Type;

                // The switch matches exact activation values, so combined flag values fall through
                // to the default branch.
                ESkillActivationType activationType = Singleton<Assets.Scripts.Mission.Definitions.SkillData>.Instance.GetDefinition(type).ActivationType;

                switch (activationType)
                {
                    case ESkillActivationType.TriggerSlot:
                    case ESkillActivationType.SelectSlot:
                        m_SkillSlots.Add(type);
                        // Slot skills go to both the slot list and the wheel.
                        m_SkillWheel.Add(type); // old skill slots - add to wheel for now
                        break;

                    case ESkillActivationType.PassiveHireling:
                        m_SkillSlotsHirelingPassive.Add(type);
                        break;

                    default:
                        // Other activation types reach the wheel only when the base definition
                        // forces it.
                        if(definition.ForceSkillWheel)
                            m_SkillWheel.Add(type);
                        break;
                }

            }

            // The wheel is deliberately left unsorted so stat-list positions and gaps survive.
            m_SkillSlots.Sort(SkillTypeComparison);
            m_SkillSlotsHirelingPassive.Sort(SkillTypeComparison);
            m_ApproachSkillInfos.Sort(SkillInfoComparison);
        }

        /// <summary>
        /// Only the records and the type lookup are cleared. The slot lists and the rank map keep
        /// their contents until the next OnRegistered clears them.
        /// </summary>
        public override void OnUnregistered()
        {
            m_SkillInfos.ClearIfNotEmpty();
            Array.Clear(m_SkillInfosByType, 0, m_SkillInfosByType.Length);
        }

        public override int Priority { get { return (int)LogicConstants.ComponentPriorities.Skills; } }

        /// <summary>
        /// Counts triggered skills whose activation type shares at least one bit with the given
        /// flags, skipping the ignored type. The ignored type is compared as given, without rank
        /// mapping.
        /// </summary>
        public int GetTriggeredSlotSkillsCount(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _ignoredSkill, ESkillActivationType _activationTypeFlags)
        {
            int count = 0;

            for (int i = 0; i < m_SkillInfos.Count; ++i)
            {
                SkillInfo skillInfo = m_SkillInfos[i];

                if (skillInfo.Type == _ignoredSkill)
                    continue;

                if ((_activationTypeFlags & skillInfo.Definition.ActivationType) == 0)
                    continue;

                if (skillInfo.State == ESkillState.Triggered)
                    ++count;
            }

            return count;
        }

        /// <summary>
        /// True while any record whose definition is marked Blocking is inside its activity window.
        /// </summary>
        public bool IsBlockingSkillActive
        {
            get
            {
                for (int i = 0; i < m_SkillInfos.Count; ++i)
                {
                    SkillInfo skillInfo = m_SkillInfos[i];

                    if(skillInfo.Definition.Blocking && skillInfo.IsActive)
                        return true;
                }

                return false;
            }
        }
        #endregion

        #region public interface
        /// <summary>
        /// Invalid is always accepted and clears the selection. Any other type must pass
        /// CanBeSelected. Reselecting the current type returns true without changing states or
        /// raising an event.
        /// </summary>
        public bool Select(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            if (_type != Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>.Invalid && !CanBeSelected(_type))
                return false;

            if (_type != m_SelectedType)
            {
                SkillInfo skillInfo = SelectedSkillInfo;

                // The previously selected record is forced back to Idle before the new one is
                // marked Selected.
                if (skillInfo != null)
                    skillInfo.State = ESkillState.Idle;

                m_SelectedType = _type;

                skillInfo = SelectedSkillInfo;

                if (skillInfo != null)
                    skillInfo.State = ESkillState.Selected;

                InvokeSkillEvent(new SkillEvent(Entity.Id, ESkillEventType.Selected, m_SelectedType));
            }

            return true;
        }

        public bool Trigger(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type, ISkillPayload _payload)
        {
            ESkillAvailabilityFlags flags;

            if (CanBeTriggered(_type, _payload, out flags))
            {
                // For a SelectSlot skill, CanBeTriggered has already confirmed the skill was
                // selected before the selection is cleared here.
                Select(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>.Invalid); // NOTE: select none to avoid re-triggers of selected skill (if useableness gets lost and then regained)

                SkillInfo skillInfo = GetSkillInfo(_type);

                skillInfo.Reset();

                // Combat initiation does not arm the record. It stays Idle, the approach state
                // machine gets the target and skill type, and the result is whatever SetTarget
                // returns.
                if (skillInfo.CanInitiateCombat(_payload))
                {
                    AssassinApproachingTarget stateMachine = ((AssassinCharacter)Entity).AssassinCharacterStateMachines.AssassinApproachingTarget;

                    bool approached = stateMachine.SetTarget(((IEntityIdSkillPayload)_payload).Id, EInteractionReason.Combat, _type);

                    return approached;
                }

                // The record stays Triggered until SetRuleApplied moves it on or the per-frame
                // recheck fails.
                skillInfo.State = ESkillState.Triggered;
                skillInfo.Payload = _payload;

                InvokeSkillEvent(new SkillEvent(Entity.Id, ESkillEventType.Triggered, _type));

                return true;
            }

            return false;
        }
        
        /// <summary>
        /// If the record was not yet past RuleApplied (for example only triggered), its Abort emits
        /// nothing, so an abort event with zero elapsed turns and Unknown flags is raised here.
        /// </summary>
        public bool Abort(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            if(CanBeAborted(_type))
            {
                SkillInfo skillInfo = GetSkillInfo(_type);

                if (!skillInfo.Abort())
                    InvokeSkillEvent(new SkillEvent(Entity.Id, ESkillEventType.Abort, _type, 0, ESkillAvailabilityFlags.Unknown));

                return true;
            }

            return false;
        }

        public bool Remove(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            if(CanBeRemoved(_type))
            {
                SkillInfo skillInfo = GetSkillInfo(_type);

                // A record still in RuleApplied has never had its start announced by FrameUpdate,
                // so an ActivityStart event is sent before removal.
                if (skillInfo.State == ESkillState.RuleApplied)
                    InvokeSkillEvent(new SkillEvent(Entity.Id, ESkillEventType.ActivityStart, _type));

                // Removal takes the skill out of the slot lists but leaves its wheel entry in
                // place.
                m_SkillSlots.Remove(_type);
                m_SkillSlotsHirelingPassive.Remove(_type);

                skillInfo.Remove();

                InvokeSkillEvent(new SkillEvent(Entity.Id, ESkillEventType.Remove, _type));

                return true;
            }

            return false;
        }

        public int GetBuffedSkillDuration(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
        	// Uses the buffed rule's duration stat with the entity's super buffs applied.
        	return GetBuffedStat_int(_type, StatTypes.EStatType.Rule_SkillDuration);
        }

        /// <summary>
        /// Worked example: cooldown stat 10, unbuffed duration 3, relative reduction 0.25, buffed
        /// duration 4. This gives 10-3 = 7, then 7 - RoundToInt(1.75) = 5, then max(5, 1) = 5, and
        /// returns 5+4 = 9. The reduction only scales the part of the cooldown beyond the skill's
        /// duration.
        /// </summary>
        public int GetBuffedCooldownDuration(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            BuffedReadonlyStatValueCollection statValues = GetSkillInfo(_type).BuffedRule.StatValueCollection; // NOTE: do not call helper function with object arguments to prevent boxing
            ISuperBuffsStatsCarrier superBuffsStatsCarrier = Entity as ISuperBuffsStatsCarrier;

            // A null super-buff source gives the duration without super buffs. The next line reads
            // it with the carrier's super buffs.
            int defaultSkillDuration = statValues.Get_int(StatTypes.EStatType.Rule_SkillDuration, (ISuperBuffStats)null);
            int skillDurationBonus = statValues.Get_int(StatTypes.EStatType.Rule_SkillDuration, superBuffsStatsCarrier);
            float cdRelativeDurationReduction = statValues.Get_float(StatTypes.EStatType.Rule_SkillCooldownRelativeDurationReduction, superBuffsStatsCarrier);

            int buffedCooldown = GetBuffedStat_int(_type, StatTypes.EStatType.Rule_SkillCooldownDuration) - defaultSkillDuration;

            // Clamped to zero before scaling so a duration larger than the cooldown cannot produce
            // a negative base.
            buffedCooldown = Mathf.Max(buffedCooldown, 0);
            buffedCooldown -= Mathf.RoundToInt(cdRelativeDurationReduction * buffedCooldown);
            buffedCooldown = Mathf.Max(buffedCooldown, 1);

            return buffedCooldown + skillDurationBonus;
        }
        
        public IBuffedStatsCollectionHandle GetBuffedStatsCollectionHandle(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            // Applies the carrier's super buffs, if the entity provides them, to the buffed rule's
            // stat collection and returns the resulting handle.
            return GetSkillInfo(_type).BuffedRule.StatValueCollection.Apply(Entity as ISuperBuffsStatsCarrier);
        }

        public float GetBuffedStat_float(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type, StatTypes.EStatType _statType)
        {
            return GetSkillInfo(_type).BuffedRule.StatValueCollection.Get_float(_statType, Entity as ISuperBuffsStatsCarrier); // NOTE: do not call helper function with object arguments to prevent boxing
        }

        public int GetBuffedStat_int(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type, StatTypes.EStatType _statType)
        {
            return GetSkillInfo(_type).BuffedRule.StatValueCollection.Get_int(_statType, Entity as ISuperBuffsStatsCarrier); // NOTE: do not call helper function with object arguments to prevent boxing
        }

        public bool GetBuffedStat_bool(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type, StatTypes.EStatType _statType)
        {
            return GetSkillInfo(_type).BuffedRule.StatValueCollection.Get_bool(_statType, Entity as ISuperBuffsStatsCarrier); // NOTE: do not call helper function with object arguments to prevent boxing
        }

        public Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> MapToCurrentSkillType(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            // Invalid is checked first because its integer value is not used to index the map.
            if (_type == Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>.Invalid)
                return Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>.Invalid;

            return m_CurrentSkillRankMap[(int)_type];
        }

        /// <summary>
        /// Raising RankBonus changes BuffedRank, and with it the buffed skill type, rule and stats
        /// used by every later timing and stat query.
        /// </summary>
        public void AddRankBuff(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type, int _value)
        {
            Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> skillType = MapToCurrentSkillType(_type);

            GetSkillInfo(skillType).RankBonus += _value;
        }
      
        public void RemoveRankBuff(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type, int _value)
        {
            Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> skillType = MapToCurrentSkillType(_type);

            GetSkillInfo(skillType).RankBonus -= _value;
        }

        public bool Has(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            // Records that were removed stay in the lookup with state Removed, so the state is
            // checked in addition to null.
            SkillInfo skillInfo = GetSkillInfo(_type);

            return skillInfo != null && skillInfo.State != ESkillState.Removed;
        }

        public bool GetIsActive(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            return (Has(_type) && GetSkillInfo(_type).IsActive);
        }

        public int GetActivityStart(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            // Unlike GetIsActive, this and the other timing getters below do not check Has and
            // read the record directly.
            return GetSkillInfo(_type).StartTime;
        }

        public int GetActivityEnd(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            return GetSkillInfo(_type).ActivityEnd;
        }

        public bool GetIsCoolingDown(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            return (Has(_type) && GetSkillInfo(_type).IsCoolingDown);
        }

        public int GetCoolDownStart(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            // Cooldown timing shares its start with the activity, so this returns the same
            // StartTime as GetActivityStart.
            return GetSkillInfo(_type).StartTime;
        }

        public int GetCoolDownEnd(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            return GetSkillInfo(_type).CoolDownEnd;
        }

        public int GetBuffedRank(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            return GetSkillInfo(_type).BuffedRank;
        }

        public ISkillDefinition GetBuffedSkillDefinition(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            var skillInfo = GetSkillInfo(_type);

            return skillInfo == null ? null : skillInfo.BuffedDefinition;
        }

        /// <summary>
        /// Resolves the rule from the entity definition's rules collection, not from the carrier's
        /// live rules that BuffedRule uses.
        /// </summary>
        public IRule GetBuffedRule(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            var skillDefinition = GetBuffedSkillDefinition(_type);

            if (skillDefinition == null)
                return null;

            var rules = Entity.Definition.EntityDefinition.Cast<IRulesCollectionCarrier>().RulesCollection;

            return rules.GetRule(skillDefinition.RuleType);
        }

        public bool CanBeSelected(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            if (!Has(_type))
                return false;

            return GetSkillInfo(_type).CanBeSelected;
        }

        public bool CanBeTriggered(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type, ISkillPayload _payload, out ESkillAvailabilityFlags _availabilityFlags)
        {
            // Public entry point using the default trigger filter.
            return CanBeTriggered(_type, _payload, s_CanTriggerSkillPredicate, out _availabilityFlags);
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure sets its flag and returns: not held,
        /// passive, SelectSlot not selected, cooling down, active, movement prevented. The movement
        /// case returns false with the flags still Unknown. Only an idle record reaches the rule
        /// check.
        /// </summary>
        bool CanBeTriggered(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type, ISkillPayload _payload, CanTriggerSkillPredicate _predicate, out ESkillAvailabilityFlags _availabilityFlags)
        {
            _availabilityFlags = ESkillAvailabilityFlags.Unknown;

            if (!Has(_type))
            {
                _availabilityFlags |= ESkillAvailabilityFlags.NotEquipped;

                return false;
            }

            ISkillDefinition definition = Singleton<Definitions.SkillData>.Instance.GetDefinition(_type);

            if (definition.ActivationType == ESkillActivationType.Passive)
            {
                _availabilityFlags |= ESkillAvailabilityFlags.SkillIsPassive;

                return false;
            }

            // SelectSlot skills must be selected first through Select. Other activation types skip
            // this check.
            if (definition.ActivationType == ESkillActivationType.SelectSlot && SelectedSkill != _type)
            {
                _availabilityFlags |= ESkillAvailabilityFlags.SlotSkillNotSelected;
                
                return false;
            }

            SkillInfo skillInfo = GetSkillInfo(_type);

            if (skillInfo.IsCoolingDown)
            {
                _availabilityFlags |= ESkillAvailabilityFlags.IsCoolingDown;

                return false;
            }
            
            if (skillInfo.IsActive)
            {
                _availabilityFlags |= ESkillAvailabilityFlags.IsActive;

                return false;
            }

            AssassinCharacter tempAssasin = Entity as AssassinCharacter;

            if (tempAssasin != null && !tempAssasin.GetIsMovementAllowed())
            {
                // While movement is prevented, only two skills can proceed, each only when the
                // exception stat matches its own exception value; every other skill is refused.
                PreventMovementExceptionTypes preventionType = (PreventMovementExceptionTypes)tempAssasin.EntityStats.Get_int(StatTypes.EStatType.Player_MovementPreventedException);

                switch (definition.Type.Name)
                {
                    case "Call_Hireling":
                        if (preventionType != PreventMovementExceptionTypes.MovementAllowedDialog)
                            return false;
                        break;

                    case "Eagle_Vision":
                        if (preventionType != PreventMovementExceptionTypes.MovementAllowedEagleVision)
                            return false;
                        break;

                    default:
                        return false;
                }
            }

            // A record that is not Idle returns false with the flags left at their current value.
            // The lambda adapts the predicate object to the delegate type the record expects.
            return (skillInfo.State == ESkillState.Idle) && skillInfo.CanBeTriggered(_payload, (_trigger, _entity) => _predicate.Value(_trigger, _entity), out _availabilityFlags);
        }

        public bool CanBeAborted(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            if (!Has(_type))
                return false;

            return GetSkillInfo(_type).CanBeAborted;
        }

        public bool CanBeRemoved(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            if (!Has(_type))
                return false;

            return GetSkillInfo(_type).CanBeRemoved;
        }

        public ESkillState GetState(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            // Reads the record directly without a Has check.
            return GetSkillInfo(_type).State;
        }

        public TPayload GetPayload<TPayload>(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type) where TPayload : class, ISkillPayload
        {
            return GetSkillInfo(_type).GetPayload<TPayload>();
        }
        #endregion

        #region properties
        public Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> SelectedSkill 
        {  
            get { return m_SelectedType; }
        }
        #endregion

        #region helpers
        /// <summary>
        /// Maps any rank variant to the held type before indexing, and returns null when the type
        /// is not held.
        /// </summary>
        SkillInfo GetSkillInfo(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> currentSkillType = MapToCurrentSkillType(_type);

            return currentSkillType == Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>.Invalid ? null : m_SkillInfosByType[(int)currentSkillType];
        }

        SkillInfo SelectedSkillInfo
        {
            // Null when nothing is selected, which Select relies on to skip the state changes.
            get { return m_SelectedType == Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes>.Invalid ? null : GetSkillInfo(m_SelectedType); }
        }

        public IRulesCarrier RulesCarrier
        {
            // The owning entity must implement IRulesCarrier; the cast is unchecked.
            get { return (IRulesCarrier)Entity; }
        }

        /// <summary>
        /// Ascending by definition priority; used to sort the slot and hireling-passive lists.
        /// </summary>
        int SkillTypeComparison(Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _left, Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _right)
        {
            return
                _left.GetDefinition().Priority.CompareTo(
                _right.GetDefinition().Priority);
        }

        /// <summary>
        /// Same ordering as SkillTypeComparison, applied to records for the approach list.
        /// </summary>
        int SkillInfoComparison(SkillInfo _left, SkillInfo _right)
        {
            return
                _left.Definition.Priority.CompareTo(
                _right.Definition.Priority);
        }
        #endregion

        /// <summary>
        /// Advances every record once per frame before the base component update.
        /// </summary>
        public override void DoFrameUpdate(float _deltaTime)
        {
            for (int i = 0; i < m_SkillInfos.Count; ++i)
            {
                if(m_SkillInfos[i] != null)
                    m_SkillInfos[i].FrameUpdate();
            }

            base.DoFrameUpdate(_deltaTime);
        }

        /// <summary>
        /// Moves a triggered record to RuleApplied, so its next FrameUpdate sets the timing and
        /// announces the start. Records in any other state are left unchanged, as decided by
        /// Helpers.Verify.
        /// </summary>
        internal void SetRuleApplied (Enum<Assets.Scripts.Mission.UI.LogicInterface.SkillTypes> _type)
        {
            SkillInfo skillInfo = GetSkillInfo(_type);

            if (Assets.Scripts.Engine.Helpers.Verify(skillInfo.State == ESkillState.Triggered))
                skillInfo.State = ESkillState.RuleApplied;
        }

        /// <summary>
        /// Local subscribers are called first, then the same event is broadcast on the messenger
        /// without requiring any listener.
        /// </summary>
        void InvokeSkillEvent(SkillEvent _event)
        {
            if (OnSkillEvent != null)
                OnSkillEvent(_event);

            Messenger.Instance.Broadcast(_event, SendMode.NoListenerRequired);
        }
    }
}
