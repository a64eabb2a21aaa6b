/*
 * Grants the owner the EagleEye boolean buff for the time set by Rule_SkillDuration. Two mandatory
 * triggers with negative sign block the rule while the owner is in any listed movement or
 * cut-control state, or while it is exposed. A third trigger, marked as an activity condition
 * only, keeps the rule active while the owner walks or hides.
 */
using System.Collections.Generic;
using AcierProtocol;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    public class EagleVisionRule : SkillRuleBase<PlayerCharacter>
    {
        public EagleVisionRule(IRuleDefinition _definition, IList<float> _parameters) : base(_definition, _parameters)
        {
            ActivateCategoryCheckDuringActivity(null);

            // The negative sign makes these listed states prevent activation, and
            // ActivityCondition applies that check while the rule is active too.
            AddMandatoryTrigger(new CharacterMainStateTrigger<PlayerCharacter, ISkillPayload>(this, SkillFrequency,
                SkillCategories, ETargetSource.RuleOwner, (int) EStateType.Movable_TestBeingAnimated,
                (int) EStateType.Movable_BeingMoved, (int) EStateType.Movable_BeingThrown,
                (int) EStateType.PlayerMain_LeavingActionZone, (int) EStateType.PlayerMain_ControlModeCut,
                (int) EStateType.PlayerMain_CuttedControlExecuteAction, (int) EStateType.PlayerMain_CuttedControlSwitchTargets,
                (int) EStateType.PlayerMain_CuttedControlTraverseTarget)
                {Sign = ETriggerSign.Negative, ActivityCondition = true});
            
            AddMandatoryTrigger(new AssassinExposedTrigger(this, SkillFrequency, SkillCategories)
                {Sign = ETriggerSign.Negative, ActivityCondition = true});

            // Sets TriggerCondition to false, so this check cannot start the skill and only
            // governs whether it stays active.
            AddTrigger(new TargetPredicateSkillTrigger<PlayerCharacter, ISkillPayload>(this, SkillFrequency,
                SkillCategories, ETargetSource.RuleOwner, CheckAbortEagleVision)
                {ActivityCondition = true, TriggerCondition = false});

            AddEffect(new BuffSkillEffect<PlayerCharacter, ISkillPayload>(this, ETargetSource.RuleOwner,
                new BooleanOrBuffGenerator(EBuffType.EagleEye, StatValueCollection,
                    StatTypes.EStatType.Rule_SkillDuration, StatTypes.EStatType.Invalid, StatTypes.EStatType.Invalid)
                {Value = true}));
        }
        
        /// <summary>
        /// Walking speed or any hiding state counts as the proper profile.
        /// </summary>
        private static bool HasProperProfileSpeed(PlayerCharacter _playerCharacter)
        {
            return _playerCharacter.GetSpeed() == EMovementSpeed.Walk || _playerCharacter.GetIsHiding();
        }

        /// <summary>
        /// Ignores the stats and the target and checks only the owner's speed and hiding state.
        /// </summary>
        private bool CheckAbortEagleVision(PlayerCharacter _playerCharacter, IBuffedStatsCollectionHandle stats, 
            EntityId targetId)
        {
            return HasProperProfileSpeed(_playerCharacter);
        }
    }
}
