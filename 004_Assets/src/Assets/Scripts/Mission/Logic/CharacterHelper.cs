/*
 * Static extension helpers that resolve character display names, drive or cancel movement, set
 * weapon-draw choices, and answer questions about combat, vitality, condition and assassination
 * state. Many helpers branch on IsAttached: attached characters use their NavMeshAgent, animation
 * task manager and transforms, while detached ones fall back to patrol data, the nav-agent
 * surrogate or stat values. Name lookup runs from GetLocalizedName through GetLocalizedNameLocaId
 * to the localization manager, with a fallback stat when no text comes back. State queries rely on
 * GetMainStateMachine, which maps the concrete character type to a state machine type.
 * Assassination queries scan every AssassinCharacter registered in the entity manager.
 */
using System.Collections.ObjectModel;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.Mission.Logic.Combat;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using SharedBaseLib.System;
using SolraDor;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;
using AcierProtocol;

namespace Assets.Scripts.Mission.Logic
{
    /// <summary>
    /// Holds only extension and predicate methods and no state of its own, so every result comes
    /// from the passed entity or from global singletons such as LogicMain and MissionManager.
    /// </summary>
    public static class CharacterHelper
    {
        /// <summary>
        /// Chooses which set of stat keys GetLocalizedNameLocaId reads: Plain uses the entity
        /// display-name keys, and PortraitWithLevel uses the portrait keys.
        /// </summary>
        public enum ECharacterNameType
        {
            Plain,
            PortraitWithLevel,
        }

        public static string GetLocalizedName(this Character _character, ECharacterNameType _characterNameType)
        {
            // Delegates to the stats overload, so a Character and a raw stat collection resolve
            // names the same way.
            return _character.EntityStats.GetLocalizedName(_characterNameType);
        }

        public static string GetLocalizedName(this IInstanceStatValueCollection _characterStats, ECharacterNameType _characterNameType)
        {
            string res = string.Empty;
            // A loca id of 0 means no key was found; the localization lookup is skipped and the
            // fallback stat is tried instead.
            int nameLoca = _characterStats.GetLocalizedNameLocaId(_characterNameType);
            if (nameLoca != 0)
            {
                // The mission target level is supplied under "enemy_lvl" so that portrait strings
                // can embed it; strings without that placeholder are unaffected.
                res = LocalizationManager.Instance.Get((StringId)nameLoca, new StringMapper
                {
                    { "enemy_lvl", MissionManager.Instance.MissionTargetLevel }
                });
            }
            // Runs when no key was found and also when localization returned an empty string, so
            // an unknown id still falls back to the plain display-name stat.
            if (string.IsNullOrEmpty(res))
            {
                if (_characterStats.HasStat(EStatType.Entity_DisplayNameFallback))
                {
                    res = _characterStats.Get_String(EStatType.Entity_DisplayNameFallback);
                }
            }

            // Returns string.Empty when there is neither a usable loca id nor a fallback stat.
            return res;
        }

        /// <summary>
        /// Resolves an NPC definition from a GUID and returns its name loca id, or 0 when the GUID
        /// does not map to a valid NPC type or the type has no definition.
        /// </summary>
        public static int GetLocalizedLocaId(string _guid, ECharacterNameType _characterNameType)
        {
            GameID gameId = Main.Instance.GameDB.FindGameIdFromGuid(_guid);

            var entityType = new NpcData.NpcType(gameId);
            if (!entityType.IsValid)
            {
                return 0;
            }

            NpcData.INpcDefinition curDefinition = entityType.Definition;
            if (curDefinition == null)
            {
                return 0;
            }

            // The definition is handed over as a read-only stat collection, so the same key lookup
            // used for live entities applies here.
            return GetLocalizedNameLocaId(curDefinition, _characterNameType);
        }

        /// <summary>
        /// Same lookup as GetLocalizedLocaId but for static objects; the definition is passed on
        /// without the validity and null checks done for NPCs.
        /// </summary>
        public static int GetLocalizedObjectLocaId(string _guid, ECharacterNameType _characterNameType)
        {
            GameID gameId = Main.Instance.GameDB.FindGameIdFromGuid(_guid);

            var objectType = new StaticObjectData.ObjectType(gameId);
            StaticObjectData.IStaticObjectDefinition curDefinition = objectType.Definition;
            return GetLocalizedNameLocaId(curDefinition, _characterNameType);
        }

        /// <summary>
        /// Resolves a name loca id in two stages: first a single fixed key, then a list of keys
        /// from which one is picked at random. Returns 0 when neither stage yields anything.
        /// </summary>
        public static int GetLocalizedNameLocaId(this IReadonlyStatValueCollection _characterStats, ECharacterNameType _characterNameType)
        {
            int nameLoca = 0;

            // Starts with the portrait key, so an enum value not covered by the switch behaves
            // like PortraitWithLevel.
            var key = EStatType.Character_PortraitDisplayNameLocaKey;
            switch (_characterNameType)
            {
                case ECharacterNameType.Plain :
                    key = EStatType.Entity_DisplayNameLocaKey;
                    break;
                case ECharacterNameType.PortraitWithLevel :
                    key = EStatType.Character_PortraitDisplayNameLocaKey;
                    break;
            }
            if (_characterStats.HasStat(key))
            {
                nameLoca = _characterStats.Get_int(key);
            }

            // A missing stat and a stored 0 are handled alike: both move on to the list-of-keys
            // stage.
            if (nameLoca == 0)
            {
                key = EStatType.Character_DisplayNameLocaKeys;
                switch (_characterNameType)
                {
                    case ECharacterNameType.Plain :
                        key = EStatType.Character_DisplayNameLocaKeys;
                        break;
                    case ECharacterNameType.PortraitWithLevel :
                        key = EStatType.Character_PortraitDisplayNameLocaKeys;
                        break;
                }
                if (_characterStats.HasStat(key))
                {
                    IReadonlyStatCollectionValue nameLocaCollection = _characterStats.GetReadonlyStatCollectionValue(key);
                    // An empty portrait list falls back to the plain display-name list, so a
                    // character with only plain names still gets a name in its portrait.
                    if (nameLocaCollection.Count == 0 && key == EStatType.Character_PortraitDisplayNameLocaKeys)
                    {
                        nameLocaCollection = _characterStats.GetReadonlyStatCollectionValue(EStatType.Character_DisplayNameLocaKeys);
                    }

                    if (nameLocaCollection.Count > 0)
                    {
                        // Random.Range with int bounds excludes the upper bound, so a list of 3
                        // yields index 0, 1 or 2; repeated calls for the same character can return
                        // different ids.
                        return nameLocaCollection.Get_int(UnityEngine.Random.Range(0, nameLocaCollection.Count));
                    }
                }
            }

            return nameLoca;
        }

        /// <summary>
        /// Speed comes from the live NavMeshAgent velocity when attached, from the patrol
        /// approacher when detached and patrolling, and is 0 otherwise.
        /// </summary>
        public static float ComputeCurrentSpeed(this Character _character)
        {
            if (_character.IsAttached)
            {
                NavMeshAgent _agent = _character.UnityComponentCache.NavMeshAgent;
                return _agent.velocity.magnitude;
            }

            var _npcCharacter = _character as NpcCharacter;
            if (_npcCharacter != null && _npcCharacter.Patrol != null)
            {
                return _npcCharacter.Patrol.PatrolComponent.Approacher.Speed;
            }

            return 0f;
        }

        /// <summary>
        /// Returns false only when an attached character is playing a non-movement task on the base
        /// animation layer; in that case nothing is stopped, but removal from the patrol has
        /// already happened.
        /// </summary>
        public static bool CancelMovement(this Character _character, bool _startIdle = true, bool _removeFromPatrol = true)
        {
            // remove patrol
            if (_removeFromPatrol)
            {
                var _npcCharacter = _character as NpcCharacter;
                if (_npcCharacter != null && _npcCharacter.Patrol != null)
                {
                    // Done before the attach check so that detached NPCs also leave their patrol.
                    PatrolHelper.Remove(_npcCharacter.Patrol, _character.Id);
                }
            }
            // A detached character has no agent or animation to stop, so the cancel counts as
            // successful.
            if (!_character.IsAttached)
            {
                return true;
            }

            // make sure there's no animation queued
            var _currentTaskType = _character.UnityComponentCache.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base);
            // Unknown means no task is running, which is treated like a movement task, so the
            // cancel goes ahead.
            if (_currentTaskType != AnimationTaskType.Unknown && !_currentTaskType.IsMovementTask())
            {
                return false;
            }

            // Stop is only called on an enabled agent; KillCharacter, for example, disables the
            // agent.
            if (_character.UnityComponentCache.NavMeshAgent.enabled)
            {
                _character.UnityComponentCache.NavMeshAgent.Stop();
            }
           // Cancels the current base-layer task; _startIdle decides whether an idle animation
           // starts after it.
           _character.UnityComponentCache.AnimationController.TaskManager.CancelCurrentTask(AnimationTaskManager.ELayer.Base, _startIdle);

            return true;
        }

        /// <summary>
        /// Sets the chosen state on the draw-weapon machine of the given category. When that state
        /// is Unsheathed, every other machine not currently sheathed is set to Detached; for
        /// example, drawing the melee weapon while a ranged weapon is out makes the ranged one
        /// Detached.
        /// </summary>
        public static void ChooseWeaponState(this Character _entity, EWeaponCategory _weaponCategory, EWeaponState _weaponState)
        {
            var _drawWeaponCarrier = _entity.StateMachines.Cast<ICharacterDrawWeaponCarrier>();
            var _drawWeaponStates = _drawWeaponCarrier.CharacterDrawWeapon;

            foreach (var _drawWeaponState in _drawWeaponStates)
            {
                // The draw-weapon array can contain null slots for categories the character lacks.
                if (_drawWeaponState == null)
                {
                    continue;
                }

                if (_drawWeaponState.WeaponCatgory == _weaponCategory)
                {
                    _drawWeaponState.ChosenWeaponState = _weaponState;
                }
                // if unsheathing a weapon, drop other weapons
                else if (_weaponState == EWeaponState.Unsheathed && _drawWeaponState.CurrentStateType != EStateType.CharacterDrawWeapon_Sheathed)
                {
                    _drawWeaponState.ChosenWeaponState = EWeaponState.Detached;
                }
            }
        }

        /// <summary>
        /// Detaches every weapon that is unsheathed or scheduled to become unsheathed, leaving
        /// sheathed ones alone.
        /// </summary>
        public static void DropUnsheathedWeapons(this Character _entity)
        {
            var _drawWeaponCarrier = _entity.StateMachines.Cast<ICharacterDrawWeaponCarrier>();
            var _drawWeaponStates = _drawWeaponCarrier.CharacterDrawWeapon;

            foreach (var _drawWeaponState in _drawWeaponStates)
            {
                if (_drawWeaponState == null)
                {
                    continue;
                }

                // Checking the scheduled state as well catches a weapon whose draw has started but
                // not finished.
                if (_drawWeaponState.IsCurrentOrScheduled(EStateType.CharacterDrawWeapon_Unsheathed))
                {
                    _drawWeaponState.ChosenWeaponState = EWeaponState.Detached;
                }
            }
        }

        /// <summary>
        /// Like DropUnsheathedWeapons, but unsheathed or soon-to-be-unsheathed weapons are set to
        /// Sheathed instead of Detached.
        /// </summary>
        public static void InstantSheathWeapons(this Character _entity)
        {
            var _drawWeaponCarrier = _entity.StateMachines.Cast<ICharacterDrawWeaponCarrier>();
            var _drawWeaponStates = _drawWeaponCarrier.CharacterDrawWeapon;

            foreach (var _drawWeaponState in _drawWeaponStates)
            {
                if (_drawWeaponState == null)
                {
                    continue;
                }

                if (_drawWeaponState.IsCurrentOrScheduled(EStateType.CharacterDrawWeapon_Unsheathed))
                {
                    _drawWeaponState.ChosenWeaponState = EWeaponState.Sheathed;
                }
            }
        }

        /// <summary>
        /// Does nothing for detached characters; otherwise it notifies only a combat task that is
        /// first in the base-layer task list.
        /// </summary>
        public static void ExitCombat(this Character _entity, bool _dead)
        {
            if (!_entity.IsAttached)
            {
                return;
            }
            ReadOnlyCollection<AnimationTaskBase> mainAnims = _entity.UnityComponentCache.AnimationController.TaskManager.GetCurrentTasks(AnimationTaskManager.ELayer.Base);
            // The type check makes the cast below valid, and a combat task later in the list is
            // ignored.
            if (mainAnims.Count > 0 && mainAnims[0].TaskType == AnimationTaskType.Combat)
            {
                var _combatAnim = (AnimationTaskCombat)mainAnims[0];
                _combatAnim.OnExitCombat(_dead);
            }
        }

        public static bool RemoveBuffsOnEnterCombat(this IParticipantCarrier _participantCarrier)
        {
            // Removes the buffs selected by the CancelBuffOnEnterCombat predicate and returns the
            // result of RemoveBuffs.
            return _participantCarrier.Cast<IBuffsCarrier>().Buffs.RemoveBuffs(BuffHelpers.CancelBuffOnEnterCombat, int.MaxValue);
        }

        /// <summary>
        /// Heals by float.MaxValue with no source, relying on the generic heal to cap at maximum
        /// health; characters without conflict stats are skipped and give 0.
        /// </summary>
        public static float RefillHealth(this Character _entity)
        {
            if (_entity.EntityStats is ICharacterConflictStatsCarrier)
            {
                return CombatHelper.ApplyGenericHeal(null, _entity, EApplyDamageFlags.None, float.MaxValue);
            }
            else
            {
                return 0f;
            }
        }

        /// <summary>
        /// Invalid entities are ignored. Attached ones fade out for 1.5 seconds and then have their
        /// GameObject deactivated, while detached ones are unregistered at once.
        /// </summary>
        public static void Despawn(this Character _entity)
        {
            if (!_entity.IsValid)
            {
                return;
            }

            if (_entity.IsAttached)
            {
                // The AutoUnregisterOnDetach flag also marks a despawn as already running, so a
                // second call while the fade plays does not restart it.
                if (!_entity.AutoUnregisterOnDetach)
                {
                    var objectFade = _entity.GameObject.AddComponentIfNotExist<ObjectFade>();
                    objectFade.FadeMode = EFadeMode.FadeOut;
                    objectFade.FadeDuration = 1.5f;
                    objectFade.OnFadeDoneCallback = ObjectFadeCallbacks.OnFadeFinishedDeactivateGameObject;
                    objectFade.FadeOut();

                    _entity.AutoUnregisterOnDetach = true;
                }
            }
            else
            {
                LogicMain.EntityManager.UnregisterEntity(_entity);
            }
        }

        /// <summary>
        /// ORs the new kill type into the stored flags without removing earlier ones; for example,
        /// stored flags A combined with new type B leave A|B. Characters without the stat are left
        /// unchanged.
        /// </summary>
        public static void AddKillTypeFlag(this ICharacterVitalityCarrierEntity _entity, EKillType _killType)
        {
            if (_entity.EntityStats.HasStat(EStatType.Character_Conflict_KillTypeFlags))
            {
                EKillType tempKillTypeFlags = (EKillType)_entity.EntityStats.Get_int(EStatType.Character_Conflict_KillTypeFlags);
                _entity.EntityStats.Set_int(EStatType.Character_Conflict_KillTypeFlags, (int)_killType | (int)tempKillTypeFlags);
            }
        }

        /// <summary>
        /// Sets health to 0, hides the head icon, records the kill type, detaches every weapon that
        /// is not sheathed, and finally disables the nav agent of an attached Character.
        /// </summary>
        public static void KillCharacter(this ICharacterVitalityCarrierEntity _entity, EKillType _killType)
        {
            _entity.EntityStats.Set_float(EStatType.Character_Conflict_Health, 0f);
            _entity.HeadIcon.IsVisible = false;
            _entity.AddKillTypeFlag(_killType);

            // drop weapon
            ICharacterDrawWeaponCarrier drawWeaponCarrier = _entity.StateMachines.Cast<ICharacterDrawWeaponCarrier>();
            CharacterDrawWeaponBase[] drawWeaponStates = drawWeaponCarrier.CharacterDrawWeapon;
            for (int i = 0, n = drawWeaponStates.Length; i < n; i++)
            {
                CharacterDrawWeaponBase curDrawWeaponState = drawWeaponStates[i];
                // Sheathed weapons stay on the body; only drawn or moving weapons are dropped.
                if (curDrawWeaponState == null || curDrawWeaponState.CurrentStateType == EStateType.CharacterDrawWeapon_Sheathed)
                {
                    continue;
                }

                curDrawWeaponState.ChosenWeaponState = EWeaponState.Detached;
            }

            // stop the navagent
            Character character = _entity as Character;
            if (character != null && character.IsAttached)
            {
                // The agent is disabled rather than stopped; CancelMovement skips Stop on a
                // disabled agent.
                character.UnityComponentCache.NavMeshAgent.enabled = false;
            }
        }

        /// <summary>
        /// Sets the flag only when the character is a combat participant and its proxy currently
        /// holds a participant; otherwise the call has no effect.
        /// </summary>
        public static void SetKnowinglyInCombat(this Character _entity)
        {
            var _participantCarrier = _entity as IParticipantCarrier;
            if (_participantCarrier == null)
            {
                return;
            }

            CombatParticipant _combatParticipant = _participantCarrier.CombatParticipantProxy.CombatParticipant;
            if (_combatParticipant != null)
            {
                _combatParticipant.KnowinglyInCombat = true;
            }
        }

        /// <summary>
        /// Returns false for non-participants and when no participant is attached to the proxy.
        /// </summary>
        public static bool GetKnowinglyInCombat(this Character _entity)
        {
            var _participantCarrier = _entity as IParticipantCarrier;
            if (_participantCarrier == null)
            {
                return false;
            }

            CombatParticipant _combatParticipant = _participantCarrier.CombatParticipantProxy.CombatParticipant;
            if (_combatParticipant != null)
            {
                return _combatParticipant.KnowinglyInCombat;
            }
            return false;
        }

        /// <summary>
        /// Estimates the ground slope along the character's facing from two NavMesh samples 0.15
        /// apart. Returns false and leaves _normal as Vector3.up when either sample fails or the
        /// spacing is implausible.
        /// </summary>
        public static bool SampleNormal(this Character _entity, out Vector3 _normal)
        {
            var _position = _entity.Position;
            // Only the agent's area mask is used, so sampling is restricted to the areas this
            // character can walk on.
            NavMeshAgent _agent = _entity.UnityComponentCache.NavMeshAgent;

            // compute normal based on surrounding terrain
            _normal = Vector3.up;
            NavMeshHit _hit;

            if (NavigationHelper.CascadingSamplePosition(_position, out _hit, _agent.areaMask))
            {
                NavMeshHit _hit2;
                float _sampleDistance = 0.15f;
                var _direction = _entity.UnityComponentCache.Transform.forward * _sampleDistance;

                if (NavigationHelper.CascadingSamplePosition(_position + _direction, out _hit2, _agent.areaMask))
                {
                    _direction = _hit2.position - _hit.position;
                    var _directionMagnitude = _direction.magnitude;
                    // Under 0.01 the two hits coincide and no direction can be derived.
                    if (_directionMagnitude < 0.01f)
                    {
                        return false;
                    }
                    // More than 0.30 apart (twice the 0.15 step) means the second sample snapped
                    // to a different surface, such as a ledge or a lower floor.
                    if (_directionMagnitude > _sampleDistance * 2)
                    {
                        return false;
                    }

                    // compute orthonormal basis based on ground normal estimates
                    Vector3 _helper = Vector3.Cross(_direction, Vector3.up);
                    // The double cross product gives the vector perpendicular to the slope within
                    // the vertical plane through it. For a slope direction (0,1,1) the helper is
                    // (-1,0,0) and the normal (0,1,-1), which normalizes to about (0,0.71,-0.71);
                    // any sideways tilt is not captured.
                    _normal = Vector3.Cross(_helper, _direction);
                    _normal.Normalize();

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An interaction state machine's IdleTypeOnTransition takes precedence over the
        /// definition's TransitionIdleType.
        /// </summary>
        public static IdleType GetIdleTypeOnTransition(this Character _character)
        {
            ICharacterInteractionCarrier characterInteractionCarrier = _character.StateMachines as ICharacterInteractionCarrier;
            if (characterInteractionCarrier != null)
            {
                return characterInteractionCarrier.CharacterInteraction.IdleTypeOnTransition;
            }

            return _character.CharacterDefinition.Definition.TransitionIdleType;
        }

        public static bool GetHasZeroHealth(this Character _entity)
        {
            CharacterStats _characterStats = _entity.CharacterStats;
            // Reads health without checking that the stat exists, so callers such as
            // GetDeadOrAboutToDie use it only for combat participants.
            return _characterStats.Get_float(EStatType.Character_Conflict_Health) <= 0f;
        }

        public static bool GetDeadOrAboutToDie(this Character _entity)
        {
            if (_entity is IParticipantCarrier)
            {
                // Participants count as dying as soon as health reaches 0 or the AboutToDie stat
                // is set, before the vitality machine reaches the dead state.
                return _entity.GetHasZeroHealth() || _entity.CharacterStats.Get_bool(EStatType.Character_Conflict_AboutToDie);
            }

            // Non-participants depend on the vitality state machine alone.
            return _entity.GetIsDead();
        }

        public static bool GetIsCaptured(this Character _entity)
        {
            var isCaptured = false;
            if (_entity is NpcCharacter)
            {
                var npcCharacter = _entity.Cast<NpcCharacter>();
                // Captured means patrolling in an EnemyCapture patrol whose interaction has not
                // been triggered yet; once Interaction_Triggered is set the NPC no longer counts
                // as captured.
                isCaptured = npcCharacter.Patrol != null && npcCharacter.Patrol.PatrolComponent.MissionData.Data.Type == EPatrolType.EnemyCapture && !npcCharacter.Patrol.PatrolStats.Get_bool(EStatType.Interaction_Triggered);
            }
            return isCaptured;
        }

        public static bool GetIsDead(this Character _entity)
        {
            // Characters without a vitality state machine are never reported dead.
            var characterVitalityCarrier = _entity.CharacterStateMachines as ICharacterVitalityCarrier;
            if (characterVitalityCarrier == null)
            {
                return false;
            }

            return characterVitalityCarrier.IsStateDead();
        }

        public static bool GetIsDisguised(this Character _entity)
        {
            var _assassin = _entity as AssassinCharacter;
            if (_assassin != null)
            {
                return _assassin.GetIsInDisguise();
            }
            var _enemy = _entity as EnemyCharacter;
            if (_enemy != null)
            {
                return _enemy.GetIsInDisguise();
            }
            return false;
        }

        private static bool IsStateDead(this ICharacterVitalityCarrier _stateCarrier)
        {
            return _stateCarrier.CharacterVitality.CurrentStateType == EStateType.Character_Dead;
        }

        public static bool GetIsImmortal(this Character _entity)
        {
            // Checks whether the vitality state machine is in the Immortal state, through DoIfIs
            // on the character's state machines.
            return _entity.CharacterStateMachines.DoIfIs<ICharacterVitalityCarrier, bool>(IsStateImmortal);
        }

        private static bool IsStateImmortal(this ICharacterVitalityCarrier _stateCarrier)
        {
            return _stateCarrier.CharacterVitality.CurrentStateType == EStateType.Character_Immortal;
        }

        public static EWeaponState GetMeleeWeaponState(this Character _entity)
        {
            // Converts the melee draw state to a weapon state, giving Invalid when the character
            // has no melee draw machine.
            return _entity.StateMachines
                .DoIfIs<ICharacterDrawMeleeWeaponCarrier, EWeaponState>(_carrier => _carrier.CharacterDrawMeleeWeapon.CurrentStateType.ToWeaponState(), EWeaponState.Invalid);
        }

        /// <summary>
        /// True when the main state machine's current payload is a callback payload already set to
        /// move into _delayedState, meaning that state is waiting to start.
        /// </summary>
        public static bool GetIsMainStateDelayed(this Character _entity, EStateType _delayedState)
        {
            IStateMachine _mainStateMachine = _entity.GetMainStateMachine();
            ICallbackPayload _callbackPayload = _mainStateMachine?.CurrentStatePayload as ICallbackPayload;
            return _callbackPayload != null && _callbackPayload.NextState == _delayedState;
        }

        /// <summary>
        /// Maps the concrete character type to its main state machine; types not listed get
        /// Invalid, and the queries built on this then report false.
        /// </summary>
        public static EStateMachineType GetMainStateMachineType(this Character _entity)
        {
            if (_entity is AssassinCharacter)
            {
                return EStateMachineType.PlayerMain;
            }
            if (_entity is EnemyCharacter)
            {
                return EStateMachineType.EnemyMain;
            }
            if (_entity is InteractionCharacter)
            {
                return EStateMachineType.InteractionCharacterMain;
            }
            return EStateMachineType.Invalid;
        }

        public static IStateMachine GetMainStateMachine(this Character _entity)
        {
            var type = _entity.GetMainStateMachineType();
            if (type == EStateMachineType.Invalid)
            {
                return null;
            }

            // Returns null for Invalid types, so every caller null-checks the result.
            return _entity.StateMachines.GetStateMachine(type);
        }

        public static bool GetIsAttackable(this Character _entity)
        {
            var playerCharacter = _entity as PlayerCharacter;
            if (playerCharacter != null)
            {
                // Players use their own attackability rule; enemies are attackable only while
                // their vitality machine is in the Alive state.
                return PlayerExtensions.GetIsAttackable(playerCharacter);
            }
            var enemyCharacter = _entity as EnemyCharacter;
            if (enemyCharacter != null)
            {
                return enemyCharacter.EnemyCharacterStateMachines.CharacterVitality.CurrentStateType == EStateType.Character_Alive;
            }

            return false;
        }

        public static bool GetIsInCombat(this Character _entity)
        {
            var stateMachine = _entity.GetMainStateMachine();
            if (stateMachine == null)
            {
                return false;
            }

            // Only the Combat state of the main machine counts; other states of combat characters,
            // such as Parcour, do not.
            return stateMachine.CurrentStateType == EStateType.CombatCharacterMain_Combat;
        }

        public static GameEntity GetTargetEntity(this NpcCharacter _entity)
        {
            // Returns the player entity whatever NPC is passed in.
            return LogicMain.PlayerEntity;
        }

        public static PlayerCharacter GetTargetAsPlayer(this NpcCharacter _entity)
        {
            return LogicMain.PlayerEntity;
        }

        /// <summary>
        /// Where the source lies seen from the character, in its flat local frame, normalized
        /// (z forward, x right).
        /// </summary>
        public static Vector3 ReactionDirectionAngle(this IPositionProvider _source, Character _character)
        {
            Vector3 local = Quaternion.Inverse(_character.Rotation) * (_source.Position - _character.Position);
            local.y = 0f;
            // When the source stands directly above or on the character, the flattened vector is
            // zero and forward is used, so callers always get a unit vector.
            return local.sqrMagnitude > 0f ? local.normalized : Vector3.forward;
        }

        /// <summary>
        /// The reaction direction rounded to its main axis: forward, backward, right or left.
        /// </summary>
        public static Vector3 ReactionDirection(this IPositionProvider _source, Character _character)
        {
            Vector3 direction = _source.ReactionDirectionAngle(_character);
            // Picks the dominant axis, and ties go to z; for example (0.6,0,0.8) gives (0,0,1) and
            // (0.8,0,-0.6) gives (1,0,0). Mathf.Sign returns 1 for 0, so a zero component maps to
            // the positive axis.
            return Mathf.Abs(direction.z) >= Mathf.Abs(direction.x) ? new Vector3(0f, 0f, Mathf.Sign(direction.z)) : new Vector3(Mathf.Sign(direction.x), 0f, 0f);
        }

        public static CharacterAwareness.AlarmedState.AlarmedPayload GetAlarmedPayload(this NpcCharacter _entity)
        {
            // Reads the payload stored for the Alarmed awareness state; the cast assumes the NPC
            // carries an awareness state machine.
            return _entity.StateMachines.Cast<ICharacterAwarenessCarrier>().CharacterAwareness.GetPayload<CharacterAwareness.AlarmedState.AlarmedPayload>(EStateType.CharacterAwareness_Alarmed);
        }


        /// <summary>
        /// Scans all registered assassins and returns true when one is performing an assassination
        /// whose PlayerMain target payload holds this exact character instance.
        /// </summary>
        public static bool GetIsBeingAssassinated(this Character _character)
        {
            int assassinsCount = LogicMain.EntityManager.GetEntityCount(EntityTypes.EType.AssassinCharacter);

            for (int i = 0; i < assassinsCount; ++i)
            {
                AssassinCharacter _assassin = LogicMain.EntityManager.GetEntity<AssassinCharacter>(EntityTypes.EType.AssassinCharacter, i);

                if (!_assassin.GetIsPerformingAssassination())
                    continue;

                // Payloads of other state types fail the cast and are skipped.
                var _assassinTargetState = _assassin.AssassinCharacterStateMachines.PlayerMain.CurrentStatePayload as PlayerMain.TargetState.Payload;
                if (_assassinTargetState != null && _assassinTargetState.Target == _character)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches by character id against each assassin's approach target, and counts only the
        /// four assassination approach reasons; approaches made for other reasons return false.
        /// </summary>
        public static bool GetIsApproachedToBeAssasinated(this Character _character)
        {
            int assassinsCount = LogicMain.EntityManager.GetEntityCount(EntityTypes.EType.AssassinCharacter);

            for (int i = 0; i < assassinsCount; ++i)
            {
                AssassinCharacter _assassin = LogicMain.EntityManager.GetEntity<AssassinCharacter>(EntityTypes.EType.AssassinCharacter, i);
                var approachPayload = _assassin.AssassinCharacterStateMachines.AssassinApproachingTarget;
                var isTarget = approachPayload.TargetId == _character.Id;
                if (isTarget)
                {
                    switch (approachPayload.Reason)
                    {
                        case EInteractionReason.AssassinationLeap:
                        case EInteractionReason.AssassinationStealth:
                        case EInteractionReason.AssassinationStealthFallback:
                        case EInteractionReason.AssassinationAir:
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// For an assassin approaching this character, the approach reason must equal
        /// _interactionReason. For an assassin approaching someone else, an active buffed approach
        /// skill for that reason whose payload id is this character also counts.
        /// </summary>
        public static bool GetIsApproachedByAssassin(this Character _character, EInteractionReason _interactionReason)
        {
            int assassinsCount = LogicMain.EntityManager.GetEntityCount(EntityTypes.EType.AssassinCharacter);

            for (int i = 0; i < assassinsCount; ++i)
            {
                AssassinCharacter _assassin = LogicMain.EntityManager.GetEntity<AssassinCharacter>(EntityTypes.EType.AssassinCharacter, i);
                var approachPayload = _assassin.AssassinCharacterStateMachines.AssassinApproachingTarget;
                var isTarget = approachPayload.TargetId == _character.Id;
                if (isTarget)
                {
                    var reason = approachPayload.Reason;
                    // When the reason differs, the buffed-skill check is skipped for this
                    // assassin, because it is in the else branch.
                    if (reason == _interactionReason)
                    {
                        return true;
                    }
                }
                else
                {
                    var buffedSkillDefinition = SolraDor.Utils.Singleton<Definitions.SkillData>.Instance.GetBuffedApproachSkillDefinition(_interactionReason, _assassin);
                    if (buffedSkillDefinition != null)
                    {
                        var skillState = _assassin.Skills.GetState(buffedSkillDefinition.Type);
                        // Only an active skill counts; the payload is read after the state check.
                        if (skillState == ESkillState.Active)
                        {
                            var currentIdentifiable = _assassin.Skills.GetPayload<IEntityIdSkillPayload>(buffedSkillDefinition.Type);
                            if (currentIdentifiable != null && currentIdentifiable.Id == _character.Id)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Characters without a condition state machine count as being in normal condition.
        /// </summary>
        public static bool GetIsInNormalCondition(this Character _character)
        {
            var _conditionCarrier = _character as ICharacterConditionCarrierEntity;
            if (_conditionCarrier != null)
            {
                return _conditionCarrier.GetIsInCondition(EStateType.CharacterCondition_Normal);
            }

            return true;
        }

        public static bool GetIsThreateningOrNormal(this Character _character)
        {
            // Casts the state machines rather than the entity as GetIsInNormalCondition does;
            // without a condition machine the result is still true.
            var _conditionCarrier = _character.CharacterStateMachines as ICharacterConditionCarrier;
            if (_conditionCarrier != null)
            {
                EStateType _conditionState = _conditionCarrier.CharacterCondition.CurrentStateType;
                return _conditionState == EStateType.CharacterCondition_Normal || _conditionState == EStateType.CharacterCondition_ThreateningVictim;
            }

            return true;
        }

        /// <summary>
        /// Unlike GetIsInNormalCondition, a character without a condition machine is reported as
        /// not confused.
        /// </summary>
        public static bool GetIsConfused(this Character _character)
        {
            var _conditionCarrier = _character as ICharacterConditionCarrierEntity;
            if (_conditionCarrier != null)
            {
                return _conditionCarrier.GetIsInCondition(EStateType.CharacterCondition_Confused);
            }

            return false;
        }

        public static bool GetIsInCondition(this ICharacterConditionCarrierEntity _character, EStateType _conditionState)
        {
            ICharacterConditionCarrier _conditionCarrier = _character.CharacterConditionCarrier;
            EStateType _currentConditionState = _conditionCarrier.CharacterCondition.CurrentStateType;
            return _currentConditionState == _conditionState;
        }

        public static bool GetIsUnconscious(this Character _character)
        {
            var _conditionCarrier = _character.CharacterStateMachines as ICharacterConditionCarrier;
            if (_conditionCarrier != null)
            {
                EStateType _conditionState = _conditionCarrier.CharacterCondition.CurrentStateType;
                // Any condition state not in this list of ten counts as unconscious, including
                // Knockdowned; a newly added condition state counts as unconscious unless it is
                // added here.
                return _conditionState != EStateType.CharacterCondition_Normal
                    && _conditionState != EStateType.CharacterCondition_Seduced
                    && _conditionState != EStateType.CharacterCondition_Greedy
                    && _conditionState != EStateType.CharacterCondition_JackBoxed
                    && _conditionState != EStateType.CharacterCondition_StickyBombPanic
                    && _conditionState != EStateType.CharacterCondition_Fleeing
                    && _conditionState != EStateType.CharacterCondition_Captured
                    && _conditionState != EStateType.CharacterCondition_ThreateningVictim
                    && _conditionState != EStateType.CharacterCondition_Confused
                    && _conditionState != EStateType.CharacterCondition_LuredBySweetMusic;
            }

            // Characters without a condition machine are never unconscious.
            return false;
        }

        public static bool GetIsKnockdowned(this Character _character)
        {
            var _conditionCarrier = _character.CharacterStateMachines as ICharacterConditionCarrier;
            return _conditionCarrier != null && _conditionCarrier.CharacterCondition.CurrentStateType == EStateType.CharacterCondition_Knockdowned;
        }

        public static bool GetIsInParcour(this Character _character)
        {
            // Reports only the current Parcour state; GetIsSchedulingParcour and
            // GetIsInParcourOrScheduled also cover the scheduled state.
            IStateMachine _mainStateMachine = _character.GetMainStateMachine();
            return _mainStateMachine != null && _mainStateMachine.CurrentStateType == EStateType.CombatCharacterMain_Parcour;
        }

        public static bool GetIsSchedulingParcour(this Character _character)
        {
            IStateMachine _mainStateMachine = _character.GetMainStateMachine();
            return _mainStateMachine != null && _mainStateMachine.ScheduledStateType == EStateType.CombatCharacterMain_Parcour;
        }

        public static bool GetIsInParcourOrScheduled(this Character _character)
        {
            IStateMachine _mainStateMachine = _character.GetMainStateMachine();
            return _mainStateMachine != null && (_mainStateMachine.ScheduledStateType == EStateType.CombatCharacterMain_Parcour || _mainStateMachine.CurrentStateType == EStateType.CombatCharacterMain_Parcour);
        }

        // do not activate NavMeshAgent
        public static void StartFollowPath(this Character _character, EMovementSpeed _speed, NavMeshPath _path, bool _retainPathOnCancel = false, EStartIdleAnimAfterTaskPolicy _startIdleWhenFinishedPolicy = EStartIdleAnimAfterTaskPolicy.DontCare, float _stoppingDistance = float.MaxValue, int _layerMask = 0)
        {
            // Attached characters take their speed from the animation controller; detached ones
            // use the default value for the speed enum.
            float _speedValue;
            if (_character.IsAttached)
            {
                _speedValue = _character.UnityComponentCache.AnimationController.CalculateSpeed(_speed);
                // SprintFast leaves the reference movement speed and the agent speed unchanged,
                // while the computed value is still passed to the move task.
                if (_speed != EMovementSpeed.SprintFast)
                {
                    _character.UnityComponentCache.AnimationController.ReferenceMovementSpeed = _speed;
                    _character.UnityComponentCache.AnimationController.Agent.speed = _character.UnityComponentCache.AnimationController.CalculateSpeed(_speed);
                }
            }
            else
            {
                _speedValue = _speed.GetDefaultSpeedValue();
            }

            // Forwards to the float overload, which creates the move task or updates the
            // surrogate.
            _character.StartFollowPath(_speedValue, _path, _retainPathOnCancel, _startIdleWhenFinishedPolicy, _stoppingDistance, _layerMask);
        }

        public static void StartFollowPath(this Character _character, float _speed, NavMeshPath _path, bool _retainPathOnCancel, EStartIdleAnimAfterTaskPolicy _startIdleWhenFinishedPolicy, float _stoppingDistance, int _layerMask)
        {
            if (_character.IsAttached)
            {
                AnimationController _animationController = _character.UnityComponentCache.AnimationController;

                if (_character is PlayerCharacter)
                {
                    // Players get the player move task and other characters the generic one; both
                    // receive _retainPathOnCancel inverted.
                    _animationController.TaskManager.CreateAnimationTaskPlayerMoveTo(_path, !_retainPathOnCancel, _startIdleWhenFinishedPolicy, _stoppingDistance, false, Vector3.zero, _speed, _layerMask);
                }
                else
                {
                    _animationController.TaskManager.CreateAnimationTaskMoveTo(_path, _speed, !_retainPathOnCancel, _startIdleWhenFinishedPolicy, true, _stoppingDistance, _layerMask);
                }
            }
            else
            {
                // Detached characters must carry a nav-agent surrogate; it is given the speed and
                // path, and the surrogate then moves them along it.
                NavAgentSurrogate _surrogate = _character.Cast<INavAgentSurrogateCarrier>().NavAgentSurrogate;
                _surrogate.Speed = _speed;
                _surrogate.Path = _path;
            }
        }

        /// <summary>
        /// Turns the provider a fraction of the way toward the flattened target each call and
        /// returns the full target rotation, not the rotation applied this frame.
        /// </summary>
        public static Quaternion FacePosition(this IPositionProvider _positionProvider, Vector3 _facingTarget, float _damping = 0.1f)
        {
            Vector3 toTarget = _facingTarget - _positionProvider.Position;
            toTarget.y = 0f;

            Quaternion facingRotation = _positionProvider.Rotation;
            // Targets closer than 0.1 horizontally (squared 0.01) keep the current rotation, which
            // avoids unstable LookRotation results near zero length.
            if (toTarget.sqrMagnitude > 0.01f)
            {
                facingRotation = Quaternion.LookRotation(toTarget);
            }
            // The blend factor is dt/(dt+damping); with a frame time of 0.02 and the default 0.1
            // it is 0.02/0.12, about 0.17 per frame, and a damping of 0 snaps at once.
            _positionProvider.Rotation = Quaternion.Lerp(_positionProvider.Rotation, facingRotation, LogicMain.FrameTime / (LogicMain.FrameTime + _damping));
            return facingRotation;
        }

        public static void RotateInstantly(this Character _character, Vector3 _lookAtPos)
        {
            var _dir = _lookAtPos - _character.Position;
            // Only yaw is set, from the AngleZX of the direction, so pitch and roll are dropped.
            var _newRotation = Quaternion.Euler(0f, _dir.AngleZX(), 0f);
            _character.Rotation = _newRotation;
        }

        public static bool FilterEnemyAlivePredicate(EnemyCharacter _enemyCharacter)
        {
            var _conflictCarrier = _enemyCharacter as IParticipantCarrier;
            // Used as a filter: only enemies that take part in combat and are not dead pass.
            return _conflictCarrier != null && !_enemyCharacter.GetIsDead();
        }

        public static bool FilterBombHitCharacters(Character _character)
        {
            // Only crowd, enemy, interaction and assassin characters can be hit by bombs.
            return _character is CrowdCharacter || _character is EnemyCharacter || _character is InteractionCharacter || _character is AssassinCharacter;
        }

        public static bool CanInteract(this InteractionCharacter _entity)
        {
            NpcData.INpcDefinition currentNpcDef = _entity.NpcDefinition.Definition;
            // Merchants cannot be interacted with until IsDoctorUnlocked returns true, whatever
            // their state.
            if (currentNpcDef.InteractionType == NpcData.NpcDefinition.ENpcInteractionType.Merchant && !EntitlementExtensions.IsDoctorUnlocked())
            {
                return false;
            }

            // Both the main machine must be Idle and the interaction machine must be Enabled.
            var _canInteract = _entity.InteractionCharacterStateMachines.InteractionCharacterMain.CurrentStateType == EStateType.CharacterInteractionMain_Idle && _entity.InteractionCharacterStateMachines.CharacterInteraction.CurrentStateType == EStateType.CharacterInteraction_Enabled;
            if (_entity.IsAttached)
            {
                int _stateMachineHash = _entity.UnityComponentCache.AnimationController.StateMachine.GetCurrentStateMachineHash(AnimationTaskManager.ELayer.Base);
                // While an attached character plays the push-back animation state machine,
                // interaction is blocked even if both states allow it.
                if (_stateMachineHash == AnimationStateMachineHashes.StateMachine_PushBack.NameHash)
                {
                    return false;
                }
            }

            if (_canInteract)
            {
                switch (currentNpcDef.InteractionType)
                {
                    // An Invalid interaction type always blocks; Merchant and the types not listed
                    // keep the result from the state checks.
                    case NpcData.NpcDefinition.ENpcInteractionType.Invalid:
                        _canInteract = false;
                        break;
                    case NpcData.NpcDefinition.ENpcInteractionType.Merchant:
                        break;
                }
            }

            return _canInteract;
        }

        public static int GetAutoPassableNavMeshLayerMask(this Character _character)
        {
            if (_character is AssassinCharacter)
            {
                return LogicConstants.AutoPassableNavMeshLayerMask;
            }
            NpcCharacter npcCharacter = _character as NpcCharacter;
            if (npcCharacter != null)
            {
                // NPCs use the auto-passable mask only when their Npc_CanDoParcour stat is set;
                // assassins always use it, and all other characters get the plain walkable preset.
                return npcCharacter.EntityStats.Get_bool(EStatType.Npc_CanDoParcour) ? LogicConstants.AutoPassableNavMeshLayerMask : NavMeshLayers.WalkableLayerMaskPreset;
            }
            return NavMeshLayers.WalkableLayerMaskPreset;
        }

        public static Vector3 GetHeadPosition(this Character _character)
        {
            var _transform = _character.UnityComponentCache.HeadTransform;
            // Without a head transform, for example when detached, the definition's detection cast
            // offset above the root position is used.
            return _transform == null ? _character.Position + _character.CharacterDefinition.Definition.DetectionCastOffset : _transform.position;
        }

        public static Vector3 GetDefaultProjectileImpactPos(this Character _target)
        {
            if (_target.IsAttached)
            {
                // Aims at the chest bone of attached characters; when the bone is missing the code
                // falls through to the fixed offsets below.
                Transform _hip = _target.UnityComponentCache.AnimationController.Animator.GetBoneTransform(HumanBodyBones.Chest);
                if (_hip != null)
                    return _hip.position;
            }

            if (_target.GetDeadOrAboutToDie())
            {
                // Dead or dying characters are assumed to be lying down, so the aim point is just
                // 0.1 above the root, against 1.1 for a standing character.
                return _target.Position + new Vector3(0f, 0.1f, 0f);
            }
            return _target.Position + new Vector3(0f, 1.1f, 0f);
        }
    }
}
