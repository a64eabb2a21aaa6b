/*
 * Lets a player character distract enemies in one of two ways. While roaming or being chased it
 * throws coins: the throw animation starts at once, and an area effect runs when the animation
 * reaches its reaction point. While hidden in an object, in a patrol or in a stalking zone, it
 * applies a sweet music buff, with FX, to the closest enemy in range, and a patrol that hides the
 * player is sent on a sidetrack. IsAllowed and SweetMusicPredicate read the same state machines to
 * decide which path applies. PrepareEffect fills the buff's payload with the target enemy before
 * the buff runs.
 */
using System.Collections.Generic;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.RuleData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using Assets.Scripts.Mission.Logic.RuleSystem.Effects;
using Assets.Scripts.Mission.Logic.RuleSystem.Triggers;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using SharedBaseLib.Core;
using UnityEngine;
using Patrol = Assets.Scripts.Mission.Logic.Entities.Patrol;

namespace Assets.Scripts.Mission.Logic.RuleSystem.Rules
{
    using HidingInPatrolPayload = StateMachines.PlayerMain.HidingInPatrolState.HidingInPatrolPayload;
    
    /// <summary> A distraction rule for throwing coins if pursued. </summary>
    public class DistractionRule : SkillRuleBase<PlayerCharacter>
    {
        /// <summary>
        /// Categories given to both coin-throw effects, joining the chased and roaming flags.
        /// </summary>
        private const ETriggerCategoryFlags CatDistraction = ETriggerCategoryFlags.BeingChased | ETriggerCategoryFlags.Roaming;
        private const ETriggerCategoryFlags CatSweetMusic = ETriggerCategoryFlags.HidingInObject | ETriggerCategoryFlags.HidingInPatrol;
        /// <summary>
        /// Kept so PrepareEffect can pick out the buff by reference and give it an enemy payload
        /// before it is prepared.
        /// </summary>
        private readonly ISkillEffect m_sweetMusicEffect;

        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="_ruleDefinition">Rule definition.</param>
        public DistractionRule(IRuleDefinition _ruleDefinition, IList<float> _parameters)
            : base(_ruleDefinition, _parameters)
        {
            // Activation gate: IsAllowed reads the target's main and stalking-zone state machines
            // together with the hiding-spot stat.
            AddTrigger(new TargetPredicateSkillTrigger<PlayerCharacter, ISkillPayload>(
                this,
                SkillFrequency,
                SkillCategories,
                ETargetSource.RuleOwner,
                IsAllowed));

            // Picks the closest enemy within the range from RangeGetter, but only while
            // SweetMusicPredicate holds; the cast assumes the carrier is a PlayerCharacter.
            AddTrigger(new ClosestEnemyInRangeTrigger(
                this,
                SkillFrequency,
                SkillCategories,
                RangeGetter){
                    Predicate = (ITrigger trigger, IRulesCarrier rulesCarrier, IBuffedStatsCollectionHandle stats) =>
                                SweetMusicPredicate((PlayerCharacter) rulesCarrier)});

            // Not added as an effect directly; the animator wrapper below runs it, so the area
            // effect waits for the coin-throw animation event.
            var effectList = new BBList<IEffect>
            {
                new GreedyAreaSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(this, ETargetSource.RuleOwner)
            };

            // Starts the throw animation and state change; like the wrapper below, it is skipped
            // while the owner is stalking.
            AddEffect(new ActionSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(
                this,
                ETargetSource.RuleOwner,
                OnThrowCoins)
            {
                Categories = CatDistraction, 
                Predicate = AssassinIsNotStalking
            });

            // Runs effectList when the upper-body coin-throw state machine raises ReactionStart,
            // so the area effect lines up with the animation that OnThrowCoins created.
            AddEffect(new AnimatorListeningSkillEffectsWrapper<PlayerCharacter, IEntityIdSkillPayload>(
                this,
                ETargetSource.RuleOwner,
                effectList,
                false,
                AnimatorEventType.ReactionStart,
                AnimationTaskManager.ELayer.UpperBody,
                AnimationStateMachineHashes.StateMachine_CoinThrow){  
                Categories = CatDistraction, 
                Predicate = AssassinIsNotStalking
            });

            // Only under the HidingInPatrol category, which makes the patrol hiding the player
            // take a sidetrack.
            AddEffect(new ActionSkillEffect<PlayerCharacter, ISkillPayload>(
                this,
                ETargetSource.RuleOwner,
                OnSweetMusicInPatrol)
            {
                Categories = ETriggerCategoryFlags.HidingInPatrol
            });

            // Targets the payload entity, which PrepareEffect sets to the closest enemy or to
            // InvalidId when there is none.
            m_sweetMusicEffect = AddEffect(new BuffSkillEffect<PlayerCharacter, IEntityIdSkillPayload>(
                this,
                ETargetSource.Payload,
                BuffHelpers.MakeSweetMusicBuffGenerator(StatValueCollection))
            {  
                IsAbortable = true, 
                Predicate = (IEffect _effect, IRulesCarrier _rulesCarrier) => 
                            SweetMusicPredicate((PlayerCharacter) _rulesCarrier)
            });

            // Spawns FX half a unit above the owner under the same predicate as the buff.
            AddEffect(new SpawnFxSkillEffect<PlayerCharacter, ISkillPayload>(
                this,
                ETargetSource.RuleOwner,
                new Vector3(0, 0.5f, 0))
            {
                Predicate = (IEffect _effect, IRulesCarrier _rulesCarrier) =>
                            SweetMusicPredicate((PlayerCharacter) _rulesCarrier)
            });
        }

        private IEffectInstance OnSweetMusicInPatrol(IEffect _effect, PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, 
            ISkillPayload _payload)
        {
            // Reads the payload that the HidingInPatrol state holds and uses its value directly,
            // so this expects the owner to be in that state.
            var hidingMachine = _entity.AssassinCharacterStateMachines.PlayerMain;
            // ReSharper disable once PossibleInvalidOperationException
            var hidingInPatrolPayload = hidingMachine.GetPayload<HidingInPatrolPayload>(StateMachines.EStateType.PlayerMain_HidingInPatrol);

            var patrol = hidingInPatrolPayload.PatrolId.GetEntity<Patrol>();
            // Adds 10 to the stat, so a Rule_SweetMusicDuration of 20 gives a sidetrack of 30.
            int duration = _stats.Get_int(StatTypes.EStatType.Rule_SweetMusicDuration) + 10;
            // The sidetrack is centred on the patrol's current position.
            patrol.PatrolComponent.StartSidetrack(patrol.Position, false, false, duration);
            
            // Returns no effect instance; the work is the sidetrack call above.
            return null;
        }

        private bool AssassinIsStalking(IEffect _effect, IRulesCarrier _entity)
        {
            // Any carrier that is not an AssassinCharacter counts as not stalking, so
            // AssassinIsNotStalking lets it through.
            bool isStalking = false;
            
            var assassin = _entity as AssassinCharacter;
            if (assassin != null)
            {
                isStalking = assassin.GetIsStalking();
            }

            return isStalking;
        }

        private bool AssassinIsNotStalking(IEffect _effect, IRulesCarrier _entity)
        {
            return !AssassinIsStalking(_effect, _entity);
        }

        private bool IsAllowed(PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId)
        { 
            // The stat holds a bit mask of hiding spots where the skill may activate.
            var hidingSpots = (EHidingSpotFlags) _stats.Get_int(StatTypes.EStatType.Rule_SweetMusicHidingSpots);
            var target = _targetEntityId.GetEntity<AssassinCharacter>();
            var playerStalkingZone = target.AssassinCharacterStateMachines.PlayerStalkingZone;
            var playerMain = target.AssassinCharacterStateMachines.PlayerMain;

            var mainState = playerMain.CurrentStateType;
            var stalkingState = playerStalkingZone.CurrentStateType;

            // The checks run in order: hiding in an object, hiding in a patrol, stalking zone,
            // then roaming or chased. A player who is both in a patrol and stalking is therefore
            // judged by the Crowd bit.
            if (mainState == StateMachines.EStateType.PlayerMain_HidingInObject)
            {
                // ReSharper disable once PossibleInvalidOperationException
                var interactingWithEntityPayLoad = playerMain.GetPayload < StateMachines.PlayerMain.InteractingWithEntityState.
                        InteractingWithEntityPayload > (StateMachines.EStateType.PlayerMain_HidingInObject);
                // The hiding entity's type selects the required bit. For example, a mask holding
                // only Bench denies activation in a Haystack.
                switch (interactingWithEntityPayLoad.EntityId.Type)
                {
                    case EntityTypes.EType.Haystack:
                        return IsSet(hidingSpots, EHidingSpotFlags.Haystack);
                    case EntityTypes.EType.Bench:
                        return IsSet(hidingSpots, EHidingSpotFlags.Bench);
                    case EntityTypes.EType.RooftopGarden:
                        return IsSet(hidingSpots, EHidingSpotFlags.RooftopGarden);
                    default:
                        // An unlisted hiding entity fails Verify and denies activation.
                        Engine.Helpers.Verify(false, "Unknown hiding spot!");
                        return false;
                }
            }

            if (mainState == StateMachines.EStateType.PlayerMain_HidingInPatrol)
            {
                return IsSet(hidingSpots, EHidingSpotFlags.Crowd);
            }

            if (stalkingState == StateMachines.EStateType.PlayerStalkingZone_Stalking)
            {
                return IsSet(hidingSpots, EHidingSpotFlags.StalkingZone);
            }

            // Roaming and being chased ignore the mask; these are the coin-throw states.
            if (mainState == StateMachines.EStateType.CombatCharacterMain_Roaming || 
                mainState == StateMachines.EStateType.PlayerMain_BeingChased)
            {
                return true;
            }

            // Any other state denies activation.
            return false; 
        }

        /// <summary>
        /// Follows the same order as IsAllowed but ignores the stat mask. It returns false when
        /// roaming or chased, so the buff, FX and enemy trigger apply only while hidden or
        /// stalking.
        /// </summary>
        private bool SweetMusicPredicate(PlayerCharacter _entity)
        {
            var playerStalkingZone = _entity.AssassinCharacterStateMachines.PlayerStalkingZone;
            var playerMain = _entity.AssassinCharacterStateMachines.PlayerMain;
            var currentStateType = playerMain.CurrentStateType;
            var stalkingState = playerStalkingZone.CurrentStateType;

            if (currentStateType == StateMachines.EStateType.PlayerMain_HidingInObject)
            {
                // ReSharper disable once PossibleInvalidOperationException
                var interactingWithEntityPayLoad = playerMain.GetPayload<StateMachines.PlayerMain.
                        InteractingWithEntityState.InteractingWithEntityPayload>(StateMachines.EStateType.PlayerMain_HidingInObject);
                switch (interactingWithEntityPayLoad.EntityId.Type)
                {
                    case EntityTypes.EType.Haystack:
                    case EntityTypes.EType.Bench:
                    case EntityTypes.EType.RooftopGarden:
                    return true;
                    default:
                        Engine.Helpers.Verify(false, "Unknown hiding spot!");
                    return false;
                }
            }

            if (currentStateType == StateMachines.EStateType.PlayerMain_HidingInPatrol)
            {
                return true;
            }

            if (stalkingState == StateMachines.EStateType.PlayerStalkingZone_Stalking)
            {
                return true;
            }

            return false;
        }

        private static bool IsSet(EHidingSpotFlags _value, EHidingSpotFlags _checkFor)
        {
            // True only if every bit of _checkFor is set. For example, Haystack|Bench checked for
            // Bench gives true.
            return (_value & _checkFor) == _checkFor;
        }

        private float RangeGetter(PlayerCharacter _entity, IBuffedStatsCollectionHandle _stats)
        {
            // Uses the same attraction-range stat that PrepareEffect uses to find the buff target.
            return _stats.Get_float(StatTypes.EStatType.Rule_AttractionRange);
        }

        private static IEffectInstance OnThrowCoins(IEffect _effect, PlayerCharacter _playerCharacter, 
            IBuffedStatsCollectionHandle _stats, EntityId _targetEntityId, IEntityIdSkillPayload _entityIdSkillPayload)
        {
            _playerCharacter.PlayerEventHandler.OverrideResetPathOnCancel();
            // The throw point is the owner's position offset by the zone direction from
            // GreedyAreaSkillEffect.
            Vector3 dir = GreedyAreaSkillEffect<PlayerCharacter, IEntityIdSkillPayload>.ComputeZoneDirection();
            var pos = new SimplePositionProvider(_playerCharacter.Position + dir);
            _playerCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskThrowCoins(pos);
            
            // Outside combat, PlayerMain waits in Generic_WaitingForAnim until the upper-body
            // ThrowCoins task ends, with Roaming passed for both follow-up states.
            if (!_playerCharacter.GetIsInCombat())
            {
                StateMachines.DelayState.EnterCallbackDelayState(
                    _playerCharacter.AssassinCharacterStateMachines.PlayerMain, 
                    StateMachines.EStateType.Generic_WaitingForAnim, 
                    StateMachines.EStateType.CombatCharacterMain_Roaming,
                    StateMachines.EStateType.CombatCharacterMain_Roaming, 
                    AnimationTaskType.ThrowCoins, 
                    AnimationTaskManager.ELayer.UpperBody);
            }
            
            return null;
        }
        
        protected override void PrepareEffect(PlayerCharacter _entity, IEffect _effect)
        {
            // Only the buff gets a custom payload; every other effect is prepared by the base
            // class.
            if (_effect == m_sweetMusicEffect)
            {
                ISkillEffect skillEffect = Engine.Helpers.Cast<ISkillEffect>(_effect);
                // A fresh stats handle is applied to the owner and disposed once the range has
                // been read.
                using (IBuffedStatsCollectionHandle stats = StatValueCollection.Apply(_entity))
                {
                    var attractionRange = stats.Get_float(StatTypes.EStatType.Rule_AttractionRange);
                    var enemyCharacter = _entity.GetClosestEnemyThreateningOrNormal(attractionRange);
                    // With no enemy in range, the payload carries InvalidId.
                    var entityId = enemyCharacter != null ? enemyCharacter.Id : EntityId.InvalidId;
                    skillEffect.Payload = new EntityIdSkillPayload(entityId);
                }
                skillEffect.Prepare(_entity);
            }
            else
            {
                base.PrepareEffect(_entity, _effect);
            }
        }
    }
}
