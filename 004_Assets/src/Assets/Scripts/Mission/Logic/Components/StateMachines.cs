/*
 * Base component that owns an entity's state machines and drives them. Derived classes add
 * machines through AddStateMachine, and Attach, Detach, registration and turn updates are
 * forwarded to each machine in the order they were added. Machines are also indexed by
 * EStateMachineType for direct lookup. InitStateMachines runs the static setup of each machine
 * type.
 */
using UnityEngine;
using System.Collections.ObjectModel;

using Assets.Scripts.Mission.Logic.StateMachines;
using SharedBaseLib;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;

using SolraDor.Debug;

namespace Assets.Scripts.Mission.Logic.Components
{
    public abstract class StateMachines : TurnUpdateableComponent, IStateMachines
    {
        private readonly BBList<IStateMachine> m_StateMachines = new BBList<IStateMachine>();

        /// <summary>
        /// One slot per EStateMachineType; a slot stays null until a machine of that type is added,
        /// and GetStateMachine then returns it.
        /// </summary>
        private readonly IStateMachine[] m_StateMachinesByType = new IStateMachine[(int)EStateMachineType.Count];

        /// <summary>
        /// Wraps the live list, so machines added later show up through StateMachinesAccess without
        /// rebuilding it.
        /// </summary>
        private readonly ReadOnlyCollection<IStateMachine> m_ReadOnlyStateMachines;

        protected StateMachines(IEntity _entity)
            : base(_entity)
        {
            m_ReadOnlyStateMachines = new ReadOnlyCollection<IStateMachine>(m_StateMachines);
        }

        public override int TurnUpdateIntervalTurns
        {
            get
            {
                return 0;
            }
        }

        public override void Attach(EntityWrapperComponent _wrapperComponent)
        {
            base.Attach(_wrapperComponent);

            int count = m_StateMachines.Count;
            for (int i = 0; i < count; ++i)
            {
                m_StateMachines[i].Attach();
            }
        }

        public override void Detach()
        {
            base.Detach();
            int count = m_StateMachines.Count;
            for (int i = 0; i < count; ++i)
            {
                m_StateMachines[i].Detach();
            }
        }

        public override void OnRegistered()
        {
            base.OnRegistered();
            IsActive = true;
            int count = m_StateMachines.Count;
            for (int i = 0; i < count; i++)
            {
                m_StateMachines[i].OnRegistered();
            }
        }

        /// <summary>
        /// Machines are unregistered before the base, the reverse of OnRegistered, where the base
        /// goes first.
        /// </summary>
        public override void OnUnregistered()
        {
            int count = m_StateMachines.Count;
            for (int i = 0; i < count; i++)
            {
                m_StateMachines[i].OnUnregistered();
            }
            base.OnUnregistered();
        }

        public override sealed int Priority { get { return (int)LogicConstants.ComponentPriorities.StateMachines; } }

        #region State machines

        public sealed override void DoTurnUpdate(int _deltaTurns)
        {
            Profiling.Start("StateMachines::DoTurnUpdate()", float.MaxValue);

            // this version of iterator is used for possible addition of machines during the update loop
            for (int i = 0; i < m_StateMachines.Count; ++i)
            {
                // A machine runs only when the current turn has reached its own NextTurnUpdateTurn
                // and it is active. It is passed its own TurnsSinceTurnUpdate rather than this
                // component's _deltaTurns.
                if (LogicMain.CurrentTurn >= m_StateMachines[i].NextTurnUpdateTurn && m_StateMachines[i].IsActive)
                {
                    m_StateMachines[i].DoTurnUpdate(m_StateMachines[i].TurnsSinceTurnUpdate);
                }
            }

            base.DoTurnUpdate(_deltaTurns);

            Profiling.Stop();
        }

        public ReadOnlyCollection<IStateMachine> StateMachinesAccess
        {
            get { return m_ReadOnlyStateMachines; }
        }

        public IStateMachine GetStateMachine(EStateMachineType _type)
        {
            return m_StateMachinesByType[(int)_type];
        }

        /// <summary>
        /// Calls the static Init method of each listed state machine type; being static, it needs
        /// no component instance.
        /// </summary>
        public static void InitStateMachines()
        {
            AssassinApproachingTarget.InitAssassinApproachingTarget();
            CharacterAwareness.InitCharacterAwareness();
            CharacterVitality.InitCharacterVitality();
            EnemyVitality.InitEnemyVitality();
            PlayerVitality.InitPlayerVitality();
            GameMain.InitGameMain();
            InteractionCharacterMain.InitInteractionCharacterMain();
            ObjectInteraction.InitObjectInteraction();
            PatrolSeduce.InitPatrolSeduce();
            PlayerAlertLevel.InitPlayerAlertLevel();
            PlayerDisguise.InitPlayerDisguise();
            PlayerProfile.InitPlayerProfile();
            PlayerStalkingZone.InitPlayerStalkingZone();
            PlayerVision.InitPlayerVision();
            Logic.StateMachines.ProjectileFlight.InitProjectileFlight();
            CharacterCondition.InitCharacterCondition();
            HirelingMain.InitHirelingMain();
            CharacterDrawWeaponBase.InitCharacterDrawWeaponBase();
            CharacterInteraction.InitCharacterInteraction();
            EnemyMain.InitEnemyMain();
            PlayerMain.InitPlayerMain();
        }
        #endregion // State machines

        /// <summary>
        /// Appends the machine to the ordered list and fills the slot for its type. A second
        /// machine of the same type replaces the slot entry, but both stay in the list and both are
        /// updated.
        /// </summary>
        protected T AddStateMachine<T>(T _stateMachine) where T : IStateMachine
        {
            m_StateMachines.Add(_stateMachine);
            m_StateMachinesByType[(int)_stateMachine.Type] = _stateMachine;
            return _stateMachine;
        }
    }
}
