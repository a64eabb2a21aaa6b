using System.Collections.Generic;
using System.Collections.ObjectModel;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.Mission.UI.LogicInterface;
using SharedBaseLib.Core;


namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    /// <typeparam name="T">Type of the entity the rule can be applied to.</typeparam>
    public abstract class RuleBase<T> : IRule where T : IRulesCarrier
    {
        #region Statics

        /// <summary>
        /// Statics of a generic class exist once per closed type, so this set is shared by every
        /// rule with the same T.
        /// </summary>
        protected static readonly TriggerSet s_TriggerSet = new TriggerSet();

        /// <summary>
        /// Scratch lists are reused across calls to avoid allocating. Their contents are valid only
        /// until the next call clears them, so filtering and trigger checks must not nest for the
        /// same T.
        /// </summary>
        private static readonly BBList<Predicate<IEffect, IRulesCarrier>> s_effectConditionsList = new BBList<Predicate<IEffect, IRulesCarrier>>();

        private static readonly BBList<Predicate<ITrigger, IRulesCarrier>> s_triggerConditionsList = new BBList<Predicate<ITrigger, IRulesCarrier>>();

        /// <summary>
        /// Apply clears this list before each use. A nested Apply for the same T would drop the
        /// effects collected by the outer call.
        /// </summary>
        private static readonly BBList<IEffect> s_UnfilteredEffects = new BBList<IEffect>();

        #endregion

        #region Members

        /// <summary>
        /// Holds every trigger, mandatory or not. Mandatory ones also sit in m_MandatoryTriggers.
        /// </summary>
        private readonly BBList<ITrigger> m_Triggers = new BBList<ITrigger>();

        private readonly IRuleDefinition m_Definition;

        private readonly BBList<ITrigger> m_MandatoryTriggers = new BBList<ITrigger>();

        private readonly BBList<IEffect> m_Effects = new BBList<IEffect>();

        private readonly ReadOnlyCollection<ITrigger> m_TriggersAccess;

        private readonly ReadOnlyCollection<ITrigger> m_MandatoryTriggersAccess;

        private readonly ReadOnlyCollection<IEffect> m_EffectsAccess;

        private readonly BuffedReadonlyStatValueCollection m_StatValueCollection;

        #endregion

        #region Properties

        public Enum<RuleTypes> Type
        {
            get
            {
                return m_Definition.Type;
            }
        }

        public IRuleDefinition Definition
        {
            get { return m_Definition; }
        }

        public IList<float> Parameters { get; private set; }

        public BuffedReadonlyStatValueCollection StatValueCollection
        {
            get { return m_StatValueCollection; }
        }

        public ReadOnlyCollection<ITrigger> Triggers
        {
            get { return m_TriggersAccess; }
        }

        public ReadOnlyCollection<ITrigger> MandatoryTriggers
        {
            get { return m_MandatoryTriggersAccess; }
        }

        public ReadOnlyCollection<IEffect> Effects
        {
            get { return m_EffectsAccess; }
        }

        #endregion

        #region Construction

        protected RuleBase(IRuleDefinition _definition, IList<float> _parameters)
        {
            // Create the read only access.
            m_TriggersAccess = new ReadOnlyCollection<ITrigger>(m_Triggers);
            // ReadOnlyCollection wraps the list rather than copying it, so triggers and effects
            // added later by the derived constructor show through these views.
            m_MandatoryTriggersAccess = new ReadOnlyCollection<ITrigger>(m_MandatoryTriggers);
            m_EffectsAccess = new ReadOnlyCollection<IEffect>(m_Effects);
            m_Definition = _definition;

            // Rule-local stat view over the definition's stats, tagged with the definition id.
            // Trigger checks apply it to the entity for the duration of one check.
            m_StatValueCollection = new BuffedReadonlyStatValueCollection(m_Definition.StatValueCollection, _definition.Id);

            Parameters = _parameters;
        }

        #endregion

        /// <summary>
        /// Checks every trigger, not just the mandatory ones. Returns true when no trigger is
        /// registered.
        /// </summary>
        public bool GetAreCategoryFlagsMatching(IRulesCarrier _entity)
        {
            for (int i = 0; i < m_Triggers.Count; i++)
            {
                ITrigger trigger = m_Triggers[i];

                // Compute the trigger category flags.
                if(!trigger.GetIsCategoryMatching(_entity))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether the rule can be applied to the specified entity.
        /// </summary>
        /// <param name="_entity">The entity that is tested for rule application.</param>
        /// <param name="_triggerCondition">An optional additional condition for the trigger.</param>
        /// <param name="_availabilityFlags">If the rule is not frequency blocked, this field contains the reason why is can't be applied completely.</param>
        public bool IsFulfilled(IRulesCarrier _entity, Predicate<ITrigger, IRulesCarrier> _triggerCondition, out ESkillAvailabilityFlags _availabilityFlags)
        {
            // No result list is passed, so the check stops at the first failing trigger and the
            // flags only cover the triggers seen up to that point.
            return IsFulfilledInternal((T)_entity, null, _triggerCondition, out _availabilityFlags);
        }

        public bool MeetsActivityConditions(IRulesCarrier _entity, out ESkillAvailabilityFlags _availabilityFlags)
        {
            // Uses category matching and the activity-condition predicate only, not the
            // trigger-condition predicate.
            return ComputeFulfilledTriggers((T)_entity, Triggers, null, out _availabilityFlags, RulesHelper.ActivityConditionTriggerPredicate);
        }

        /// <summary>
        /// Applies the behaviour of the rule to the specified entity.
        /// The available effects for the application are registered in the _cumulatedEffects collection.
        /// </summary>
        /// <param name="_entity">The entity the rule is applied to.</param>
        /// <param name="_cumulatedEffects">The effects that are available after this rule has been processed.</param>
        public void Apply(IRulesCarrier _entity, BBList<IEffect> _cumulatedEffects)
        {
            // Reset and use the local effect collection.
            s_UnfilteredEffects.ClearIfNotEmpty();

            // Derived rules may collect any subset. The default adds all effects or none.
            ApplyInternal((T)_entity, s_UnfilteredEffects);

            // When nothing was collected, filtering is skipped, including the effect Reset and
            // Prepare calls.
            if (s_UnfilteredEffects.Count > 0)
            {
                // Apply all filtered effects that haven't been filtered out.
                FilterEffects((T)_entity, s_UnfilteredEffects, _cumulatedEffects);
            }
        }

        #region Preparation Functions

        /// <summary>
        /// Hook called after trigger Reset and before IsActive.
        /// </summary>
        protected virtual void PrepareTrigger(T _entity, ITrigger _trigger)
        {
            // Nothing to do
        }

        /// <summary>
        /// Overrides that do not call the base leave the effect unprepared before its predicate
        /// runs.
        /// </summary>
        protected virtual void PrepareEffect(T _entity, IEffect _effect)
        {
            _effect.Prepare(_entity);
        }

        #endregion

        #region Internal Functions

        /// <summary>
        /// Checks whether the rule can be applied to the specified entity.
        /// </summary>
        /// <param name="_entity">The entity that is tested for rule application.</param>
        /// <param name="_fulfilledTriggers">A list of triggers that were satisfied.</param>
        /// <param name="_triggerCondition">An optional additional condition over the triggers.</param>
        /// <param name="_availabilityFlags">If the rule is not frequency blocked, this field contains the reason why is can't be applied completely.</param>
        protected virtual bool IsFulfilledInternal(T _entity, TriggerSet _fulfilledTriggers, Predicate<ITrigger, IRulesCarrier> _triggerCondition, out ESkillAvailabilityFlags _availabilityFlags)
        {
            return ComputeFulfilledTriggerConditionTriggers(_entity, Triggers, _fulfilledTriggers, out _availabilityFlags, _triggerCondition);
        }

        /// <summary>
        /// Collects the effects this rule wants to apply to the specified entity.
        /// </summary>
        /// <param name="_entity">The entity the rule will be applied to.</param>
        /// <param name="_unfilteredEffects">The collection containing all effects that want to be applied this frame.</param>
        protected virtual void ApplyInternal(T _entity, BBList<IEffect> _unfilteredEffects)
        {
            // Check if the rule is fulfilled completely.
            ESkillAvailabilityFlags availabilityFlags;
            // With no extra condition and no result list, every trigger must pass category
            // matching and the trigger-condition predicate.
            if (IsFulfilledInternal(_entity, null, null, out availabilityFlags))
            {
                // Effects are added in registration order, duplicates included, and the filter
                // keeps that order.
                _unfilteredEffects.AddRange(Effects);
            }
        }

        #endregion

        #region Add Functions

        /// <summary>
        /// Adds a trigger to this rule.
        /// The trigger will be added to the mandatory triggers if it is registered as mandatory.
        /// </summary>
        /// <param name="_trigger">The trigger to add.</param>
        /// <returns>The trigger given as input.</returns>
        protected TTrigger AddTrigger<TTrigger>(TTrigger _trigger) where TTrigger : ITrigger
        {
            // IsMandatory is read only here. Changing it afterwards does not move the trigger
            // between lists.
            m_Triggers.Add(_trigger);
            if (_trigger.IsMandatory)
            {
                m_MandatoryTriggers.Add(_trigger);
            }

            return _trigger;
        }

        /// <summary>
        /// Adds a trigger to this rule and forces it as mandatory.
        /// This trigger will be automatically added to the collection of mandatory triggers.
        /// </summary>
        /// <param name="_trigger">The trigger to add.</param>
        /// <returns>The trigger given as input.</returns>
        protected TriggerBase<TEntity> AddMandatoryTrigger<TEntity>(TriggerBase<TEntity> _trigger) where TEntity : IRulesCarrier
        {
            // This must be set before AddTrigger, which reads IsMandatory to decide whether the
            // trigger joins the mandatory list.
            _trigger.IsMandatory = true;
            return AddTrigger(_trigger);
        }

        /// <summary>
        /// Adds a trigger to this rule and forces it as mandatory.
        /// This trigger will be automatically added to the collection of mandatory triggers.
        /// </summary>
        /// <typeparam name="TTrigger">Type of the trigger.</typeparam>
        /// <typeparam name="TEntity">Type of the trigger specialisation.</typeparam>
        /// <param name="_trigger">The trigger to add.</param>
        /// <returns>The trigger given as input.</returns>
        protected TTrigger AddMandatoryTrigger<TTrigger, TEntity>(TTrigger _trigger) where TTrigger : TriggerBase<TEntity> where TEntity : IRulesCarrier
        {
            _trigger.IsMandatory = true;
            return AddTrigger(_trigger);
        }

        /// <summary>
        /// Adds an effect to this rule.
        /// </summary>
        /// <param name="_effect">The effect to add.</param>
        /// <returns>The effect given as input.</returns>
        protected TEffect AddEffect<TEffect>(TEffect _effect) where TEffect : IEffect
        {
            m_Effects.Add(_effect);
            return _effect;
        }

        /// <summary>
        /// Adds an effect to this rule.
        /// </summary>
        /// <typeparam name="TEffect">Type of the trigger.</typeparam>
        /// <param name="_effect">The effect to add.</param>
        /// <returns>The effect given as input.</returns>
        protected TEffect AddEffectFront<TEffect>(TEffect _effect) where TEffect : IEffect
        {
            // Puts the effect ahead of all earlier ones, so it is collected, prepared and kept
            // first.
            m_Effects.Insert(0, _effect);
            return _effect;
        }

        #endregion
        #region Trigger functions

        /// <summary>
        /// Checks whether the category flags and trigger conditions of the triggers are fulfilled correctly.
        /// </summary>
        /// <param name="_entity">The entity to check for.</param>
        /// <param name="_sourceTriggers">The source triggers to use for the condition checking.</param>
        /// <param name="_fulfilledTriggers">A list of triggers which were satisty.</param>
        /// <param name="_availabilityFlags">If not all triggers could be fulfilled and no trigger list was provided, this field contains the reason why.</param>
        /// <returns>True if all triggers could be fulfilled, false otherwise.</returns>
        protected bool ComputeFulfilledTriggerConditionTriggers(T _entity, IList<ITrigger> _sourceTriggers, TriggerSet _fulfilledTriggers, out ESkillAvailabilityFlags _availabilityFlags)
        {
            return ComputeFulfilledTriggers(_entity, _sourceTriggers, _fulfilledTriggers, out _availabilityFlags, RulesHelper.TriggerConditionTriggerPredicate);
        }

        /// <summary>
        /// Checks whether the category flags and given trigger conditions and the triggers are fulfilled correctly.
        /// </summary>
        /// <param name="_entity">The entity to check for.</param>
        /// <param name="_sourceTriggers">The source triggers to use for the condition checking.</param>
        /// <param name="_fulfilledTriggers">A list of triggers which were satisty.</param>
        /// <param name="_availabilityFlags">If not all triggers could be fulfilled and no trigger list was provided, this field contains the reason why.</param>
        /// <param name="_triggerCondition1">Additional condition over the triggers, additional to the other basic conditions.</param>
        /// <returns>True if all triggers could be fulfilled, false otherwise.</returns>
        protected bool ComputeFulfilledTriggerConditionTriggers(T _entity, IList<ITrigger> _sourceTriggers, TriggerSet _fulfilledTriggers, out ESkillAvailabilityFlags _availabilityFlags, Predicate<ITrigger, IRulesCarrier> _triggerCondition1)
        {
            return ComputeFulfilledTriggers(_entity, _sourceTriggers, _fulfilledTriggers, out _availabilityFlags, _triggerCondition1, RulesHelper.TriggerConditionTriggerPredicate);
        }

        private bool ComputeFulfilledTriggers(T _entity, IList<ITrigger> _sourceTriggers, TriggerSet _fulfilledTriggers, out ESkillAvailabilityFlags _availabilityFlags, Predicate<ITrigger, IRulesCarrier> _triggerCondition1)
        {
            return ComputeFulfilledTriggers(_entity, _sourceTriggers, _fulfilledTriggers, out _availabilityFlags, _triggerCondition1, null);
        }

        /// <summary>
        /// Checks whether the category flags and given trigger conditions and the triggers are fulfilled correctly.
        /// </summary>
        /// <param name="_entity">The entity to check for.</param>
        /// <param name="_sourceTriggers">The source triggers to use for the condition checking.</param>
        /// <param name="_fulfilledTriggers">A list of triggers which were satisty.</param>
        /// <param name="_availabilityFlags">If not all triggers could be fulfilled and no trigger list was provided, this field contains the reason why.</param>
        /// <param name="_triggerCondition1">Additional condition over the triggers, additional to the other basic conditions.</param>
        /// <param name="_triggerCondition2">Additional condition over the triggers, additional to the other basic conditions.</param>
        /// <returns>True if all triggers could be fulfilled, false otherwise.</returns>
        private bool ComputeFulfilledTriggers(T _entity, IList<ITrigger> _sourceTriggers, TriggerSet _fulfilledTriggers, out ESkillAvailabilityFlags _availabilityFlags, Predicate<ITrigger, IRulesCarrier> _triggerCondition1, Predicate<ITrigger, IRulesCarrier> _triggerCondition2)
        {
            // The list is rebuilt on every call. Category matching always comes first, followed by
            // whichever extra conditions are non-null.
            s_triggerConditionsList.ClearIfNotEmpty();

            s_triggerConditionsList.Add(RulesHelper.CategoryMatchingTriggerPredicate);

            if (_triggerCondition1 != null)
            {
                s_triggerConditionsList.Add(_triggerCondition1);
            }

            if (_triggerCondition2 != null)
            {
                s_triggerConditionsList.Add(_triggerCondition2);
            }

            return ComputeFulfilledTriggers(_entity, _sourceTriggers, _fulfilledTriggers, out _availabilityFlags, s_triggerConditionsList);
        }

        private bool ComputeFulfilledTriggers(T _entity, IList<ITrigger> _sourceTriggers, TriggerSet _fulfilledTriggers, out ESkillAvailabilityFlags _availabilityFlags, BBList<Predicate<ITrigger, IRulesCarrier>> _triggerConditions)
        {
            // Starts as Unknown. Flags are OR'ed in only by True-sign triggers that turn out
            // inactive.
            _availabilityFlags = ESkillAvailabilityFlags.Unknown;
            if(_fulfilledTriggers != null)
                _fulfilledTriggers.Clear();

            // The buffed stat values live only for this check. The using block disposes the handle
            // on every return path, including the early false.
            using (IBuffedStatsCollectionHandle statValues = StatValueCollection.Apply(_entity as ISuperBuffsStatsCarrier))
            {
                for (int i = 0; i < _sourceTriggers.Count; i++)
                {
                    ITrigger trigger = _sourceTriggers[i];

                    bool anyPredicateNotFulfilled = false;

                    // Check the trigger's own predicate.
                    if (trigger.Predicate != null && !trigger.Predicate(trigger, _entity, statValues))
                    {
                        anyPredicateNotFulfilled = true;

                        if (_fulfilledTriggers != null)
                        {
                            _fulfilledTriggers.AddTrigger(trigger);
                        }
                    }

                    if(_triggerConditions != null)
                    {
                        for (int j = 0; j < _triggerConditions.Count; j++)
                        {
                            Predicate<ITrigger, IRulesCarrier> triggerCondition = _triggerConditions[j];

                            if(!triggerCondition(trigger, _entity))
                            {
                                anyPredicateNotFulfilled = true;

                                if(_fulfilledTriggers != null)
                                {
                                    _fulfilledTriggers.AddTrigger(trigger);
                                }
                                else
                                {
                                    // Without a result list, one failed condition decides the
                                    // trigger, so the remaining conditions are skipped.
                                    break;
                                }
                            }
                        }
                    }

                    // Skip the trigger if any predicate or condition is not fulfilled.
                    if (anyPredicateNotFulfilled)
                        continue;

                    // The trigger is reset, then prepared, before IsActive, so the activity test
                    // sees fresh per-check state.
                    trigger.Reset();

                    PrepareTrigger(_entity, trigger);

                    // A True-sign trigger passes when active. Any other sign inverts this, and the
                    // trigger passes when inactive.
                    if(trigger.Sign == ETriggerSign.Positive ? !trigger.IsActive(_entity, statValues) : trigger.IsActive(_entity, statValues))
                    {
                        if(trigger.Sign == ETriggerSign.Positive)
                        {
                            // Collect additional information about the availability flags.
                            _availabilityFlags |= trigger.GetAvailabilityFlags(_entity);
                        }

                        // If the trigger is not fulfilled and no trigger list is collected, stop here.
                        if(_fulfilledTriggers == null)
                        {
                            // Without a result list, the first failing trigger ends the whole
                            // check.
                            return false;
                        }
                    }
                    else if(_fulfilledTriggers != null)
                    {
                        _fulfilledTriggers.AddTrigger(trigger);
                    }
                }

                // Return true only if all triggers are active.
                return _fulfilledTriggers == null || _fulfilledTriggers.Triggers.Count == m_Triggers.Count;
            }
        }

        #endregion

        /// <summary>
        /// Filters the effects that want to be applied to the specified entity with the category comparison as filter.
        /// </summary>
        /// <param name="_entity">The entity the effects would like to be applied on.</param>
        /// <param name="_sourceEffects">The effects that can be filtered.</param>
        /// <param name="_cumulatedEffects">All effects that could be filtered.</param>
        protected void FilterEffects(T _entity, IList<IEffect> _sourceEffects, BBList<IEffect> _cumulatedEffects)
        {
            // The cast selects the predicate overload. A bare null would be ambiguous with the
            // list overload.
            FilterEffects(_entity, _sourceEffects, _cumulatedEffects, (Predicate<IEffect, IRulesCarrier>)null);
        }

        /// <summary>
        /// Filters the effects that want to be applied to the specified entity.
        /// </summary>
        /// <param name="_entity">The entity the effects would like to be applied on.</param>
        /// <param name="_sourceEffects">The effects that can be filtered.</param>
        /// <param name="_cumulatedEffects">All effects that could be filtered.</param>
        /// <param name="_effectCondition">An additional condition for the effect.</param>
        protected void FilterEffects(T _entity, IList<IEffect> _sourceEffects, BBList<IEffect> _cumulatedEffects, Predicate<IEffect, IRulesCarrier> _effectCondition)
        {
            // Category matching always filters first, and the optional condition runs after it.
            s_effectConditionsList.ClearIfNotEmpty();

            s_effectConditionsList.Add(RulesHelper.CategoryMatchingEffectPredicate);

            if (_effectCondition != null)
            {
                s_effectConditionsList.Add(_effectCondition);
            }

            // Additionally filter using the specific conditions.
            FilterEffects(_entity, _sourceEffects, _cumulatedEffects, s_effectConditionsList);
        }

        /// <summary>
        /// Filters the effects that fail to satisfy the conditions for the specified entity.
        /// </summary>
        /// <param name="_entity">The entity the effects would like to be applied on.</param>
        /// <param name="_sourceEffects">The effects that can be filtered.</param>
        /// <param name="_cumulatedEffects">All effects that could be filtered.</param>
        /// <param name="_effectConditions">An additional condition for the effect.</param>
        private void FilterEffects(T _entity, IList<IEffect> _sourceEffects, BBList<IEffect> _cumulatedEffects, BBList<Predicate<IEffect, IRulesCarrier>> _effectConditions)
        {
            for (int i = 0; i < _sourceEffects.Count; i++)
            {
                IEffect effect = _sourceEffects[i];

                // Every source effect is reset and prepared before any predicate runs, so even
                // effects that get rejected are prepared.
                effect.Reset();

                PrepareEffect(_entity, effect);

                // The effect's own predicate is checked before the shared conditions.
                if (effect.Predicate != null && !effect.Predicate(effect, _entity))
                {
                    continue;
                }

                if(_effectConditions != null)
                {
                    bool anyConditionNotSatified = false;
                    for (int j = 0; j < _effectConditions.Count; j++)
                    {
                        Predicate<IEffect, IRulesCarrier> effectCondition = _effectConditions[j];
                        // The first failing condition drops the effect without evaluating the
                        // rest.
                        if (!effectCondition(effect, _entity))
                        {
                            anyConditionNotSatified = true;
                            break;
                        }
                    }

                    if(anyConditionNotSatified)
                    {
                        continue;
                    }
                }

                _cumulatedEffects.Add(effect);
            }
            
        }
    }
}
