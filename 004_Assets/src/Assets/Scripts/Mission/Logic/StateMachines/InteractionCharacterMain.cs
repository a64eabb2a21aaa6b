/*
 * Runs the main state machine of an interaction NPC, moving it between Idle, Busy and
 * MissionAlerted based on the player's notoriety. The update of each of the three states calls
 * HandleNotoriety. For aware characters, that method mirrors the player's notoriety into the
 * character's stats and, while the character is not yet triggered, compares it with the
 * character's maximum. Characters flagged to flee go to MissionAlerted with a flee target once
 * their awareness is Alarmed, and the others go Busy and reject interaction. Entering Busy
 * schedules immortality, hides the head icon and pauses the AI, and leaving Busy reverses all
 * three.
 */
using Assets.Scripts.Engine;
using AcierProtocol;
using Assets.Scripts.Mission.Environment;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using UnityEngine;
using Assets.Scripts.UI.Localization;
using SolraDor;
using SharedBaseLib.System;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    public class InteractionCharacterMain : StateMachineBase<InteractionCharacter, InteractionCharacterMain>
    {
        #region Constructors

        public InteractionCharacterMain(InteractionCharacter _entity) : base(_entity)
        {
        }

        #endregion

        #region Protected Functions

        /// <summary>
        /// Builds the static state table. AddState&lt;FleeState&gt; makes MissionAlerted use
        /// FleeState, so that state carries a FleeTargetPayload, and AddControlling links Idle and
        /// Busy each to a state of the CharacterInteraction machine.
        /// </summary>
        public static void InitInteractionCharacterMain()
        {
            InitStateMachineBase();
            AddState(EStateType.CharacterInteractionMain_Idle, null, null, OnUpdateIdle);
            AddState(EStateType.CharacterInteractionMain_Busy, OnEnterBusy, OnExitBusy, OnUpdateBusy);
            AddState<FleeState>(EStateType.CharacterInteractionMain_MissionAlerted, null, null, OnUpdateMissionAlerted);

            AddTransition(EStateType.CharacterInteractionMain_Idle, EStateType.CharacterInteractionMain_MissionAlerted);
            AddTransition(EStateType.CharacterInteractionMain_MissionAlerted, EStateType.CharacterInteractionMain_Idle);
            AddTransition(EStateType.CharacterInteractionMain_Idle, EStateType.CharacterInteractionMain_Busy);
            AddTransition(EStateType.CharacterInteractionMain_Busy, EStateType.CharacterInteractionMain_Idle);

            AddControlling(EStateType.CharacterInteractionMain_Idle, EStateMachineType.CharacterInteraction, EStateType.Generic_WaitingForAnim);
            AddControlling(EStateType.CharacterInteractionMain_Busy, EStateMachineType.CharacterInteraction, EStateType.CharacterInteraction_OfferOpen);
        }

        #endregion

        #region IStateMachine Members

        public override EStateMachineType Type
        {
            get { return EStateMachineType.InteractionCharacterMain; }
        }

        public override EStateType InitialState
        {
            get { return EStateType.CharacterInteractionMain_Idle; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Kept in entity stats rather than a field; within this class only HandleNotoriety writes
        /// it.
        /// </summary>
        public float CurrentNotoriety
        {
            get { return Entity.EntityStats.Get_float(EStatType.MissionCharacter_CurrentNotoriety); }
            private set { Entity.EntityStats.Set_float(EStatType.MissionCharacter_CurrentNotoriety, value); }
        }

        #endregion

        #region Static Functions

        private static void OnUpdateIdle(IStateMachine<InteractionCharacter> stateMachine, IPayload payload, IState<InteractionCharacter> currentState)
        {
            // For NPCs whose interaction type is not Mission, the head icon follows whether the
            // player can currently interact with them; Mission NPCs are left unchanged here.
            if (stateMachine.Entity.NpcDefinition.Definition.InteractionType != Definitions.NpcData.NpcDefinition.ENpcInteractionType.Mission)
            {
                stateMachine.Entity.HeadIcon.IsVisible = PlayerHelper.AssassinInteraction.CanInteractWithNpc(stateMachine.Entity.Id);
            }

            stateMachine.Cast<InteractionCharacterMain>().HandleNotoriety();
        }

        private static void OnEnterBusy(IStateMachine<InteractionCharacter> stateMachine, IPayload payload, IState<InteractionCharacter> prevState, IState<InteractionCharacter> currentState)
        {
            InteractionCharacter entity = stateMachine.Entity;
            entity.HeadIcon.IsVisible = false;
            // Immortality is scheduled on the vitality machine rather than applied within this
            // call.
            entity.InteractionCharacterStateMachines.CharacterVitality.ScheduleStateChange(EStateType.Character_Immortal);
            entity.CharacterAi.IsActive = false;
        }

        private static void OnUpdateBusy(IStateMachine<InteractionCharacter> _stateMachine, IPayload _payload, IState<InteractionCharacter> _currentState)
        {
            _stateMachine.Cast<InteractionCharacterMain>().HandleNotoriety();
        }

        private static void OnExitBusy(IStateMachine<InteractionCharacter> stateMachine, IPayload payload, IState<InteractionCharacter> currentState, IState<InteractionCharacter> nextState)
        {
            stateMachine.Entity.HeadIcon.IsVisible = true;
            stateMachine.Entity.InteractionCharacterStateMachines.CharacterVitality.ScheduleStateChange(EStateType.Character_Alive);
            // Clears the icon at NpcInteraction priority, including the exposed marker that
            // HandleNotoriety sets while the character is Busy.
            stateMachine.Entity.HeadIcon.IconAttachment.SetIcon(IconMaterial.Invalid, (int)Assets.Scripts.UI.Ingame.Constants.EntityIconPriorities.NpcInteraction);
            stateMachine.Entity.CharacterAi.IsActive = true;
        }

        private static void OnUpdateMissionAlerted(IStateMachine<InteractionCharacter> _stateMachine, IPayload _payload, IState<InteractionCharacter> _currentState)
        {
            _stateMachine.Cast<InteractionCharacterMain>().HandleNotoriety();
        }

        #endregion

        #region Methods

        private void HandleNotoriety()
        {
            // Only aware characters take part; for any other character the stored notoriety is not
            // updated at all.
            AwareInteractionCharacter awareInteractionCharacter = Entity as AwareInteractionCharacter;
            if (awareInteractionCharacter == null)
            {
                return;
            }

            // Update current notoriety in entity stats if player notoriety has changed
            float playerNotoriety = LogicMain.PlayerEntity.PlayerStats.Get_float(EStatType.Character_Conspicuous_Notoriety);
            // The stored value only moves once the gap reaches the threshold, so tiny differences
            // cause no write each update.
            if (Mathf.Abs(playerNotoriety - CurrentNotoriety) >= LogicConstants.NotorityEqualityThreshold)
            {
                CurrentNotoriety = playerNotoriety;
            }

            // Check if is being transgressed (Current notoriety greater than maximum notoriety when triggered)
            if (!Entity.EntityStats.Get_bool(EStatType.Interaction_Triggered) &&
                Mathf.Max(CurrentNotoriety - LogicConstants.NotorityEqualityThreshold, 0.0f) > MaxNotoriety)
            {
                // The threshold is also subtracted before comparing with the maximum, so notoriety
                // just over the limit does not count. For instance, were the threshold 0.1 and the
                // maximum 2, notoriety 2.05 gives 1.95 and is ignored, while 2.2 gives 2.1 and
                // transgresses. Triggered characters never transgress.
                CharacterAwareness awareness = awareInteractionCharacter.AwareInteractionCharacterStateMachines.CharacterAwareness;

                // Only transgress when idle
                if (CurrentStateType == EStateType.CharacterInteractionMain_Idle)
                {
                    // If character has to flee on transgression and awareness state is alarmed we transition to mission alerted state
                    if (FleeOnTransgression)
                    {
                        // Fleeing waits for the awareness machine to reach Alarmed; until then the
                        // character stays Idle and the check repeats each update.
                        if (awareness.CurrentStateType == EStateType.CharacterAwareness_Alarmed)
                        {
                            LogicMain.LogicInterface.OnSendInfo(EInfoEventType.CharacterAlarmed);
                            ScheduleStateChange(EStateType.CharacterInteractionMain_MissionAlerted);

                            // FleeState creates a FleeTargetPayload for MissionAlerted, which is
                            // fetched here and given the flee position stored in stats.
                            FleeState.FleeTargetPayload fleePayload = GetPayload<FleeState.FleeTargetPayload>(EStateType.CharacterInteractionMain_MissionAlerted);
                            fleePayload.FleeTarget = FleePosition;
                        }
                    }
                    // If character doesn't have to flee on transgession we transition to busy state
                    else if (CurrentStateType == EStateType.CharacterInteractionMain_Idle)
                    {
                        // Characters that do not flee reject interaction instead and move to Busy.
                        LogicMain.LogicInterface.OnSendInfo(EInfoEventType.CharacterRejects);
                        ScheduleStateChange(EStateType.CharacterInteractionMain_Busy);
                    }
                }
                // If current state is busy we force the head icon to be visible
                // This is necessary because if missionns closes submenu while character is in busy state head icon stays hidden when it should be visible
                else if (CurrentStateType == EStateType.CharacterInteractionMain_Busy)
                {
                    Entity.HeadIcon.IsVisible = true;
                    // Shows the exposed, unavailable icon at NpcInteraction priority; OnExitBusy
                    // clears it again.
                    Entity.HeadIcon.IconAttachment.SetIcon(IconMaterial.InteractUnavailableExposed, (int)Assets.Scripts.UI.Ingame.Constants.EntityIconPriorities.NpcInteraction);
                }
            }
            // If character shouldn't flee on transgression and isn't triggered and current state is busy we transition to idle state
            else if (!FleeOnTransgression && !Entity.EntityStats.Get_bool(EStatType.Interaction_Triggered) && CurrentStateType == EStateType.CharacterInteractionMain_Busy)
            {
                // Busy ends once notoriety falls back within range, which only applies to
                // characters that neither flee nor are triggered.
                ScheduleStateChange(EStateType.CharacterInteractionMain_Idle);
            }
        }

        #endregion

        #region FleeState (Nested Type)

        /// <summary>
        /// State type used for MissionAlerted whose only addition is a payload holding where to
        /// flee; the short constructor passes no handlers.
        /// </summary>
        public class FleeState : State<InteractionCharacter>
        {
            #region Constructors

            public FleeState(EStateType _stateType) : this(_stateType, null, null, null)
            {
            }

            public FleeState(EStateType _stateType, OnEnterHandler _onEnterHandler, OnExitHandler _onExitHandler, OnUpdateHandler _onUpdateHandler) : base(_stateType, _onEnterHandler, _onExitHandler, _onUpdateHandler)
            {
            }

            #endregion

            public override IPayload CreatePayload(IStateMachine<InteractionCharacter> _stateMachine)
            {
                return new FleeTargetPayload();
            }

            #region FleeTargetPayload (Nested Type)

            public class FleeTargetPayload : IPayload
            {
                #region Constructors

                public FleeTargetPayload()
                {
                }

                #endregion

                #region Properties

                public Vector3 FleeTarget
                {
                    get; set;
                }

                #endregion

                #region Methods

                /// <summary>
                /// Reset leaves FleeTarget unchanged.
                /// </summary>
                public virtual void Reset()
                {
                }

                #endregion
            }

            #endregion
        }

        /// <summary>
        /// This and the next two properties read the stats on every access, so changes to those
        /// stats take effect on the next update.
        /// </summary>
        private bool FleeOnTransgression
        {
            get { return Entity.EntityStats.Get_bool(EStatType.MissionCharacter_FleeOnTransgression); }
        }

        private Vector3 FleePosition
        {
            get { return Entity.EntityStats.Get_Vector3(EStatType.MissionCharacter_FleePosition); }
        }

        private float MaxNotoriety
        {
            get
            {
                return Entity.EntityStats.Get_float(EStatType.MissionCharacter_MaxNotoriety);
            }
        }
        #endregion
    }
}
