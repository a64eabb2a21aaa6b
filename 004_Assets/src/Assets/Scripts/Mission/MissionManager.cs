/*
 * Drives a mission from loading to unloading. PrepareMissionLoad resets the end flags, enters
 * Loading and forwards scene loader steps to the MissionLoader. When the loader reports the scene
 * loaded, OnMissionLoaded queues JobInitMission, and Update runs queued jobs as coroutines. Phase
 * 1 creates the character, area, logic and UI systems. Phase 2 loads the mission phase, subscribes
 * its objectives and enters WaitingForGo, and Go then starts the introduction or play. Objective
 * state changes advance the phase, offer revives and end the mission, while each state change
 * raises OnMissionStateChanged, whose handler shows end effects and toggles input. OnDestroy
 * releases all of it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Audio;
using static Assets.Scripts.Mission.Definitions.AvatarData;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.CharacterPooling;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.Utilities.AutoUpdating;
using Assets.Scripts.Network.Missions.Mission;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Tutorial;
using Database;
using AcierProtocol;
using SharedBaseLib.Core;
using SolraDor.Debug;
using SolraDor.Utils;
using UnityEngine;
using Resources = UnityEngine.Resources;

#pragma warning disable 436
namespace Assets.Scripts.Mission
{
	public class MissionManager : Singleton<MissionManager>
	{
		public delegate void MissionStateChangeHandler(global::Mission.EMissionState _state);

		public delegate void OnMissionStateChangedDelegate(global::Mission.EMissionState _missionState);

		/// <summary>
		/// Picks a configuration in ShowEndMissionEffect. Revive effects chain through EventAction
		/// callbacks: RevivePending leads to RevivePending2, and Revive leads to Revive2 and then
		/// ReviveFadeout.
		/// </summary>
		private enum EEndMissionEffectType
		{
			Success,
			Fail,
			RevivePending,
			RevivePending2,
			Revive,
			Revive2,
			ReviveFadeout
		}

		/// <summary>
		/// Work held in m_nextJob for the next Update. JobInitMission queues JobInitMissionPhase2,
		/// and phase 2 leaves JobEmpty.
		/// </summary>
		private enum EMissionJob
		{
			JobEmpty,
			JobInitMission,
			JobInitMissionPhase2
		}

		private const float c_MissionPhase2Progress = 1f;

		/// <summary>
		/// Update keeps calling LogicMain.UpdateFrame and Phase.Update for this many real-time
		/// seconds after EndMission.
		/// </summary>
		private const float c_MissionEndDuration = 2f;

		/// <summary>
		/// Set by StillProgressing once the mission is decided. EndMission consumes it, setting
		/// m_isMissionEnded and recording the end time.
		/// </summary>
		private bool m_isMissionCompleted;

		private bool m_isMissionEnded;

		private bool m_isMissionLoaded;

		private Mission.MissionTracker m_missionTracker = new Mission.MissionTracker();

		private BBList<IObjectiveBase> m_objectives = new BBList<IObjectiveBase>();

		/// <summary>
		/// True only around starting ProgressAsync, so OnStateChanged ignores objective changes
		/// raised while that coroutine runs up to its first yield.
		/// </summary>
		private bool m_ignoreObjectiveStateChange;

		private MissionLoader m_missionLoader;

		private global::Mission.EMissionState m_missionState;

		private EMissionType m_missionType;

		private bool m_waitForRevive;

		private float m_missionEndTime;

		private GameObject m_LastEndEffect;

		private bool m_Muted;

		/// <summary>
		/// Set only by the RevivePending effect's callback, so OfferingRevive stays false until
		/// then even while WaitForRevive is true. It is cleared when the wait ends.
		/// </summary>
		private bool m_OfferingReviveReady;

		private EMissionJob m_nextJob;

		private static MissionStateChangeHandler s_missionStateChangeHandler;

		public bool DoIntroduction { get; private set; }

		public bool DoOutro { get; private set; }

		public Mission.MissionTracker MissionTracker
		{
			get
			{
				return m_missionTracker;
			}
		}

		public MissionRoot MissionMain
		{
			get
			{
				return m_missionLoader.MissionMain;
			}
		}

		public float MissionLoadProgress { get; private set; }

		public MissionPhase Phase { get; private set; }

		/// <summary>
		/// Starts with an empty handler, so the event can be raised without a null check.
		/// </summary>
		public event MissionStateChangeHandler OnMissionStateChanged = delegate
		{ };

		public global::Mission.EMissionState MissionState
		{
			get
			{
				return m_missionState;
			}
			set
			{
				// Assigning the current state again does nothing. On a change, EndMission runs
				// first, so a completed mission records its end time before any handler sees the
				// new state.
				if (m_missionState != value)
				{
					EndMission();
					m_missionState = value;
					OnMissionStateChanged(value);
				}
			}
		}

		public bool OfferingRevive { get { return WaitForRevive && m_OfferingReviveReady; } }

		public bool WaitForRevive
		{
			get
			{
				return m_waitForRevive;
			}
			set
			{
				// Leaving the wait checks each ObjectiveStayAlive: a failed result fails the
				// mission with the Fail effect, any other result plays the Revive effect.
				if (m_waitForRevive && !value)
				{
					for (int i = 0; i < m_objectives.Count; i++)
					{
						ObjectiveStayAlive objective = m_objectives[i] as ObjectiveStayAlive;
						if (objective == null)
							continue;

						OnStateChanged(objective);

						if (objective.Result == global::Mission.EObjectiveResult.Failed)
						{
							MissionState = global::Mission.EMissionState.Failed;
							ShowEndMissionEffect(EEndMissionEffectType.Fail);
						}
						else
						{
							ShowEndMissionEffect(EEndMissionEffectType.Revive);
						}
					}

					m_OfferingReviveReady = false;
				}
				else if (!m_waitForRevive && value)
				{
					ShowEndMissionEffect(EEndMissionEffectType.RevivePending);
					SolraDor.Utils.Singleton<UiMain>.Instance.SetIngameUiVisibility(false);
					AcierInputHandler.Instance.isEnabled = false;
				}

				// Stored last, so code called above still reads the old value.
				m_waitForRevive = value;
			}
		}

		public ICharacterManager CharacterManager { get; private set; }

		public Utilities.AreaManager AreaManager { get; private set; }

		public List<IObjectiveBase> Objectives
		{
			get
			{
				return m_objectives;
			}

			set
			{
				// Handlers are removed from the old list before it is replaced. The new list is
				// copied into a BBList and subscribed. Null leaves no list, and later connect or
				// disconnect calls return at once.
				DisconnectObjectives();
				if (value != null)
				{
					m_objectives = new BBList<IObjectiveBase>(value);
					ConnectObjectives();
				}
				else
				{
					m_objectives = null;
				}
			}
		}

		public GameObject Root
		{
			get
			{
				return m_missionLoader.Root;
			}
		}

		public int MissionTargetLevel
		{
			get
			{
				// In campaign missions, the level is set by the Mission and does not depend
				// on the player's character.
				if (StateManager.Instance.MissionSelectionManager.IsSelectedMissionCampaign)
				{
					return this.MissionMain.Data.DifficultyLevel;
				}

				// In a contract, the mission's mean rank (computed at generation time) is used
				// to determine the lower and upper level bounds of the mission.
				HeroicRankMapping.Entry[] heroicRanks = StateManager.Instance.TemplateManager.HeroicRankMapping;

				// The character's level is clamped into the rank's bounds. For example, with
				// bounds 10 and 20, level 25 gives 20 and level 5 gives 10. MissionTargetRank must
				// be a valid index into the mapping.
				return Mathf.Clamp(StateManager.Instance.ProfileManager.CurrentAssassin.level, 
					heroicRanks[MissionTargetRank].randomMissionsScalingLevelLower,
					heroicRanks[MissionTargetRank].randomMissionsScalingLevelUpper);
			}
		}

		public int MissionTargetRank
		{
			get
			{
				// In campaign mission, the rank is determined by the Mission only, independent of the player character.
				if (StateManager.Instance.MissionSelectionManager.IsSelectedMissionCampaign)
				{
					return this.MissionMain.Data.Rank;
				}

				// In contracts, all characters play in the same mission of the rank provided by the mission generation
				return StateManager.Instance.MissionSelectionManager.ContractMission.rank;
			}
		}

		/// <summary>
		/// Scaling multiplier of the mission's target rank, or 1 when no rank mapping is available.
		/// </summary>
		public float MissionTargetRankMultiplier
		{
			get
			{
				HeroicRankMapping.Entry[] heroicRanks = StateManager.Instance.TemplateManager.HeroicRankMapping;
				if (heroicRanks == null)
					return 1f;
				// Uses the same rank index as MissionTargetLevel.
				return heroicRanks[MissionTargetRank].missionsScalingMultiplier;
			}
		}

		public bool ShowHidingSpots
		{
			get
			{
				// True for any positive count; the constructor starts the count at 0.
				return ObjectivesRelyingOnHidingSpotsCount > 0;
			}
		}

		public int ObjectivesRelyingOnHidingSpotsCount
		{
			get;
			set;
		}

		public MissionManager()
		{
			ObjectivesRelyingOnHidingSpotsCount = 0;

			m_missionLoader = new MissionLoader();
			// The loader callback and the manager's own state handler are attached once here;
			// OnDestroy detaches the loader callback.
			m_missionLoader.OnMissionLoaded += OnMissionLoaded;
			this.OnMissionStateChanged += HandleMissionStateChanged;
			MissionLoadProgress = 0f;
		}
		
		public void Mute()
		{
			m_Muted = true;
		}
		
		/// <summary>
		/// Called once the state is WaitingForGo. A pending introduction is consumed and the timer
		/// paused, so the next call starts play. Starting play resets the timer and registers
		/// CharacterManager.Update as a timer callback with 0.25.
		/// </summary>
		public void Go()
		{
			m_Muted = false;
			if (DoIntroduction)
			{
				DoIntroduction = false;
				MissionState = global::Mission.EMissionState.ShowIntroduction;
				Singleton<Timer>.Instance.Pause(Timer.EPauseState.ePtr_myTimerOff);
			}
			else
			{
				MissionState = global::Mission.EMissionState.InProgress;
				AudioManager.Instance.EventManager.OnRegionIntroEnded();
				// The pause state is read before Reset and set again after it, so the timer keeps
				// the pause state it had.
				Timer.EPauseState pauseState = Singleton<Timer>.Instance.PauseState;
				Singleton<Timer>.Instance.Reset();
				Singleton<Timer>.Instance.Pause(pauseState);
				Singleton<Timer>.Instance.AddCallback(CharacterManager.Update, 0.25f, true);
			}
		}

		public bool IsEntryActive(IMissionBase _missionBase)
		{
			// Dynamic entries always count as active; others only if the loader's current phase
			// lists them.
			return (_missionBase.IsDynamic || m_missionLoader.State.MissionEntries.Contains(_missionBase));
		}

		/// <summary>
		/// Must run before the scene loader steps. It clears the end flags, ends any revive wait
		/// through the property and skips the introduction on a quick restart. Scene loader steps
		/// reach the mission loader until OnMissionLoaded unhooks them.
		/// </summary>
		public void PrepareMissionLoad(bool _isQuickRestart)
		{
			m_isMissionCompleted = false;
			m_isMissionEnded = false;
			WaitForRevive = false;
			DoIntroduction = !_isQuickRestart;
			MissionState = global::Mission.EMissionState.Loading;
			Main.Instance.SceneLoader.OnStep += m_missionLoader.OnSceneLoaderStep;
		}

		private void HandleMissionStateChanged(global::Mission.EMissionState state)
		{
			// An end state plays its effect and stops the player, unless DoOutro is set or a
			// revive is being offered. Any other state ends a leftover end effect.
			if ((state == global::Mission.EMissionState.Success || state == global::Mission.EMissionState.Failed) &&
				!DoOutro && !OfferingRevive)
			{
				ShowEndMissionEffect((state == global::Mission.EMissionState.Success ? EEndMissionEffectType.Success : EEndMissionEffectType.Fail));
				if (state == global::Mission.EMissionState.Failed)
				{
					LogicMain.MissionResult.ClearSucceededChallenges();
				}

				// Deactivate the player's input
				AcierInputHandler.Instance.DisableInput();

				PlayerHelper.StopMoving();
			}
			else
			{
				ClearEndMissionEffect();
			}

			// Input is turned off while loading and back on for WaitingForGo, the introduction and
			// play; other states leave it as it is.
			if (state == global::Mission.EMissionState.Loading || state == global::Mission.EMissionState.Reloading)
			{
				AcierInputHandler.Instance.DisableInput();
			}

			if (state == global::Mission.EMissionState.WaitingForGo || state == global::Mission.EMissionState.ShowIntroduction || state == global::Mission.EMissionState.InProgress)
			{
				// Initially enable player's input
				AcierInputHandler.Instance.isEnabled = true;
			}
		}

		private void ConnectObjectives()
		{
			if (Objectives == null)
			{
				return;
			}

			for (int i = 0; i < Objectives.Count; i++)
			{
				IObjectiveBase objective = Objectives[i];
				objective.OnStateChanged += OnStateChanged;
				// Add a callback for progress updates for those objectives that have values
				IObjectiveValue objectiveWithValue = objective as IObjectiveValue;
				if (objectiveWithValue != null)
				{
					objectiveWithValue.ValueChanged += ObjectiveWithValueChanged;
				}
			}
		}

		private static void ObjectiveWithValueChanged()
		{
			AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_mission_update);
		}

		/// <summary>
		/// Counterpart of PreInitMissionSystem and InitMissionSystem: it tells the character
		/// manager, auto-updates, UI, logic and tracker that the mission is unloaded, then drops
		/// the per-mission managers.
		/// </summary>
		private void DeInitMissionSystem()
		{
			CharacterManager.OnMissionUnloaded();
			AutoUpdateManager.Reset();
			Singleton<UiMain>.Instance.OnMissionUnloaded();
			LogicMain.OnMissionUnloaded();

			m_missionTracker.OnUnload();

			CharacterManager = null;
			AreaManager = null;
		}

		private void DisconnectObjectives()
		{
			if (Objectives == null)
			{
				return;
			}

			for (int i = 0; i < Objectives.Count; i++)
			{
				IObjectiveBase objective = Objectives[i];
				objective.OnStateChanged -= OnStateChanged;
				// Remove a callback for progress updates for those objectives that have values
				IObjectiveValue objectiveWithValue = objective as IObjectiveValue;
				if (objectiveWithValue != null)
				{
					objectiveWithValue.ValueChanged -= ObjectiveWithValueChanged;
				}
			}
		}

		private void EndMission()
		{
			// Acts once per completion: only after StillProgressing marked the mission completed
			// and before it has ended. The recorded real time opens the c_MissionEndDuration
			// window in Update.
			if (m_isMissionEnded || !m_isMissionCompleted)
			{
				return;
			}
			m_isMissionCompleted = false;
			m_isMissionEnded = true;
			m_missionEndTime = Singleton<Timer>.Instance.realTime;
		}

		private IEnumerator JobInitMission()
		{
			// Runs to its end in a single call. It reads the mission type, applies avatar
			// overrides from the mission data, creates the per-mission systems and queues phase 2
			// for the next Update.
			Profiling.Start("MissionManager::JobInitMission");
			m_missionType = Main.Instance.SceneLoader.CurrentMissionDescription.MissionType;
			SetOverrideAvatar();
			PreInitMissionSystem();

			m_nextJob = EMissionJob.JobInitMissionPhase2;

			Profiling.Stop();
			yield break;
		}

		private IEnumerator JobInitMissionPhase2()
		{
			if (!Profiler.enabled)
			{
				Profiling.Start("MissionManager::JobInitMissionPhase2");
			}

			// Not specifying a specific phase will continue the loading at the phase after the current one
			yield return Main.Instance.StartCoroutine(m_missionLoader.State.Load((float _progress) =>
			{
				MissionLoadProgress = 1f + _progress * 1f;
				return true;
			}));

			// Objectives come from the loaded phase and are subscribed through the Objectives
			// setter before the systems are initialized.
			Phase = m_missionLoader.State;
			Objectives = Phase.MissionObjectives;

			InitMissionSystem();

			AsyncOperation opUnload = Resources.UnloadUnusedAssets();
			yield return opUnload;

			// Once unused assets are unloaded, progress is set to 1 and WaitingForGo entered; Go
			// is then needed to start play.
			MissionLoadProgress = 1f;
			MissionState = global::Mission.EMissionState.WaitingForGo;
			m_nextJob = EMissionJob.JobEmpty;

			if (!Profiler.enabled)
			{
				Profiling.Stop();
			}
		}

		private void SetOverrideAvatar()
		{
			// A debug avatar choice wins and leaves the build definition untouched. Otherwise
			// AvatarFixed is cleared and then set if the mission data names a protagonist or a
			// hireling GUID; each GUID is resolved to its avatar definition, whose name is written
			// to the build definition.
			if (Main.Instance.BuildDefinition.HasUsedDebugAvatarSelection)
				return;

			Main.Instance.BuildDefinition.AvatarFixed = false;

			MissionRootData data = m_missionLoader.MissionMain.Data;
			bool usesFixedProtagonist = false;

			string protagonistGuid = data.PlayerAssassinGUID;
			if (!String.IsNullOrEmpty(protagonistGuid))
			{
				GameID gid = Main.Instance.GameDB.FindGameIdFromGuid(protagonistGuid);
				AvatarDefinition avatarData = Main.Instance.GameDB.GetItem<AvatarDefinition>(gid);
				Main.Instance.BuildDefinition.Avatar = avatarData.Name;
				usesFixedProtagonist = true;
			}

			string hirelingGuid = data.PlayerHirelingGUID;
			if (!String.IsNullOrEmpty(hirelingGuid))
			{
				GameID gid = Main.Instance.GameDB.FindGameIdFromGuid(hirelingGuid);
				AvatarDefinition avatarData = Main.Instance.GameDB.GetItem<AvatarDefinition>(gid);
				Main.Instance.BuildDefinition.Hireling = avatarData.Name;
				usesFixedProtagonist = true;
			}

			Main.Instance.BuildDefinition.AvatarFixed = usesFixedProtagonist;
		}

		public void Update()
		{
			Profiling.Start("MissionManager::Update", float.MaxValue);
			// The job is taken and m_nextJob cleared before the coroutine starts. StartCoroutine
			// runs JobInitMission to its end at once, and the JobInitMissionPhase2 it queues would
			// otherwise be cleared.
			if (m_nextJob != EMissionJob.JobEmpty)
			{
				EMissionJob currentJob = m_nextJob;
				m_nextJob = EMissionJob.JobEmpty;

				switch (currentJob)
				{
				case EMissionJob.JobInitMission:
					Main.Instance.StartCoroutine(JobInitMission());
					break;

				case EMissionJob.JobInitMissionPhase2:
					// Progress is set to 1 before phase 2 starts.
					MissionLoadProgress = 1f;
					Main.Instance.StartCoroutine(JobInitMissionPhase2());
					break;
				}
			}

			bool inGameUpdate = MissionManager.Instance.MissionState == global::Mission.EMissionState.InProgress;
			// Logic and the phase tick during play, during the outro, and for c_MissionEndDuration
			// real seconds after EndMission. For example, with an end at 100 s they still tick at
			// 101.5 s but not at 102 s. Mute stops only the phase update.
			if (inGameUpdate || (m_isMissionEnded && Singleton<Timer>.Instance.realTime - m_missionEndTime < c_MissionEndDuration) || MissionState == global::Mission.EMissionState.ShowOutro)
			{
				LogicMain.UpdateFrame(Singleton<Timer>.Instance.deltaTime);
				if (!m_Muted)
				{
					Phase.Update();
				}
			}

			AcierCameraController m_camera = AcierCameraController.Instance;
			if (m_camera != null)
			{
				// The camera also updates during the introduction, the outro and after a failure.
				if (inGameUpdate || MissionState == global::Mission.EMissionState.ShowIntroduction || MissionState == global::Mission.EMissionState.ShowOutro || MissionState == global::Mission.EMissionState.Failed)
				{
					AcierCameraController.Instance.UpdateFrame();
				}
			}

			if (MissionState == global::Mission.EMissionState.ShowOutro)
			{
				// The outro ends when its instance is gone or finished, and EndOutro picks Success
				// or Failed.
				if (Outro.Instance == null || Outro.Instance.IsFinished)
				{
					EndOutro();
				}
			}

			Profiling.Stop();
		}

		private void InitMissionSystem()
		{
			// Turns on the tutorial system if the loaded phase needs it, then notifies tracker,
			// logic and UI. m_isMissionLoaded lets OnDestroy run its teardown.
			LogicMain.LogicInterface.Tutorial_SetActive(m_missionLoader.State.NeedsTutorialSystem());

			m_missionTracker.OnLoaded();

			LogicMain.OnMissionLoaded();
			Singleton<UiMain>.Instance.OnMissionLoaded();

			m_isMissionLoaded = true;
		}

		private void OnMissionLoaded(MissionLoader _sender)
		{
			// Initialization is queued for the next Update, and scene loader steps stop reaching
			// the mission loader.
			m_nextJob = EMissionJob.JobInitMission;
			Main.Instance.SceneLoader.OnStep -= m_missionLoader.OnSceneLoaderStep;
			MissionLoadProgress = 0f;
			// The introduction stays on only if it was requested and the scene has an intro
			// animation.
			DoIntroduction &= CameraStateIntroduction.HasSceneIntroAnimation();
			var tutorial = Singleton<UiMain>.Instance.TutorialManager.GetCategory(ETutorialCategory.TutCatIntroMission);
			// The tutorial outro is used while the intro-mission tutorial category exists and is
			// unfinished; its effect is created now, and StillProgressing later needs
			// Outro.Instance as well as DoOutro.
			DoOutro = tutorial != null && !tutorial.Finished;
			if (DoOutro)
			{
				var effect = Resources.Load("Effects/Outro/TutorialOutro") as GameObject;
				var effectObj = GameObject.Instantiate(effect);
				Outro outro = effectObj.GetComponent<Outro>();
				if (outro != null)
					outro.DisableColorCorrectionDuringFadeout = true;
			}
		}

		private void OnStateChanged(IObjectiveBase _objective)
		{
			if (MissionState != global::Mission.EMissionState.InProgress)
			{
				return;
			}
			if (m_ignoreObjectiveStateChange)
			{
				return;
			}

			// Only decided objectives matter, and only during play and outside a ProgressAsync
			// start. A decided stay-alive objective offers a revive when the network, the revive
			// feature and the entitlement all allow it. Otherwise the property goes from true to
			// false, and its leave-wait branch fails the mission for a failed result. Any other
			// decided objective advances the phase if the mission is not finished by it.
			if (_objective.Result != global::Mission.EObjectiveResult.Ongoing)
			{
				if (_objective is ObjectiveStayAlive && !WaitForRevive)
				{
					if (Main.Instance.IsNetworkEnabled && 
						StateManager.Instance.TemplateManager.Globals.reviveFeatureEnabled && 
						StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.ReviveEntitlementGUID))
					{
						WaitForRevive = true;
					}
					else
					{
						// Set to true first, to bypass the control flow in the property
						m_waitForRevive = true;
						WaitForRevive = false;
					}
				}
				else
				{
					if (StillProgressing(_objective))
					{
						m_ignoreObjectiveStateChange = true;
						Main.Instance.StartCoroutine(ProgressAsync(_objective));
						m_ignoreObjectiveStateChange = false;
					}
				}
			}
		}

		private bool StillProgressing(IObjectiveBase _objective)
		{
			// A revive wait or any state other than InProgress means no progress.
			if (m_waitForRevive)
			{
				return false;
			}

			if (MissionState != global::Mission.EMissionState.InProgress)
			{
				return false;
			}

			global::Mission.EObjectiveResult success = Phase.IsFullFilled(true);
			global::Mission.EObjectiveResult fail = Phase.IsFullFilled(false);

			// The mission completes only when both IsFullFilled(true) and IsFullFilled(false) are
			// decided.
			if (success != global::Mission.EObjectiveResult.Ongoing && fail != global::Mission.EObjectiveResult.Ongoing)
			{
				// Set before MissionState changes, so the setter's EndMission call marks the end.
				// On the outro path this happens when StartOutro switches to ShowOutro.
				m_isMissionCompleted = true;
				if (DoOutro && Outro.Instance != null)
				{
					StartOutro();
				}
				else
				{
					// A failed result from IsFullFilled(false) gives Failed, anything else
					// Success.
					var state = (fail == global::Mission.EObjectiveResult.Failed ? global::Mission.EMissionState.Failed : global::Mission.EMissionState.Success);
					if (state == global::Mission.EMissionState.Failed)
					{
						ObjectiveBaseData data = _objective.ObjectiveData;
						LogicMain.MissionResult.FailMissionID = data.ID;

						int i;
						// The objective's ID is always stored on failure, and its ShortDescription
						// only if it parses as an integer; for example, "42" stores 42.
						if (int.TryParse(data.ShortDescription, out i))
						{
							LogicMain.MissionResult.FailMissionLocaID = i;
						}
					}
					MissionState = state;
				}
				// The phase is deactivated on both the outro and direct end paths.
				Phase.Deactivate();
			}

			// The result tells callers whether play goes on.
			return (MissionState == global::Mission.EMissionState.InProgress);
		}

		private void StartOutro()
		{
			AcierInputHandler.Instance.StartOutro();
			Singleton<UiMain>.Instance.StartOutro();
			Outro.Instance.StartOutro();
			MissionState = global::Mission.EMissionState.ShowOutro;
		}

		private void EndOutro()
		{
			// Only IsFullFilled(false) decides here: Failed if it reports failure, otherwise
			// Success.
			global::Mission.EObjectiveResult fail = Phase.IsFullFilled(false);
			MissionState = (fail == global::Mission.EObjectiveResult.Failed ? global::Mission.EMissionState.Failed : global::Mission.EMissionState.Success);
		}

		private void ClearEndMissionEffect()
		{
			if (m_LastEndEffect != null)
			{
				// The effect is asked to end and forgotten, so the next ShowEndMissionEffect
				// creates a new one.
				m_LastEndEffect.GetComponent<MissionEndEffect>().EndEffect();
				m_LastEndEffect = null;
			}
		}

		private void ShowEndMissionEffect(EEndMissionEffectType _type)
		{
			// One effect object is reused. A new instance is created only when none is held, and
			// StartEffect is called only when an existing instance was reconfigured, not for a new
			// one.
			var exists = (m_LastEndEffect != null);
			if (!exists)
			{
				m_LastEndEffect = GameObject.Instantiate(Resources.Load<GameObject>("Effects/Prefabs/MissionEndEffect")) as GameObject;
			}

			MissionEndEffect missionEndEffect = m_LastEndEffect.GetComponent<MissionEndEffect>();
			switch (_type)
			{
				case EEndMissionEffectType.Success:
					missionEndEffect.Config = missionEndEffect.SuccessConf;
					missionEndEffect.DoSlowMotion = true;
					missionEndEffect.Reverse = true;
					missionEndEffect.AutoDestroy = false;
					missionEndEffect.EventAction = null;
					break;

				case EEndMissionEffectType.Fail:
					missionEndEffect.Config = missionEndEffect.FailConf;
					missionEndEffect.DoSlowMotion = true;
					missionEndEffect.Reverse = true;
					missionEndEffect.AutoDestroy = false;
					missionEndEffect.EventAction = null;
					break;
				case EEndMissionEffectType.RevivePending:
					missionEndEffect.Config = missionEndEffect.RevivePendingConf;
					missionEndEffect.DoSlowMotion = false;
					missionEndEffect.Reverse = true;
					missionEndEffect.AutoDestroy = false;
					missionEndEffect.EventAction = RevivePendingDelayFinished;
					break;
				case EEndMissionEffectType.RevivePending2:
					missionEndEffect.Config = missionEndEffect.RevivePendingConf;
					missionEndEffect.DoSlowMotion = true;
					missionEndEffect.Reverse = true;
					missionEndEffect.AutoDestroy = false;
					missionEndEffect.EventAction = null;
					break;
				case EEndMissionEffectType.Revive:
					missionEndEffect.Config = missionEndEffect.ReviveConf;
					missionEndEffect.DoSlowMotion = false;
					missionEndEffect.Reverse = true;
					missionEndEffect.AutoDestroy = false;
					missionEndEffect.EventAction = ReviveFinished;
					break;
				case EEndMissionEffectType.Revive2:
					missionEndEffect.Config = missionEndEffect.Revive2Conf;
					missionEndEffect.DoSlowMotion = false;
					missionEndEffect.Reverse = true;
					missionEndEffect.AutoDestroy = false;
					missionEndEffect.EventAction = Revive2Finished;
					break;
				// Unlike the other cases, ReviveFadeout sets AutoDestroy and turns Reverse off.
				case EEndMissionEffectType.ReviveFadeout:
					missionEndEffect.Config = missionEndEffect.ReviveFadeoutConf;
					missionEndEffect.DoSlowMotion = false;
					missionEndEffect.Reverse = false;
					missionEndEffect.AutoDestroy = true;
					missionEndEffect.EventAction = null;
					break;
			}

			if (exists)
			{
				missionEndEffect.StartEffect();
			}
		}

		private void RevivePendingDelayFinished(MissionEndEffect _missionEndEffect)
		{
			// OfferingRevive turns true only once this callback has run.
			ShowEndMissionEffect(EEndMissionEffectType.RevivePending2);
			m_OfferingReviveReady = true;
		}

		private void ReviveFinished(MissionEndEffect _missionEndEffect)
		{
			ShowEndMissionEffect(EEndMissionEffectType.Revive2);
			// Finalizes the player's revive and brings back the UI and input hidden when the wait
			// began.
			LogicMain.PlayerEntity.FinalizeRevive();
			Singleton<UiMain>.Instance.SetIngameUiVisibility(true);
			AcierInputHandler.Instance.isEnabled = true;
		}

		private void Revive2Finished(MissionEndEffect _missionEndEffect)
		{
			ShowEndMissionEffect(EEndMissionEffectType.ReviveFadeout);
		}

		private IEnumerator ProgressAsync(IObjectiveBase _objective)
		{
			// Waits for the phase to advance, then takes its new objectives through the Objectives
			// setter, finalizes it and refreshes the tutorial flag. The tracker updates only if
			// the mission still runs.
			yield return Main.Instance.StartCoroutine(Phase.Progress(_objective));

			Objectives = Phase.MissionObjectives;
			Phase.FinalizeProgress();
			LogicMain.LogicInterface.Tutorial_SetActive(m_missionLoader.State.NeedsTutorialSystem());

			if (StillProgressing(_objective))
			{
				MissionTracker.UpdateObjectives();
				MissionState = global::Mission.EMissionState.InProgress;
			}
		}

		private void PreInitMissionSystem()
		{
			// The character and area managers are created before logic and UI load, and the timer
			// is reset and unpaused here.
			CharacterManager = new DefaultCharacterManager();
			CharacterManager.OnMissionLoad();

			AreaManager = new Utilities.AreaManager();

			LogicMain.OnMissionLoad(m_missionType);

			Singleton<Timer>.Instance.Reset();
			Singleton<Timer>.Instance.Unpause();
			Singleton<UiMain>.Instance.OnMissionLoad(m_missionType, LogicMain.LogicInterface);
		}

		protected override void OnDestroy()
		{
			// Teardown runs only after a mission was loaded and while the application is not
			// shutting down. The state passes through Unloading before systems are released and
			// ends at NoMission.
			if (!m_isMissionLoaded || SharedMain.IsShuttingDown)
			{
				return;
			}

			if (!m_isMissionEnded)
			{
				EndMission();
			}
			MissionState = global::Mission.EMissionState.Unloading;

			Rendering.Instance.OnMissionUnload();
			UiMain.Instance.OnMissionUnload();

			AcierInputHandler.Instance.isEnabled = false;

			m_missionLoader.Destroy();
			m_missionLoader.OnMissionLoaded -= OnMissionLoaded;

			// Setting null removes every objective handler.
			Objectives = null;

			MissionMonoBehaviour.Reset();
			MissionTarget.Reset();
			DeInitMissionSystem();
			m_isMissionLoaded = false;

			MissionState = global::Mission.EMissionState.NoMission;

			Singleton<EffectManager>.Instance.DestroyActiveEffects();
		}
	}
}
