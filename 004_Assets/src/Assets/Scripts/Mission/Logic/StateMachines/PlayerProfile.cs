using static Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using AcierProtocol;
using Assets.Scripts.Animation;
using Assets.Scripts.Animation.Tasks;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    /// <summary>
    /// Profile machine for an assassin: Low, High and Chase. All three states share one update
    /// handler, so the desired speed is re-checked on every update whatever the current state.
    /// </summary>
    public class PlayerProfile : StateMachineBase<AssassinCharacter, PlayerProfile>
    {
        EMovementSpeed m_ChosenSpeed;

        public PlayerProfile(AssassinCharacter _entity) : base(_entity)
        {
        }

        public override EStateMachineType Type
        {
            get { return EStateMachineType.PlayerProfile; }
        }

        public static void InitPlayerProfile()
        {
            InitStateMachineBase();

            AddState<State<AssassinCharacter>>(EStateType.PlayerProfile_Low, OnEnterLowProfile, null, OnUpdate);
            AddState<State<AssassinCharacter>>(EStateType.PlayerProfile_High, OnEnterHighProfile, null, OnUpdate);
            AddState<State<AssassinCharacter>>(EStateType.PlayerProfile_Chase, OnEnterChasing, null, OnUpdate);

            // Every pair of states is linked both ways, so any profile can switch straight to any
            // other.
            AddTransition(EStateType.PlayerProfile_Low, EStateType.PlayerProfile_High);
            AddTransition(EStateType.PlayerProfile_Low, EStateType.PlayerProfile_Chase);
            AddTransition(EStateType.PlayerProfile_High, EStateType.PlayerProfile_Low);
            AddTransition(EStateType.PlayerProfile_High, EStateType.PlayerProfile_Chase);
            AddTransition(EStateType.PlayerProfile_Chase, EStateType.PlayerProfile_Low);
            AddTransition(EStateType.PlayerProfile_Chase, EStateType.PlayerProfile_High);

            AddControlling(EStateType.PlayerProfile_Chase, EStateMachineType.PlayerMain, EStateType.PlayerMain_BeingChased);
            AddControlling(EStateType.PlayerProfile_High, EStateMachineType.PlayerMain, EStateType.PlayerMain_BeingChased);
            AddControlling(EStateType.PlayerProfile_Low, EStateMachineType.PlayerMain, EStateType.PlayerMain_HidingInPatrol);
            AddControlling(EStateType.PlayerProfile_Low, EStateMachineType.PlayerStalkingZone, EStateType.PlayerStalkingZone_NotStalking);
        }

        public override EStateType InitialState
        {
            get { return EStateType.PlayerProfile_High; }
        }

        public override void Attach()
        {
            base.Attach();

            // setup initial profile based on character animation controller reference movement speed
            AnimationController animationController = Entity.UnityComponentCache.AnimationController;
            // This only sets the chosen speed. The matching state is requested on the first
            // update, through CheckChosenSpeed.
            ChosenSpeed = animationController.ReferenceMovementSpeed;
        }

        public EMovementSpeed ChosenSpeed
        {
            get { return m_ChosenSpeed; }
            set { m_ChosenSpeed = value; }
        }

        public bool SpeedIsFixed
        {
            get; private set;
        }

        public bool FixedSpeedIsOverriden
        {
            get; private set;
        }

        /// <summary>
        /// This lasts only until the next profile state is entered or the player hides. Both of
        /// those clear it.
        /// </summary>
        public void OverrideFixedSpeed()
        {
            FixedSpeedIsOverriden = true;
        }

        // event handlers for states
        static void OnEnterLowProfile(IStateMachine<AssassinCharacter> _statemachine, IPayload _payload, IState<Character> _prevstate, IState<Character> _currentstate)
        {
            OnChangeAnimationProfile(_statemachine, EStateType.PlayerProfile_Low);
        }

        static void OnEnterHighProfile(IStateMachine<AssassinCharacter> _statemachine, IPayload _payload, IState<Character> _prevstate, IState<Character> _currentstate)
        {
            OnChangeAnimationProfile(_statemachine, EStateType.PlayerProfile_High);
        }

        static void OnEnterChasing(IStateMachine<AssassinCharacter> _statemachine, IPayload _payload, IState<Character> _prevstate, IState<Character> _currentstate)
        {
            OnChangeAnimationProfile(_statemachine, EStateType.PlayerProfile_Chase);
        }

        // update 
        static void OnUpdate(IStateMachine<AssassinCharacter> stateMachine, IPayload payload, IState<Character> currentState)
        {
            PlayerProfile playerProfileStateMachine = (PlayerProfile)stateMachine;

            playerProfileStateMachine.CheckChosenSpeed();

            CheckForSprintingInHighProfileOverride(stateMachine.Entity);
        }

        /// <summary>
        /// Being chased blocks every change. While approaching a target, a change is allowed only
        /// if a buffed approach skill exists for the current approach reason.
        /// </summary>
        bool IsSpeedChangeAllowed
        {
            get
            {
                // speed should only change if player is not being chased
                if (Entity.GetIsBeingChased())
                {
                    return false;
                }

                // speed should not change as long as player is approching a target,
                // unless the player is using a dedicated approach skill.
                if (Entity.GetIsApproachingTarget())
                {
                    IApproachSkillDefinition approachSkillDefinition = Singleton<Definitions.SkillData>.Instance.GetBuffedApproachSkillDefinition(Entity.AssassinCharacterStateMachines.AssassinApproachingTarget.Reason, Entity);
                    return approachSkillDefinition != null;
                }

                return true;
            }
        }

        #region Speed Handling

        // update chosen speed based on selected action button
        void CheckChosenSpeed()
        {
            // This is cleared on every update. Only the disguise, eagle-eye and stalking-zone
            // branches set it again, so it always reflects this update alone.
            SpeedIsFixed = false;

            // This is null for an assassin that isn't a PlayerCharacter. For those, the eagle-eye
            // and stalking checks never apply.
            PlayerCharacter playerCharacter = Entity as PlayerCharacter;
            // The default target comes from the player's chosen speed. The branches below can only
            // replace it with Low.
            EStateType desiredStateType = ChosenSpeed.ToStateType();

            // any hiding causes the player to choose and stay in low-profile
            // unless explicitly overriden by player actions (EStateType.PlayerProfile_Chase)
            if (Entity.GetIsHidingInPatrol())
            {
                desiredStateType = EStateType.PlayerProfile_Low;

                // reset prevent-override-by-player flag (if any)
                FixedSpeedIsOverriden = false;
            }
            else if (Entity.GetIsHidingInObject())
            {
                desiredStateType = EStateType.PlayerProfile_Low;

                // reset prevent-override-by-player flag (if any)
                FixedSpeedIsOverriden = false;
            }
            // otherwise, provided player hasn't explicitly overriden profile action (e.g. player pressed CTRL while fixed),
            // choose low-profile based on game states
            else if (!FixedSpeedIsOverriden)
            {
                if (Entity.GetIsInDisguise())
                {
                    desiredStateType = EStateType.PlayerProfile_Low;

                    // player can't change speed while disguise is active
                    SpeedIsFixed = true;
                }
                else if (playerCharacter != null && playerCharacter.GetIsUsingEagleEye())
                {
                    desiredStateType = EStateType.PlayerProfile_Low;

                    // player can't change speed while eagle eye is active
                    SpeedIsFixed = true;
                }
                else if (playerCharacter != null && playerCharacter.PlayerCharacterStateMachines.PlayerStalkingZone.WantsLowProfile)
                {
                    desiredStateType = EStateType.PlayerProfile_Low;

                    // player can't change speed until ready to stalk
                    SpeedIsFixed = true;
                }
            }

            // prevent multiple triggers while (high) speed is already scheduled or being changed even while there's just a registered intention of changing speed.
            if (CurrentStateType == desiredStateType && ScheduledStateType == 0x00)
            {
                return;
            }
            // If the current state already matches but a different state is pending, neither
            // return is taken, so the desired state is scheduled again.
            if (ScheduledStateType == desiredStateType)
            {
                return;
            }

            // check if disallowing change of speed, e.g. the player is still approaching target
            if (!IsSpeedChangeAllowed)
            {
                return;
            }

            // This is reached only when the desired state is neither current-with-nothing-pending
            // nor already scheduled, and a change is allowed.
            ScheduleStateChangeForced(desiredStateType);
        }

        /// <summary>
        /// When the stat is set, High profile uses the Chase animation configuration while the
        /// state stays High. This runs every update and on every profile entry.
        /// </summary>
        static void CheckForSprintingInHighProfileOverride(IPlayerProfileCarrierEntity _entity)
        {
            IPlayerStatsCarrier playerStatsCarrier = _entity as IPlayerStatsCarrier;
            // An entity without player stats makes this a no-op.
            if (playerStatsCarrier != null && _entity.PlayerProfileCarrier.PlayerProfile.CurrentStateType == EStateType.PlayerProfile_High && playerStatsCarrier.PlayerStats.Get_bool(EStatType.Player_SprintInHighProfileOverride))
            {
                _entity.ConfigureAnimationController(EStateType.PlayerProfile_Chase);
            }
        }
        #endregion

        // helper to coordinate change of animation speed
        static void OnChangeAnimationProfile(IStateMachine<AssassinCharacter> _stateMachine, EStateType _stateType)
        {
            // The cast relies on these handlers being registered only by InitPlayerProfile.
            PlayerProfile stateMachine = (PlayerProfile)_stateMachine;

            // clear prevent-override-by-player flag
            stateMachine.FixedSpeedIsOverriden = false;

            // choose animation profile 
            _stateMachine.Entity.ConfigureAnimationController(_stateType);

            AnimationController animationController = _stateMachine.Entity.UnityComponentCache.AnimationController;

            // update default animation task immediately prevent display of defunct animations for one or more frames.
            if (animationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.Idle)
            {
                animationController.TaskManager.CreateAnimationTaskIdle();
            }

            // notify profile change to possible interactable
            _stateMachine.Entity.AssassinInteraction.Reevaluate();

            // This must run after ConfigureAnimationController above. Otherwise the High
            // configuration would replace the Chase override until the next update.
            CheckForSprintingInHighProfileOverride(_stateMachine.Entity);
        }
    }
}
