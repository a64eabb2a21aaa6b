/*
 * Abstract base for player characters. On top of Character's components, its constructor adds
 * rules, an avatar definition, player stats, skills and three kill components, and exposes them
 * through carrier interfaces. One AvatarDefinition instance answers both definition overrides. One
 * PlayerStats instance answers the character-stats, player-stats and super-buff accessors. The
 * condition, main, profile and vitality carriers all delegate to the assassin state machines. It
 * also raises CharacterDied on request and never allows pooling.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Stats;
using AcierProtocol;
using System;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.StateMachines;
using UnityEngine;
using Assets.Scripts.Engine;
using SolraDor.Utils.Extensions;


namespace Assets.Scripts.Mission.Logic.Entities
{
    public abstract class AssassinCharacter : Character,
        IAssassinInteractionCarrier,
        IAvatarDefinitionCarrier,
        IAssassinCharacterStateMachinesCarrier,
        IPlayerStatsCarrier,
        IRulesCarrier,
        ISkillsCarrier,
        ICharacterConditionCarrierEntity,
        ICharacterVitalityCarrierEntity,
        IPlayerMainCarrierEntity,
        IPlayerProfileCarrierEntity,
        ISuperBuffsStatsCarrier
    {
        /// <summary>
        /// Subclasses supply the interaction component and may replace it through the protected
        /// setter.
        /// </summary>
        public abstract AssassinInteraction AssassinInteraction { get; protected set; }

        readonly AvatarDefinition m_avatarDefinition;
        readonly PlayerStats m_playerStats;

        protected AssassinCharacter(Func<IEntity, Assets.Scripts.Mission.Logic.Components.StateMachines> _stateMachinesGenerator)
            : base(_stateMachinesGenerator)
        {
            // This runs after Character's constructor has built the state machines from the
            // generator. That generator must produce AssassinCharacterStateMachines, or this cast
            // throws InvalidCastException.
            AssassinCharacterStateMachines = (AssassinCharacterStateMachines)CharacterStateMachines;
            Rules = AddComponent<Rules>();
            m_avatarDefinition = AddComponent<AvatarDefinition>();
            m_playerStats = AddComponent<PlayerStats>();
            Skills = AddComponent<Skills>();
            KillFromHaystack = AddComponent<KillFromHaystack>();
            KillFromBench = AddComponent<KillFromBench>();
            KillFromRooftopGarden = AddComponent<KillFromRooftopGarden>();
        }

        public event CharacterDiedEventHandler CharacterDied;

        #region overrides

        #region Entity

        public override EntityTypes.EType Type
        {
            get
            {
                return EntityTypes.EType.PlayerCharacter;
            }
        }

        #endregion

        #region IDefinitionCarrier

        /// <summary>
        /// Returns the same AvatarDefinition instance as CharacterDefinition and AvatarDefinition.
        /// </summary>
        public override Definition Definition
        {
            get
            {
                return m_avatarDefinition;
            }
        }

        #endregion

        #region ICharacterDefinitionCarrier

        public override CharacterDefinition CharacterDefinition
        {
            get
            {
                return m_avatarDefinition;
            }
        }

        #endregion

        #region ICharacterStatsCarrier

        /// <summary>
        /// Because Character.EntityStats forwards to CharacterStats, this PlayerStats instance also
        /// serves as the entity stats.
        /// </summary>
        public override CharacterStats CharacterStats
        {
            get
            {
                return m_playerStats;
            }
        }

        #endregion

        #endregion

        public AvatarDefinition AvatarDefinition
        {
            get
            {
                return m_avatarDefinition;
            }
        }

        public Rules Rules
        {
            get;
            private set;
        }

        #region ICharacterConditionCarrier (delegation)
        /// <summary>
        /// The state machine object itself implements ICharacterConditionCarrier, so no separate
        /// component is involved. The other carrier properties below use the same delegation.
        /// </summary>
        public ICharacterConditionCarrier CharacterConditionCarrier
        {
            get
            {
                return AssassinCharacterStateMachines;
            }
        }
        #endregion

        #region ICharacterStateMachinesCarrier
        public AssassinCharacterStateMachines AssassinCharacterStateMachines
        {
            get;
            private set;
        }
        #endregion

        public PlayerStats PlayerStats
        {
            get
            {
                return m_playerStats;
            }
        }

        /// <summary>
        /// Same PlayerStats object, seen through its ISuperBuffStats interface.
        /// </summary>
        public ISuperBuffStats SuperBuffStats
        {
            get
            {
                return m_playerStats;
            }
        }

        #region IPlayerMainCarrier
        public IPlayerMainCarrier PlayerMainCarrier
        {
            get
            {
                return AssassinCharacterStateMachines;
            }
        }
        #endregion

        #region IPlayerProfileCarrier
        public IPlayerProfileCarrier PlayerProfileCarrier
        {
            get
            {
                return AssassinCharacterStateMachines;
            }
        }
        #endregion

        #region ICharacterVitalityCarrier
        public ICharacterVitalityCarrier CharacterVitalityCarrier
        {
            get
            {
                return AssassinCharacterStateMachines;
            }
        }
        #endregion

        public Skills Skills
        {
            get;
            private set;
        }

        /// <summary>
        /// The constructor creates these three components, and derived classes may replace them
        /// through the protected setters.
        /// </summary>
        public KillFromHaystack KillFromHaystack
        {
            get;
            protected set;
        }

        public KillFromBench KillFromBench
        {
            get;
            protected set;
        }

        public KillFromRooftopGarden KillFromRooftopGarden
        {
            get;
            protected set;
        }

        #region IPoolable

        /// <summary>
        /// Always false. The setter discards any value, so pooling can never be switched on for
        /// this type.
        /// </summary>
        public override Boolean CanBePooled
        {
            get
            {
                return false;
            }
            set
            {
                // there are no player dummies
            }
        }

        #endregion

        #region CharacterDied event

        public void InvokeCharacterDied()
        {
            // The event is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            CharacterDiedEventHandler _CharacterDied = CharacterDied;
            if (_CharacterDied != null)
            {
                _CharacterDied(this);
            }
        }
        #endregion
    }
}
