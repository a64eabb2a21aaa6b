/*
 * Decides and starts what the assassin does when the player taps, double-taps or selects
 * something: stealth kills from hideouts, enemy selection and combat approach, crowd patrols,
 * non-combat NPCs and interactable objects, and then merchant, mission-delivery, codex, parcour
 * and patrol interactions. The predicates chain downward. Approach checks (valid reason plus
 * reachability) rely on interact checks (assassin state plus the target's own CanInteract), and
 * these rely on IsInteractionPrevented. Approaches are handed to the AssassinApproachingTarget
 * state machine, while interactions change PlayerMain, often through DelayState so the state
 * returns after an animation. The injected selection provider holds the current selection, and
 * Update rewrites it and its icon after selection changes.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Audio;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using Assets.Scripts.Mission.Logic.RuleSystem;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Motion;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Mission.Selection;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using SolraDor.Messenger;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Components
{
    /// <summary>
    /// Component on the assassin entity. Entity is cast to AssassinCharacter on every access, so it
    /// only works on that entity type.
    /// </summary>
    [EnableDebug(typeof(DebugSettingsEnableAssassinInteractionDebugLines))]
    public class AssassinInteraction : Component
    {
        //-----------------------------------------------------------------------------
        // Public
        //-----------------------------------------------------------------------------

        public AssassinInteraction(IEntity _entity, ISelectionProvider _selectionProvider)
            : base(_entity)
            => m_SelectionProvider = _selectionProvider;

        /// <summary>
        /// The ordering slot comes from LogicConstants.ComponentPriorities, cast to int for the
        /// base override.
        /// </summary>
        public override int Priority => (int)LogicConstants.ComponentPriorities.AssassinInteraction;

        /// <summary>
        /// Loads the shared TargetApproacher with the assassin as mover, sprint speed and a
        /// distance window from 0 to float.MaxValue, then reads IsTargetReachable. Each call
        /// overwrites the approacher's data, so the answer applies only to the id just passed.
        /// </summary>
        public bool CanReachEntity(EntityId _entityId)
        {
            s_TargetApproacher.SetData(AssassinCharacter.Id,
                _entityId,
                AcierProtocol.EMovementSpeed.Sprint,
                0.0f,
                float.MaxValue);
            return s_TargetApproacher.IsTargetReachable;
        }

        /// <summary>
        /// Replays the tap on the current approach target when the buffed approach skill for the
        /// current reason exists and is not slot-activated. Example: an ActivationType without the
        /// Slots bit masks to 0 and the tap is replayed; a Slots skill or no skill leaves the
        /// approach alone. The freeze flag is raised just for the duration of that re-tap and
        /// lowered after it.
        /// </summary>
        public void Reevaluate()
        {
            var reason = AssassinApproachingTarget.Reason;
            var skillDef = SolraDor.Utils.Singleton<Definitions.SkillData>.Instance.GetBuffedApproachSkillDefinition(reason, AssassinCharacter);
            if ((skillDef != null) && ((skillDef.ActivationType & ESkillActivationType.Slots) == 0))
            {
                AssassinApproachingTarget.FreezeStartApproachingStatus = true;
                TapEntity(AssassinApproachingTarget.TargetId);
                AssassinApproachingTarget.FreezeStartApproachingStatus = false;
            }
        }

        /// <summary>
        /// Commits to a combat approach only when the target is a living character, combat approach
        /// is possible, and that same character is already the selection. The first tap (see
        /// TapEntity) is what selects an enemy, so this second tap on it starts the attack.
        /// </summary>
        public bool DoubleTapEntity(EntityId _targetId)
        {
            var target = _targetId.TryGetEntity<Character>();
            if ((target != null) &&
                !target.GetIsDead() &&
                CanApproachNpc(_targetId, EInteractionReason.Combat) &&
                (m_SelectionProvider.Selection != null) && (m_SelectionProvider.Selection.Id==_targetId))
            {
                return ApproachNpc(_targetId, EInteractionReason.Combat);
            }

            return false;
        }

        /// <summary>
        /// Selects an enemy without approaching it. With an existing selection and no forced
        /// replace, the new enemy is refused in two cases. It is refused when the current one is
        /// nearer the player and _onlyIfNewIsCloser is set. It is also refused when the two enemies
        /// stand closer together than _minDistanceToOtherSelection. Example: current at 4 units and
        /// new at 6 is refused; current at 6 and new at 4 but only 1.5 apart with a minimum of 2 is
        /// also refused. Non-enemies always return false.
        /// </summary>
        public bool SelectEntity(EntityId _targetId,
                                 bool     _foreceReplace = false,
                                 float    _minDistanceToOtherSelection = 0.0f,
                                 bool     _onlyIfNewIsCloser = true)
        {
            var enemy = _targetId.TryGetEntity<EnemyCharacter>();
            if (enemy != null)
            {
                if (m_SelectionProvider.Selection != null && !_foreceReplace)
                {
                    // Assassin won't select if 2 entities are too close (eg for Counter Action 1), or if the current one is closer
                    var assassinToOldMagnitude = (m_SelectionProvider.Selection.Position - LogicMain.PlayerEntity.Position).magnitude;
                    var assassinToNewMagnitude = (enemy.Position - LogicMain.PlayerEntity.Position).magnitude;
                    var oldToNewMagnitude = (m_SelectionProvider.Selection.Position - enemy.Position).magnitude;

                    if (_onlyIfNewIsCloser && assassinToOldMagnitude < assassinToNewMagnitude)
                    {
                        return false;
                    }

                    if (oldToNewMagnitude < _minDistanceToOtherSelection)
                    {
                        return false;
                    }
                }

                // The reason is evaluated before the selection changes, and the selection is set
                // only when that reason can be used for an approach.
                var reason = AssassinApproachingTarget.EvaluateInteractionReason(_targetId);
                if (CanApproachNpc(_targetId, reason))
                {
                    m_SelectionProvider.Selection = enemy;

                    // The selection is read back after assigning, and Update refreshes the icon
                    // only if the provider holds the enemy. True is returned once the approach
                    // check passed either way.
                    if (m_SelectionProvider.Selection == enemy)
                    {
                        Update(enemy.Id);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves a tap in a fixed order. Hideout stealth kills come first (haystack, rooftop
        /// garden, bench), then crowd members redirected to their patrol, then other characters by
        /// evaluated reason, then patrols, then interactable objects. The first branch that applies
        /// decides the result, and false means nothing was started or selected.
        /// </summary>
        public bool TapEntity(EntityId _targetId)
        {
            //-------------------------------------------------
            if (AssassinCharacter.GetIsInHaystack())
            {
                // Each hideout manager supplies its own kill callback. StartStealthKill runs it
                // and records the stealth assassination only when it reports success.
                return StartStealthKill(SolraDor.Utils.Singleton<HotspotService>.Instance.HaystackManager.OnKillFromHideout, _targetId);
            }
            else if (AssassinCharacter.GetIsInRooftopGarden())
            {
                return StartStealthKill(SolraDor.Utils.Singleton<HotspotService>.Instance.RooftopGardenManager.OnKillFromHideout, _targetId);
            }
            else if (AssassinCharacter.GetIsOnBench())
            {
                return StartStealthKill(SolraDor.Utils.Singleton<HotspotService>.Instance.BenchManager.OnKillFromHideout, _targetId);
            }

            //-------------------------------------------------
            var character = _targetId.TryGetEntity<Character>();
            // Crowd members are not targets themselves: a tap recurses into TapEntity with the
            // patrol's id. A crowd member without a patrol skips the character branch and falls
            // through to the patrol and object checks with its own id.
            if (character is CrowdCharacter crowd)
            {
                if (crowd.Patrol is { } crowdPatrol)
                {
                    return TapEntity(crowdPatrol.Id);
                }
            }
            else if (character != null)
            {
                // Compute best interaction reason that could be taken with this character
                var reason = AssassinApproachingTarget.EvaluateInteractionReason(_targetId);

                // Invalid means no action fits this character, so the tap ends before any
                // reachability query.
                if (reason == EInteractionReason.Invalid)
                {
                    return false;
                }

                // A selected skill aimed at this character is tried first. If it does not trigger,
                // the tap continues down the normal approach path with the same reason.
                if (reason == EInteractionReason.TriggerSelectedSkill)
                {
                    if (AssassinCharacter.TriggerSelectedSkill(new EntityIdSkillPayload(_targetId)))
                    {
                        return true;
                    }
                }

                if (CanApproachNpc(_targetId, reason))
                {
                    switch (character)
                    {
                        // Enemies take two taps. A tap on an enemy that is not yet selected only
                        // selects it and refreshes the icon. A tap on the already selected enemy
                        // either hands it to the courtesans, clearing the selection first, or
                        // starts the approach with the evaluated reason.
                        case EnemyCharacter enemy:
                            if (m_SelectionProvider.Selection != null && m_SelectionProvider.Selection.Id == _targetId)
                            {
                                if (reason == EInteractionReason.LetCourtesansSeduce)
                                {
                                    m_SelectionProvider.Selection = null;

                                    EnterLetCourtesansSeduce(enemy);
                                    return true;
                                }
                                else
                                {
                                    return ApproachNpc(_targetId, reason);
                                }
                            }
                            // The character replaces any previous selection, and true is returned
                            // whether or not the provider kept it.
                            m_SelectionProvider.Selection = character;

                            if (m_SelectionProvider.Selection == character)
                            {
                                Update(enemy.Id);
                            }

                            return true;
                        // Non-combat characters are approached on the first tap, and any current
                        // selection is cleared.
                        case InteractionCharacter: // Non Combat character (carriers, indigents, merchants)
                            m_SelectionProvider.Selection = null;
                            return ApproachNpc(_targetId, reason);
                    }
                }

                // Other character types, or a reason that cannot be approached, end here with
                // false. Characters never reach the patrol and object checks below.
                return false;
            }

            //-------------------------------------------------
            if (_targetId.TryGetEntity<Entities.Patrol>() is { } patrol)
            {
                var reason = AssassinApproachingTarget.EvaluateInteractionReason(patrol.Id);
                // Patrols also need an empty hiding spot in their formation; see
                // CanApproachPatrol.
                if (CanApproachPatrol(patrol.Id, reason))
                {
                    return ApproachPatrol(patrol, reason);
                }
            }

            if (_targetId.TryGetEntity<InteractableObject>() is { } interactableObject)
            {
                var reason = AssassinApproachingTarget.EvaluateInteractionReason(_targetId);
                // An object is accepted when either it or one of its interaction locators is
                // reachable, and the approach then targets the closest reachable locator.
                if (CanApproachInteractableObject(_targetId, reason))
                {
                    return ApproachInteractableObject(interactableObject, reason);
                }
            }

            return false;
        }

        /// <summary>
        /// Leaving an approach is allowed unless it is a combat approach with a valid target. That
        /// case is allowed only while the assassin is more than 5 units away. The value compared is
        /// the plain distance (magnitude). Example: 7 units away gives true, 3 units gives false.
        /// </summary>
        public bool CanStopApproaching
        {
            get
            {
                bool _can = true;
                if ((AssassinApproachingTarget.TargetId != EntityId.InvalidId) && (AssassinApproachingTarget.Reason == EInteractionReason.Combat))
                {
                    var _character = AssassinApproachingTarget.TargetId.GetEntity<Character>();
                    float squaredDistance = (_character.Position - AssassinCharacter.Position).magnitude;
                    //we can cancel combat entry if we are still far from npc
                    _can = squaredDistance > 5.0f;
                }
                return _can;
            }
        }

        /// <summary>
        /// Issues a stop only when there is a target and CanStopApproaching agrees. _stopMoving is
        /// forwarded to the approaching state machine, and the return tells whether a stop was
        /// issued.
        /// </summary>
        public bool StopApproaching(bool _stopMoving = true)
        {
            var commandExecuted = false;
            if (AssassinApproachingTarget.TargetId != EntityId.InvalidId && CanStopApproaching)
            {
                AssassinApproachingTarget.Stop(_stopMoving);
                commandExecuted = true;
            }
            return commandExecuted;
        }

        /// <summary>
        /// Needs a valid reason, permission to interact, and reachability of either the object
        /// itself or its closest locator. The locator search runs only when the object itself is
        /// not reachable.
        /// </summary>
        public bool CanApproachInteractableObject(EntityId _objectId, EInteractionReason _reason)
        {
            return _reason != EInteractionReason.Invalid &&
                (CanInteractWithInteractableObject(_objectId) &&
                    (CanReachEntity(_objectId) || (GetClosestReachableLocator(_objectId) != null)));
        }

        /// <summary>
        /// Needs a valid reason, permission to interact, sprint reachability and, for the courtesan
        /// reason only, an enemy that can be seduced. Because &amp;&amp; short-circuits, the lookup
        /// as EnemyCharacter runs only for that reason and only after the earlier checks passed.
        /// </summary>
        public bool CanApproachNpc(EntityId _npcId, EInteractionReason _reason)
        {
            return _reason != EInteractionReason.Invalid &&
                (CanInteractWithNpc(_npcId) &&
                    CanReachEntity(_npcId) &&
                    ((_reason != EInteractionReason.LetCourtesansSeduce) || _npcId.GetEntity<EnemyCharacter>().CanBeSeduced()));
        }

        /// <summary>
        /// A patrol qualifies only while no entity occupies its formation's hiding spot. That is
        /// tested before the reachability query, so an occupied patrol never reaches
        /// TargetApproacher.
        /// </summary>
        public bool CanApproachPatrol(EntityId _patrolId, EInteractionReason _reason)
        {
            return _reason != EInteractionReason.Invalid &&
                (CanInteractWithPatrol(_patrolId)) &&
                (_patrolId.GetEntity<Entities.Patrol>().PatrolComponent.Formation.EntityAtHidingSpot == EntityId.InvalidId) &&
                CanReachEntity(_patrolId);
        }

        /// <summary>
        /// Default-category objects use the default rule, which is also allowed while chased. Other
        /// categories use the peaceful rule, which is refused while exposed and seen. In both cases
        /// the object's own CanInteract must also agree.
        /// </summary>
        public bool CanInteractWithInteractableObject(EntityId _targetId)
        {
            var interactableObject = _targetId.TryGetEntity<InteractableObject>();
            var isDefaultCategory = interactableObject.InteractableObjectDefinition.Definition.Category == EObjectCategory.Default;
            var canInteract = isDefaultCategory ? AssassinCanInteractDefault(interactableObject) : AssassinCanInteractPeaceful(interactableObject);
            return canInteract && interactableObject.CanInteract() ? true : false;
        }

        /// <summary>
        /// Chooses the rule by kind of target. Interaction characters need the peaceful rule plus
        /// their own CanInteract. Patrol ids defer to CanInteractWithPatrol. Other characters need
        /// only the default rule. Any other id returns false.
        /// </summary>
        public bool CanInteractWithNpc(EntityId _npcId)
        {
            var npc = _npcId.TryGetEntity<Character>();
            if (npc is InteractionCharacter intCh)
            {
                return AssassinCanInteractPeaceful(intCh) && intCh.CanInteract() ? true : false;
            }
            else if (_npcId.TryGetEntity<Entities.Patrol>() is { } patrol)
            {
                return CanInteractWithPatrol(patrol.Id);
            }
            else if (npc != null)
            {
                return AssassinCanInteractDefault(npc);
            }

            return false;
        }

        /// <summary>
        /// Doctor patrols count as peaceful targets and every other patrol type as a default
        /// target. PatrolHelper then adds the patrol's own conditions.
        /// </summary>
        public bool CanInteractWithPatrol(EntityId _patrolId)
        {
            var patrol = _patrolId.GetEntity<Entities.Patrol>();

            var canInteract = (patrol.PatrolDefinition.Definition.Type == EPatrolType.Doctor) ? AssassinCanInteractPeaceful(patrol) : AssassinCanInteractDefault(patrol);
            return canInteract && PatrolHelper.CanInteract(patrol);
        }

        /// <summary>
        /// Starts a non-combat NPC interaction according to the definition's interaction type. A
        /// merchant puts the assassin into an idle animation and opens the offer. A mission NPC
        /// starts the delivery sequence. Other types start nothing. RegisterConspiciousAction runs
        /// after the switch regardless of the output value.
        /// </summary>
        public bool EnterNpcInteraction(EntityId _npcId)
        {
            if (!Engine.Helpers.Verify(CanInteractWithNpc(_npcId)))
            {
                return false;
            }

            var interactionCharacter = _npcId.GetEntity<InteractionCharacter>();
            var interactionCharacterInteractionType = interactionCharacter.NpcDefinition.Definition.InteractionType;

            var output = false;

            switch (interactionCharacterInteractionType)
            {
                case Definitions.NpcData.NpcDefinition.ENpcInteractionType.Merchant:
                    AssassinCharacter.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskIdle();

                    var characterInteractionStateMachine = interactionCharacter.InteractionCharacterStateMachines.CharacterInteraction;
                    // When the offer is already open, no change is scheduled and output stays
                    // false.
                    if (characterInteractionStateMachine.CurrentStateType != EStateType.CharacterInteraction_OfferOpen)
                    {
                        output = characterInteractionStateMachine.ScheduleStateChange(EStateType.CharacterInteraction_OfferOpen);
                    }
                    break;
                case Definitions.NpcData.NpcDefinition.ENpcInteractionType.Mission:
                    output = EnterMissionDeliver(_npcId);
                    break;
            }

            RegisterConspiciousAction(EInteractionReason.InteractWithNpc);

            return output;
        }

        /// <summary>
        /// Acts only while the NPC's interaction machine is in OfferOpen, and returns whether the
        /// accepted state was scheduled; from any other state it returns false.
        /// </summary>
        public bool AcceptOffer(EntityId _npcId)
        {
            var interactionCharacter = _npcId.GetEntity<InteractionCharacter>();
            if (interactionCharacter.InteractionCharacterStateMachines.CharacterInteraction.CurrentStateType == EStateType.CharacterInteraction_OfferOpen)
            {
                return interactionCharacter.InteractionCharacterStateMachines.CharacterInteraction.ScheduleStateChange(EStateType.CharacterInteraction_OfferAccepted);
            }

            return false;
        }

        /// <summary>
        /// Same guard as AcceptOffer, scheduling OfferRejected instead.
        /// </summary>
        public bool RejectOffer(EntityId _npcId)
        {
            var interactionCharacter = _npcId.GetEntity<InteractionCharacter>();
            if (interactionCharacter.InteractionCharacterStateMachines.CharacterInteraction.CurrentStateType == EStateType.CharacterInteraction_OfferOpen)
            {
                return interactionCharacter.InteractionCharacterStateMachines.CharacterInteraction.ScheduleStateChange(EStateType.CharacterInteraction_OfferRejected);
            }

            return false;
        }

        /// <summary>
        /// Only two reasons lead anywhere for a patrol: freeing its captives or hiding inside it.
        /// Any other reason returns false after the interaction check.
        /// </summary>
        public bool EnterPatrol(EntityId _patrolId, EInteractionReason _reason)
        {
            if (!Engine.Helpers.Verify(CanInteractWithPatrol(_patrolId)))
            {
                return false;
            }

            var patrol = _patrolId.GetEntity<Entities.Patrol>();
            switch (_reason)
            {
                case EInteractionReason.FreeCapturedNpcs:
                    return AssassinCharacter.FreeCaptives(patrol.Id);
                case EInteractionReason.HidingInPatrol:
                    return AssassinCharacter.EnterHidingInPatrol(patrol.Id);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Requires the object-interaction state and reads the codex id from that state's payload.
        /// It unlocks the codex entry in local storage, then schedules a return to roaming. The
        /// unlock happens before scheduling, so it is stored whatever the scheduling result.
        /// </summary>
        public bool ExitCodex()
        {
            if (Engine.Helpers.Verify(PlayerMain.CurrentStateType == EStateType.PlayerMain_ObjectInteraction))
            {
                var codex = PlayerMain.GetPayload<PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>(EStateType.PlayerMain_ObjectInteraction).EntityId.GetEntity<Codex>();
                SolraDor.Utils.Singleton<Database.LocalStorage>.Instance.CodexUnlockEntry(codex.CodexEntry.Guid);
                return PlayerMain.ScheduleStateChange(EStateType.CombatCharacterMain_Roaming);
            }
            return false;
        }

        /// <summary>
        /// Haystacks, benches and rooftop gardens enter the hideout at the given locator, and a
        /// codex starts its reading animation. Any other type, or any of these whose entry returned
        /// false, falls back to the generic mission-object interaction. A conspicuous interaction
        /// is registered only when one of these paths returned true.
        /// </summary>
        public bool EnterObjectInteraction(EntityId _id, InteractionLocators.Locator _locator)
        {
            if (!Engine.Helpers.Verify(CanInteractWithInteractableObject(_id)))
            {
                return false;
            }

            var isStealthInteraction = false;
            switch (_id.Type)
            {
                case EType.Haystack:
                case EType.Bench:
                case EType.RooftopGarden:
                    isStealthInteraction = AssassinCharacter.EnterHideout(_id.GetEntity<HideoutObject>(), _locator);
                    break;
                case EType.Codex:
                    isStealthInteraction = EnterCodex(_id.GetEntity<Codex>(), _locator);
                    break;
            }

            if (!isStealthInteraction)
            {
                isStealthInteraction = EnterMissionObjectInteraction(_id, AnimationTaskType.InteractableObject);
            }

            if (isStealthInteraction)
            {
                RegisterConspiciousAction(EInteractionReason.InteractWithObject);
            }

            return isStealthInteraction;
        }

        /// <summary>
        /// Abort is possible only in the object-interaction state and only if the object's
        /// definition marks its interaction as abortable.
        /// </summary>
        public bool CanAbortObjectInteraction()
        {
            if (Engine.Helpers.Verify(PlayerMain.CurrentStateType == EStateType.PlayerMain_ObjectInteraction))
            {
                var interactionPayload = PlayerMain.GetPayload<PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>(EStateType.PlayerMain_ObjectInteraction);
                return interactionPayload.EntityId.GetEntity<InteractableObject>().InteractableObjectDefinition.Definition.InteractionCanBeAborted;
            }
            return false;
        }

        /// <summary>
        /// A pigeonry is left by scheduling roaming directly. For other objects, aborting means
        /// cancelling the base-layer animation task, possible only while that task is the
        /// interactable-object one. With _simulate true, that cancel is skipped and only the answer
        /// is returned.
        /// </summary>
        public bool AbortObjectInteraction(bool _simulate = false)
        {
            if (Engine.Helpers.Verify(CanAbortObjectInteraction()))
            {
                var interactionPayload = PlayerMain.GetPayload<PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>(EStateType.PlayerMain_ObjectInteraction);
                switch (interactionPayload.EntityId.Entity.Type)
                {
                    case EType.Pigeonry:
                        PlayerMain.ScheduleStateChange(EStateType.CombatCharacterMain_Roaming);
                        return true;
                    default:
                        if (AssassinCharacter.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.InteractableObject)
                        {
                            if (!_simulate)
                            {
                                AnimationTaskManager.CancelCurrentTask(AnimationTaskManager.ELayer.Base);
                            }

                            return true;
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Dispatches on the player's current state. Object interactions go through the abort
        /// checks, NPC interactions are not abortable, and any other state returns false.
        /// </summary>
        public bool AbortInteractions(bool _simulate = false)
        {
            var playerStateType = PlayerMain.CurrentStateType;

            if (playerStateType == EStateType.PlayerMain_ObjectInteraction)
            {
                if (CanAbortObjectInteraction())
                {
                    return AbortObjectInteraction(_simulate);
                }
            }
            else if (playerStateType == EStateType.PlayerMain_NpcInteraction)
            {
                //not possible for the moment (NYI)
                return false;
            }

            return false;
        }

        /// <summary>
        /// Recomputes the selection and its icon. Invalid or dead selections are dropped first,
        /// then the assassin's state decides. An active approach skill clears the selection unless
        /// the skill keeps it. In a hideout, the kill's chosen enemy replaces the selection. While
        /// roaming, hiding in a patrol or chased, a character stays selected only if approachable
        /// and an object only if reachable. The result is written back at the end.
        /// </summary>
        public void Update(EntityId _targetId)
        {
            var selection = m_SelectionProvider.Selection;
            if (selection != null && !selection.IsValid)
            {
                selection = null;
            }

            var selectedCharacter = selection as Character;
            if (selectedCharacter != null && selectedCharacter.GetIsDead())
            {
                selection = null;
            }

            var selectedInteractableObject = selection as InteractableObject;
            var iconCarrier = selection as ISelectionIconCarrier;

            var approachSkill = AssassinCharacter.Skills.ActiveApproachSkill;
            if (approachSkill != null)
            {
                if (!approachSkill.KeepSelectionAfterApproaching)
                {
                    selection = null;
                }
            }
            else if (AssassinCharacter.GetIsInHaystack())
            {
                // Inside a hideout the selection becomes whatever enemy the active
                // kill-from-hideout has chosen, possibly null. Its icon shows Hidden when the kill
                // is executable and Invalid otherwise.
                var selectedChar = AssassinCharacter.GetActiveKillFromHideout().SelectedEnemy;
                iconCarrier = selectedChar;
                selection = selectedChar;

                if (iconCarrier != null)
                {
                    iconCarrier.SelectionIcon.SelectionIconMaterial = AssassinCharacter.KillFromHaystack.Executable ? IconMaterial.Hidden : IconMaterial.Invalid;
                }
            }
            else if (AssassinCharacter.GetIsInRooftopGarden())
            {
                var selectedChar = AssassinCharacter.GetActiveKillFromHideout().SelectedEnemy;
                iconCarrier = selectedChar;
                selection = selectedChar;

                if (iconCarrier != null)
                {
                    iconCarrier.SelectionIcon.SelectionIconMaterial = AssassinCharacter.KillFromRooftopGarden.Executable ? IconMaterial.Hidden : IconMaterial.Invalid;
                }
            }
            else if (AssassinCharacter.GetIsOnBench())
            {
                var selectedChar = AssassinCharacter.GetActiveKillFromHideout().SelectedEnemy;
                iconCarrier = selectedChar;
                selection = selectedChar;

                if (iconCarrier != null)
                {
                    iconCarrier.SelectionIcon.SelectionIconMaterial = AssassinCharacter.KillFromBench.Executable ? IconMaterial.Hidden : IconMaterial.Invalid;
                }
            }
            else if (AssassinCharacter.GetIsRoaming() || AssassinCharacter.GetIsHidingInPatrol() || AssassinCharacter.GetIsBeingChased())
            {
                if (selectedCharacter != null)
                {
                    // The reason is re-evaluated for _targetId with the current approach reason
                    // passed in; the out value is discarded.
                    var reason = AssassinApproachingTarget.EvaluateInteractionReason(_targetId, AssassinApproachingTarget.Reason, out _);
                    if (CanApproachNpc(_targetId, reason))
                    {
                        if (iconCarrier != null)
                        {
                            // The icon is chosen in priority order. The courtesan reason shows the
                            // seduce icon. Otherwise, while the assassin may move, it shows the
                            // buffed approach skill's icon, or the attack icon for plain combat.
                            // Failing all of these it shows Invalid. Example: combat with no
                            // buffed skill and movement allowed shows InteractAttack; movement
                            // blocked shows Invalid.
                            var material = IconMaterial.Invalid;

                            if (reason == EInteractionReason.LetCourtesansSeduce)
                            {
                                material = IconMaterial.InteractSeduce;
                            }

                            if (material == IconMaterial.Invalid && AssassinCharacter.GetIsMovementAllowed())
                            {
                                var skillDef = SolraDor.Utils.Singleton<Definitions.SkillData>.Instance.GetBuffedApproachSkillDefinition(reason, AssassinCharacter);

                                if (skillDef != null)
                                {
                                    material = skillDef.IconMaterial;
                                }
                                else if (reason == EInteractionReason.Combat)
                                {
                                    material = IconMaterial.InteractAttack;
                                }
                            }

                            iconCarrier.SelectionIcon.SelectionIconMaterial = material;
                        }

                    }
                    else
                    {
                        selection = null;
                    }
                }
                else if (selectedInteractableObject != null)
                {
                    var reason = AssassinApproachingTarget.EvaluateInteractionReason(_targetId, AssassinApproachingTarget.Reason, out _);
                    // Precedence is (hideout and interactable) or approachable. Either one keeps
                    // the selection through the empty branch; failing both clears it.
                    if ((_targetId.Entity is HideoutObject) && (CanInteractWithInteractableObject(_targetId)) || CanApproachInteractableObject(_targetId, reason))
                    {
                    }
                    else
                    {
                        selection = null;
                    }
                }
            }
            else if (CharacterHelper.GetIsInCombat(AssassinCharacter))
            {
            }
            else if (AssassinCharacter.GetIsInParcour())
            {
            }

            // Written back in every state, including combat and parcour, where only the invalid
            // and dead filtering applied.
            m_SelectionProvider.Selection = selection;
        }

        /// <summary>
        /// The public entry always uses the instigator animation type, the only type the private
        /// overload acts on.
        /// </summary>
        public bool EnterMissionDeliver(EntityId _id)
        {
            return EnterMissionDeliver(_id, AnimationTaskType.MissionDeliverInstigator);
        }

        /// <summary>
        /// Starts the codex animation at the locator. It then enters a callback delay state with
        /// Generic_WaitingForAnim, object interaction as both following states, and the Codex
        /// base-layer task. The codex id is stored in the object-interaction payload afterwards,
        /// which is where ExitCodex reads it. Always returns true.
        /// </summary>
        public bool EnterCodex(Codex _codex,InteractionLocators.Locator _locator)
        {
            AnimationTaskManager.CreateAnimationTaskCodex(_codex,_locator);
            DelayState.EnterCallbackDelayState(PlayerMain,
                EStateType.Generic_WaitingForAnim,
                EStateType.PlayerMain_ObjectInteraction,
                EStateType.PlayerMain_ObjectInteraction,
                AnimationTaskType.Codex, AnimationTaskManager.ELayer.Base, false);
            var intermediateState = PlayerMain.GetPayload<PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>(EStateType.PlayerMain_ObjectInteraction);
            intermediateState.EntityId = _codex.Id;
            return true;
        }

        /// <summary>
        /// Parcour starts through a link-use event for the off-mesh link, and is recorded as
        /// conspicuous only when the assassin actually entered it.
        /// </summary>
        public bool EnterParcour(OffMeshLinkEntity _offMeshLink,InteractionLocators.Locator _locator)
        {
            bool interactionStarted = AssassinCharacter.EnterParcour(new UseLinkEvent(_offMeshLink));
            if (interactionStarted)
            {
                RegisterConspiciousAction(EInteractionReason.OffMeshLink);
            }

            return interactionStarted;
        }

        /// <summary>
        /// Once the approach check passes, the patrol is set as approach target with no locator and
        /// true is returned.
        /// </summary>
        public bool ApproachPatrol(Entities.Patrol _patrol, EInteractionReason _reason)
        {
            if (Engine.Helpers.Verify(CanApproachPatrol(_patrol.Id, _reason)))
            {
                AssassinApproachingTarget.SetTarget(_patrol.Id, _reason, null, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Evaluates the reason itself; the approach check then runs twice, here and inside
        /// ApproachPatrol.
        /// </summary>
        public bool TryApproachPatrol(Entities.Patrol _patrol)
        {
            var reason = AssassinApproachingTarget.EvaluateInteractionReason(_patrol.Id);
            return CanApproachPatrol(_patrol.Id, reason) && ApproachPatrol(_patrol, reason);
        }

        /// <summary>
        /// Passes SetTarget's result straight through, with no locator, since NPCs are approached
        /// directly.
        /// </summary>
        public bool ApproachNpc(EntityId _npcId, EInteractionReason _reason)
        {
            if (!Engine.Helpers.Verify(CanApproachNpc(_npcId, _reason)))
            {
                return false;
            }
            return AssassinApproachingTarget.SetTarget(_npcId, _reason, null, true);
        }

        /// <summary>
        /// Targets the locator closest to the assassin along auto-passable nav mesh layers. If none
        /// is found, null is passed as the locator.
        /// </summary>
        public bool ApproachInteractableObject(InteractableObject _object, EInteractionReason _reason)
        {
            if (Engine.Helpers.Verify(CanApproachInteractableObject(_object.Id, _reason)))
            {
                var targetLocator = GetClosestReachableLocator(_object);

                if (AssassinApproachingTarget.SetTarget(_object.Id, _reason, targetLocator, true))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Refills the assassin's health. Only if some health was restored are the trigger flags
        /// set on the NPC and on its Patrol, and the doctor-healing count increased. At full health
        /// nothing is marked and false is returned.
        /// </summary>
        public bool ApplyMerchantEffect(EntityId _npcId)
        {
            var healed = AssassinCharacter.RefillHealth();
            if (healed > 0.0f)
            {
                var interactionCharacter = _npcId.GetEntity<InteractionCharacter>();
                //Set trigger buff.
                _npcId.GetEntity<InteractionCharacter>().
                             EntityStats.Set_bool(Stats.StatTypes.EStatType.Interaction_Triggered, true);
                //Set r1121 stat trigger buff.
                interactionCharacter.Patrol.
                                     EntityStats.Set_bool(Stats.StatTypes.EStatType.Interaction_Triggered, true);
                //Notify result.
                LogicMain.MissionResult.IncreaseDoctorHealings();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Depends only on the assassin: true whenever ComputeHealthToHeal is above zero.
        /// </summary>
        public bool CanApplyMerchantEffect(EntityId _npcId)
        {
            return AssassinCharacter.ComputeHealthToHeal() > 0.0f;
        }

        /// <summary>
        /// Runs the hideout's kill callback with the target and records a stealth assassination
        /// only on success.
        /// </summary>
        private bool StartStealthKill(Func<EntityId, bool> _onKill, EntityId _targetId)
        {
            if (_onKill(_targetId))
            {
                RegisterConspiciousAction(EInteractionReason.AssassinationStealth);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Every started interaction reaches the assassin's interaction record through here, tagged
        /// with its reason.
        /// </summary>
        private void RegisterConspiciousAction(EInteractionReason _reason)
        {
            AssassinCharacter.RegisterInteraction(_reason);
        }

        /// <summary>
        /// Returns null for anything that is not an interactable object, so the locator fallback in
        /// CanApproachInteractableObject fails for such ids.
        /// </summary>
        private InteractionLocators.Locator GetClosestReachableLocator(EntityId _id)
        {
            InteractionLocators.Locator locator = null;
            if (_id.Entity is InteractableObject)
            {
                locator = GetClosestReachableLocator(Engine.Helpers.Cast<InteractableObject>(_id.Entity));
            }
            return locator;
        }

        /// <summary>
        /// Searches from the nav mesh agent's transform position with the assassin's auto-passable
        /// layer mask; the path found is discarded.
        /// </summary>
        private InteractionLocators.Locator GetClosestReachableLocator(InteractableObject _object)
        {
            InteractionLocators.Locator bestLocator = null;
            var agent = AssassinCharacter.UnityComponentCache.NavMeshAgent;
            _object.InteractionLocators.ChooseClosestLocator(agent.transform.position, AssassinCharacter.GetAutoPassableNavMeshLayerMask(), out bestLocator, out _);
            return bestLocator;
        }

        /// <summary>
        /// Proceeds only from roaming, with no state change already scheduled and an NPC that is
        /// not busy. For the instigator type, the NPC's AI and movement are stopped and it is
        /// scheduled busy. The delivery plot is then built and an NpcInteraction delay state
        /// returning to roaming is entered. Finally the NPC and plot are stored in the payload and
        /// the trigger flags are set. Other types return false.
        /// </summary>
        private bool EnterMissionDeliver(EntityId _id, AnimationTaskType _animTaskType)
        {
            if (PlayerMain.CurrentStateType != EStateType.CombatCharacterMain_Roaming)
            {
                return false;
            }

            if (PlayerMain.ScheduledStateType != EStateType.Invalid)
            {
                return false;
            }

            var targetedInteractionCharacter = _id.GetEntity<InteractionCharacter>();
            var targetedInteractionCharacterCharacterInteraction = targetedInteractionCharacter.InteractionCharacterStateMachines.CharacterInteraction;
            if (targetedInteractionCharacterCharacterInteraction.CurrentStateType == EStateType.CharacterInteractionMain_Busy)
            {
                return false;
            }

            if (_animTaskType == AnimationTaskType.MissionDeliverInstigator)
            {
                var interactionCharacter = _id.GetEntity<InteractionCharacter>();

                // Stopping the NPC here matters because the plot's first step waits until both the
                // player and this NPC have stopped moving.
                interactionCharacter.CharacterAi.IsActive = false;
                interactionCharacter.CancelMovement();

                //Move npc to busy state, to clean people from crowd and gameplay.
                interactionCharacter.InteractionCharacterStateMachines.InteractionCharacterMain.ScheduleStateChange(EStateType.CharacterInteractionMain_Busy);

                var plot = CreateMissionDeliveryAnimationPlotSequence(interactionCharacter);

                DelayState.EnterCallbackDelayState(PlayerMain,
                    EStateType.PlayerMain_NpcInteraction,
                    EStateType.CombatCharacterMain_Roaming,
                    EStateType.CombatCharacterMain_Roaming,
                    plot,
                    false);

                // The payload is filled after the delay state is entered, and holds the same plot
                // instance that was passed to it.
                var intermediateState = PlayerMain.GetPayload<PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>(EStateType.PlayerMain_NpcInteraction);
                intermediateState.EntityId = _id;
                intermediateState.Plot = plot;

                //Set trigger buff.
                targetedInteractionCharacterCharacterInteraction.Entity.
                             InteractionCharacterStats.Set_bool(Stats.StatTypes.EStatType.Interaction_Triggered, true);
                //Set r1121 stat trigger buff.
                targetedInteractionCharacterCharacterInteraction.Entity.Patrol.
                                                                 EntityStats.Set_bool(Stats.StatTypes.EStatType.Interaction_Triggered, true);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a four-step sequence. First it waits until player and NPC stop moving. Next both
        /// turn to face each other, the NPC with high accuracy. Then the player plays the deliver
        /// animation toward the NPC until its ReactionStart event. Last the NPC plays the receive
        /// animation. The NPC is put into idle before the steps are added.
        /// </summary>
        private AnimationPlotSequence CreateMissionDeliveryAnimationPlotSequence(NpcCharacter _character)
        {
            var output = new AnimationPlotSequence();
            _character.UnityComponentCache.AnimationController.TaskManager.CreateAnimationTaskIdle();
            output.AddState(new AnimationPlotStateWaitForMovementStopped(new BBList<AnimationController>() { PlayerMain.Entity.UnityComponentCache.AnimationController, _character.UnityComponentCache.AnimationController }));

            var playerTurnParameters = new AnimationTaskPlayerTurning.Parameters();
            playerTurnParameters.TargetProvider = _character;
            playerTurnParameters.AnimationController = PlayerMain.Entity.UnityComponentCache.AnimationController;

            var npcTurnParameters = new AnimationTaskNpcTurning.Parameters();
            npcTurnParameters.TargetProvider = PlayerMain.Entity;
            npcTurnParameters.AnimationController = _character.UnityComponentCache.AnimationController;
            npcTurnParameters.TurnAccuracy = AnimationTaskNpcTurning.TurnAccuracy.High;

            output.AddState(new AnimationPlotStateWaitForAllEntries(new BBList<AnimationPlotEntryBase>() {
                new AnimationPlotEntry<AnimationTaskPlayerTurning>(playerTurnParameters) ,
                new AnimationPlotEntry<AnimationTaskNpcTurning>(npcTurnParameters) }
            ));

            var playerDeliverParameters = new AnimationTaskMissionDeliverInstigator.Parameters();
            playerDeliverParameters.AnimationController = PlayerMain.Entity.UnityComponentCache.AnimationController;
            // The NPC's position is captured when the plot is built, not when the deliver step
            // runs.
            playerDeliverParameters.DeliverTargetPosition = _character.Position;

            output.AddState(new AnimationPlotStateWaitForAnimationEvent(new AnimationPlotEntry<AnimationTaskMissionDeliverInstigator>(playerDeliverParameters), AnimatorEventType.ReactionStart));

            var npcReceiveParameters = new AnimationTaskMissionDeliverTarget.Parameters();
            npcReceiveParameters.AnimationController = _character.UnityComponentCache.AnimationController;

            output.AddState(new AnimationPlotStateWaitForAllEntries(new BBList<AnimationPlotEntryBase>() {
                new AnimationPlotEntry<AnimationTaskMissionDeliverTarget>(npcReceiveParameters)
            }
            ));

            return output;
        }

        /// <summary>
        /// A pigeonry skips animation and schedules object interaction directly, with its id in the
        /// payload. Other objects first pass the lock-pick check when required. They then pick the
        /// closest reachable locator and path, create the walk-and-interact task, and enter an
        /// object-interaction delay state returning to roaming. With no reachable locator, false is
        /// returned.
        /// </summary>
        private bool EnterMissionObjectInteraction(EntityId _id, AnimationTaskType _animTaskType)
        {
            if (_id.Type == EType.Pigeonry)
            {
                var intermediateState = PlayerMain.GetPayload<PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>(EStateType.PlayerMain_ObjectInteraction);
                intermediateState.EntityId = _id;
                PlayerMain.ScheduleStateChange(EStateType.PlayerMain_ObjectInteraction);
            }
            else
            {
                var interactable = _id.GetEntity<InteractableObject>();

                if (interactable.InteractableObjectStateMachines.ObjectInteraction.RequiresLockPick)
                {
                    // Lock picks held are the summed stack sizes of every inventory element whose
                    // custom loot is a lock pick, minus those consumed this mission. Example:
                    // stacks of 3 and 2 with 1 consumed give 4. If the heroic rank mapping
                    // requires 5, the not-enough message and deny sound play.
                    var acquiredLockPicks = 0;

                    var profile = SolraDor.Utils.Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.Profile;
                    for (int i = 0; i < profile.Inventory.elements.Length; i++)
                    {
                        var element = profile.Inventory.elements[i];
                        if (element.customLootData != null &&
                            element.customLootData.customLootType == ECustomLootTemplateType.LockPick)
                        {
                            acquiredLockPicks += element.stackSize;
                        }
                    }

                    //Subtract mission result lock picks.
                    var consumedLockPicks = LogicMain.MissionResult.ConsumedLockPicks;
                    acquiredLockPicks -= consumedLockPicks;

                    var heroicMissionRankMapped = SolraDor.Utils.Singleton<Assets.Scripts.UI.State.StateManager>.Instance.MissionSelectionManager.HeroicMissionRank.GetHeroicRankMapping();
                    if (acquiredLockPicks < heroicMissionRankMapped.requiredLockPicks)
                    {
                        SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().
                            ShowMessage(Assets.Scripts.UI.Localization.LocalizationManager.Instance.
                                Get(Assets.Scripts.UI.Localization.StringId.LockPickNotEnough), true, null);
                        Audio.AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_deny);
                        return true;
                    }
                }

                var agent = AssassinCharacter.UnityComponentCache.NavMeshAgent;
                var taskManager = PlayerMain.Entity.UnityComponentCache.AnimationController.TaskManager;

                NavMeshPath path;
                InteractionLocators.Locator targetLocator;

                if (interactable.InteractionLocators.ChooseClosestLocator(agent.transform.position, AssassinCharacter.GetAutoPassableNavMeshLayerMask(), out targetLocator, out path))
                {
                    if (_animTaskType == AnimationTaskType.InteractableObject)
                    {
                        taskManager.CreateAnimationTaskInteractableObjectLocation(path, _id, targetLocator, 1);
                    }
                }
                else
                {
                    return false;
                }

                DelayState.EnterCallbackDelayState(PlayerMain,
                    EStateType.PlayerMain_ObjectInteraction,
                    EStateType.CombatCharacterMain_Roaming,
                    EStateType.CombatCharacterMain_Roaming,
                    _animTaskType, AnimationTaskManager.ELayer.Base, false);

                var intermediateState = PlayerMain.GetPayload<PlayerMain.InteractingWithEntityState.InteractingWithEntityPayload>(EStateType.PlayerMain_ObjectInteraction);
                intermediateState.EntityId = _id;
            }
            return true;
        }

        /// <summary>
        /// Puts the assassin back into roaming, then sends the patrol it is hiding in to approach
        /// the enemy. The seduce payload is initialised with both ids before that state change is
        /// scheduled.
        /// </summary>
        private void EnterLetCourtesansSeduce(EnemyCharacter _enemy)
        {
            AssassinCharacter.EnterRoaming();
            var patrol = AssassinCharacter.GetHidingPatrol();
            var patrolSeduce = patrol.PatrolStateMachines.PatrolSeduce;
            var stateData = patrolSeduce.GetPayload<PatrolSeduce.ApproachingState.Payload>(EStateType.PatrolSeduce_Approaching);

            stateData.Init(patrol.Id, _enemy.Id);
            patrolSeduce.ScheduleStateChange(EStateType.PatrolSeduce_Approaching);

            RegisterConspiciousAction(EInteractionReason.LetCourtesansSeduce);
        }

        /// <summary>
        /// Peaceful targets need the assassin roaming, in parcour or hiding in a patrol, and not
        /// exposed and seen.
        /// </summary>
        private bool AssassinCanInteractPeaceful(GameEntity _target)
        {
            return !IsInteractionPrevented(_target)
                && !AssassinCharacter.GetIsExposedAndSeen()
                && (AssassinCharacter.GetIsRoaming() || AssassinCharacter.GetIsInParcour() || AssassinCharacter.GetIsHidingInPatrol());
        }

        /// <summary>
        /// Default targets accept the same states plus being chased, and ignore exposure.
        /// </summary>
        private bool AssassinCanInteractDefault(GameEntity _target)
        {
            return !IsInteractionPrevented(_target)
                && (AssassinCharacter.GetIsRoaming() || AssassinCharacter.GetIsInParcour() || AssassinCharacter.GetIsHidingInPatrol() || AssassinCharacter.GetIsBeingChased());
        }

        /// <summary>
        /// Enemies are never blocked here. Any other target is blocked while the assassin's
        /// movement is not allowed. The exception is a target that is the global selection while
        /// the player hides in a patrol: it is blocked unless the movement exception stat equals
        /// SeductionUpdate.
        /// </summary>
        private bool IsInteractionPrevented(GameEntity _target)
        {
            if (_target is not (EnemyCharacter))
            {
                // While hiding in a patrol, one character might not be able to move but still can show it's icon/interact if it's a seduce
                if (SolraDor.Utils.Singleton<SelectionManager>.Instance.Selection == _target)
                {
                    var exceptionOnMovement = (PreventMovementExceptionTypes)AssassinCharacter.EntityStats.Get_int(Stats.StatTypes.EStatType.Player_MovementPreventedException);
                    if (EStateType.PlayerMain_HidingInPatrol == AssassinCharacter.PlayerMainCarrier.PlayerMain.CurrentStateType)
                    {
                        return PreventMovementExceptionTypes.SeductionUpdate != exceptionOnMovement;
                    }
                }

                return !AssassinCharacter.GetIsMovementAllowed();
            }

            return false;
        }

        /// <summary>
        /// Casts Entity on every access; on any other entity type the cast throws
        /// InvalidCastException.
        /// </summary>
        private Assets.Scripts.Mission.Logic.Entities.AssassinCharacter AssassinCharacter
        {
            get
            {
                return (AssassinCharacter)Entity;
            }
        }

        /// <summary>
        /// These shortcuts into the assassin's state machines are resolved on every access, not
        /// cached.
        /// </summary>
        private PlayerMain PlayerMain
        {
            get
            {
                return AssassinCharacter.AssassinCharacterStateMachines.PlayerMain;
            }
        }

        private AssassinApproachingTarget AssassinApproachingTarget
        {
            get
            {
                return AssassinCharacter.AssassinCharacterStateMachines.AssassinApproachingTarget;
            }
        }

        private AnimationTaskManager AnimationTaskManager
        {
            get { return AssassinCharacter.UnityComponentCache.AnimationController.TaskManager; }
        }

        //-----------------------------------------------------------------------------
        // Fields
        //-----------------------------------------------------------------------------

        private readonly ISelectionProvider m_SelectionProvider;

        /// <summary>
        /// One approacher per component, reconfigured by each CanReachEntity call, so no
        /// reachability result is kept between queries.
        /// </summary>
        private readonly TargetApproacher s_TargetApproacher = new();
    }
}
