using System;
using System.Collections.ObjectModel;
using Assets.Scripts.Engine;
using static Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Selection;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.UI.Localization;
using SolraDor.Messenger;
using SolraDor.Debug;
using Database;
using Assets.Scripts.Database;
using SharedBaseLib.Core;
using UnityEngine;
using AcierProtocol;
using CombatController = Assets.Scripts.Mission.Logic.CombatController;

namespace Assets.Scripts.Mission.Logic.Components
{
    /// <summary>
    /// The logic interface provides an abstraction layer between UI related game logic classes and the logic layer.
    /// This allows us to replace the logic core and still keep the UI classes unchanged
    /// </summary>
    public class LogicInterface : FrameUpdateableComponent, ILogicInterface
    {
        /// <summary>
        /// Player-based members use m_PlayerCharacter, which is set only in OnActivate and cleared
        /// in OnUnregistered. They are usable only between those two calls.
        /// </summary>
        public LogicInterface(IEntity _entity)
            : base(_entity)
        {
        }

        /// <summary>
        /// Adds a new logic UI event.
        /// </summary>
        /// <typeparam name="T">The event type</typeparam>
        /// <param name="_handler">The handler.</param>
        public void AddListener<T>(Messenger.EventCallback<T> _handler) where T : ILogicUiEvent
        {
            // Listeners are added to the shared Messenger, which is the same instance FireEvents
            // broadcasts through.
            Messenger.Instance.AddListener(_handler);
        }

        /// <summary>
        /// Removes a logic UI event.
        /// </summary>
        /// <typeparam name="T">The event type</typeparam>
        /// <param name="_handler">The handler.</param>
        public void RemoveListener<T>(Messenger.EventCallback<T> _handler) where T : ILogicUiEvent
        {
            Messenger.Instance.RemoveListener(_handler);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is running.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is running; otherwise, <c>false</c>.
        /// </value>
        public bool IsRunning { get { return LogicMain.IsRunning; } }

        /// <summary>
        /// Gets the current time.
        /// </summary>
        /// <value>
        /// The current time.
        /// </value>
        public float GameTime { get { return LogicMain.CurrentTime; } }

        /// <summary>
        /// Gets the current turn of the game time.
        /// </summary>
        /// <value>
        /// The current turn.
        /// </value>
        public int GameTurn { get { return LogicMain.CurrentTurn ; } }

        /// <summary>
        /// Gets progress of the game since the last turn.
        /// </summary>
        /// <value>
        /// The game turn progress.
        /// </value>
        public float GameTurnProgress { get { return Mathf.Clamp01((GameTime - LastGameTurnTime) / TurnDuration); } }

        /// <summary>
        /// Gets the time of the last game turn.
        /// </summary>
        /// <value>
        /// The last game turn time.
        /// </value>
        public float LastGameTurnTime { get { return LogicMain.LastTurnTime; } }

        /// <summary>
        /// Gets the turn duration.
        /// </summary>
        /// <value>
        /// The turn duration.
        /// </value>
        public float TurnDuration { get { return 0.1f; } }

        /// <summary>
        /// Gets the mission category / mode
        /// </summary>
        /// <value>
        /// The mission category / mode
        /// </value>
        public EMissionType MissionType { get { return LogicMain.MissionType; }  }

        /// <summary>
        /// Gets the player id.
        /// </summary>
        /// <value>
        /// The player id.
        /// </value>
        public EntityId PlayerId { get { return m_PlayerCharacter.Id; } }

        /// <summary>
        /// Gets the display name of the player.
        /// </summary>
        /// <value>
        /// The player name.
        /// </value>
        public string PlayerName
        {
            get
            {
                string portraitName = null;

                // A key of 0 means there is no localized name, so the lookup is skipped.
                int portraitDisplayNameLocaKey = LogicMain.PlayerEntity.AvatarDefinition.Definition.PortraitDisplayNameLocaKey;
                if (portraitDisplayNameLocaKey != 0)
                {
                    portraitName = LocalizationManager.Instance.Get((StringId)LogicMain.PlayerEntity.AvatarDefinition.Definition.PortraitDisplayNameLocaKey);
                }

                // Falls back from the localized portrait name to the raw portrait name, then to
                // the entity definition name. A null or empty result at one step moves on to the
                // next.
                if (!string.IsNullOrEmpty(portraitName))
                {
                    return portraitName;
                }

                portraitName = LogicMain.PlayerEntity.AvatarDefinition.Definition.PortraitDisplayName;

                if (!string.IsNullOrEmpty(portraitName))
                {
                    return portraitName;
                }

                portraitName = LogicMain.PlayerEntity.Definition.EntityDefinition.Name;

                return portraitName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the player is being chased.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is being chased; otherwise, <c>false</c>.
        /// </value>
        public bool IsPlayerBeingChased { get { return m_PlayerCharacter.PlayerProfileCarrier.PlayerProfile.CurrentStateType == EStateType.PlayerProfile_Chase; } }

        /// <summary>
        /// Gets the player speed.
        /// </summary>
        /// <value>
        /// The player speed.
        /// </value>
        public EMovementSpeed PlayerSpeed { get { return m_PlayerCharacter.GetSpeed(); } }

        /// <summary>
        /// Gets the player chosen speed
        /// </summary>
        /// <value>The player chosen speed</value>
        public EMovementSpeed PlayerChosenSpeed
        {
            get
            {
                // With a fixed profile speed, the chosen speed is ignored and the actual speed is
                // reported instead.
                if(m_PlayerCharacter.PlayerCharacterStateMachines.PlayerProfile.SpeedIsFixed)
                {
                    return PlayerSpeed;
                }

                return m_PlayerCharacter.PlayerCharacterStateMachines.PlayerProfile.ChosenSpeed;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the speed is allowed
        /// </summary>
        /// <param name="_speed">The speed.</param>
        /// <returns><c>true</c> If it's allowed, <c>false</c> otherwise</returns>
        public bool IsPlayerSpeedAllowed(EMovementSpeed _speed)
        {
            return _speed == EMovementSpeed.Slow || _speed == EMovementSpeed.Medium;
        }

        /// <summary>
        /// Forces the speed to be the one specified (ignoring profile)
        /// </summary>
        /// <param name="_speed">The speed.</param>
        public void SetPlayerSpeed(EMovementSpeed _speed)
        {
            // Only Slow and Medium are accepted, and any other speed is ignored without error.
            if(IsPlayerSpeedAllowed(_speed))
            {
                // A fixed profile speed is overridden before SetSpeed so the requested speed takes
                // precedence over the profile's fixed one.
                if(m_PlayerCharacter.PlayerCharacterStateMachines.PlayerProfile.SpeedIsFixed)
                {
                    m_PlayerCharacter.PlayerCharacterStateMachines.PlayerProfile.OverrideFixedSpeed();
                }

                m_PlayerCharacter.SetSpeed(_speed);
            }
        }

        /// <summary>
        /// Gets the player notoriety. (0..100)
        /// </summary>
        /// <value>
        /// The player notoriety.
        /// </value>
        public int PlayerNotoriety 
        { 
            get 
            {
                float notoriety = m_PlayerCharacter.PlayerStats.Get_float(StatTypes.EStatType.Character_Conspicuous_Notoriety);
                return RoundNotoriety(notoriety);
            } 
        }

        /// <summary>
        /// Round notoriety value to 2 decimals, truncate uppper values to 1.0f 
        /// </summary>
        /// <returns></returns>
        public int RoundNotoriety(float _notoriety)
        {
            // Anything above 0.99 counts as full, and everything else is truncated, not rounded.
            // For example, 0.995 gives 100, 0.987 gives 98 and 0.5 gives 50.
            return _notoriety > 0.99f ? 100 : (int)(_notoriety * 100.0f);
        }
        /// <summary>
        /// Gets the current EntityId of the entity we can interact with
        /// </summary>
        /// <value>
        /// The current interaction object.
        /// </value>
        public EntityId CurrentInteractionObject
        {
            get { return m_PlayerCharacter.GetCurrentInteractionObject(); }
        }

        public EntityId CurrentInteractionNpc
        {
            get { return m_PlayerCharacter.GetCurrentInteractionNpc(); }
        }


        /// <summary>
        /// Revives the player using bonus code.
        /// </summary>
        /// <returns>true if revival is possible, false otherwise</returns>
        public bool Revive()
        {
            return PlayerHelper.Revive();
        }

        /// <summary>
        /// The player's alert level
        /// </summary>
        /// <value>
        /// The player alert level.
        /// </value>
        public EAlertLevel PlayerAlertLevel
        {
            get
            {
                int notoriety = PlayerNotoriety;

                // Compares the 0..100 integer from PlayerNotoriety. Arrest happens only at 100
                // (raw value above 0.99), Suspicion covers 50..99 (raw 0.50 up to 0.99), and
                // Normal covers everything below 50.
                if (notoriety > 99.0f )
                {
                    return EAlertLevel.Exposed;
                }

                if (notoriety >= 50.0f)
                {
                    return EAlertLevel.Alerted;
                }
                
                return EAlertLevel.Anonymous;
            }
        }

        /// <summary>
        /// Gets the currently selected entity id.
        /// </summary>
        /// <value>
        /// The selected entity id.
        /// </value>
        public EntityId SelectedEntityId
        {
            get
            {
                EntityId selectedEntityId = SelectionManager.Instance.SelectedEntityId;

                // While the player takes part in combat, the combat target replaces the normal
                // selection. With no next target the result is InvalidId, even if something is
                // selected.
                if (CombatController.Instance.PlayerParticipant != null)
                {
                    if (CombatController.Instance.PlayerParticipant.NextTarget != null)
                    {
                        selectedEntityId = CombatController.Instance.PlayerParticipant.NextTarget.Entity.Id;
                    }
                    else
                    {
                        selectedEntityId = EntityId.InvalidId;
                    }
                }

                return selectedEntityId;
            }
        }

        /// <summary>
        /// Returns the map icon type for an entity.
        /// </summary>
        /// <param name="_entityId">The entity id.</param>
        /// <returns></returns>
        public EMapIconType GetMapIconType(EntityId _entityId)
        {
            Entity entity = _entityId.TryGetEntity<Entity>();

            // An id with no entity, or an entity without stats, maps to Invalid rather than
            // throwing.
            if (entity == null || entity.EntityStats == null)
            {
                return EMapIconType.Invalid_EMapIconType;
            }
            // The stat stores the map icon type as an int.
            return (EMapIconType)entity.EntityStats.Get_int(StatTypes.EStatType.Entity_MapIconType);
        }

        /// <summary>
        /// Return the humanoid definition for an entity.
        /// </summary>
        /// <param name="_entityId">The entity id.</param>
        /// <returns></returns>
        public IReadonlyHumanoidDef GetHumanoidDef(EntityId _entityId)
        {
            HumanoidDef humanoidDef = null;

            Character character = _entityId.TryGetEntity<Character>();
            // Null is returned for ids that are not Characters.
            if (character != null)
            {
                humanoidDef = Main.Instance.GameDB.GetItem<HumanoidDef>(character.CharacterDefinition.Definition.HumanoidGameID);
            }

            return humanoidDef;
        }

        /// <summary>
        /// Returns the character's appearance for a specified entity.
        /// </summary>
        /// <param name="_entityId">The entity id.</param>
        public IReadonlyCharacterAppearance GetCharacterAppearance(EntityId _entityId)
        {
            ICharacterAppearance characterAppearance = null;

            Character character = _entityId.TryGetEntity<Character>();
            if (character != null)
            {
                characterAppearance = character.CharacterAppearance;
            }

            return characterAppearance;
        }

        /// <summary>
        /// Returns the threat level for a specified entity.
        /// </summary>
        /// <param name="_entityId">The entity id.</param>
        public int GetThreatLevel(EntityId _entityId)
        {
            EnemyCharacter character = _entityId.TryGetEntity<EnemyCharacter>();

            // Non-enemy characters and unknown ids report threat level 0.
            if (character == null) return 0;

            return character.NpcDefinition.Definition.ThreatLevel;
        }

        /// <summary>
        /// Returns the unit name for a specified entity.
        /// </summary>
        /// <param name="_entityId">The entity id.</param>
        /// <returns></returns>
        public string GetUnitName(EntityId _entityId)
        {
            Character character = _entityId.TryGetEntity<Character>();
            if (character == null)
            {
                // Placeholder text is returned for ids that are not Characters.
                return "<Animus Error>";
            }

            return character.GetLocalizedName(CharacterHelper.ECharacterNameType.PortraitWithLevel);
        }

        /// <summary>
        /// Returns various InGameStats for an entity based on the supplied stat name.
        /// </summary>
        /// <param name="_entityId">The entity id.</param>
        /// <param name="_statType">Type of the _stat.</param>
        /// <returns></returns>
        public bool HasStatValue(EntityId _entityId, StatTypes.EStatType _statType)
        {
            Entity entity = _entityId.GetEntity<Entity>();

            // An entity that is not set yields false instead of a stat lookup.
            return entity.DoIfSet(e => e.EntityStats.HasStat(_statType), false);
        }

        /// <summary>
        /// Returns various InGameStats for an entity based on the supplied stat name.
        /// </summary>
        /// <param name="_entityId">The entity id.</param>
        /// <param name="_statType">Type of the _stat.</param>
        /// <returns></returns>
        public string GetStatValue_string(EntityId _entityId, StatTypes.EStatType _statType)
        {
            Entity entity = _entityId.GetEntity<Entity>();

            return entity.DoIfSet(e => e.EntityStats.GetReadonlyStatValue(_statType).DoIfSet(stat => stat.Value_string));
        }

        /// <summary>
        /// Returns various InGameStats for an entity based on the supplied stat name.
        /// </summary>
        /// <param name="_entityId">The entity id.</param>
        /// <param name="_statType">Type of the _stat.</param>
        /// <returns></returns>
        public int GetStatValue_int(EntityId _entityId, StatTypes.EStatType _statType)
        {
            Entity entity = _entityId.GetEntity<Entity>();

            return entity.DoIfSet(e => e.EntityStats.GetReadonlyStatValue(_statType).DoIfSet(stat => stat.Value_int));
        }

        /// <summary>
        /// Returns various InGameStats for an entity based on the supplied stat name.
        /// </summary>
        /// <param name="_entityId">The entity id.</param>
        /// <param name="_statType">Type of the _stat.</param>
        /// <returns></returns>
        public float GetStatValue_float(EntityId _entityId, StatTypes.EStatType _statType)
        {
            Entity entity = _entityId.GetEntity<Entity>();

            return entity.DoIfSet(e => e.EntityStats.GetReadonlyStatValue(_statType).DoIfSet(stat => stat.Value_float));
        }

        /// <summary>
        /// Returns various InGameStats for an entity based on the supplied stat name.
        /// </summary>
        /// <param name="_entityId">The entity id.</param>
        /// <param name="_statType">Type of the _stat.</param>
        /// <returns></returns>
        public bool GetStatValue_bool(EntityId _entityId, StatTypes.EStatType _statType)
        {
            Entity entity = _entityId.GetEntity<Entity>();

            return entity.DoIfSet(e => e.EntityStats.GetReadonlyStatValue(_statType).DoIfSet(stat => stat.Value_bool));
         }

        public float GetNormalizedHealth(EntityId _entityId)
        {
            // Entities without a health stat report full health, and so do ids with no entity.
            if (!HasStatValue(_entityId, StatTypes.EStatType.Character_Conflict_Health))
            {
                return 1.0f;
            }

            EntityStats stats = _entityId.Entity.EntityStats;
            return stats.Get_float(StatTypes.EStatType.Character_Conflict_Health) / stats.Get_float(StatTypes.EStatType.Character_Conflict_ActualMaxHealth);
        }

        /// <summary>
        /// Tell the specified Npc that the we agree with the offer
        /// </summary>
        /// <param name="_npcId">The npc id.</param>
        public void CharacterInteraction_AcceptOffer(EntityId _npcId)
        {
            m_PlayerCharacter.AssassinInteraction.AcceptOffer(_npcId);
        }

        /// <summary>
        /// Tells the specified npz that we don't like his offer
        /// </summary>
        /// <param name="_npcId">The npc id.</param>
        public void CharacterInteraction_RejectOffer(EntityId _npcId)
        {
            m_PlayerCharacter.AssassinInteraction.RejectOffer(_npcId);
        }

        internal void Combat_KillToken(CombatKillTokenUiEvent.EType _type, int _value)
        {
            m_EventQueue.Add(new CombatKillTokenUiEvent(_type, _value));
        }

        /// <summary>
        /// Generate a Combat.Hit UI event.
        /// </summary>
        /// <param name="_source">
        ///     The character whom inflict the damage.
        /// </param>
        /// <param name="_target">
        ///     The character whom receives the damage.
        /// </param>
        /// <param name="_delta">
        ///     Actual inflicated damage.
        /// </param>
        /// <param name="_flags">
        ///     The combat event modifier flags.
        /// </param>
        internal void Combat_Hit(Character _source, Character _target, float _delta, ECombatEventModifierFlags _flags)
        {
            // Combat events are only queued here and reach the interface at the next FireEvents.
            m_EventQueue.Add(CombatUiEvent.CreateHitEvent(_source, _target, _delta, _flags));
        }

        /// <summary>
        /// Generate a Combat.Heal UI event.
        /// </summary>
        /// <param name="_source">
        ///     The character whom inflict the recovery.
        /// </param>
        /// <param name="_target">
        ///     The character whom receives recovery.
        /// </param>
        /// <param name="_delta">
        ///     Actual recovery.
        /// </param>
        /// <param name="_flags">
        ///     The combat event modifier flags.
        /// </param>
        internal void Combat_Heal(Character _source, Character _target, float _delta, ECombatEventModifierFlags _flags)
        {
            m_EventQueue.Add(CombatUiEvent.CreateHealEvent(_source, _target, _delta, _flags));
        }

        /// <summary>
        /// Generate a Combat.Dodge UI event.
        /// </summary>
        /// <param name="_source">
        ///     The character whom triggers the dodge.
        /// </param>
        /// <param name="_target">
        ///     The character whom has done a dodgeable hit.
        /// </param>
        /// <param name="_missed">
        ///     True if the _source has missed its hit not because of him.
        /// </param>
        internal void Combat_Dodge(Character _source, Character _target, bool _missed)
        {
            m_EventQueue.Add(CombatUiEvent.CreateDodgeEvent(_source, _target, _missed));
        }

        /// <summary>
        /// Generate a Combat.KillMoveDeflect UI event.
        /// </summary>
        /// <param name="_source">
        ///     The character whom triggers the deflect.
        /// </param>
        /// <param name="_target">
        ///     The character whom was doing the killmove.
        /// </param>
        internal void Combat_KillMoveDeflect(Character _source, Character _target)
        {
            m_EventQueue.Add(CombatUiEvent.CreateKillMoveDefelectEvent(_source, _target));
        }

        /// <summary>
        /// File a Combat::Timer UI event.
        /// </summary>
        /// <param name="_target">
        ///     The character whom receives the timer.
        /// </param>
        /// <param name="_countdown">
        ///     The countdown in turn.
        /// </param>
        internal void Combat_Timer(Character _target, int _countdown)
        {
            m_EventQueue.Add(CombatUiEvent.CreateTimerEvent(_target, _countdown));
        }

        /// <summary>
        /// File a Combat::SoftCurrency UI event.
        /// </summary>
        /// <param name="_target">
        ///     The character whom dies.
        /// </param>
        /// <param name="_coins">
        ///     The number of coins collected by the player.
        /// </param>
        internal void Combat_SoftCurrency(Character _target, int _coins)
        {
            m_EventQueue.Add(CombatUiEvent.CreateSoftCurrencyEvent(_target, _coins));
        }

        /// <summary>
        /// File a Combat::Enter UI event.
        /// </summary>
        /// <param name="_source">
        ///     The character whom enter.
        /// </param>
        internal void Combat_Enter(Character _source)
        {
            m_EventQueue.Add(CombatUiEvent.CreateEnterEvent(_source));
        }

        /// <summary>
        /// File a Combat::Exit logic event. 
        /// </summary>
        /// <param name="_source">
        ///     The character whom exit.
        /// </param>
        internal void Combat_Exit(Character _source)
        {
            m_EventQueue.Add(CombatUiEvent.CreateExitEvent(_source));
        }

        /// <summary>
        /// File a Combat::SelectTarget logic event. 
        /// </summary>
        internal void Combat_Select()
        {
            // Goes through SelectedEntityId, so in combat this is the player's next target.
            // character is null when there is no target or the target is not a Character.
            Character character = SelectedEntityId.TryGetEntity<Character>();

            m_EventQueue.Add(CombatUiEvent.CreateSelectTargetEvent(character));
        }

        /// <summary>
        /// File a Combat::PrepareAttack logic event. 
        /// </summary>
        /// <param name="_source">
        ///     The character whom is attacked
        /// </param>
        /// <param name="_target">
        ///     The character whom is attacking
        /// </param>
        /// <param name="_duration">
        ///     Prepare duration by second.
        /// </param>
        internal void Combat_PrepareAttack(Character _source, Character _target, float _duration)
        {
            m_EventQueue.Add(CombatUiEvent.CreatePrepareAttack(_source, _target, _duration));
        }

        /// <summary>
        /// place holder for combat loot.
        /// </summary>
        /// <param name="_targetEntity">
        ///     The entity the loot comes from.
        /// </param>
        /// <param name="_loot">
        ///     The mission goal loot.
        /// </param>
        internal void Combat_MissionGoalLoot(GameEntity _targetEntity, MissionGoalLoot _loot)
        {
            m_EventQueue.Add(CombatUiEvent.CreateMissionGoalLoot(_targetEntity, _loot));
        }

        /// <summary>
        /// Gets the skill wheel used during the current mission.
        /// </summary>
        /// <value>
        /// The skill wheel.
        /// </value>
        public Enum<SkillTypes>[] SkillWheel
        {
            get
            {
                return m_PlayerCharacter.Skills.SkillWheel;
            }
        }

        /// <summary>
        /// Returns true if the player has the specified skill type.
        /// </summary>
        public bool Has(Enum<SkillTypes> _type)
        {
            return m_PlayerCharacter.Skills.Has(_type);
        }

        /// <summary>
        /// Returns true if the player can select the specified skill.
        /// </summary>
        public bool CanBeSelected(Enum<SkillTypes> _type)
        {
            return m_PlayerCharacter.Skills.CanBeSelected(_type);
        }

        /// <summary>
        /// Tries to select a specific skill.  The skill may not be acquired and selected.
        /// </summary>
        public bool Select(Enum<SkillTypes> _type)
        {
            return m_PlayerCharacter.Skills.Select(_type);
        }

        /// <summary>
        /// Gets the currently selected skill type.
        /// </summary>
        /// <value>
        /// The type of the selected skill.
        /// </value>
        public Enum<SkillTypes> SelectedSkill
        {
            get
            {
                return m_PlayerCharacter.Skills.SelectedSkill;
            }
        }

        /// <summary>
        /// Returns true if the action can be performed, false otherwise.
        /// </summary>
        public bool CanBeTriggered(Enum<SkillTypes> _type, out ESkillAvailabilityFlags _availabilityFlags)
        {
            return CanBeTriggeredInternal(_type, null, out _availabilityFlags);
        }

        /// <summary>
        /// Returns true if the specified action can be performed on the specified target, false otherwise.
        /// </summary>
        public bool CanBeTriggered(Enum<SkillTypes> _type, EntityId _entityId, out ESkillAvailabilityFlags _availabilityFlags)
        {
            // A payload is always passed, even for InvalidId. The target-less overload passes
            // null, which approach skills outside combat reject with NoTargetSelected.
            return CanBeTriggeredInternal(_type, new EntityIdSkillPayload(_entityId), out _availabilityFlags);
        }

        /// <summary>
        /// Returns true if the specified action can be performed on the specified target, false otherwise.
        /// </summary>
        public bool CanBeTriggeredOnSelectedEntity(Enum<SkillTypes> _type, out ESkillAvailabilityFlags _availabilityFlags)
        {
             return CanBeTriggered(_type, SelectedEntityId, out _availabilityFlags);
        }

        /// <summary>
        /// Activate a skill directly if it has no target
        /// </summary>
        /// <param name="_type"></param>
        public bool Trigger(Enum<SkillTypes> _type)
        {
            return TriggerInternal(_type, null);
        }

        /// <summary>
        /// Activate a skill on a given entity
        /// </summary>
        /// <param name="_type"></param>
        /// <param name="_entityId"></param>
        public bool Trigger(Enum<SkillTypes> _type, EntityId _entityId)
        {
            return TriggerInternal(_type, new EntityIdSkillPayload(_entityId));
        }

        /// <summary>
        /// Activates a skill on the selected entity
        /// </summary>
        /// <returns>
        /// Returns true if the action is ready to use, false otherwise.
        /// </returns>
        public bool TriggerOnSelectedEntity(Enum<SkillTypes> _skillType)
        {
            return Trigger(_skillType, SelectedEntityId);
        }

        /// <summary>
        /// Returns true if there is an ongoing skill that can be aborted.
        /// </summary>
        /// <param name="_skillType"></param>
        public bool CanBeAborted(Enum<SkillTypes> _skillType)
        {
            IApproachSkillDefinition approachDef = Helpers.GetDefinition(_skillType) as IApproachSkillDefinition;
            // An approach already running for this skill's interaction reason counts as the
            // ongoing skill. This is checked before Skills, both in and out of combat.
            if(approachDef != null && m_PlayerCharacter.AssassinCharacterStateMachines.AssassinApproachingTarget.Reason == approachDef.InteractionReason)
            {
                return true;
            }
        
            return m_PlayerCharacter.Skills.CanBeAborted(_skillType);
        }

        /// <summary>
        /// Aborts any ongoing skill.
        /// </summary>
        /// <param name="_skillType"></param>
        public bool Abort(Enum<SkillTypes> _skillType)
        {
            IApproachSkillDefinition approachDef = Helpers.GetDefinition(_skillType) as IApproachSkillDefinition;
            if(approachDef != null && m_PlayerCharacter.AssassinCharacterStateMachines.AssassinApproachingTarget.Reason == approachDef.InteractionReason)
            {
                // Stops the approach directly, and Skills.Abort is not called in this case.
                m_PlayerCharacter.StopApproaching(true);
                return true;
            }

            return m_PlayerCharacter.Skills.Abort(_skillType);
        }

        /// <summary>
        /// Returns the readiness state of the skill.
        /// </summary>
        public ESkillState GetState(Enum<SkillTypes> _type)
        {
            return m_PlayerCharacter.Skills.GetState(_type);
        }

        /// <summary>
        /// Returns the active state of the skill.
        /// </summary>
        public bool GetIsActive(Enum<SkillTypes> _type)
        {
            return m_PlayerCharacter.Skills.GetIsActive(_type);
        }

        /// <summary>
        /// Returns the activity start time of the skill.
        /// </summary>
        public int GetActivityStart(Enum<SkillTypes> _type)
        {
            return m_PlayerCharacter.Skills.GetActivityStart(_type);
        }

        /// <summary>
        /// Returns the activity end time of the skill.
        /// </summary>
        public int GetActivityEnd(Enum<SkillTypes> _type)
        {
            return m_PlayerCharacter.Skills.GetActivityEnd(_type);
        }

        /// <summary>
        /// Returns the activity buffed duration of the skill.
        /// </summary>
        public int GetActivityDuration(Enum<SkillTypes> _type)
        {
            return m_PlayerCharacter.Skills.GetBuffedSkillDuration(_type);
        }

        /// <summary>
        /// Returns the cooldown state of the skill.
        /// </summary>
        public bool GetIsCoolingDown(Enum<SkillTypes> _type)
        {
            // Only true once the active phase is over. A skill that is still active reports false
            // even if its cooldown has begun.
            return m_PlayerCharacter.Skills.GetIsCoolingDown(_type) && !m_PlayerCharacter.Skills.GetIsActive(_type);
        }

        /// <summary>
        /// Returns the start time of the skill’s cooldown.
        /// </summary>
        public int GetCoolDownStart(Enum<SkillTypes> _type)
        {
            // The cooldown is reported as starting when the activity ends, not when the skill was
            // triggered.
            return m_PlayerCharacter.Skills.GetActivityEnd(_type);
        }

        /// <summary>
        /// Returns the end time of the skill’s cooldown.
        /// </summary>
        public int GetCoolDownEnd(Enum<SkillTypes> _type)
        {
            return m_PlayerCharacter.Skills.GetCoolDownEnd(_type);
        }

        /// <summary>
        /// Returns the actual cooldown duration for display
        /// </summary>
        public int GetCoolDownDuration(Enum<SkillTypes> _type)
        {
            // Buffed cooldown minus buffed activity duration, which fits the cooldown being
            // reported from the activity end. For example, a cooldown of 50 turns with an activity
            // of 20 turns gives 30.
            int cooldowndargd = m_PlayerCharacter.Skills.GetBuffedCooldownDuration(_type);
            int activitydargd = GetActivityDuration(_type);
            return cooldowndargd - activitydargd;
        }

        /// <summary>
        /// Returns the game id for the skill
        /// </summary>
        /// <param name="_type">The skill type</param>
        /// <returns></returns>
        public GameID GetGameID(Enum<SkillTypes> _type)
        {
            // The Invalid skill short-circuits to GameID.Invalid without a definition lookup.
            return _type == Enum<SkillTypes>.Invalid ? GameID.Invalid : Helpers.GetDefinition(_type).GameID;
        }

        /// <summary>
        /// Creates an entity icon in the form of a <see cref="IEntityIcon"/> compatible object.
        /// </summary>
        /// <returns>A new entity icon</returns>
        public IEntityIcon CreateEntityIcon()
        {
            return new EntityIcon();
        }

        /// <summary>
        /// Releases an entity icon in the form of a <see cref="IEntityIcon"/> compatible object.
        /// You should always purge any <see cref="IEntityIcon"/> created through <see cref="LogicInterface.CreateEntityIcon"/> after using it.
        /// This method is causing any <see cref="IEntityIcon"/> compatible object passed as a parameter to be 'invalidated' and no longer usable,
        /// although you may still use any structure or data within it.
        /// </summary>
        /// <param name="_icon">EntityIcon icon passed as a <see cref="IEntityIcon"/> compatible object</param>
        public void ReleaseEntityIcon(IEntityIcon _icon)
        {
            ((EntityIcon)_icon).Dispose();
        }

        /// <summary>
        /// Adds an entity icon to an entity. 
        /// </summary>
        /// <param name="_entityId">The target entity identifier</param>
        /// <param name="_icon">EntityIcon icon passed as a <see cref="IEntityIcon"/> compatible object</param>
        public void AddEntityIcon(EntityId _entityId, IEntityIcon _icon)
        {
            // The icon must come from CreateEntityIcon, because the cast to EntityIcon throws
            // InvalidCastException for any other IEntityIcon. The same holds for RemoveEntityIcon
            // and ReleaseEntityIcon. Entities that are not head icon carriers are skipped.
            _entityId.GetEntity<IHeadIconCarrier>().DoIfSet(c => c.HeadIcon.AddCustomIconAttachment((EntityIcon)_icon));
        }

        /// <summary>
        /// Removes an entity icon from an entity. 
        /// </summary>
        /// <param name="_entityId">The target entity identifier</param>
        /// <param name="_icon">EntityIcon icon passed as a <see cref="IEntityIcon"/> compatible object</param>
        public void RemoveEntityIcon(EntityId _entityId, IEntityIcon _icon)
        {
            _entityId.GetEntity<IHeadIconCarrier>().DoIfSet(c => c.HeadIcon.RemoveCustomIconAttachment((EntityIcon)_icon));
        }

        /// <summary>
        /// Retrieves an entity default icon visibility and whether it should be shown or not. This represents the alert mark.
        /// </summary>
        /// <param name="_entityId">The target entity identifier</param>
        public bool GetDefaultEntityIconVisibility(EntityId _entityId)
        {
            return _entityId.GetEntity<IHeadIconCarrier>().DoIfSet(c => c.HeadIcon.IsVisible, false);
        }

        /// <summary>
        /// Changes an entity default icon visibility and whether it should be shown or not. This represents the alert mark.
        /// </summary>
        /// <param name="_entityId">The target entity identifier</param>
        /// <param name="_visibility"></param>
        public void SetDefaultEntityIconVisibility(EntityId _entityId,  bool _visibility)
        {
            _entityId.GetEntity<IHeadIconCarrier>().DoIfSet(c => c.HeadIcon.IsVisible = _visibility);
        }

        /// <summary>
        /// Gets or sets if the Buff time ui is disabled or not for Prototype mode.
        /// </summary>
        public bool Prototype_BuffTimerDisabled { get; set; }

        /// <summary>
        /// Retrieves the read-only buff list active on the specified entity. Index 0 is permanent.
        /// </summary>
        public IActiveBuff[] GetBuffs(EntityId _entity)
        {
            // The entity must be a Character. Order follows SortedBuffs, and an entity with no
            // buffs yields an empty array.
            ReadOnlyCollection<IBuff> buffCollection = _entity.GameEntity.As<Character>().Buffs.SortedBuffs;
            IActiveBuff[] output = new IActiveBuff[buffCollection.Count];
            for (int i = 0 ; i < buffCollection.Count ; i++)
            {
                output[i] = new ActiveBuff(buffCollection[i]);
            }
            return output;
        }

        public class ActiveBuff : IActiveBuff
        {
            public ActiveBuff(IBuff _buff)
            {
                // The id is the buff's hash code, so it identifies the buff only as far as
                // GetHashCode does. Distinct buffs can share a value.
                Id = _buff.GetHashCode();
                StartTime = _buff.StartTurn;
                if(_buff.DurationType == EBuffDurationType.Finite)
                {
                    // Timed buffs end at start plus duration, so start turn 120 with duration 30
                    // ends at 150. Any other duration type gets int.MaxValue as its end turn.
                    EndTime = _buff.StartTurn + _buff.TurnDuration;
                }
                else
                {
                    EndTime = int.MaxValue;
                }
                Duration = _buff.TurnDuration;
                Type = _buff.Type;
            }

            /// <summary>
            /// Builds the same view from a queued buff event, using the values the event carried
            /// when it was created.
            /// </summary>
            public ActiveBuff(BuffUiEvent _message)
            {
                Id = _message.Id;
                StartTime = _message.StartTime;
                EndTime = _message.EndTime;
                Duration = _message.Duration;
                Type = _message.Type;
            }

            public int Id
            {
                get; private set;
            }

            public int StartTime
            {
                get; private set;
            }

            public int EndTime
            {
                get; private set;
            }

            public int Duration
            {
                get; private set;
            }

            public EBuffType Type
            {
                get; private set;
            }
        }

        /// <summary>
        /// Bit flags meant to be combined, so Critical | FallDamage has the value 5.
        /// </summary>
        [Flags]
        public enum ECombatEventModifierFlags
        {
            None = 0,
            Critical = 1 << 0,
            Deflected = 1 << 1,
            FallDamage = 1 << 2
        }

        /// <summary>
        /// Callback from UI for tracking which control given path
        /// is being interacted with
        /// </summary>
        /// <param name="_path"></param>
        public void WidgetGotPressed(string _path)
        {
            // The press is ignored when no mission manager is available.
            if (MissionManager.IsAvailable)
            {
                MissionManager.Instance.Phase.OnWidgetPress(_path);
            }
        }

        /// <summary>
        /// Logic side call to enable highlighting of widget.
        /// </summary>
        /// <param name="_path"></param>
        /// <param name="_enabled"></param>
        public void Tutorial_WidgetHighlight(string _path, bool _enabled)
        {
            // Tutorial events are queued like every other event and delivered at the next
            // FireEvents.
            m_EventQueue.Add(new TutorialUiEvent(_path, _enabled ? TutorialUiEvent.EType.WidgetHighlightEnable : TutorialUiEvent.EType.WidgetHighlightDisable));
        }

        /// <summary>
        /// Logic side call to enable visibility of widget.
        /// </summary>
        /// <param name="_path"></param>
        /// <param name="_visible"></param>
        public void Tutorial_WidgetVisible(string _path, bool _visible)
        {
            m_EventQueue.Add(new TutorialUiEvent(_path, _visible ? TutorialUiEvent.EType.WidgetVisibilityEnable : TutorialUiEvent.EType.WidgetVisibilityDisable ));
        }

        /// <summary>
        /// Logic side call to enable blocking of widget, ignoring UI visibility and input status.
        /// Tutorial highlight can trigger visibility on widget.
        /// </summary>
        /// <param name="_path"></param>
        /// <param name="_blocked"></param>
        public void Tutorial_WidgetBlocked(string _path, bool _blocked)
        {
            m_EventQueue.Add(new TutorialUiEvent(_path, _blocked ? TutorialUiEvent.EType.WidgetBlocked : TutorialUiEvent.EType.WidgetUnblocked ));
        }

        /// <summary>
        /// Logic side, enable visibility of tutorial widgets.
        /// </summary>
        /// <param name="_active"></param>
        public void Tutorial_SetActive(bool _active)
        {
            m_EventQueue.Add(new TutorialUiEvent(string.Empty, _active ? TutorialUiEvent.EType.Active : TutorialUiEvent.EType.Inactive));
        }

        private void UpdateCache()
        {
        }

        private void OnBuffEvent(BuffEvent message)
        {
            // We're only sending events for valid buffs, the rest is interpreted as "no buff"
            if(message.Buff.Type != EBuffType.Invalid)
            {
                m_EventQueue.Add(new BuffUiEvent(message));
            }
        }

        private void OnSkillEvent(SolraDor.Messenger.SkillEvent message)
        {
            // Fully qualified to tell the interface-side SkillEvent apart from the messenger's
            // SkillEvent of the same name.
            m_EventQueue.Add(new global::Assets.Scripts.Mission.UI.SkillEvent(message));
        }

        private void OnCharacterInteraction(StateChangedMessage<CharacterInteraction> message)
        {
            switch (message.To)
            {
                case EStateType.CharacterInteraction_OfferOpen:
                    // Only the three offer states are forwarded. Other interaction states are
                    // ignored.
                    m_EventQueue.Add(new NpcInteractionEvent(NpcInteractionEvent.ESubType.OfferOpen, message.StateMachine.Entity.Id));
                    break;
                case EStateType.CharacterInteraction_OfferAccepted:
                    m_EventQueue.Add(new NpcInteractionEvent(NpcInteractionEvent.ESubType.OfferAccepted, message.StateMachine.Entity.Id));
                    break;
                case EStateType.CharacterInteraction_OfferRejected:
                    m_EventQueue.Add(new NpcInteractionEvent(NpcInteractionEvent.ESubType.OfferRejected, message.StateMachine.Entity.Id));
                    break;
            }
        }

        private void OnStatValueChangedEvent(StatValueChangedEvent message)
        {
            // Stat changes on owners that are not ready for update are dropped, not deferred. No
            // event is sent for them later.
            if (!message.Owner.IsReadyForUpdate)
            {
                return;
            }

            switch (message.StatValue.StatType)
            {
                case StatTypes.EStatType.Entity_MapIconType:
                    OnEntityMapIconChanged(message.Owner, (EMapIconType)message.StatValue.Value_int);
                    break;
                case StatTypes.EStatType.Player_MovementPrevented:
                    // Passes the current main state so that, once movement is allowed again, the
                    // interface gets the state the player is actually in.
                    InvokePlayerStateChangeEvent(m_PlayerCharacter.AssassinCharacterStateMachines.PlayerMain.CurrentStateType, message.StatValue.Value_bool);
                    break;
            }
        }

        private void OnEntityMapIconChanged(IEntity _entity, EMapIconType _mapIconType)
        {
            m_EventQueue.Add(new EntityMapIconChangedEvent(_entity, _mapIconType));
        }

        public int OnSendInfo(EInfoEventType _infoType, int _textId = -1, int _headerTextId = 0, StringMapper _stringMapper = null, bool _immediate = false) 
        {
            // Sends with no annotation mode and no texture, and returns the newly drawn id.
            return OnSendInfo(_infoType, _textId, InfoEvent.ETextAnnotationMode.Invalid, _headerTextId, null, _stringMapper, _immediate);
        }

        public int OnSendInfo(EInfoEventType _infoType, int _textId, InfoEvent.ETextAnnotationMode _mode, int  _headerTextId = 0, StringMapper _stringMapper = null, bool _immediate = false)
        {
            return OnSendInfo(_infoType, _textId, _mode, _headerTextId, null, _stringMapper, _immediate);
        }

        public int OnSendInfo(EInfoEventType _infoType, int _textId, InfoEvent.ETextAnnotationMode _mode, int _headerTextId, Texture _texture, StringMapper _stringMapper, bool _immediate = false)
        {
            // The new id is returned so the caller can refer to this info message later. The
            // overloads that take _uniqueInfoId reuse an id the caller already holds instead of
            // drawing a new one.
            int uniqueId = GetUniqueInfoId();
            OnSendInfo(_infoType, _textId, _mode, _headerTextId, _texture, _stringMapper, uniqueId, _immediate);
            return uniqueId;
        }

        public void OnSendInfo(EInfoEventType _infoType, int _textId, InfoEvent.ETextAnnotationMode _mode, int _headerTextId, StringMapper _stringMapper, int _uniqueInfoId, bool _immediate = false)
        {
            // This overload never sends a texture.
            m_EventQueue.Add(new InfoEvent(_infoType, _textId, _mode, _headerTextId, null, _stringMapper, _uniqueInfoId, _immediate));
        }

        public void OnSendInfo(EInfoEventType _infoType, int _textId, InfoEvent.ETextAnnotationMode _mode, int _headerTextId, Texture _texture, StringMapper _stringMapper, int _uniqueInfoId, bool _immediate = false)
        {
            m_EventQueue.Add(new InfoEvent(_infoType, _textId, _mode, _headerTextId, _texture, _stringMapper, _uniqueInfoId, _immediate));
        }

        private void OnEntityRegistered(IEntity _entity)
        {
            // Registration and unregistration share one event type, told apart by the bool.
            m_EventQueue.Add(new EntityRegisteredEvent(_entity.Id, true));
        }

        private void OnEntityUnregistered(IEntity _entity)
        {
            m_EventQueue.Add(new EntityRegisteredEvent(_entity.Id, false));
        }
        
        private void OnPlayerMainStateChanged(IStateMachine _stateMachine, EStateType _from, EStateType _to)
        {
            InvokePlayerStateChangeEvent(_to, false);
        }

        private void InvokePlayerStateChangeEvent(EStateType _to, bool _switchedMovementPrevented)
        {
            // PreventMovement is sent only when this call comes from the stat change and the stat
            // is now true. Calls from a main state change pass false and always map the state.
            // When the stat turns false, the current state's event is sent instead, which puts the
            // interface back on the player's real state.
            if(m_PlayerCharacter.EntityStats.Get_bool(StatTypes.EStatType.Player_MovementPrevented) && _switchedMovementPrevented)
            {
                m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.PreventMovement));
                return;
            }
            switch (_to)
            {

                case EStateType.PlayerMain_ObjectInteraction:
                    m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.ObjectInteraction));
                    break;
                // Both animation-wait states report Undefined.
                case EStateType.Generic_WaitingForAnim:
                    m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.Undefined));
                    break;
                case EStateType.Generic_WaitingForAnimCancelable:
                    m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.Undefined));
                    break;

                // Create a roaming state entry if the player is walking away from a hiding spot.
                case EStateType.CombatCharacterMain_Roaming:
                case EStateType.PlayerMain_HidingInObjectExitAndMoveTo:
                    m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.Roaming));
                    break;
                case EStateType.CombatCharacterMain_Combat:
                    m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.Combat));
                    break;

                // A hiding spot that is none of these three kinds queues no event.
                case EStateType.PlayerMain_HidingInObject:
                    if (m_PlayerCharacter.GetIsInHaystack())
                    {
                        m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.HidingInHaystack));
                    }
                    else if (m_PlayerCharacter.GetIsInRooftopGarden())
                    {
                        m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.HidingInRooftopGarden));
                    }
                    else if (m_PlayerCharacter.GetIsOnBench())
                    {
                        m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.HidingOnBench));
                    }
                    break;
                case EStateType.PlayerMain_HidingInPatrol:
                    m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.HidingInPatrol));
                    break;
                case EStateType.PlayerMain_NpcInteraction:
                    m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.NpcInteraction));
                    break;
                case EStateType.PlayerMain_BeingChased:
                    m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.BeingChased));
                    break;
                // All three assassination states report the same Assassination state.
                case EStateType.PlayerMain_AssassinationStealth:
                    m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.Assassination));
                    break;
                case EStateType.PlayerMain_AssassinationLeap:
                    m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.Assassination));
                    break;
                case EStateType.PlayerMain_AssassinationAir:
                    m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.Assassination));
                    break;
                case EStateType.CombatCharacterMain_Parcour:
                    m_EventQueue.Add(new PlayerStateChangeEvent(EPlayerState.Parcour));
                    break;

                default:
                    break;
            }
        }

        public void FireEvents()
        {
            for ( int i = 0 ; i < m_EventQueue.Count ; i++ )
            {
                // NoListenerRequired lets an event go out even when no one is subscribed to its
                // type.
                Messenger.Instance.Broadcast(m_EventQueue[i], SendMode.NoListenerRequired);
            }

            // Count is read on every pass, so an event queued by a listener during the broadcast
            // is delivered in this same loop. The queue is then emptied, so no event is broadcast
            // twice.
            m_EventQueue.ClearIfNotEmpty();
        }

        public void InvokeSkillAvailabilityChanged(Character _source, Enum<SkillTypes> _skillType, bool _available, ESkillAvailabilityFlags _availabilityFlags)
        {
            if (CombatController.IsActive && !_source.GetDeadOrAboutToDie())
            {
                // Availability events are queued only while combat is active and the source is
                // neither dead nor about to die.
                m_EventQueue.Add(CombatUiEvent.CreateSkillAvailabilityEvent(_source, _skillType, _available));
            }
        }

        private bool CanBeTriggeredInternal(Enum<SkillTypes> _type, EntityIdSkillPayload _payload, out ESkillAvailabilityFlags _skillAvailabilityFlags)
        {
            // Every early return below leaves the flags at Unknown unless it sets a specific
            // reason.
            _skillAvailabilityFlags = ESkillAvailabilityFlags.Unknown;

            IApproachSkillDefinition approachDef = Helpers.GetDefinition(_type) as IApproachSkillDefinition;
            // Approach skills go through the interaction system only outside combat. During combat
            // they go through Skills like every other skill, and non-approach skills always do.
            if (!CombatController.IsActive && approachDef != null)
            {
                if (m_PlayerCharacter.AssassinCharacterStateMachines.AssassinApproachingTarget.Reason == approachDef.InteractionReason)
                {
                    // Already moving towards a targeted entity
                    return false;
                }
                if (_payload == null || _payload.Id == EntityId.InvalidId)
                {
                    _skillAvailabilityFlags = ESkillAvailabilityFlags.NoTargetSelected;
                    return false;
                }
                // The && short-circuits, so when CanApproachNpc is false,
                // EvaluateInteractionReason is never called and the flags stay Unknown. True needs
                // both checks to agree on the skill's own InteractionReason.
                return m_PlayerCharacter.AssassinInteraction.CanApproachNpc(_payload.Id, approachDef.InteractionReason) &&
                       m_PlayerCharacter.AssassinCharacterStateMachines.AssassinApproachingTarget.EvaluateInteractionReason(_payload.Id, approachDef.InteractionReason, out _skillAvailabilityFlags) == approachDef.InteractionReason;
            }
            else
            {
                return m_PlayerCharacter.Skills.CanBeTriggered(_type, _payload, out _skillAvailabilityFlags);
            }
        }

        private bool TriggerInternal(Enum<SkillTypes> _type, EntityIdSkillPayload _payload)
        {
            ESkillAvailabilityFlags availabilityFlags;
            if (!CanBeTriggeredInternal(_type, _payload, out availabilityFlags))
            {
                return false;
            }

            IApproachSkillDefinition approachDef = Helpers.GetDefinition(_type) as IApproachSkillDefinition;
            if (!CombatController.IsActive && approachDef != null)
            {
                // CanBeTriggeredInternal has already returned false on this same branch for a null
                // payload or an invalid id, so _payload is never null here.
                Character entity = _payload.Id.TryGetEntity<Character>();
                if(entity != null && entity.IsSelectable())
                {
                    // The target becomes the interface selection before the approach starts. When
                    // the target is not a selectable Character, nothing is selected, no approach
                    // starts, and false is returned even though the availability check passed.
                    SelectionManager.Instance.Selection = entity;
                    return m_PlayerCharacter.AssassinInteraction.ApproachNpc(_payload.Id, approachDef.InteractionReason);
                }

                return false;
            }
            else
            {
                return m_PlayerCharacter.Skills.Trigger(_type, _payload);
            }
        }

        /// <summary>
        /// Attaches the wrapper component.
        /// </summary>
        public override void Attach(EntityWrapperComponent _wrapperComponent)
        {
        }

        /// <summary>
        /// Detaches the wrapper component. 
        /// </summary>
        public override void Detach()
        {
        }

        /// <summary>
        /// Called when activated.
        /// </summary>
        public override void OnActivate()
        {
            base.OnActivate();

            // Cache a reference to the player in order to reduce the number of costly lookups in the Entity storage.
            m_PlayerCharacter = LogicMain.PlayerEntity;
            IsActive = true;
            FirstTurn = true;

            #region Event registration
            // Handlers are registered only after m_PlayerCharacter is set, since the player's own
            // state machine and skills are subscribed here. Each one is removed in OnUnregistered.
            Messenger.Instance.AddListener<StateChangedMessage<CharacterInteraction>>(OnCharacterInteraction);
            m_PlayerCharacter.PlayerCharacterStateMachines.PlayerMain.StateChanged += OnPlayerMainStateChanged;
            m_PlayerCharacter.Skills.OnSkillEvent += OnSkillEvent;
            Messenger.Instance.AddListener<BuffEvent>(OnBuffEvent);
            Messenger.Instance.AddListener<StatValueChangedEvent>(OnStatValueChangedEvent);
            LogicMain.EntityManager.OnEntityRegistered += OnEntityRegistered;
            LogicMain.EntityManager.OnEntityUnregistered += OnEntityUnregistered;
            #endregion
        }

        /// <summary>
        /// Called when unregistered.
        /// </summary>
        public override void OnUnregistered()
        {
            #region Unregister event delegates

            // Each line must mirror a registration in OnActivate. This block runs before
            // m_PlayerCharacter is cleared because the unsubscriptions dereference it.
            Messenger.Instance.RemoveListener<StateChangedMessage<CharacterInteraction>>(OnCharacterInteraction);
            m_PlayerCharacter.PlayerCharacterStateMachines.PlayerMain.StateChanged -= OnPlayerMainStateChanged;
            m_PlayerCharacter.Skills.OnSkillEvent -= OnSkillEvent;
            Messenger.Instance.RemoveListener<BuffEvent>(OnBuffEvent);
            Messenger.Instance.RemoveListener<StatValueChangedEvent>(OnStatValueChangedEvent);
            LogicMain.EntityManager.OnEntityRegistered -= OnEntityRegistered;
            LogicMain.EntityManager.OnEntityUnregistered -= OnEntityUnregistered;
            #endregion

            // Pending events are dropped, not fired. Until OnActivate runs again, members that use
            // m_PlayerCharacter throw NullReferenceException.
            m_EventQueue.Clear();
            m_PlayerCharacter = null;
        }

        /// <summary>
        /// Updates the logic each frame.
        /// </summary>
        /// <param name="_deltaTime">The time delta.</param>
        public override void DoFrameUpdate(float _deltaTime)
        {
            // Every path through this method must reach Profiling.Stop to keep the Start/Stop pair
            // balanced.
            Profiling.Start("LogicInterface::DoFrameUpdate()", float.MaxValue);

            if (LogicMain.IsInTurnUpdate && FirstTurn)
            {
                // StateChanged only reports transitions, so the state the player starts in is sent
                // once here, on the first frame that falls inside a turn update.
                OnFirstTurn();
            }

            UpdateCache();
            base.DoFrameUpdate(_deltaTime);

            Profiling.Stop();
        }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        /// <value>
        /// The priority.
        /// </value>
        public override int Priority
        {
            get { return (int)LogicConstants.ComponentPriorities.LogicInterface; }
        }

        private void OnFirstTurn()
        {
            InvokePlayerStateChangeEvent(m_PlayerCharacter.PlayerCharacterStateMachines.PlayerMain.CurrentStateType, false);
            FirstTurn = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the first turn update is still pending.
        /// </summary>
        private bool FirstTurn
        {
            get;
            set;
        }

        private int m_currentInfoId = 0;

        private int GetUniqueInfoId()
        {
            // Resetting before the pre-increment keeps ids in 1..int.MaxValue. After int.MaxValue
            // the next id is 1, not int.MinValue. Ids are never 0 but do repeat after a wrap.
            if (m_currentInfoId == int.MaxValue)
            {
                m_currentInfoId = 0;
            }

            return ++m_currentInfoId;
        }

        private PlayerCharacter m_PlayerCharacter;

        /// <summary>
        /// Logic-side calls only append here. Listeners get the events when FireEvents runs, in the
        /// order they were queued.
        /// </summary>
        private readonly BBList<ILogicUiEvent> m_EventQueue = new BBList<ILogicUiEvent>();
    }
}
