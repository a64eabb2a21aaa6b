/*
 * Keeps the player's notoriety stat up to date and maps it onto three alert levels: anonymous,
 * alerted and exposed. On each update it refreshes a cached snapshot of the player's status and
 * expires stale interactions. It then applies pending notoriety clamps, scans nearby aware or
 * enemy NPCs for the largest notoriety gain and applies the gradual per-state notoriety change
 * when nothing conspicuous is happening. Last, it schedules the level that matches the new
 * notoriety. Timers shared by these steps decide when gains and changes may happen. Interactions
 * registered from outside, or taken from PlayerMain state payloads, feed the NPC checks.
 */
using System;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;

using Assets.Scripts.Mission.Utilities;
using SolraDor;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    /// <summary>
    /// The states and transitions live in static tables filled by InitPlayerAlertLevel, while each
    /// instance holds its own timers and pending values.
    /// </summary>
    public class PlayerAlertLevel : StateMachineBase<PlayerCharacter, PlayerAlertLevel>
    {
        /// <summary>
        /// Duration for m_interactionResetTimer; once it finishes, CheckInteractionTimer drops the
        /// registered interaction.
        /// </summary>
        private const float MaxInteractionDuration = 1.0f;
        /// <summary>
        /// Minimum delay before a decrease tick may apply after the observed player state has
        /// changed.
        /// </summary>
        private const float PlayerMainStateChangeMinDecreaseDelay = 0.5f;
        /// <summary>
        /// A single NPC's delta strictly above this value forces that NPC's awareness to Alarmed,
        /// so exactly 0.9 does not.
        /// </summary>
        private const float NotorietyForceAlarmedThreshold = 0.9f;

        /// <summary>
        /// State seen at the previous decrease tick. A continuous change is only applied when the
        /// same state is seen twice in a row, so setting this to Invalid forces a fresh observation
        /// first.
        /// </summary>
        private EStateType m_lastDecreaseState;

        public static bool s_cheatNoNotoriety = false;
        public static bool s_cheatNoDecreaseNotorietyIfUnseen = false;

        /// <summary>
        /// Pending lower bound for notoriety, applied and cleared on the next update; 0 is its idle
        /// value.
        /// </summary>
        private float m_increaseToNotoriety;
        /// <summary>
        /// Refreshed at the start of every update so that all checks in one tick read the same
        /// status.
        /// </summary>
        private readonly EntityStatusCache m_entityStatusCache;
        /// <summary>
        /// Started after a notoriety gain. While it runs, no NPC scan and no decrease tick happen.
        /// </summary>
        private readonly SimpleGameTimer m_conspiciousIntervalTimer = new SimpleGameTimer();
		/// <summary>
		/// Spaces decrease ticks by Player_NotorietyDecreaseInterval.
		/// </summary>
		private readonly SimpleGameTimer m_decreaseIntervalTimer = new SimpleGameTimer();
        /// <summary>
        /// Limits how long a registered interaction stays active.
        /// </summary>
        private readonly SimpleGameTimer m_interactionResetTimer = new SimpleGameTimer();
		// Cannot decrease notoriety immediately after a state change
		private readonly SimpleGameTimer m_decreaseDelay = new SimpleGameTimer();
        /// <summary>
        /// Pending upper bound for notoriety; float.MaxValue means no bound is pending.
        /// </summary>
        private float m_decreaseToNotoriety = float.MaxValue;


        #region Constructor + Base Class Implementation

        public PlayerAlertLevel(PlayerCharacter _entity)
            : base(_entity)
        {
            // PlayerCharacter is passed where an AssassinCharacter is expected, so the cache reads
            // the same entity this machine drives.
            m_entityStatusCache = new EntityStatusCache(this.Entity);
        }

        public override EStateMachineType Type
        {
            get { return EStateMachineType.PlayerAlertLevel; }
        }

        /// <summary>
        /// Registers the three levels, all sharing one update handler, and allows a transition
        /// between every pair, so a level can jump straight to any other one.
        /// </summary>
        public static void InitPlayerAlertLevel()
        {
            InitStateMachineBase();

            AddState(EStateType.CharacterAlertLevel_Anonymous, OnEnterAnonymous, null, OnUpdateGeneric); // state machine conditions don't work if conditions are checked here, hence "Generic"
            AddState(EStateType.CharacterAlertLevel_Alerted, OnEnterAlerted, null, OnUpdateGeneric);
            AddState(EStateType.CharacterAlertLevel_Exposed, OnEnterExposed, OnExitExposed, OnUpdateGeneric);

            AddTransition(EStateType.CharacterAlertLevel_Anonymous, EStateType.CharacterAlertLevel_Alerted);
            AddTransition(EStateType.CharacterAlertLevel_Anonymous, EStateType.CharacterAlertLevel_Exposed);
            AddTransition(EStateType.CharacterAlertLevel_Alerted, EStateType.CharacterAlertLevel_Anonymous);
            AddTransition(EStateType.CharacterAlertLevel_Alerted, EStateType.CharacterAlertLevel_Exposed);
            AddTransition(EStateType.CharacterAlertLevel_Exposed, EStateType.CharacterAlertLevel_Anonymous);
            AddTransition(EStateType.CharacterAlertLevel_Exposed, EStateType.CharacterAlertLevel_Alerted);
        }

		public override void OnRegistered ()
		{
			// The interaction flags are cleared before the handlers are hooked up. Reset then
			// clears the pending clamps and timers so that a re-registered machine starts fresh.
			base.OnRegistered ();
			RegisteredInteraction = EInteractionReason.Invalid;
			ExposingInteractionRegistered = false;
			// These subscriptions must be removed in OnUnregistered, or the handlers would keep
			// this machine alive and keep acting on it.
			Entity.PlayerMainCarrier.PlayerMain.StateChanged += OnMainStateChanged;
		    SolraDor.Messenger.Messenger.Instance.AddListener<SolraDor.Messenger.StatValueChangedEvent>(OnStatValueChangedEvent);
			Reset();
		}

		public override void OnUnregistered ()
		{
			base.OnUnregistered ();
			Entity.PlayerMainCarrier.PlayerMain.StateChanged -= OnMainStateChanged;
		    SolraDor.Messenger.Messenger.Instance.RemoveListener<SolraDor.Messenger.StatValueChangedEvent>(OnStatValueChangedEvent);
		}

		public override EStateType InitialState
        {
            get { return EStateType.CharacterAlertLevel_Anonymous; }
        }

		public EInteractionReason RegisteredInteraction { get; private set; }
		public bool ExposingInteractionRegistered { get; private set; }
		public bool ConspiciousCooldownRunning { get { return m_conspiciousIntervalTimer.IsRunning; } }
        #endregion

		private void OnMainStateChanged( IStateMachine _statemachine, EStateType _from, EStateType _to )
		{
			// The payload is read from the state being left, so an interaction is registered when
			// the PlayerMain target state ends and not when it begins.
			var payload = _statemachine.TryGetPayload<PlayerMain.TargetState.Payload>( _from );
			if( payload != null && payload.InteractionReason != EInteractionReason.Invalid )
			{
				RegisterInteraction( payload.InteractionReason );
			}
		}

		/// <summary>
		/// Runs in every level. The order matters: stale interactions are expired before the NPC
		/// scan, pending clamps are applied before new gains, the decrease check runs after the
		/// scan so a gain that starts the conspicuous timer blocks the decrease in the same tick,
		/// and the level is chosen last from the final notoriety.
		/// </summary>
		private static void OnUpdateGeneric(IStateMachine<PlayerCharacter> _statemachine, IPayload _payload, IState<PlayerCharacter> _currentstate)
        {
            SolraDor.Debug.Profiling.Start("PlayerAlertLevel.Update");
            PlayerAlertLevel playerAlertLevel = (PlayerAlertLevel)_statemachine;
            EntityStatusCache entityStatusCache = playerAlertLevel.m_entityStatusCache;
            entityStatusCache.Refresh();

			playerAlertLevel.CheckInteractionTimer();
            playerAlertLevel.CheckForIncreaseAndDecreaseToNotoriety();
            playerAlertLevel.CheckForSuspiciousCharacters( entityStatusCache);
            playerAlertLevel.DecreaseNotorietyIfNotConspicious( entityStatusCache );

            ChangeStateByNotoriety(_statemachine);

            SolraDor.Debug.Profiling.Stop();
        }

		/// <summary>
		/// Each enter hook only reports the new level to the logic interface.
		/// </summary>
		private static void OnEnterAnonymous(IStateMachine<PlayerCharacter> _statemachine, IPayload _payload, IState<PlayerCharacter> _prevstate, IState<PlayerCharacter> _currentstate)
		{
			LogicMain.LogicInterface.OnSendInfo(AcierProtocol.EInfoEventType.AnonymousLevel);
		}

		private static void OnEnterAlerted(IStateMachine<PlayerCharacter> _statemachine, IPayload _payload, IState<PlayerCharacter> _prevstate, IState<PlayerCharacter> _currentstate)
		{
			LogicMain.LogicInterface.OnSendInfo(AcierProtocol.EInfoEventType.AlertedLevel);
		}

		private static void OnEnterExposed(IStateMachine<PlayerCharacter> _statemachine, IPayload _payload, IState<PlayerCharacter> _prevstate, IState<PlayerCharacter> _currentstate)
		{
			LogicMain.LogicInterface.OnSendInfo(AcierProtocol.EInfoEventType.ExposedLevel);
		}

        private static void OnExitExposed(IStateMachine<PlayerCharacter> _statemachine, IPayload _payload, IState<PlayerCharacter> _currentstate, IState<PlayerCharacter> _nextstate)
        {

        }

        /// <summary>
        /// An Invalid reason is ignored, so it cannot overwrite an active interaction.
        /// </summary>
        public void RegisterInteraction(EInteractionReason _interactionReason)
		{
			if( _interactionReason != EInteractionReason.Invalid )
			{
				RegisteredInteraction = _interactionReason;
				RegisterInteractionInternal();
			}
        }

		/// <summary>
		/// While this flag is set, every NPC that reaches CheckForSuspiciousInteraction yields a
		/// delta of 1.0. That value exceeds NotorietyForceAlarmedThreshold, so such NPCs are forced
		/// to Alarmed.
		/// </summary>
		public void RegisterExposingInteraction()
		{
			ExposingInteractionRegistered = true;
			RegisterInteractionInternal();
		}

		/// <summary>
		/// Repeated calls keep the largest minimum until the next update; for example 0.3 then 0.6
		/// gives 0.6. Clearing m_lastDecreaseState stops a decrease tick from undoing the raise at
		/// once.
		/// </summary>
		public void RegisterIncreaseToNotoriety( float _minNotoriety )
		{
			m_increaseToNotoriety = UnityEngine.Mathf.Max( m_increaseToNotoriety, _minNotoriety );
			m_lastDecreaseState = Assets.Scripts.Mission.Logic.StateMachines.EStateType.Invalid;
		}

		/// <summary>
		/// Repeated calls keep the smallest maximum; for example 0.8 then 0.4 gives 0.4.
		/// </summary>
		public void RegisterDecreaseToNotoriety( float _maxNotoriety )
		{
			m_decreaseToNotoriety = UnityEngine.Mathf.Min( m_decreaseToNotoriety, _maxNotoriety );
		}

		/// <summary>
		/// Sets notoriety to the given value and switches the level at once instead of waiting for
		/// an update. Example: current 0.3 and target 0.7 raise notoriety to at least 0.7, while
		/// current 0.8 and target 0.5 lower it to at most 0.5. An equal value takes the decrease
		/// branch, which changes nothing.
		/// </summary>
		public void ForceNotoriety( float _notoriety )
		{
			// Reset runs first so that older pending bounds cannot conflict with the forced value.
			Reset();
			float currentNotoriety = Entity.EntityStats.Get_float( EStatType.Character_Conspicuous_Notoriety );
			if( currentNotoriety < _notoriety )
			{
				RegisterIncreaseToNotoriety( _notoriety );
			}
			else
			{
				RegisterDecreaseToNotoriety( _notoriety );
			}
			CheckForIncreaseAndDecreaseToNotoriety();
			// The change is forced so the new level is in place before this call returns.
			ChangeStateByNotoriety( this, true );
		}

        /// <summary>
        /// Applies both pending bounds and then sets them back to their idle values. With idle
        /// values the clamps still run, but Max against 0 and Min against float.MaxValue leave
        /// non-negative notoriety unchanged.
        /// </summary>
        private void CheckForIncreaseAndDecreaseToNotoriety()
        {
            NotorietyHelper.IncreaseNotorietyAbove(Entity, m_increaseToNotoriety);
            m_increaseToNotoriety = 0.0f;

            NotorietyHelper.DecreaseNotorietyBelow(Entity, m_decreaseToNotoriety);
            m_decreaseToNotoriety = float.MaxValue;
        }

        private void Reset()
        {
            m_decreaseToNotoriety = float.MaxValue;
            m_increaseToNotoriety = 0.0f;
			m_conspiciousIntervalTimer.Reset();
			m_decreaseDelay.Reset();
			m_interactionResetTimer.Reset();
			m_lastDecreaseState = Assets.Scripts.Mission.Logic.StateMachines.EStateType.Invalid;
        }

		/// <summary>
		/// Collects the highest delta among AwareInteractionCharacter and EnemyCharacter NPCs
		/// within the game's max detection range. Deltas are not summed: NPC deltas of 0.2 and 0.5
		/// add 0.5 once, and then the cooldown starts from Player_NotorietyInterval.
		/// </summary>
		private void CheckForSuspiciousCharacters(EntityStatusCache _entityStatusCache)
        {
            // The -1 start means that when no NPC qualifies, the delta stays below Epsilon and
            // nothing is added.
            float notorietyDelta = -1.0f;
            if (!m_conspiciousIntervalTimer.IsRunning)
            {
                float maxDetectionRange = LogicMain.GameStats.Get_float(EStatType.Game_MaxDetectionRange);
				var nearbyCharactersQuery = LogicMain.EntityManager.CollectEntitiesInRadius<NpcCharacter>( this.Entity.Position, maxDetectionRange );
				foreach (NpcCharacter npcCharacter in nearbyCharactersQuery)
				{
					if (npcCharacter is AwareInteractionCharacter || npcCharacter is EnemyCharacter)
					{
						notorietyDelta = this.CheckIfSuspicious(npcCharacter, notorietyDelta, _entityStatusCache);
					}
				}
                if (notorietyDelta >= MathHelper.Epsilon)
                {
                    NotorietyHelper.AddNotoriety(Entity, notorietyDelta);
					m_conspiciousIntervalTimer.Start( Entity.PlayerStats.Get_float( EStatType.Player_NotorietyInterval ) );
                }
            }
        }

        /// <summary>
        /// Returns the larger of the running delta and this NPC's delta. NPCs that are dead or
        /// about to die, the current assassination target, silenced enemies and NPCs at FarAway
        /// detection range return the running delta unchanged.
        /// </summary>
        private float CheckIfSuspicious(NpcCharacter _npcCharacter, float _notorietyDelta, EntityStatusCache _entityStatusCache)
        {
            float result;
            ICharacterAwarenessCarrier characterAwarenessCarrier = _npcCharacter.StateMachines as ICharacterAwarenessCarrier;
            if ((CharacterHelper.GetDeadOrAboutToDie(_npcCharacter) || _entityStatusCache.m_assasinationTarget == _npcCharacter.Id || IsSilenced(_npcCharacter))
                || ((EDetectionRange)_npcCharacter.EntityStats.Get_int(EStatType.Character_Detection_Range) == EDetectionRange.FarAway))
            {
                result = _notorietyDelta;
            }
            else
            {
                // Starts at -1, so an NPC that detects nothing cannot raise the result.
                float notorietyDeltaNpc = -1.0f;
                if (CharacterHelper.GetIsUnconscious(_npcCharacter))
                {
                    // nothing detected
                }
                // player is hiding
                else if (_entityStatusCache.m_isHiding && !_entityStatusCache.m_isStalking)
                {
                    // While the player hides without stalking, only a registered interaction can
                    // be noticed; movement is not checked.
                    this.CheckForSuspiciousInteraction(_npcCharacter, ref notorietyDeltaNpc);
                }
                // npc stuff
                else if (CharacterHelper.GetIsInCombat(_npcCharacter))
                {
                    // An NPC in combat passes Undefined as the awareness, so its movement checks
                    // do not depend on its awareness state.
                    this.CheckForSuspiciousInteraction(_npcCharacter, ref notorietyDeltaNpc);
                    this.CheckForSuspiciousActions(_npcCharacter, EStateType.CharacterAwareness_Undefined, _entityStatusCache, ref notorietyDeltaNpc);
                }
                else
                {
                    // check by awareness state
                    var awarenessStateType = characterAwarenessCarrier.CharacterAwareness.CurrentStateType;
                    // NPCs at Low, High or Alarmed awareness check both interactions and movement.
                    // Any other awareness only notices interactions, and only when the NPC is not
                    // a condition carrier or is confused.
                    switch (awarenessStateType)
                    {
                        case EStateType.CharacterAwareness_Low:
                        case EStateType.CharacterAwareness_High:
                        case EStateType.CharacterAwareness_Alarmed:
                            {
                                this.CheckForSuspiciousInteraction(_npcCharacter, ref notorietyDeltaNpc);
                                this.CheckForSuspiciousActions(_npcCharacter, awarenessStateType, _entityStatusCache, ref notorietyDeltaNpc);
                            }
                            break;
                        default:
                            {
                              if ((_npcCharacter as ICharacterConditionCarrierEntity) == null || CharacterHelper.GetIsConfused(_npcCharacter))
                                {
                                    this.CheckForSuspiciousInteraction(_npcCharacter, ref notorietyDeltaNpc);
                                }
                            }
                            break;
                    }
                }

				if (notorietyDeltaNpc > NotorietyForceAlarmedThreshold)
				{
					characterAwarenessCarrier.CharacterAwareness.ScheduleStateChangeForced(EStateType.CharacterAwareness_Alarmed);
				}

				// An NPC that noticed nothing gives -1 here and leaves the running maximum as it
				// was.
				result = Math.Max(_notorietyDelta, notorietyDeltaNpc);
			}

			return result;
        }

        /// <summary>
        /// Only enemies can be silenced; any other NPC returns false.
        /// </summary>
        private static bool IsSilenced(NpcCharacter _npcCharacter)
        {
            EnemyCharacter enemyCharacter = _npcCharacter as EnemyCharacter;
			bool isSilenced = enemyCharacter != null && EnemyHelper.GetIsSilenced(enemyCharacter);
            return isSilenced;
        }

		/// <summary>
		/// A registered interaction is dropped when its own timer finishes or when the conspicuous
		/// cooldown finishes, so one interaction cannot add notoriety again after the cooldown that
		/// followed it.
		/// </summary>
		private void CheckInteractionTimer()
		{
			if( m_interactionResetTimer.IsFinished || m_conspiciousIntervalTimer.IsFinished )
			{
				m_interactionResetTimer.Reset();
				RegisteredInteraction = EInteractionReason.Invalid;
                ExposingInteractionRegistered = false;
            }
		}

        /// <summary>
        /// Runs only when the conspicuous cooldown, the decrease delay and the decrease interval
        /// are all idle, and then starts the next interval. The cache is refreshed again because
        /// the scan may have changed the player's state. Stalking takes priority over the main
        /// state. Example: after Roaming, the first tick that sees HidingInPatrol only records it
        /// and arms the 0.5 delay; a later tick that still sees HidingInPatrol applies its rate.
        /// </summary>
        private void DecreaseNotorietyIfNotConspicious( EntityStatusCache _entityStatusCache )
        {
            if (!m_conspiciousIntervalTimer.IsRunning && !m_decreaseDelay.IsRunning && !m_decreaseIntervalTimer.IsRunning)
            {
				m_decreaseIntervalTimer.Start( Entity.PlayerStats.Get_float( EStatType.Player_NotorietyDecreaseInterval ) );
				_entityStatusCache.Refresh();
				var currentState = ( EStateType )( _entityStatusCache.m_isStalking ? EStateType.PlayerStalkingZone_Stalking : _entityStatusCache.m_mainState );
				if( currentState == m_lastDecreaseState )
				{
					switch( currentState )
					{
						case EStateType.CombatCharacterMain_Roaming:
						case EStateType.CombatCharacterMain_Parcour:
						case EStateType.PlayerMain_NpcInteraction:
						case EStateType.PlayerMain_ObjectInteraction:
						case EStateType.PlayerMain_BeingChased:
							// These states apply the Unseen rate only while the player is not
							// being chased.
							if( !Entity.CheckBeingChased() )
							{
								NotorietyHelper.AddNotorietyContinuous( Entity, ENotorietyGameContinuous.Unseen );
							}
							break;
						case EStateType.PlayerMain_HidingInObject:
							// Inside a hiding object, the rate applies only while idling there and
							// not leaving.
							if( IdlingInHideout() )
							{
								NotorietyHelper.AddNotorietyContinuous( Entity, ENotorietyGameContinuous.HidingInObject );
							}
							break;
						case EStateType.PlayerMain_HidingInPatrol:
							NotorietyHelper.AddNotorietyContinuous( Entity, ENotorietyGameContinuous.HidingInPatrol );
							break;
						case EStateType.PlayerStalkingZone_Stalking:
							NotorietyHelper.AddNotorietyContinuous( Entity, ENotorietyGameContinuous.HidingInStalkingZone );
							break;
						default:
							break;
					}
				}
				else
				{
					m_lastDecreaseState = currentState;
					// This only lengthens a shorter remaining delay to 0.5 and never shortens a
					// longer one, such as one started by a notoriety rise.
					if( m_decreaseDelay.TimeToFinish < PlayerMainStateChangeMinDecreaseDelay )
					{
						m_decreaseDelay.Start( PlayerMainStateChangeMinDecreaseDelay );
					}
				}
            }
        }

        /// <summary>
        /// Does nothing when an interaction already gave a delta of at least Epsilon. Otherwise it
        /// takes the first non-negligible value in this order: combat, restricted area, running,
        /// walking. Awareness at or above Alarmed selects the High variants, which relies on the
        /// integer order of EStateType.
        /// </summary>
        private void CheckForSuspiciousActions(NpcCharacter _npcCharacter, EStateType _awarenessStateType, EntityStatusCache _entityStatusCache, ref float _notorietyDelta)
        {
            if (_notorietyDelta < MathHelper.Epsilon)
            {
				if( _entityStatusCache.m_isInCombat )
				{
					_notorietyDelta = GetNotorietyContinuous(_npcCharacter, ENotorietyNpcContinuous.Combat);
				}
				else
				{
					bool isPlayerInRestrictedArea = Entity.EntityStats.Get_bool( EStatType.Player_IsInRestrictedArea );
					if( isPlayerInRestrictedArea )
					{
						_notorietyDelta = GetNotorietyContinuous( _npcCharacter, ENotorietyNpcContinuous.RestrictedArea );
					}
					if( _notorietyDelta < MathHelper.Epsilon )
					{
						if( _entityStatusCache.m_isRunning )
						{
							_notorietyDelta = ( ( int )_awarenessStateType >= ( int )EStateType.CharacterAwareness_Alarmed )
												? GetNotorietyContinuous( _npcCharacter, ENotorietyNpcContinuous.RunInAwarenessHigh )
												: GetNotorietyContinuous( _npcCharacter, ENotorietyNpcContinuous.RunInAwarenessLow );
						}
					}
					if( _notorietyDelta < MathHelper.Epsilon )
					{
						_notorietyDelta = ( ( int )_awarenessStateType >= ( int )EStateType.CharacterAwareness_Alarmed )
											? GetNotorietyContinuous( _npcCharacter, ENotorietyNpcContinuous.WalkInAwarenessHigh )
											: GetNotorietyContinuous( _npcCharacter, ENotorietyNpcContinuous.WalkInAwarenessLow );
					}
				}
			}
        }

		/// <summary>
		/// An exposing interaction overrides any registered reason. When neither is set, the delta
		/// stays as it was.
		/// </summary>
		private void CheckForSuspiciousInteraction(NpcCharacter _npc, ref float _notorietyDelta)
		{
			if( ExposingInteractionRegistered )
			{
				_notorietyDelta = 1.0f;
			}
			else if( RegisteredInteraction != EInteractionReason.Invalid )
			{
				_notorietyDelta = GetNotorietyInteractions( _npc, RegisteredInteraction );
			}
		}

        /// <summary>
        /// Indexes the NPC definition array by the enum value, so the array needs an entry for
        /// every value that is used.
        /// </summary>
        private float GetNotorietyContinuous(NpcCharacter _npc, ENotorietyNpcContinuous _notorietyType)
        {
            return _npc.NpcDefinition.Definition.NotoritiesContinuous[(int)_notorietyType];
        }

        private float GetNotorietyInteractions(NpcCharacter _npc, EInteractionReason _interactionReason)
        {
            return _npc.NpcDefinition.Definition.NotoritiesInteractions[(int)_interactionReason];
        }

        /// <summary>
        /// Notoriety strictly above ExposedNotorietyThreshold gives Exposed; notoriety at or above
        /// AlertedNotorietyMin gives Alerted; anything lower gives Anonymous. Returns false when
        /// the level already matches. Otherwise it forces the change when _immediateForce is set
        /// and schedules it when not.
        /// </summary>
        private static bool ChangeStateByNotoriety(IStateMachine<PlayerCharacter> _statemachine, bool _immediateForce = false)
        {
            EStateType stateType;
            float notoriety = _statemachine.Entity.EntityStats.Get_float(EStatType.Character_Conspicuous_Notoriety);
            if (notoriety > LogicConstants.ExposedNotorietyThreshold) { stateType = EStateType.CharacterAlertLevel_Exposed; }
			else if( notoriety >= LogicConstants.AlertedNotorietyMin ) { stateType = EStateType.CharacterAlertLevel_Alerted; }
            else { stateType = EStateType.CharacterAlertLevel_Anonymous; }

            if (stateType == _statemachine.CurrentStateType)
            {
                return false;
            }
			else if( _immediateForce )
			{
				_statemachine.ChangeStateForced( stateType );
			}
			else
			{
				_statemachine.ScheduleStateChange( stateType );
			}

            return true;
        }

		private bool IdlingInHideout()
		{
			PlayerMain.HidingInObjectState.HidingInObjectPayload payload = Entity.GetActiveHidingInObjectPayload();
			Assets.Scripts.Mission.Logic.Components.KillFromHideout kfh = Entity.GetActiveKillFromHideout();
			// True only when there is an active hiding payload that is not exiting, and either no
			// kill-from-hideout is active or the one that is active is idling.
			return ( kfh == null || kfh.IsIdling ) && payload != null && !payload.ShouldExit;
		}

		private void OnStatValueChangedEvent(SolraDor.Messenger.StatValueChangedEvent _message)
		{
			// Only rises in this player's own notoriety restart the decrease delay; drops and
			// other entities' stats are ignored.
			if(_message.Owner == Entity && 
               _message.StatValue.StatType == EStatType.Character_Conspicuous_Notoriety  &&
               _message.StatValue.Value_float > _message.PreviousValueWrapper.Float)
			{
				float decreaseDelay = Entity.PlayerStats.Get_float(EStatType.Player_NotorietyDecreaseDelay);
				m_decreaseDelay.Start( decreaseDelay );
			}
		}

		/// <summary>
		/// Restarts the interaction window and cancels the conspicuous cooldown so the next update
		/// scans NPCs right away. It also clears m_lastDecreaseState so no decrease tick applies
		/// straight after an interaction.
		/// </summary>
		private void RegisterInteractionInternal()
		{
			m_interactionResetTimer.Start( MaxInteractionDuration );
			m_conspiciousIntervalTimer.Reset();
			m_lastDecreaseState = Assets.Scripts.Mission.Logic.StateMachines.EStateType.Invalid;
		}

        /// <summary>
        /// Every change to Character_Conspicuous_Notoriety in this class goes through these
        /// helpers.
        /// </summary>
        private static class NotorietyHelper
        {
            #region Methods

            public static void AddNotorietyContinuous(GameEntity _target, ENotorietyGameContinuous _notorietyGameContinuous)
            {
                // The game definition rate is scaled by 0.1, so a rate of 2.0 adds 0.2 per
                // decrease tick.
                float notorietyDelta = LogicMain.GameDefinition.NotoritiesContinuous[(int)_notorietyGameContinuous] * 0.1f;
                AddNotoriety(_target, notorietyDelta);
            }

            /// <summary>
            /// Caps the stat at _maxValue and never raises it.
            /// </summary>
            public static void DecreaseNotorietyBelow(GameEntity _target, float _maxValue)
            {
                IStatValue stat = _target.EntityStats.GetStatValue(EStatType.Character_Conspicuous_Notoriety);
                stat.Value_float = Math.Min(_maxValue, stat.Value_float);
            }

            /// <summary>
            /// Raises the stat to at least _minValue and never lowers it.
            /// </summary>
            public static void IncreaseNotorietyAbove(GameEntity _target, float _minValue)
            {
                IStatValue stat = _target.EntityStats.GetStatValue(EStatType.Character_Conspicuous_Notoriety);
                stat.Value_float = Math.Max(_minValue, stat.Value_float);
            }

            public static void AddNotoriety(GameEntity _target, float _deltaValue)
            {
                _target.EntityStats.AddFloat(EStatType.Character_Conspicuous_Notoriety, _deltaValue);
            }

            #endregion Methods
        }

		#region EntityStatusCache
        /// <summary>
        /// Cache for multiple querries to the same status information.
		/// Call Refresh for re-caching.
		/// Example usage: get it, refresh it, check variables.
        /// </summary>
        private class EntityStatusCache
        {
            /// <summary>
            /// Public fields are read directly by the checks after each Refresh.
            /// </summary>
            public bool m_isStalking;
			public bool m_isHiding;
			public bool m_isInCombat;
			public bool m_isRunning;
			public EStateType m_mainState;
            public EntityId m_assasinationTarget;

            private readonly AssassinCharacter m_assassinCharacter;

            public EntityStatusCache(AssassinCharacter _assassinCharacter)
            {
                m_assassinCharacter = _assassinCharacter;
            }

            /// <summary>
            /// The assassination target comes from the PlayerMain target payload during an
            /// assassination, otherwise from an active kill-from-hideout, and is InvalidId when
            /// neither applies. The method returns true.
            /// </summary>
            public bool Refresh()
            {
                m_isStalking = m_assassinCharacter.GetIsStalking();
				m_isHiding = m_assassinCharacter.GetIsHiding();
				m_isInCombat = CharacterHelper.GetIsInCombat(m_assassinCharacter);
				m_isRunning = m_assassinCharacter.GetIsRunning();
				PlayerMain playerMain = m_assassinCharacter.PlayerMainCarrier.PlayerMain;
				m_mainState = playerMain.CurrentStateType;
                m_assasinationTarget = EntityId.InvalidId;
                if (m_assassinCharacter.GetIsPerformingAssassination())
                {
                    PlayerMain.TargetState.Payload payload = playerMain.CurrentStatePayload as PlayerMain.TargetState.Payload;
                    if (payload != null)
                    {
                        m_assasinationTarget = payload.Target.Id;
                    }
                }
                else
                {
                    KillFromHideout kfh = m_assassinCharacter.GetActiveKillFromHideout();
                    m_assasinationTarget = kfh != null ? kfh.KillTarget : EntityId.InvalidId;
                }
                return true;
            }
        }
		#endregion EntityStatusCache
		
	}
}
