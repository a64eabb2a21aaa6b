/*
 * Static helpers for the rule system. They convert between main state types, trigger categories
 * and category bit flags, and they supply the predicates that rule evaluation uses to filter
 * triggers and effects. ApplyRules walks an entity's rules by frequency and collects the effect
 * instances those rules produce. It shares three static buffers across calls: an effect scratch
 * list, a per-rule-type 'already applied' table, and the list of types marked in that table. Each
 * call therefore resets only the entries the previous call marked. The value processors scale a
 * rule value or turn count linearly by the hireling level, using one of four factor stats.
 */
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.AvatarData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SolraDor.Utils;
using SharedBaseLib.Core;
using Assets.Scripts.Network.Missions.Helpers;

namespace Assets.Scripts.Mission.Logic.RuleSystem
{
    public static class RulesHelper
    {
        #region State <-> Category Mapping

        /// <summary>
        /// Maps a main state to its trigger category; any state without a case yields
        /// ETriggerCategory.Invalid.
        /// </summary>
        public static ETriggerCategory ToTriggerCategory( this EStateType _mainStateType )
        {
            switch( _mainStateType )
            {
                case EStateType.CombatCharacterMain_Roaming:        return ETriggerCategory.Roaming;
                case EStateType.CombatCharacterMain_Combat:         return ETriggerCategory.InCombat;
                case EStateType.PlayerMain_HidingInObject:          return ETriggerCategory.HidingInObject;
                case EStateType.PlayerMain_HidingInPatrol:          return ETriggerCategory.HidingInPatrol;
                case EStateType.PlayerMain_BeingChased:             return ETriggerCategory.BeingChased;
                case EStateType.CombatCharacterMain_Parcour:        return ETriggerCategory.Parcour;
                default:                                            return ETriggerCategory.Invalid;
            }
        }

        /// <summary>
        /// Goes through the flag form so both overloads share one table; a category without a
        /// matching case comes back as EStateType.Invalid.
        /// </summary>
        public static EStateType ToPlayerMainState( this ETriggerCategory _triggerCategory )
        {
            return ToPlayerMainState( ToFlags( _triggerCategory ) );
        }

        /// <summary>
        /// The switch matches exact values, so a set with several bits (for example Roaming |
        /// InCombat) or with none falls to the default and returns EStateType.Invalid.
        /// </summary>
        public static EStateType ToPlayerMainState( this ETriggerCategoryFlags _flags )
        {
            switch( _flags )
            {
                case ETriggerCategoryFlags.Roaming:         return EStateType.CombatCharacterMain_Roaming;
                case ETriggerCategoryFlags.InCombat:        return EStateType.CombatCharacterMain_Combat;
                case ETriggerCategoryFlags.HidingInObject:  return EStateType.PlayerMain_HidingInObject;
                case ETriggerCategoryFlags.HidingInPatrol:  return EStateType.PlayerMain_HidingInPatrol;
                case ETriggerCategoryFlags.BeingChased:     return EStateType.PlayerMain_BeingChased;
                case ETriggerCategoryFlags.Parcour:         return EStateType.CombatCharacterMain_Parcour; 
                default:                                    return EStateType.Invalid; 
            }
        }

        #endregion

        #region Category Flags

        /// <summary>
        /// Each category becomes the single bit at its ordinal: a category with value 2 gives 1
        /// &lt;&lt; 2 = 4. C# masks an int shift count to its low five bits, so only ordinals 0 to
        /// 31 give distinct bits.
        /// </summary>
        public static ETriggerCategoryFlags ToFlags( this ETriggerCategory _category )
        {
            return (ETriggerCategoryFlags)( 1 << (int)_category );
        }

        public static bool HasCategory( this ETriggerCategoryFlags _flags, ETriggerCategory _category )
        {
            // True when the set holds the category's single bit.
            return ( _flags & _category.ToFlags() ) != 0;
        }

        // tests whether two TriggerCategoryFlags share at least one common TriggerCategory
        public static bool Intersects( this ETriggerCategoryFlags _first, ETriggerCategoryFlags _second )
        {
            // A None set never intersects anything, including another None set.
            return ( _first & _second ) != 0;
        }

        // tests whether _testSet is contained within _baseSet
        public static bool Contains( this ETriggerCategoryFlags _baseSet, ETriggerCategoryFlags _testSet )
        {
            // Every bit of _testSet must be present; an empty _testSet is contained in any set,
            // since None & x == None.
            return ( _baseSet & _testSet ) == _testSet;
        }

        /// <summary>
        /// Adds every Exclusions bit to _flags except those named in _includes, and bits already in
        /// _flags stay. With the default None, all Exclusions bits are added. Naming one of them in
        /// _includes keeps it out unless _flags already had it.
        /// </summary>
        public static ETriggerCategoryFlags Include( this ETriggerCategoryFlags _flags, ETriggerCategoryFlags _includes = ETriggerCategoryFlags.None )
        {
            return (ETriggerCategoryFlags)( (int)_flags | ( (int)ETriggerCategoryFlags.Exclusions & ~(int)_includes ) );
        }

        #endregion

        #region Predicates

        /// <summary>
        /// Passes only when the effect's category matches. A targeted effect whose target resolves
        /// to a Character then passes only if that character is not dead. For an untargeted effect,
        /// or a target id that yields no Character, the category result alone decides.
        /// </summary>
        public static bool CategoryMatchingLivingTargetPredicate( IEffect _effect, IRulesCarrier _entity )
        {
            if( !CategoryMatchingEffectPredicate( _effect, _entity ) )
				return false;

			//Targeted effect check against living target (if possible)
            var targetEffect = _effect as ITargetEffect;
			if( targetEffect != null )
			{
				Character character = targetEffect.TargetEntityId.TryGetEntity<Character>();
				if( character != null )
				{
					return !character.GetIsDead();
				}
			}
			
            return true;
        }

        /// <summary>
        /// Mandatory triggers pass whatever the entity's current category; others must match it.
        /// </summary>
        public static bool CategoryMatchingTriggerPredicate( ITrigger _trigger, IRulesCarrier _entity )
        {
            return _trigger.IsMandatory || _trigger.GetIsCategoryMatching(_entity);
        }

        /// <summary>
        /// Ignores the entity and reports the trigger's own condition.
        /// </summary>
        public static bool TriggerConditionTriggerPredicate( ITrigger _trigger, IRulesCarrier _entity )
        {
            return _trigger.TriggerCondition;
        }

        /// <summary>
        /// Passes mandatory triggers only, ignoring the entity.
        /// </summary>
        public static bool MandatoryTriggerPredicate( ITrigger _trigger, IRulesCarrier _entity )
        {
            return _trigger.IsMandatory;
        }

        /// <summary>
        /// Only triggers implementing IActivityConditionTrigger can pass, and then only while
        /// ActivityCondition is set and the category matches. The category check runs last, after
        /// the flag test.
        /// </summary>
        public static bool ActivityConditionTriggerPredicate( ITrigger _trigger, IRulesCarrier _entity )
        {
            var activityConditionTrigger = _trigger as IActivityConditionTrigger;
            return activityConditionTrigger != null &&
                   activityConditionTrigger.ActivityCondition &&
                   _trigger.GetIsCategoryMatching(_entity);
        }

        public static bool CategoryMatchingEffectPredicate( IEffect _effect, IRulesCarrier _entity )
        {
            return _effect.GetIsCategoryMatching(_entity);
        }

        #endregion
         
        /// <summary>
        /// Looks up the entity's rule of the given type and lets it evaluate its triggers with
        /// _predicate, also reporting the availability flags.
        /// </summary>
        public static bool IsFulfilled( IRulesCarrier _entity, Enum<RuleTypes> _ruleType, Predicate<ITrigger, IRulesCarrier> _predicate, out ESkillAvailabilityFlags _availabilityFlags )
        {
            return _entity.Rules.RulesCollection.GetRule( _ruleType ).IsFulfilled( _entity, _predicate, out _availabilityFlags );
        }
        /// <summary>
        /// Same lookup as IsFulfilled, but asks the rule whether its activity conditions hold.
        /// </summary>
        public static bool MeetsActivityConditions( IRulesCarrier _entity, Enum<RuleTypes> _ruleType, out ESkillAvailabilityFlags _availabilityFlags )
        {
            return _entity.Rules.RulesCollection.GetRule(_ruleType).MeetsActivityConditions(_entity, out _availabilityFlags);
        }

        /// <summary>
        /// Collects effect instances from every rule at frequencies 0 to _frequency that matches
        /// the entity's current category flags. Rules at frequency 0 always run and mark their rule
        /// type. At higher frequencies a rule runs only if no frequency-0 rule of its type ran in
        /// this call. With _frequency 2, a type that has a frequency-0 rule is skipped at 1 and 2,
        /// while a type found only at frequency 1 runs there. Instances are appended to
        /// _effectInstances, which is not cleared here.
        /// </summary>
        public static void ApplyRules( IRulesCarrier _entity, ETriggerFrequency _frequency, BBList<IEffectInstance> _effectInstances )
        {
            RulesCollection rulesCollection = _entity.Rules.RulesCollection;
            // Rule types are added as definitions are read, so the table grows with them.
            if (s_RulesSet.Length < Enum<RuleTypes>.Count)
                s_RulesSet = new bool[Enum<RuleTypes>.Count];

            // Reset effects set flag
            for ( int i = 0; i < s_RulesList.Count; ++i )
            {
                // Only entries marked by the previous call are reset, found through s_RulesList,
                // instead of clearing the whole table.
                s_RulesSet[(int)s_RulesList[i]] = false;
            }
            s_RulesList.Clear();

            IRule rule = null;
            int count = 0;
            ETriggerCategoryFlags categoryFlags = _entity.Rules.CurrentTriggerCategoryFlags;
            // Iterate through each trigger frequency starting at the provided frequency
            // Call TriggerTypes that have the top frequency provided and below if the TriggerType effects haven't been set yet
            for ( int frequency = 0; frequency <= (int)_frequency; ++frequency )
            {
                // Counts and indexes are per frequency and filtered by the category flags read
                // once before the loop.
                count = rulesCollection.GetCount( (ETriggerFrequency)frequency, categoryFlags );
                for ( int i = 0; i < count; ++i )
                {
                    rule = rulesCollection.GetRule( (ETriggerFrequency)frequency, categoryFlags, i );
                    bool effectsNotSet = !s_RulesSet[(int)rule.Type];

                    // Only apply effects if the current triggerType frequency is the one provided or below and these trigger effects haven't been set yet
                    if( frequency == 0 || effectsNotSet )
                    {
                        // Only frequency-0 rules mark their type, and only the first rule of each
                        // type adds it to s_RulesList, so the list holds no duplicates. Rules at
                        // higher frequencies never mark, so several unmarked rules of one type at
                        // frequency 1 all run.
                        if ( frequency == 0 && effectsNotSet )
                        {
                            // For triggers that have the top frequency, let them reset their matching flags
                            s_RulesSet[(int)rule.Type] = true;
                            s_RulesList.Add( rule.Type );
                        }

                        // The shared scratch list must be empty before each rule fills it, or the
                        // previous rule's effects would be applied again.
                        Engine.Helpers.ClearIfNotEmpty( s_Effects );

                        // The rule's stat values stay applied for the lifetime of this handle, and
                        // the rule's effects are gathered and instantiated with it inside the
                        // block. The using statement disposes the handle even if an effect throws.
                        using( IBuffedStatsCollectionHandle statHandle = rule.StatValueCollection.Apply( _entity as ISuperBuffsStatsCarrier ) )
                        {
                            rule.Apply( _entity, s_Effects );

                            for ( int i1 = 0; i1 < s_Effects.Count; ++i1 )
                            {
                                IEffectInstance effect = s_Effects[i1].Apply( _entity, statHandle );
                                // An effect may produce no instance; null results are dropped.
                                if ( effect != null )
                                {
                                    _effectInstances.Add( effect );
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Valueprocessors

        #region Generic value types

        #region fixed

        /// <summary>
        /// _value must box an int, since unboxing needs the exact type. The factor stat goes
        /// through FloatToFixed before the multiply, so the result is _value plus the converted
        /// factor times the hireling level, with no rounding afterwards.
        /// </summary>
        public static object LinearHirelingLevelValueProcessor_fixed( IEntity _creator, IBuffedStatsCollectionHandle _stats, object _value, EStatType _statType )
        {
            int scalingFactor = MissionMathHelper.FloatToFixed( _stats.Get_float( _statType ) );

            return (int)_value + ( scalingFactor * HirelingLevel );
        }

        #endregion

        #region float

        /// <summary>
        /// _value must box a float. Example: value 2.0, factor 0.25 and hireling level 4 give 2.0 +
        /// 1.0 = 3.0. With no hireling the level is 0 and the value comes back unchanged.
        /// </summary>
        public static object LinearHirelingLevelValueProcessor_float( IEntity _creator, IBuffedStatsCollectionHandle _stats, object _value, EStatType _statType )
        {
            float scalingFactor = _stats.Get_float( _statType );

            return (float)_value + ( scalingFactor * HirelingLevel );
        }

        /// <summary>
        /// The numbered wrappers fix the factor stat to Rule_HirelingLevelFactor_1 through _4, so
        /// each one fits the three-argument processor shape.
        /// </summary>
        public static object LinearHirelingLevelValueProcessor1_float( IEntity _creator, IBuffedStatsCollectionHandle _stats, object _value )
        {
            return LinearHirelingLevelValueProcessor_float( _creator, _stats, _value, EStatType.Rule_HirelingLevelFactor_1 );
        }

        public static object LinearHirelingLevelValueProcessor2_float( IEntity _creator, IBuffedStatsCollectionHandle _stats, object _value )
        {
            return LinearHirelingLevelValueProcessor_float( _creator, _stats, _value, EStatType.Rule_HirelingLevelFactor_2 );
        }

        public static object LinearHirelingLevelValueProcessor3_float( IEntity _creator, IBuffedStatsCollectionHandle _stats, object _value )
        {
            return LinearHirelingLevelValueProcessor_float( _creator, _stats, _value, EStatType.Rule_HirelingLevelFactor_3 );
        }

        public static object LinearHirelingLevelValueProcessor4_float( IEntity _creator, IBuffedStatsCollectionHandle _stats, object _value )
        {
            return LinearHirelingLevelValueProcessor_float( _creator, _stats, _value, EStatType.Rule_HirelingLevelFactor_4 );
        }

        #endregion

        #region int

        /// <summary>
        /// _value must box an int. The scaled amount is truncated toward zero before adding: value
        /// 10, factor 1.5 and level 3 give 10 + (int)4.5 = 14, while factor -1.5 gives 10 - 4 = 6.
        /// </summary>
        public static object LinearHirelingLevelValueProcessor_int( IEntity _creator, IBuffedStatsCollectionHandle _stats, object _value, EStatType _statType )
        {
            float scalingFactor = _stats.Get_float( _statType );

            return (int)_value + (int)( scalingFactor * HirelingLevel );
        }

        public static object LinearHirelingLevelValueProcessor1_int( IEntity _creator, IBuffedStatsCollectionHandle _stats, object _value )
        {
            return LinearHirelingLevelValueProcessor_int( _creator, _stats, _value, EStatType.Rule_HirelingLevelFactor_1 );
        }

        public static object LinearHirelingLevelValueProcessor2_int( IEntity _creator, IBuffedStatsCollectionHandle _stats, object _value )
        {
            return LinearHirelingLevelValueProcessor_int( _creator, _stats, _value, EStatType.Rule_HirelingLevelFactor_2 );
        }

        public static object LinearHirelingLevelValueProcessor3_int( IEntity _creator, IBuffedStatsCollectionHandle _stats, object _value )
        {
            return LinearHirelingLevelValueProcessor_int( _creator, _stats, _value, EStatType.Rule_HirelingLevelFactor_3 );
        }

        public static object LinearHirelingLevelValueProcessor4_int( IEntity _creator, IBuffedStatsCollectionHandle _stats, object _value )
        {
            return LinearHirelingLevelValueProcessor_int( _creator, _stats, _value, EStatType.Rule_HirelingLevelFactor_4 );
        }
        #endregion

        #endregion

        #region int turn count

        /// <summary>
        /// Uses the same truncating rule as the int value processor, applied to a turn count: 2
        /// turns, factor 0.5 and level 3 give 2 + (int)1.5 = 3.
        /// </summary>
        public static int LinearHirelingLevelTurnCountProcessor( IEntity _creator, IBuffedStatsCollectionHandle _stats, int _turnCount, EStatType _statType )
        {
            float scalingFactor = _stats.Get_float( _statType );
            return _turnCount + (int)( scalingFactor * HirelingLevel );
        }

        /// <summary>
        /// Uses the factor stat Rule_HirelingLevelFactor_1; the 2 to 4 variants differ only in the
        /// stat.
        /// </summary>
        public static int LinearHirelingLevelTurnCountProcessor1( IEntity _creator, IBuffedStatsCollectionHandle _stats, int _turnCount )
        {
            return LinearHirelingLevelTurnCountProcessor( _creator, _stats, _turnCount, EStatType.Rule_HirelingLevelFactor_1 );
        }

        public static int LinearHirelingLevelTurnCountProcessor2( IEntity _creator, IBuffedStatsCollectionHandle _stats, int _turnCount )
        {
            return LinearHirelingLevelTurnCountProcessor( _creator, _stats, _turnCount, EStatType.Rule_HirelingLevelFactor_2 );
        }

        public static int LinearHirelingLevelTurnCountProcessor3( IEntity _creator, IBuffedStatsCollectionHandle _stats, int _turnCount )
        {
            return LinearHirelingLevelTurnCountProcessor( _creator, _stats, _turnCount, EStatType.Rule_HirelingLevelFactor_3 );
        }

        public static int LinearHirelingLevelTurnCountProcessor4( IEntity _creator, IBuffedStatsCollectionHandle _stats, int _turnCount )
        {
            return LinearHirelingLevelTurnCountProcessor( _creator, _stats, _turnCount, EStatType.Rule_HirelingLevelFactor_4 );
        }

        #endregion

        #region Stats manipulation

        /// <summary>
        /// Finds which factor stat scales _statType by searching the four value-list stats for its
        /// ordinal. The first match wins, and Invalid is returned when no list holds it.
        /// </summary>
        public static EStatType GetHirelingScalingFactorStat( IReadonlyStatValueCollection _stats, EStatType _statType )
        {
            // Iterate over the 4 (_1 to _4) hireling level scaling stats
            for ( int i = 81; i <= 84; ++i )
            {
                IReadonlyStatCollectionValue hirelingLevelValueStats = _stats.GetReadonlyStatCollectionValue( (EStatType)i );

                // Iterate over each "hirelingLevelValue" stat in the collection
                for ( int j = 0; j < hirelingLevelValueStats.Count; ++j )
                {
                    // Entries are stored as int stat ordinals, hence the comparison against the
                    // enum's int value. A match found while reading ordinal 82 maps to 77 + 82 -
                    // 81 = 78.
                    if( hirelingLevelValueStats.Get_int( j ) == (int)_statType )
                    {
                        // The hireling level factor stats have the same alignment as the hireling level value stats
                        // If we find that the stat is included in a group of "hirelingLevelValue" we can infer which "hirelingLevelFactor" to use from the index (_#)
                        return (EStatType)( 77 + i - 81 );
                    }
                }
            }

            return EStatType.Invalid;
        }

        /// <summary>
        /// Returns the base number plus factor times _hirelingLevel when the stat belongs to a
        /// scaling group, and the base unchanged otherwise. Example: base 10, factor 0.5 and level
        /// 4 give 12. The level is passed in here, not read from the hireling definition.
        /// </summary>
        public static float GetScaledRuleStatValue( IReadonlyStatValueCollection _stats, EStatType _statType, int _hirelingLevel )
        {
            float baseValue = _stats.GetReadonlyStatValue( _statType ).Value_number;
            EStatType scaleFactorStat = GetHirelingScalingFactorStat( _stats, _statType );

            if ( scaleFactorStat == EStatType.Invalid )
                return baseValue;

            float scalingFactor = _stats.Get_float( scaleFactorStat );
            return baseValue + ( scalingFactor * _hirelingLevel );
        }

        /// <summary>
        /// Read from the current hireling definition's Player_ItemPower stat on every access. It is
        /// 0 when no hireling definition exists, so every processor then adds nothing.
        /// </summary>
        private static int HirelingLevel
        {
            get
            {
                IAvatarDefinition hireling = Singleton<Definitions.AvatarData>.Instance.GetHirelingDefinition();
                return hireling != null ? hireling.Get_int( EStatType.Player_ItemPower ) : 0;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Scratch list reused for each rule in ApplyRules and emptied before each rule fills it.
        /// </summary>
        private static readonly BBList<IEffect> s_Effects = new BBList<IEffect>();

        /// <summary>
        /// Rule types marked in s_RulesSet during the last ApplyRules, kept so the next call can
        /// unmark just those.
        /// </summary>
        private static readonly BBSimpleList<Enum<RuleTypes>> s_RulesList = new BBSimpleList<Enum<RuleTypes>>( 0 );

        /// <summary>
        /// Indexed by rule type ordinal and grown in ApplyRules when more rule types exist than
        /// slots. A new array starts all false, so no stale marks survive a resize.
        /// </summary>
        private static bool[] s_RulesSet = new bool[Enum<RuleTypes>.Count];
    }
}
