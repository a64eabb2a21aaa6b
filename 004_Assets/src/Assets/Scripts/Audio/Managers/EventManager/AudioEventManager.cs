using System;
using System.Collections;
using System.Collections.Generic;

using AcierProtocol;

using Assets.Scripts.Audio.Behaviours;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.Mission;

using SharedBaseLib.Core;

using SolraDor.Messenger;
using SolraDor.Utils;

using UnityEngine;

using Database;

namespace Assets.Scripts.Audio.Managers.EventManager
{
    /// <summary>
    /// Audio Event API
    /// ===============
    ///
    /// Adding Sound Handles
    /// --------------------
    /// *All* sound handles must be created either in AudioEventManager.ConnectEvents() or in the ctor of any Inner Class.
    ///
    /// if you need a handle create it like that:
    /// 
    /// m_denySound = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_sfx_ui_menu_global_deny, ELoadStrategy.LoadAll, EStoppedFinishedStrategy.UnloadNone);
    /// 
    /// (Sound handles in inner classes can be created in the ctor of said class and deleted in the dtor of said class)
    /// 
    /// Playing SFX
    /// -----------
    ///
    /// If you only need to play an effect once you can use AudioManager.Play with a game id. If you need to turn it off again before it's completion
    /// you need to create a sound handle. You can then control the handles vie the IAudioPlayHandle interface.
    /// See the AudioManager class for the interfaces of AudioManager, IAudioHandle and IAudioPlayHandle!
    ///
    /// This class automatically adds all handlers that implement IAudioHandler and calls OnEnterIngame at the right time and then OnExitIngame at the end
    /// Though there might me some exceptions like on Pause.
    /// 
    /// Keeping track of Sounds Events
    /// -------------------------------
    ///
    /// You can subscribe to events via the messenger system. For an example see OnCombatEvent where we non-diegetically play sounds for player
    /// injuries.
    /// You can also just call a method in AudioEventManager like:
    /// /// void OnPlayerDie()
    /// and then adding a handler like IngameHandler, AnimusHandler or LoadingHandler. Generally each handler does its job which is roughly:
    /// - defining handles in the constructor
    /// - loading/unloading handles on level load/unload
    /// - playing it on events.
    /// 
    /// Typically you keep track of the state remaining as member variable within the handler.
    /// You can also do state transitions posting the state changes to events like we do for the player states. For an example see: OnPlayerMainStateChanged.
    /// 
    /// </summary>
    public class AudioEventManager
    {
        #region Constructors

        /// <summary>
        /// Builds one MixStateHandler and hands it to the three top-level handlers, so loading,
        /// animus and in-game code all start and stop mix states on the same object; the in-game
        /// handler passes it on to its own sub-handlers.
        /// </summary>
        public AudioEventManager()
        {
            MixStateHandler mixStatehandler = new MixStateHandler();

            m_animusHandler = new AnimusHandler(mixStatehandler);
            m_loadingHandler = new LoadingHandler(mixStatehandler);
            m_ingameHandler = new IngameHandler(mixStatehandler);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Everyone can attach delegates to it. Registers when "ingame" state switches on/off.
        /// </summary>
        public event BoolDelegate Ingame;


        /// <summary>
        /// Raises Ingame with true when a mission starts and with false when the in-game handler is
        /// ended at the next scene unload. The delegate is copied to a local first, so the null
        /// test and the call see the same value even if a subscriber detaches in between.
        /// </summary>
        void InvokeIngame(bool _active)
        {
            BoolDelegate ingameChanged = Ingame;
            if (ingameChanged != null)
            {
                ingameChanged(_active);
            }
        }

        /// <summary>
        /// Starts the region introduction music for the region recorded by the last OnSceneLoaded,
        /// so a scene must have finished loading first; the in-game handler also keeps
        /// restricted-area music off until the intro ends.
        /// </summary>
        public void OnRegionIntroStarted()
        {
            m_ingameHandler.BeginIntro(m_currentRegion);
        }

        /// <summary>
        /// Fades the intro music out over three seconds, leaves the level-intro mix state and lets
        /// restricted-area music play again.
        /// </summary>
        public void OnRegionIntroEnded()
        {
            m_ingameHandler.EndIntro();
        }

        /// <summary>
        /// Marks the player as being in an intro on the environment mood handler, which keeps
        /// restricted-area music off until OnRegionOutroEnded.
        /// </summary>
        public void OnRegionOutroStarted( )
        {
            m_ingameHandler.BeginOutro();
        }

        /// <summary>
        /// Clears the intro flag again and, while the tutorial category checked by
        /// RegionIntroOutroHandler.EndOutro is unfinished, leaves the high-altitude mix and fades
        /// out the cathedral wind loop.
        /// </summary>
        public void OnRegionOutroEnded()
        {
            m_ingameHandler.EndOutro();
        }

        /// <summary>
        /// Signature of the Ingame event; the flag is true on entering a mission and false on
        /// leaving it.
        /// </summary>
        public delegate void BoolDelegate(bool _active);

        /// <summary>
        /// Enters the high-altitude mix state; it stays on until OnRegionOutroEnded removes it or a
        /// StopAll on the mix manager clears every state.
        /// </summary>
        public void OnIntroMissionCathedralClimbAutomation()
        {
            m_ingameHandler.OnIntroMissionCathedralClimbAutomation();
        }


        /// <summary>
        /// Creates a looping wind sound and fades it in over three seconds; the handle is kept so
        /// OnRegionOutroEnded can fade it out.
        /// </summary>
        public void OnIntroMissionCathedralClimbWindStart()
        {
            m_ingameHandler.OnIntroMissionCathedralClimbWindStart();
        }


        /// <summary>
        /// Starts the animus theme at once and sets m_deactivateLoadingScreenDucking, so the
        /// loading mix state is neither switched on at the next scene unload nor switched off by
        /// the following animus start. The flag lasts for that one round trip, because
        /// OnAnimusFullyLoadedAndInitialized clears it.
        /// </summary>
        public void OnIntroMissionReachCathedralTop()
        {
            m_deactivateLoadingScreenDucking = true;
            m_animusHandler.StartAnimusThemeEarly();
        }


        /// <summary>
        /// The mood must be set before OnTapStartMission, because the environment mood handler
        /// reads it once on entering the mission to pick its ambience; missing map data falls back
        /// to Day.
        /// </summary>
        public void OnMissionLoadedUiMapData(UIMapData _mapData)
        {
            m_ingameHandler.Mood = _mapData != null ? _mapData.m_mood : UIMapData.ESoundMood.Day;
        }


        /// <summary>
        /// Ignored by the in-game handler outside a mission; inside one it ends combat at once,
        /// marks the player dead so restricted-area music stops, enters the death mix and plays the
        /// death sting.
        /// </summary>
        public void OnPlayerDie()
        {
            m_ingameHandler.OnPlayerDie();
        }


        /// <summary>
        /// Leaves the death mix and marks the player alive; unlike OnPlayerDie this is not gated on
        /// being in a mission.
        /// </summary>
        public void OnPlayerRevive()
        {
            m_ingameHandler.OnPlayerRevive();
        }


        /// <summary>
        /// Ends combat instantly, replaces every active mix state with the debrief mix, stops
        /// listening to pause and player state changes and plays the success or failure music
        /// chosen from the mission state, plus the reward sound.
        /// </summary>
        public void OnResultScreenEnter()
        {
            m_ingameHandler.OnResultScreenEnter();
        }


        /// <summary>
        /// Leaves the debrief and slow-motion mix states, but only if OnResultScreenEnter ran
        /// before; a second call does nothing.
        /// </summary>
        public void OnResultScreenExit()
        {
            m_ingameHandler.OnResultScreenExit();
        }


        /// <summary>
        /// Entry point into a mission: starts every in-game sub-handler for the region stored by
        /// OnSceneLoaded, turns the loading mix off by setting the loading reason to Idle, then
        /// raises Ingame(true). The editor path in OnSceneLoaded also calls this directly.
        /// </summary>
        public void OnTapStartMission()
        {
            m_ingameHandler.Begin(m_currentRegion);
            m_loadingHandler.CurrentReason = LoadingHandler.EReason.Idle;
            InvokeIngame(true);
        }


        /// <summary>
        /// Only plays the tap-to-start prompt sound; the mission itself is started through
        /// OnTapStartMission.
        /// </summary>
        public void OnTapToStartMission()
        {
            m_loadingHandler.OnTapToStart();
        }

        /// <summary>
        /// Returns the animus handler to its normal screen state and clears its music queue, so its
        /// main loop rebuilds the queue without the credits theme.
        /// </summary>
        public void OnLeaveCredits()
        {
            m_animusHandler.OnLeaveCredits();
        }

        /// <summary>
        /// Switches the animus handler to credits and clears its queue; the rebuilt queue then
        /// contains the main theme whatever the theme switch says.
        /// </summary>
        public void OnEnterCredits()
        {
            m_animusHandler.OnEnterCredits();
        }

        /// <summary>
        /// Setting Downloading loads the download music, plays it looped and enters the loading mix
        /// state.
        /// </summary>
        public void OnEnterDownloadScreen()
        {
            m_loadingHandler.CurrentReason = LoadingHandler.EReason.Downloading;
        }

        /// <summary>
        /// Going back to Idle fades the download music out over three seconds and stops every mix
        /// state.
        /// </summary>
        public void OnLeaveDownloadScreen()
        {
            m_loadingHandler.CurrentReason = LoadingHandler.EReason.Idle;
        }


        /// <summary>
        /// Registers the four player state message listeners and the scene loader step callback;
        /// until this runs, scene loading neither starts nor ends any handler and no player state
        /// sounds play.
        /// </summary>
        public void ConnectEvents()
        {
            Messenger.Instance.AddListener<StateChangedMessage<CharacterAwareness>>(OnCharacterAwarenessStateChanged);
            Messenger.Instance.AddListener<StateChangedMessage<PlayerAlertLevel>>(OnPlayerAlertStateChanged);
            Messenger.Instance.AddListener<StateChangedMessage<PlayerDisguise>>(OnPlayerDisguiseStateChanged);
            Messenger.Instance.AddListener<StateChangedMessage<PlayerMain>>(OnPlayerMainStateChanged);
            Main.Instance.SceneLoader.OnStep += OnSceneLoaderStep;
        }


        private void OnCharacterAwarenessStateChanged(StateChangedMessage<CharacterAwareness> _stateChangeMessage)
        {
        }


        /// <summary>
        /// Plays the alert sting only when the player leaves the anonymous level for alerted or
        /// exposed; a move between alerted and exposed, or back to anonymous, stays silent.
        /// </summary>
        private void OnPlayerAlertStateChanged(StateChangedMessage<PlayerAlertLevel> _stateChangeMessage)
        {
            if (_stateChangeMessage.From == EStateType.CharacterAlertLevel_Anonymous)
            {
                switch (_stateChangeMessage.To)
                {
                    case EStateType.CharacterAlertLevel_Alerted:
                    case EStateType.CharacterAlertLevel_Exposed:
                        AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_state_change_alert);
                        break;
                }
            }
        }


        /// <summary>
        /// Plays the blend sound on becoming disguised and the unblend sound on losing the
        /// disguise; other target states are ignored.
        /// </summary>
        private void OnPlayerDisguiseStateChanged(StateChangedMessage<PlayerDisguise> _stateChangeMessage)
        {
            switch (_stateChangeMessage.To)
            {
                case EStateType.PlayerDisguise_Disguised:
                    AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ability_blend);
                    break;

                case EStateType.PlayerDisguise_Undisguised:
                    AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ability_unblend);
                    break;
            }
        }


        /// <summary>
        /// Both switches run on every change, so entering a hiding state plays blend, leaving one
        /// plays unblend, and a move straight from hiding in an object to hiding in a patrol plays
        /// both, blend first.
        /// </summary>
        private void OnPlayerMainStateChanged(StateChangedMessage<PlayerMain> _stateChangeMessage)
        {
            switch (_stateChangeMessage.To)
            {
                case EStateType.PlayerMain_HidingInObject:
                case EStateType.PlayerMain_HidingInPatrol:
                    AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ability_blend);
                    break;
            }

            switch (_stateChangeMessage.From)
            {
                case EStateType.PlayerMain_HidingInObject:
                case EStateType.PlayerMain_HidingInPatrol:
                    AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ability_unblend);
                    break;
            }
        }


        /// <summary>
        /// Starts the animus music loop. Unless the cathedral-top path set
        /// m_deactivateLoadingScreenDucking, this also ends the loading mix by setting the reason
        /// to Idle; the flag is then cleared so later transitions behave normally.
        /// </summary>
        public void OnAnimusFullyLoadedAndInitialized()
        {
            m_animusHandler.Begin();

            if (!m_deactivateLoadingScreenDucking)
            {
                m_loadingHandler.CurrentReason = LoadingHandler.EReason.Idle;
            }

            m_deactivateLoadingScreenDucking = false;
        }


        /// <summary>
        /// Only two loader steps matter: the start of loading tears down the running handler and
        /// enters the loading state, and the end of scene loading records the region of the new
        /// mission description. Other steps are ignored.
        /// </summary>
        private void OnSceneLoaderStep(SceneLoader.ELoadingStep _step)
        {
            switch (_step)
            {
                case SceneLoader.ELoadingStep.LoadingStart:
                    OnSceneUnloadStarted();
                    break;

                case SceneLoader.ELoadingStep.LoadingSceneDone:
                    OnSceneLoaded(Main.Instance.SceneLoader.CurrentMissionDescription);
                    break;
            }
        }


        /// <summary>
        /// Stores the region read later by OnTapStartMission and OnRegionIntroStarted. In editor
        /// builds a scene whose mission type differs from the enum default calls OnTapStartMission
        /// right away, without waiting for a tap.
        /// </summary>
        private void OnSceneLoaded(MissionRootData _desc)
        {
            m_currentRegion = _desc.Region;

            if (Main.Instance.BuildDefinition.EditorMode && _desc.MissionType != default(EMissionType))
            {
                OnTapStartMission();
            }
        }


        /// <summary>
        /// Runs at the start of every scene load. With a mission description present, the scene
        /// being left is either the animus, whose music loop is stopped, or a mission, whose
        /// handlers are ended before Ingame(false) is raised; with no description nothing is torn
        /// down. The loading mix is then entered unless the cathedral-top flag is set.
        /// </summary>
        private void OnSceneUnloadStarted()
        {
            if (Main.HasInstance && Main.Instance.SceneLoader != null && Main.Instance.SceneLoader.CurrentMissionDescription != null)
            {
                if (Main.Instance.SceneLoader.InAnimus)
                {
                    m_animusHandler.End();
                }
                else
                {
                    m_ingameHandler.End();
                    InvokeIngame(false);
                }
            }

            if (!m_deactivateLoadingScreenDucking)
            {
                m_loadingHandler.CurrentReason = LoadingHandler.EReason.Loading;
            }
        }


        /// <summary>
        /// Plays the codex music, enters the level-intro mix state and keeps restricted-area music
        /// off while the codex is open.
        /// </summary>
        public void OnEnterCodex()
        {
            m_ingameHandler.OnEnterCodex();
        }


        /// <summary>
        /// Leaves the level-intro mix and lets restricted-area music resume; the codex music itself
        /// is not stopped here.
        /// </summary>
        public void OnLeaveCodex()
        {
            m_ingameHandler.OnLeaveCodex();
        }


        /// <summary>
        /// Starts the looping parkour theme and mutes combat music; a combat that is running or
        /// starts meanwhile is still tracked, and its music returns on OnLeaveParkour.
        /// </summary>
        public void OnEnterParkour()
        {
            m_ingameHandler.OnParkourStart();
        }


        /// <summary>
        /// Stops the parkour theme and unmutes combat, which restarts combat music if the combat
        /// flag is still set.
        /// </summary>
        public void OnLeaveParkour()
        {
            m_ingameHandler.OnParkourEnd();
        }


        /// <summary>
        /// True fades in looping escort-threat music over half a second unless it already plays;
        /// false fades it to silence over half a second.
        /// </summary>
        public void OnEscorteeThreatened(bool _escorteeThreatened)
        {
            m_ingameHandler.OnEscorteeThreatened(_escorteeThreatened);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Mirrors the animus handler's theme switch; turning it off while the main theme frame is
        /// running fades the theme out and moves the loop on to the drone.
        /// </summary>
        public bool ThemeSongOn
        {
            get
            {
                return m_animusHandler.IsThemeOn;
            }
            set
            {
                m_animusHandler.IsThemeOn = value;
            }

        }

        #endregion


        #region Helper classes for each subsystem
        /// <summary>
        /// Shared enter and exit hooks for sub-handlers that load their sounds when a mission
        /// begins and release them when it ends.
        /// </summary>
        private interface IAudioHandler
        {
            void OnEnterIngame();
            void OnExitIngame();
        }

        /// <summary>
        /// Plays looping fire and water sounds from a small pool of handles, two fire voices and
        /// one water voice shared by all such objects in the scene. Each object gets an emitter
        /// component whose Trigger event asks for a voice when activated and gives it back when
        /// deactivated; when the pool is full, a new emitter takes the slot of one that is farther
        /// away than itself.
        /// </summary>
        private class AmbientSfxHandler : IAudioHandler
        {
            /// <summary>
            /// Size of the fire voice pool; m_bonFireSounds and m_bonFireCurrent are both sized by
            /// it and kept index-aligned.
            /// </summary>
            private const int c_MaxFires = 2;
            /// <summary>
            /// Size of the water voice pool, used the same way for the water arrays.
            /// </summary>
            private const int c_MaxWaterSender = 1;

            /// <summary>
            /// Scene objects found on entering the mission; also walked later to find their
            /// emitters for unsubscribing.
            /// </summary>
            private BonfireFindClass[] m_bonFires;
            private WaterPlaneSoundSender[] m_waterPlaneSender;

            /// <summary>
            /// Slot i of each handle array plays for the emitter stored in slot i of the matching
            /// current array; a null current entry marks a free slot.
            /// </summary>
            IAudioHandle[] m_bonFireSounds = new IAudioHandle[c_MaxFires];
            IAudioHandle[] m_waterEmitterSounds = new IAudioHandle[c_MaxWaterSender];

            /// <summary>
            /// Looked up by reference in GetBonfireIdx, so a deactivating emitter only stops the
            /// voice it owns.
            /// </summary>
            private readonly BonFireSoundEmitter[] m_bonFireCurrent =
                new BonFireSoundEmitter[c_MaxFires];

            /// <summary>
            /// Same slot ownership for the single water voice.
            /// </summary>
            private readonly WaterPlaneSoundEmitter[] m_waterEmitterCurrent =
                new WaterPlaneSoundEmitter[c_MaxWaterSender];


            /// <summary>
            /// Order matters: the scene is searched first, because the load methods only create
            /// handles and attach emitters when objects were found.
            /// </summary>
            public void OnEnterIngame()
            {
                CollectBonfires();
                CollectWaterEmitters();

                LoadBonfireAudioHandles();
                LoadWaterplaneAudioHandles();
            }


            /// <summary>
            /// Unity returns an empty array when the scene has no such objects, and then no fire
            /// handles are created.
            /// </summary>
            private void CollectBonfires()
            {
                m_bonFires = UnityEngine.Object.FindObjectsOfType<BonfireFindClass>();
            }


            /// <summary>
            /// Gathers the water plane senders the same way for the water pool.
            /// </summary>
            private void CollectWaterEmitters()
            {
                m_waterPlaneSender = UnityEngine.Object.FindObjectsOfType<WaterPlaneSoundSender>();
            }


            /// <summary>
            /// Detaches emitters and unloads all handles, then drops the bonfire array, which makes
            /// a later unload without a new entry do nothing.
            /// </summary>
            public void OnExitIngame()
            {
                UnloadBonfireAudioHandles();
                UnloadWaterplaneAudioHandles();

                m_bonFires = null;
            }


            /// <summary>
            /// Unloads first, using the array just collected, so a repeated entry removes the old
            /// subscription before adding one; then, if any bonfire exists, creates and loads one
            /// fire loop handle per slot and subscribes to the emitter on each bonfire object,
            /// adding the emitter component when it is missing.
            /// </summary>
            private void LoadBonfireAudioHandles()
            {
                UnloadBonfireAudioHandles();

                // With no bonfires in the scene no handle is created and no emitter is subscribed.
                if (m_bonFires != null && m_bonFires.Length > 0)
                {
                    /// Setup the sounds
                    for (int i = 0; i < m_bonFireCurrent.Length; i++)
                    {
                        // Every slot gets its own handle for the same looping fire sound, loaded
                        // up front so a later Play has no load step.
                        m_bonFireSounds[i] = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_sfx_env_fire_01_lp,
                                                                                ELoadStrategy.LoadAll,
                                                                                EStoppedFinishedStrategy.UnloadNone);
                        m_bonFireSounds[i].Load();
                    }

                    foreach (BonfireFindClass bonFire in m_bonFires)
                    {
                        // add only once
                        var sender = bonFire.gameObject.AddMissingComponent<BonFireSoundEmitter>();
                        // Trigger expects a bool back: BonFireTriggerChanged answers false only
                        // when an activation found no slot.
                        sender.Trigger += BonFireTriggerChanged;
                    }
                }
            }


            /// <summary>
            /// Same steps as the fire version, for the single water slot.
            /// </summary>
            private void LoadWaterplaneAudioHandles()
            {
                UnloadWaterplaneAudioHandles();

                if (m_bonFires != null && m_waterPlaneSender.Length > 0)
                {
                    /// Setup the sounds
                    for (int i = 0; i < m_waterEmitterCurrent.Length; i++)
                    {
                        m_waterEmitterSounds[i] = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_env_river_calmlapping_lp,
                                                                                     ELoadStrategy.LoadAll,
                                                                                     EStoppedFinishedStrategy.UnloadNone);
                        m_waterEmitterSounds[i].Load();
                    }

                    foreach (WaterPlaneSoundSender waterPlane in m_waterPlaneSender)
                    {
                        // add only once
                        var sender = waterPlane.gameObject.AddMissingComponent<WaterPlaneSoundEmitter>();
                        sender.Trigger += WaterPlaneTriggerChanged;
                    }
                }
            }


            /// <summary>
            /// Linear search by reference; -1 means this emitter holds no voice.
            /// </summary>
            private int GetWaterPlaneIdx(WaterPlaneSoundEmitter _sender)
            {
                for (int i = 0; i < m_waterEmitterCurrent.Length; i++)
                {
                    if (m_waterEmitterCurrent[i] == _sender)
                    {
                        return i;
                    }
                }
                return -1;
            }

            /// <summary>
            /// Returns the fire slot owned by _sender, or -1; with two slots this is at most two
            /// comparisons.
            /// </summary>
            private int GetBonfireIdx(BonFireSoundEmitter _sender)
            {
                for (int i = 0; i < m_bonFireCurrent.Length; i++)
                {
                    if (m_bonFireCurrent[i] == _sender)
                    {
                        return i;
                    }
                }
                return -1;
            }


            /// <summary>
            /// Picks the slot an activating fire should use: the first free slot if any, otherwise
            /// the last slot whose current emitter is farther away than _sender. Example with slots
            /// at distances 10 and 30 and a sender at 20: slot 0 fails the test, slot 1 passes, so
            /// 1 is returned and the fire at 30 loses its voice. A sender at 40 finds no farther
            /// slot and gets -1. With slots at 30 and 25 and a sender at 20, slot 1 is chosen, not
            /// the farthest.
            /// </summary>
            private int GetLeastAudibleBonfireIdx(BonFireSoundEmitter _sender)
            {
                int leastAudibleIdx = -1;
                for (int i = 0; i < m_bonFireCurrent.Length; i++)
                {
                    if (m_bonFireCurrent[i] == null)
                    {
                        return i;
                    }

                    if (m_bonFireCurrent[i].Distance > _sender.Distance)
                    {
                        leastAudibleIdx = i;
                    }
                }
                return leastAudibleIdx;
            }

            /// <summary>
            /// Water version of the slot choice: a free slot is taken first; otherwise 0 is
            /// returned when a current emitter is farther than _sender, and -1 when none is.
            /// </summary>
            private int GetLeastAudibleWaterPlaneIdx(WaterPlaneSoundEmitter _sender)
            {
                int leastAudibleIdx = -1;
                for (int i = 0; i < m_waterEmitterCurrent.Length; i++)
                {
                    if (m_waterEmitterCurrent[i] == null)
                    {
                        return i;
                    }

                    if (m_waterEmitterCurrent[i].Distance > _sender.Distance)
                    {
                        leastAudibleIdx = 0;
                    }
                }
                return leastAudibleIdx;
            }

            /// <summary>
            /// Handles both edges of an emitter's trigger. Deactivation stops the voice the emitter
            /// owns, if any, and always reports true. Activation asks GetLeastAudibleBonfireIdx for
            /// a slot, stops whatever played there, starts the looping fire sound on the sender's
            /// AudioSource and records the sender as owner; false comes back only when no slot
            /// could be taken.
            /// </summary>
            private bool BonFireTriggerChanged(BonFireSoundEmitter _sender, bool _activated)
            {
                if (!_activated)
                {
                    int idx = GetBonfireIdx(_sender);

                    if (idx != -1)
                    {
                        StopCurrentBonfireSound(idx);
                    }

                    return true;
                }
                else
                {
                    int idx = GetLeastAudibleBonfireIdx(_sender);

                    if (idx >= 0)
                    {
                        StopCurrentBonfireSound(idx);

                        m_bonFireSounds[idx].Play(true, _sender.AudioSource);
                        m_bonFireCurrent[idx] = _sender;

                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Same protocol as BonFireTriggerChanged, for the water slot.
            /// </summary>
            private bool WaterPlaneTriggerChanged(WaterPlaneSoundEmitter _sender, bool _activated)
            {
                if (!_activated)
                {
                    int idx = GetWaterPlaneIdx(_sender);

                    if (idx != -1)
                    {
                        StopCurrentWaterPlaneSound(idx);
                    }

                    return true;
                }
                else
                {
                    int idx = GetLeastAudibleWaterPlaneIdx(_sender);

                    if (idx >= 0)
                    {
                        StopCurrentWaterPlaneSound(idx);

                        m_waterEmitterSounds[idx].Play(true, _sender.AudioSource);
                        m_waterEmitterCurrent[idx] = _sender;

                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Stops the voice and frees the slot; the handle stays loaded for reuse by the next
            /// activation.
            /// </summary>
            private void StopCurrentBonfireSound(int _idx)
            {
                m_bonFireSounds[_idx].Stop();
                m_bonFireCurrent[_idx] = null;
            }

            /// <summary>
            /// Water counterpart; the handle also stays loaded.
            /// </summary>
            private void StopCurrentWaterPlaneSound(int _idx)
            {
                m_waterEmitterSounds[_idx].Stop();
                m_waterEmitterCurrent[_idx] = null;
            }


            /// <summary>
            /// Does nothing until CollectBonfires has filled m_bonFires. Removes the trigger
            /// subscription from the emitter on each known bonfire object, skipping objects without
            /// one, then unloads each fire handle that was created.
            /// </summary>
            private void UnloadBonfireAudioHandles()
            {
                if (m_bonFires != null)
                {
                    for (int i = 0; i < m_bonFires.Length; ++i)
                    {
                        BonfireFindClass sender = m_bonFires[i];
                        var emitter = sender.gameObject.GetComponent<BonFireSoundEmitter>();

                        if (emitter != null)
                        {
                            emitter.Trigger -= BonFireTriggerChanged;
                        }
                    }

                    for (int i = 0; i < m_bonFireSounds.Length; i++)
                    {
                        if (m_bonFireSounds[i] != null)
                        {
                            m_bonFireSounds[i].Unload();
                        }
                    }
                }
            }


            /// <summary>
            /// Water counterpart: removes the trigger subscription from each water emitter and
            /// unloads the water handle.
            /// </summary>
            private void UnloadWaterplaneAudioHandles()
            {
                if (m_bonFires != null)
                {
                    for (int i = 0; i < m_waterPlaneSender.Length; ++i)
                    {
                        WaterPlaneSoundSender sender = m_waterPlaneSender[i];
                        var emitter = sender.gameObject.GetComponent<WaterPlaneSoundEmitter>();

                        if (emitter != null)
                        {
                            emitter.Trigger -= WaterPlaneTriggerChanged;
                        }
                    }

                    for (int i = 0; i < m_waterEmitterSounds.Length; i++)
                    {
                        if (m_waterEmitterSounds[i] != null)
                        {
                            m_waterEmitterSounds[i].Unload();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drives menu music in the animus: a coroutine repeatedly builds a queue of MusicFrame
        /// steps (wait for fades, transition sound, main theme, drone) and runs them one after
        /// another. Clearing the queue deactivates the frame that is running, which ends its wait
        /// and makes the loop build a fresh queue from the current screen state. The theme and
        /// drone handles are static so the nested frames can reach them.
        /// </summary>
        private class AnimusHandler
        {
            /// <summary>
            /// Which screen the animus is showing; Credits puts the main theme into every rebuilt
            /// queue.
            /// </summary>
            private enum EScreenState
            {
                None,
                Animus,
                Credits,
            }

            /// <summary>
            /// One step of the animus music sequence. The main loop runs Update as a coroutine;
            /// Deactivate clears IsActive so frames that wait in a loop can end early, and
            /// subclasses override it to fade out their sound.
            /// </summary>
            private abstract class MusicFrame
            {
                #region Properties

                protected bool IsActive
                {
                    get { return m_isActive; }
                    private set { m_isActive = value;  }
                }
                #endregion

                #region Constructors

                protected MusicFrame()
                {
                }

                #endregion

                #region Methods
                public abstract IEnumerator Update();


                public virtual void Deactivate()
                {
                    IsActive = false;
                }

                #endregion

                #region Members
                /// <summary>
                /// Frames start active and only Deactivate clears the flag; nothing sets it back,
                /// so the main loop creates new frames on every pass.
                /// </summary>
                private bool m_isActive = true;
                #endregion
            }


            /// <summary>
            /// Holds the queue while either the theme or the drone reports playing, so a new
            /// sequence does not start on top of sound that is still fading; deactivating it skips
            /// the wait.
            /// </summary>
            private class WaitForFadesFrame : MusicFrame
            {
                #region Constructors

                public WaitForFadesFrame() : base()
                {
                }

                #endregion


                #region Methods
                public override IEnumerator Update()
                {
                    while ((m_hMusicTheme != null && m_hMusicTheme.IsPlaying || m_hAnimusDrone != null && m_hAnimusDrone.IsPlaying) && IsActive)
                    {
                        yield return 0;
                    }
                }

                #endregion
            }

            /// <summary>
            /// Starts the looping animus drone and then waits with no end until it is deactivated,
            /// which fades the drone out over two seconds. As the last frame of every queue, it
            /// keeps the loop parked here until ClearMusicQueue runs.
            /// </summary>
            private class DroneMusicFrame : MusicFrame
            {
                #region Constructors

                public DroneMusicFrame()
                    : base()
                {

                }

                #endregion

                #region Methods

                public override IEnumerator Update()
                {
                    // The drone fades in over five seconds; the helper also restarts a drone that
                    // is already playing.
                    AudioEventManager.AnimusHandler.StartAnimusDroneSoundNow(true, 5f);

                    while (IsActive)
                    {
                        yield return 0;
                    }
                }


                public override void Deactivate()
                {
                    base.Deactivate();

                    AudioEventManager.AnimusHandler.FadeOutAnimusDrone();
                }
                #endregion
            }


            /// <summary>
            /// Plays the animus transition sound once, 1.3 seconds after the frame starts; Update
            /// never reads IsActive, so Deactivate does not cancel it.
            /// </summary>
            private class EnterAnimusMusicFrame : MusicFrame
            {
                #region Constructors

                public EnterAnimusMusicFrame()
                    : base()
                {

                }

                #endregion

                #region Methods

                public override IEnumerator Update()
                {
                    // wait for the animation to catch up
                    yield return new WaitForSeconds(1.3f);
                    AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_animus_transition);
                }

                #endregion
            }


            /// <summary>
            /// Starts the main theme (fading out the drone), waits until the theme actually plays,
            /// then waits until only 11 seconds of it remain, so the following drone frame begins
            /// before the theme ends. Example: a 60-second theme at playback time 5 gives max(0, 60
            /// - 5 - 11) = 44 seconds of waiting; a theme already in its last 11 seconds gives 0.
            /// Deactivating it fades the theme out over two seconds.
            /// </summary>
            private class MainThemeFrame : MusicFrame
            {
                #region Constructors

                public MainThemeFrame() : base()
                {
                }

                #endregion


                #region Methods

                public override IEnumerator Update()
                {
                    AudioEventManager.AnimusHandler.StartAnimusMusicNow();
                    while (!m_hMusicTheme.IsPlaying)
                    {
                        yield return 0;
                    }

                    float droneStartDelay = Mathf.Max(0, m_hMusicTheme.PlaybackLength - m_hMusicTheme.PlaybackTime - c_AnimusDroneStartDelayFromEnd);

                    // DateTime.Now is wall-clock time, so this wait does not follow the game's
                    // time scale.
                    DateTime startTime = DateTime.Now;
                    while ((DateTime.Now - startTime).TotalSeconds < droneStartDelay && IsActive)
                    {
                        yield return 0;
                    }
                }


                public override void Deactivate()
                {
                    base.Deactivate();
                    AudioEventManager.AnimusHandler.FadeOutAnimusMusic();
                }

                #endregion
            }



            /// <summary>
            /// Seconds before the theme's end at which MainThemeFrame finishes and the drone frame
            /// starts.
            /// </summary>
            private const float c_AnimusDroneStartDelayFromEnd = 11f;

            /// <summary>
            /// Deny sound for taps on tutorial blockers; loaded in Begin and unloaded in End.
            /// </summary>
            private IAudioHandle m_denySound;

            /// <summary>
            /// Static so the nested frames and static helpers share one theme handle; created once
            /// in the constructor and reused across Begin and End.
            /// </summary>
            private static IAudioHandle m_hMusicTheme;
            /// <summary>
            /// Created anew by StartAnimusDroneSoundNow whenever it is null or not playing.
            /// </summary>
            private static IAudioHandle m_hAnimusDrone;

            private EScreenState m_screenState;

            private AudioEventManager.MixStateHandler m_mixStateHandler;

            /// <summary>
            /// True from Begin until a queue build adds the transition frame.
            /// </summary>
            private bool m_isJustEntered;
            /// <summary>
            /// The head of the queue is the frame being run; ClearMusicQueue relies on this to
            /// deactivate it.
            /// </summary>
            private BBQueue<MusicFrame> m_musicPlaybackQueue = new BBQueue<MusicFrame>();
            /// <summary>
            /// Cleared the first time the main theme is queued with the theme switch on, so outside
            /// credits the theme plays once for the lifetime of this handler; End does not reset
            /// it.
            /// </summary>
            private bool m_isFirstStart = true;
            private bool m_isThemeOn;
            /// <summary>
            /// Set by StartAnimusThemeEarly and cleared only by End; while set, every queue built
            /// skips the fade wait and the transition sound.
            /// </summary>
            private bool m_isFirstContact;

            /// <summary>
            /// Kept so End can stop the same coroutine instance that Begin started.
            /// </summary>
            private IEnumerator m_coroutineMainLoop;


            /// <summary>
            /// Sets the theme switch while the queue is still empty, so the setter clears nothing,
            /// then creates the theme and deny handles without loading them.
            /// </summary>
            public AnimusHandler(AudioEventManager.MixStateHandler _mixStateHandler)
            {
                m_mixStateHandler = _mixStateHandler;
                IsThemeOn = true;

                LoadAudioHandles();
            }

            /// <summary>
            /// Turning the theme off while a MainThemeFrame heads the queue clears the queue, which
            /// fades the theme out; turning it on only affects later queue builds.
            /// </summary>
            public bool IsThemeOn
            {
                get { return m_isThemeOn; }
                set 
                { 
                    m_isThemeOn = value;

                    if (!IsThemeOn && m_musicPlaybackQueue.Count > 0 && m_musicPlaybackQueue.Peek() is MainThemeFrame)
                    {
                        ClearMusicQueue();
                    }
                }
            }

            /// <summary>
            /// Must run before End, which stops m_coroutineMainLoop. Marks the animus as just
            /// entered so the first queue includes the transition sound, loads the deny sound,
            /// starts the main loop on the AudioManager coroutine helper and subscribes to tutorial
            /// blocker taps and, when the manager is available, to the AdColonyManager video start
            /// and finish callbacks that switch the ad mix state.
            /// </summary>
            public void Begin()
            {
                m_screenState = EScreenState.Animus;
                m_isJustEntered = true;
                m_denySound.Load();
                m_coroutineMainLoop = CoroutineMainLoop();
                AudioManager.Instance.CoroutineHelper.StartCoroutine(m_coroutineMainLoop);

                TutorialFlowBase.BlockerTapped += TutorialBlockerTapped;

                if (AdColonyManager.IsAvailable)
                {
                    AdColonyManager.Instance.AddOnVideoStartedMethod(OnAdColonyStart);
                    AdColonyManager.Instance.AddOnVideoFinishedMethod(OnAdColonyEnd);
                }
            }

            /// <summary>
            /// Runs until End stops it. Each pass rebuilds the queue from the current flags, runs
            /// each frame's Update as a nested coroutine and dequeues the frame when done. If
            /// ClearMusicQueue emptied the queue meanwhile, the dequeue is skipped, the inner loop
            /// ends and the next pass rebuilds. Example after a normal Begin with the theme on:
            /// wait for fades, transition sound, main theme, drone; after leaving credits: wait for
            /// fades, then drone only.
            /// </summary>
            private IEnumerator CoroutineMainLoop()
            {
                while (true)
                {
                    m_musicPlaybackQueue.Clear();

                    if (!m_isFirstContact)
                    {
                        # region waitForFades
                        m_musicPlaybackQueue.Enqueue(new WaitForFadesFrame());
                        #endregion
                    }

                    if (m_isJustEntered  && !m_isFirstContact)
                    {
                        # region enter animus
                        m_musicPlaybackQueue.Enqueue(new EnterAnimusMusicFrame());
                        m_isJustEntered = false;
                        #endregion
                    }

                    if ((IsThemeOn && m_isFirstStart) || m_screenState == EScreenState.Credits)
                    {
                        #region main menu theme
                        m_musicPlaybackQueue.Enqueue(new MainThemeFrame());
                        m_isFirstStart = false;
                        #endregion
                    }

                    # region drone
                    m_musicPlaybackQueue.Enqueue(new DroneMusicFrame());
                    #endregion

                    while (m_musicPlaybackQueue.Count > 0)
                    {
                        lock (m_musicPlaybackQueue)
                        {
                            // Yielding on the nested coroutine keeps frames strictly sequential:
                            // the next frame starts only after this one's Update has finished.
                            yield return AudioManager.Instance.CoroutineHelper.StartCoroutine(m_musicPlaybackQueue.Peek().Update());

                            // The queue may have been cleared while the frame ran, in which case
                            // there is nothing left to remove.
                            if (m_musicPlaybackQueue.Count > 0)
                            {
                                m_musicPlaybackQueue.Dequeue();
                            }

                        }

                        yield return 0;
                    }

                    yield return 0;
                }
            }

            /// <summary>
            /// Fades the drone out over two seconds and starts the theme from silence, fading it up
            /// to full over _fadeDuration; if the theme already plays, only the drone fade happens.
            /// _loop defaults to false, so the theme plays through once.
            /// </summary>
            private static void StartAnimusMusicNow(bool _loop = false, float _fadeDuration = 2f)
            {
                AudioEventManager.AnimusHandler.FadeOutAnimusDrone(2f);

                if (!m_hMusicTheme.IsPlaying)
                {
                    m_hMusicTheme.Load();
                    m_hMusicTheme.Volume = 0f;
                    m_hMusicTheme.Play(_loop);
                    m_hMusicTheme.VolumeFader.Start(1f, _fadeDuration);
                }
            }


            /// <summary>
            /// Plays the deny sound once for each tap on a tutorial blocker while the animus is
            /// active.
            /// </summary>
            void TutorialBlockerTapped()
            {
                m_denySound.Play(false);
            }


            /// <summary>
            /// Resets the screen state and the first-contact flag, deactivates the running frame
            /// (fading its sound), stops the main loop, stops and unloads the theme, drone and deny
            /// handles, and removes the subscriptions made in Begin.
            /// </summary>
            public void End()
            {
                m_screenState = EScreenState.None;
                m_isFirstContact = false;

                ClearMusicQueue();

                AudioManager.Instance.CoroutineHelper.StopCoroutine(m_coroutineMainLoop);

                UnloadAudioHandles();

                TutorialFlowBase.BlockerTapped -= TutorialBlockerTapped;

                if (AdColonyManager.IsAvailable)
                {
                    AdColonyManager.Instance.RemoveOnVideoStartedMethod(OnAdColonyStart);
                    AdColonyManager.Instance.RemoveOnVideoFinishedMethod(OnAdColonyEnd);
                }
            }


            /// <summary>
            /// Fades the theme to silence without stopping it; a null or silent handle is left
            /// alone.
            /// </summary>
            private static void FadeOutAnimusMusic(float _fadeDuration = 2f)
            {
                if (m_hMusicTheme != null && m_hMusicTheme.IsPlaying)
                {
                    m_hMusicTheme.VolumeFader.Start(0f, _fadeDuration);
                }
            }

            /// <summary>
            /// Same for the drone; used when the theme starts and when the drone frame is
            /// deactivated.
            /// </summary>
            private static void FadeOutAnimusDrone(float _fadeDuration = 2f)
            {
                if (m_hAnimusDrone != null && m_hAnimusDrone.IsPlaying)
                {
                    m_hAnimusDrone.VolumeFader.Start(0f, _fadeDuration);
                }
            }


            /// <summary>
            /// Marks first contact and starts the theme directly, outside the queue. Because
            /// StartAnimusMusicNow skips a theme that already plays, a later MainThemeFrame does
            /// not restart it.
            /// </summary>
            public void StartAnimusThemeEarly()
            {
                m_isFirstContact = true;
                StartAnimusMusicNow();
            }


            /// <summary>
            /// Only creates the handles; the theme is loaded by StartAnimusMusicNow and the deny
            /// sound by Begin.
            /// </summary>
            private void LoadAudioHandles()
            {
                m_hMusicTheme = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_mus_title_01,
                                                                   ELoadStrategy.LoadNext,
                                                                   EStoppedFinishedStrategy.UnloadCurrent);
                m_denySound = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_sfx_ui_menu_global_deny,
                                                                 ELoadStrategy.LoadAll,
                                                                 EStoppedFinishedStrategy.UnloadNone);
            }


            /// <summary>
            /// Stops a playing theme or drone before unloading it. The handle objects are kept, so
            /// a later Begin reuses the same theme handle, while the drone helper creates a fresh
            /// drone handle because the old one no longer plays.
            /// </summary>
            private void UnloadAudioHandles()
            {
                if (m_denySound != null)
                {
                    m_denySound.Unload();
                }

                if (m_hAnimusDrone != null)
                {
                    if (m_hAnimusDrone.IsPlaying)
                    {
                        m_hAnimusDrone.Stop();
                    }

                    m_hAnimusDrone.Unload();
                }

                if (m_hMusicTheme != null)
                {
                    if (m_hMusicTheme.IsPlaying)
                    {
                        m_hMusicTheme.Stop();
                    }

                    m_hMusicTheme.Unload();
                }
            }


            /// <summary>
            /// Creates and loads a new drone handle unless one is already playing, restarts a
            /// playing one from the beginning, and plays it looped. With _fadeIn the volume starts
            /// at 0 and fades to 1 over _fadeDuration; without it the drone starts at full volume.
            /// </summary>
            private static void StartAnimusDroneSoundNow(bool _fadeIn, float _fadeDuration = 5f)
            {
                if (m_hAnimusDrone == null || !m_hAnimusDrone.IsPlaying)
                {
                    m_hAnimusDrone = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_env_animus_lp,
                                                                        ELoadStrategy.LoadNext,
                                                                        EStoppedFinishedStrategy.UnloadCurrent);
                    m_hAnimusDrone.Load();
                }

                if (m_hAnimusDrone.IsPlaying)
                {
                    m_hAnimusDrone.Stop();
                }

                m_hAnimusDrone.Volume = _fadeIn ? 0f : 1f;
                m_hAnimusDrone.Play(true);

                if (_fadeIn)
                {
                    m_hAnimusDrone.VolumeFader.Start(1f, _fadeDuration);
                }
            }


            /// <summary>
            /// Clearing deactivates the running frame, usually the main theme or the drone, which
            /// fades out before the next queue waits for the fades to finish.
            /// </summary>
            public void OnLeaveCredits()
            {
                m_screenState = EScreenState.Animus;
                ClearMusicQueue();
            }


            /// <summary>
            /// The state is Credits before the queue is cleared, so the queue the loop builds next
            /// contains the main theme.
            /// </summary>
            public void OnEnterCredits()
            {
                m_screenState = EScreenState.Credits;
                ClearMusicQueue();
            }


            /// <summary>
            /// Only the head frame is deactivated, since it is the one being run; frames behind it
            /// are dropped without ever running.
            /// </summary>
            private void ClearMusicQueue()
            {
                if (m_musicPlaybackQueue.Count > 0)
                {
                    MusicFrame musicFrame = m_musicPlaybackQueue.Peek();
                    musicFrame.Deactivate();
                }

                m_musicPlaybackQueue.Clear();
            }


            private void OnAdColonyStart()
            {
                m_mixStateHandler.OnAdColonyStart();
            }


            /// <summary>
            /// The _adShown flag plays no part; the ad mix state is left either way.
            /// </summary>
            private void OnAdColonyEnd(bool _adShown)
            {
                m_mixStateHandler.OnAdColonyEnd();
            }
        }

        /// <summary>
        /// Plays the codex music over the level-intro mix state. The handle is recreated and loaded
        /// on every mission entry and released on exit.
        /// </summary>
        private class CodexHandler : IAudioHandler
        {
            private IAudioHandle m_codexMusic;

            private readonly MixStateHandler m_mixStateHandler;

            public CodexHandler(MixStateHandler _mixStatehandler)
            {
                m_mixStateHandler = _mixStatehandler;
            }

            public void OnEnterIngame()
            {
                LoadAudioHandles();
            }

            public void OnExitIngame()
            {
                UnloadAudioHandles();
            }

            /// <summary>
            /// Unloads any handle from an earlier mission before creating and loading a fresh one.
            /// </summary>
            private void LoadAudioHandles()
            {
                UnloadAudioHandles();

                m_codexMusic = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_mus_vistapoint_highlight,
                                                                    ELoadStrategy.LoadNext,
                                                                    EStoppedFinishedStrategy.UnloadCurrent);
                m_codexMusic.Load();
            }


            private void UnloadAudioHandles()
            {
                if (m_codexMusic != null)
                {
                    m_codexMusic.Unload();
                }
            }

            /// <summary>
            /// Needs OnEnterIngame to have run, since m_codexMusic is created there; the music
            /// plays once, not looped.
            /// </summary>
            public void Begin()
            {
                m_mixStateHandler.OnRegionIntroStart();
                m_codexMusic.Play(false);
            }

            /// <summary>
            /// Only leaves the mix state; the codex music is left to finish on its own.
            /// </summary>
            public void End()
            {
                m_mixStateHandler.OnRegionIntroEnd();
            }
        }

        /// <summary>
        /// Runs combat music, the escort-threat loop and the fall-damage scream. Combat music fades
        /// in on Begin and, on a normal End, is handed to a coroutine that lowers it while the
        /// alert level settles; the mute flag used during parkour suppresses the music while still
        /// tracking whether combat is on.
        /// </summary>
        private class CombatHandler
        {
            private readonly MixStateHandler m_mixStateHandler;

            private IAudioHandle m_hCombat;
            private IAudioHandle m_screamSound;

            private IAudioHandle m_threatMusic;
            private bool m_isMuted;
            /// <summary>
            /// Last value passed to OnEscorteeThreatened.
            /// </summary>
            private bool m_isThreateningOn;

            public CombatHandler(MixStateHandler _mixStateHandler)
            {
                m_mixStateHandler = _mixStateHandler;
            }

            /// <summary>
            /// True between Begin and End, also while muted; StopCombatState clears it before any
            /// fade, and the wind-down coroutine polls it to notice combat resuming.
            /// </summary>
            public bool InCombat { get; private set; }

            /// <summary>
            /// A mute during combat stops combat music through StopCombatState but keeps InCombat
            /// set. An unmute therefore restarts combat music only when InCombat is still set.
            /// </summary>
            public bool IsMuted
            {
                get { return m_isMuted; }
                set
                {
                    if (m_isMuted == value)
                    {
                        return;
                    }

                    m_isMuted = value;

                    if (IsMuted && InCombat)
                    {
                        // StopCombatState clears InCombat, so it is restored right away to
                        // remember that combat is still going.
                        StopCombatState(true);
                        InCombat = true;
                    }

                    if (!IsMuted && InCombat)
                    {
                        // Restarts or fades back in the combat music that the mute took away.
                        StartCombatState();
                    }

                }
            }

            /// <summary>
            /// InCombat is set first, so a Begin while muted is remembered and unmuting starts the
            /// music.
            /// </summary>
            public void Begin()
            {
                InCombat = true;
                if (IsMuted)
                {
                    return;
                }

                StartCombatState();
            }

            /// <summary>
            /// Enters the combat mix, creates the combat handle on first use, starts it looped from
            /// silence only if it is not already playing, then fades it to full over _fadeTime.
            /// Music still fading from an earlier End is therefore picked up on the same handle and
            /// faded back to 1. The escort-threat music is faded out at the end.
            /// </summary>
            private void StartCombatState(float _fadeTime = 0.5f)
            {
                m_mixStateHandler.OnEnterCombat();

                if (m_hCombat == null)
                {
                    m_hCombat = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_mus_italy_combat_01,
                                                                    ELoadStrategy.LoadNext,
                                                                    EStoppedFinishedStrategy.UnloadCurrent);
                }

                if (!m_hCombat.IsPlaying)
                {
                    m_hCombat.Load();
                    m_hCombat.Volume = 0f;
                    m_hCombat.Play(true);
                }

                m_hCombat.VolumeFader.Start(1f, _fadeTime);
                StopThreateningMusic();
            }

            /// <summary>
            /// Fades the threat loop to silence over half a second; it is not stopped or unloaded
            /// here.
            /// </summary>
            private void StopThreateningMusic()
            {
                if (m_threatMusic != null && m_threatMusic.IsPlaying)
                {
                    m_threatMusic.VolumeFader.Start(0f, 0.5f);
                }
            }

            /// <summary>
            /// When muted, no combat music is running, so only the flag is cleared. Otherwise
            /// _instant chooses between an immediate stop and the gradual ending in
            /// BetweenCombatWonAndAnonymous.
            /// </summary>
            public void End(bool _instant = false)
            {
                if (IsMuted)
                {
                    InCombat = false;
                    return;
                }

                StopCombatState(_instant);
            }

            /// <summary>
            /// Returns early when combat is already over, so repeated End calls do nothing.
            /// Non-instant endings start the wind-down coroutine only when the music is playing and
            /// a coroutine helper exists; instant endings stop the music at once and also leave the
            /// slow-motion mix.
            /// </summary>
            private void StopCombatState(bool _instant)
            {
                if (!InCombat)
                {
                    return;
                }

                InCombat = false;

                m_mixStateHandler.OnExitCombat();

                if (!_instant)
                {
                    if (m_hCombat != null && m_hCombat.IsPlaying && AudioManager.Instance.CoroutineHelper != null)
                    {
                        AudioManager.Instance.CoroutineHelper.StartCoroutine(BetweenCombatWonAndAnonymous());
                    }
                }
                else
                {
                    if (m_hCombat != null && m_hCombat.IsPlaying)
                    {
                        m_hCombat.Stop();
                        m_mixStateHandler.OnSlowMotionExit();
                    }
                }
            }

            /// try to let the music end nicely. Stop the combat theme after X seconds preferably.
            private IEnumerator BetweenCombatWonAndAnonymous()
            {
                // While combat has not resumed and the alert level is not anonymous, the music
                // follows notoriety whenever no fade runs; an exposed level held for two
                // uninterrupted seconds ends the wait early, and if that happens within four
                // seconds of this coroutine's start the battle-complete sound plays. Without UI
                // logic the music drops to half volume at once. Finally, if combat has not
                // resumed, the music fades to silence over three seconds and the slow-motion mix
                // ends.
                float timestamp = Time.time;
                bool playSuccessSound = false;
                float alertedTick = 0f;

                // while we are in combat, we have to wait. if the player is assassinated, we won't reach the bottom
                if (UiMain.IsAvailable && UiMain.Instance.LogicInterface != null)
                {
                    // An alerted player first hears the music drop to half volume over half a
                    // second.
                    if (UiMain.Instance.LogicInterface.PlayerAlertLevel == EAlertLevel.Alerted)
                    {
                        m_hCombat.VolumeFader.Start(0.5f, 0.5f);
                    }

                    // either while the world is not anonymous or while this audio handle is playing
                    while (!InCombat && m_hCombat != null && UiMain.IsAvailable && UiMain.Instance.LogicInterface != null && UiMain.Instance.LogicInterface.PlayerAlertLevel != EAlertLevel.Anonymous)
                    {
                        if (UiMain.Instance.LogicInterface.PlayerAlertLevel == EAlertLevel.Exposed)
                        {
                            alertedTick += Time.deltaTime;

                            if (alertedTick >= 2f)
                            {
                                float timePassed = Time.time - timestamp;

                                if (timePassed <= 4f)
                                {
                                    //player killed all guards
                                    playSuccessSound = true;
                                }

                                break;
                            }
                        }
                        else
                        {
                            // to be anonymous ensure this is reset
                            alertedTick = 0f;
                        }

                        // Once no fade is running, the volume tracks notoriety directly: notoriety
                        // 80 gives 80 * 0.01 * 0.5 = 0.4, and notoriety 100 gives 0.5.
                        if (!m_hCombat.VolumeFader.IsRunning)
                        {
                            float newVolume = UiMain.Instance.LogicInterface.PlayerNotoriety * 0.01f * 0.5f + 0f;
                            m_hCombat.Volume = newVolume;
                        }

                        // update every frame until one of the conditions is met

                        yield return new WaitForEndOfFrame();
                    }
                }

                else
                {
                    // Without a UI logic interface there is no alert level to wait on, so the
                    // music drops to half volume and the slow-motion mix ends right away, before
                    // the final fade.
                    m_hCombat.VolumeFader.Start(0.5f, 0.5f);
                    m_mixStateHandler.OnSlowMotionExit();
                }

                // Skipped when Begin set InCombat again meanwhile, so resumed combat music is not
                // faded away.
                if (m_hCombat != null && !InCombat)
                {
                    m_hCombat.VolumeFader.Start(0f, 3f);

                    if (playSuccessSound)
                    {
                        // A fresh one-shot handle is created for each success sound and not kept.
                        var handle = AudioManager.Instance.CreateHandle(
                            AudioGameIds.Instance.ac_mus_generic_battle_complete,
                            ELoadStrategy.LoadNext,
                            EStoppedFinishedStrategy.UnloadCurrent);

                        handle.Load();
                        handle.Play(false, null, 2.5f);
                    }

                    m_mixStateHandler.OnSlowMotionExit();
                }
            }

            /// <summary>
            /// Needs UiMain and its logic interface to exist; subscribes to combat UI events and
            /// creates and loads the scream, which stays loaded until OnExitIngame.
            /// </summary>
            public void OnEnterIngame()
            {
                UiMain.Instance.LogicInterface.AddListener<CombatUiEvent>(OnCombatEvent);

                // create sound handle for damage
                m_screamSound = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_vo_player_hitground,
                                                                  ELoadStrategy.LoadAll,
                                                                  EStoppedFinishedStrategy.UnloadNone);
                m_screamSound.Load();
            }

            private void OnCombatEvent(CombatUiEvent _message)
            {
                // Only hit events can carry fall damage; every other event type is ignored.
                if (_message.Type != CombatUiEvent.EType.Hit)
                {
                    return;
                }

                // The flags are tested as a bit mask, so the scream plays for every hit that is fall
                // damage, whatever other flags are set.
                if ((_message.Flags & Mission.Logic.Components.LogicInterface.ECombatEventModifierFlags.FallDamage) > 0)
                {
                    m_screamSound.Play(false);
                }
            }

            /// <summary>
            /// Ends combat instantly (only clearing the flag when muted), unsubscribes from combat
            /// events, releases the scream and fades out any threat music.
            /// </summary>
            public void OnExitIngame()
            {
                End(true);
                UiMain.Instance.LogicInterface.RemoveListener<CombatUiEvent>(OnCombatEvent);

                m_screamSound.Unload();
                StopThreateningMusic();
            }

            public void OnEscorteeThreatened(bool _escorteeThreatened)
            {
                m_isThreateningOn = _escorteeThreatened;

                if (m_isThreateningOn)
                {
                    StartThreadeningMusic();
                }
                else
                {
                    StopThreateningMusic();
                }
            }

            /// <summary>
            /// Creates the handle on first use and starts it only when it is not playing, so
            /// repeated true calls leave a running loop untouched.
            /// </summary>
            private void StartThreadeningMusic()
            {
                if (m_threatMusic == null)
                {
                    m_threatMusic = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_mus_escort_underattack,
                                                                       ELoadStrategy.LoadNext,
                                                                       EStoppedFinishedStrategy.UnloadCurrent);
                }

                if (!m_threatMusic.IsPlaying)
                {
                    m_threatMusic.Load();
                    m_threatMusic.Volume = 0f;
                    m_threatMusic.Play(true);
                    m_threatMusic.VolumeFader.Start(1f, 0.5f);
                }
            }
        }

        /// <summary>
        /// Plays crowd reactions from crowd statistics: a panic sound once at least two units
        /// panic, a coughing sound once at least two units are smoke-bombed, and a mix state for
        /// panic that comes from height difference.
        /// </summary>
        private class CrowdHandler : IAudioHandler
        {
            /// <summary>
            /// Panic threshold, compared with plain and height-difference panickers added together.
            /// </summary>
            private const int c_MinPanicUnitsForSoundFeedback = 2;
            private const int c_MinCoughingUnitsForSoundFeedback = 2;

            private IAudioHandle m_crowdPanicSoundHandle;
            private IAudioHandle m_crowdCoughingSoundHandle;

            private readonly MixStateHandler m_mixStateHandler;

            public CrowdHandler(MixStateHandler _mixStatehandler)
            {
                m_mixStateHandler = _mixStatehandler;
            }

            public void OnEnterIngame()
            {
                LoadAudioHandles();
                // Statistics changes drive every decision here; the handler keeps no counts of its
                // own.
                Assets.Scripts.Crowd.Crowd.Instance.Statistics.Changed += StatisticsOnChanged;
            }

            private void StatisticsOnChanged(Crowd.Crowd.CrowdStatistics _statistics)
            {
                StartFleeing(_statistics);

                // Coughing plays again on a later change once the previous one has finished, as
                // long as at least two units are still smoke-bombed.
                if (_statistics.SmokeBombed >= c_MinCoughingUnitsForSoundFeedback)
                {
                    StartCaughing();
                }
            }

            private void StartCaughing()
            {
                if (!m_crowdCoughingSoundHandle.IsPlaying)
                {
                    m_crowdCoughingSoundHandle.Play(false);
                }
            }

            /// <summary>
            /// Counts both kinds of panicking units: 1 plain and 1 height-difference gives 2, which
            /// starts the panic sound unless it already plays. While it plays, the
            /// height-difference mix is on when height-difference panickers outnumber plain ones (3
            /// against 1) or when nobody panics, and off otherwise (1 against 3, or 2 against 2).
            /// Once the sound ends, the mix keeps its last setting.
            /// </summary>
            private void StartFleeing(Crowd.Crowd.CrowdStatistics _statistics)
            {
                int unitsPanicking = _statistics.UnitsPanicking + _statistics.UnitsPanickingHeightDiff;

                if (unitsPanicking >= c_MinPanicUnitsForSoundFeedback && !m_crowdPanicSoundHandle.IsPlaying)
                {
                    m_crowdPanicSoundHandle.Play(false);
                }

                if (m_crowdPanicSoundHandle.IsPlaying)
                {
                    if (_statistics.UnitsPanickingHeightDiff > _statistics.UnitsPanicking || unitsPanicking == 0)
                    {
                        m_mixStateHandler.OnHeightDifferenceStart();
                    }
                    else
                    {
                        m_mixStateHandler.OnHeightDifferenceEnd();
                    }
                }
            }

            /// <summary>
            /// Unsubscribes before releasing the handles, so no statistics change reaches an
            /// unloaded handle.
            /// </summary>
            public void OnExitIngame()
            {
                Assets.Scripts.Crowd.Crowd.Instance.Statistics.Changed -= StatisticsOnChanged;
                UnloadAudioHandles();
            }

            /// <summary>
            /// Unloads handles from an earlier mission before creating and loading fresh ones.
            /// </summary>
            private void LoadAudioHandles()
            {
                UnloadAudioHandles();

                m_crowdPanicSoundHandle = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_sfx_walla_panic,
                                                                             ELoadStrategy.LoadAll,
                                                                             EStoppedFinishedStrategy.UnloadNone);
                m_crowdPanicSoundHandle.Load();

                m_crowdCoughingSoundHandle = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_sfx_walla_coughing,
                                                                                ELoadStrategy.LoadAll,
                                                                                EStoppedFinishedStrategy.UnloadNone);
                m_crowdCoughingSoundHandle.Load();
            }


            private void UnloadAudioHandles()
            {
                if (m_crowdPanicSoundHandle != null)
                {
                    m_crowdPanicSoundHandle.Unload();
                }

                if (m_crowdCoughingSoundHandle != null)
                {
                    m_crowdCoughingSoundHandle.Unload();
                }
            }
        }

        /// <summary>
        /// Chooses and plays the looping ambience for a region and sound mood, runs the parkour
        /// theme, plays random thunder for one mood, and switches restricted-area music on and off
        /// from five flags kept current by the in-game handler.
        /// </summary>
        private class EnvironmentMoodHandler
        {
            /// <summary>
            /// Ambience loop chosen in CreateAudioHandle; stays null when the region and mood have
            /// no valid sound.
            /// </summary>
            private IAudioHandle m_hEnvironmentMood;
            /// <summary>
            /// Keeps the restricted-area and thunder coroutines running; clearing it in
            /// OnExitIngame ends them at their next check.
            /// </summary>
            private bool m_isIngame;
            private IAudioHandle m_restrictedAreaSound;
            private IAudioHandle m_parkourSound;
            /// <summary>
            /// Whether the player is inside a restricted area; seeded from the area manager on
            /// entry and then updated by info events.
            /// </summary>
            private bool m_isInArea;


            /// <summary>
            /// Set from the mission's map data before OnEnterIngame, which reads it to pick the
            /// ambience.
            /// </summary>
            public UIMapData.ESoundMood Mood
            {
                get;
                set;
            }


            /// <summary>
            /// These flags can only be read inside this class; HandleRestrictedAreaSound checks
            /// them every frame, and any one of combat, codex, intro or death blocks the
            /// restricted-area music.
            /// </summary>
            public bool InCombat
            {
                private get;
                set;
            }


            public bool InCodex
            {
                private get;
                set;
            }

            public bool InIntro
            {
                private get;
                set;
            }


            public bool IsAlive
            {
                private get;
                set;
            }

            /// <summary>
            /// Outer key is the region as int, inner key the mood as int; GameID.Invalid marks a
            /// pair with no ambience.
            /// </summary>
            private readonly BBDictionary<int, BBDictionary<int, GameID>> m_environmentMoods 
                = new BBDictionary<int, BBDictionary<int, GameID>>();

            /// <summary>
            /// Fade-out used when the player leaves a restricted area for any reason other than
            /// combat.
            /// </summary>
            private const float c_RestrictedAreaFadeOutSec = 6f;
            /// <summary>
            /// Shorter fade-out used when combat is what stops the restricted-area music.
            /// </summary>
            private const float c_RestrictedAreaFadeOutToCombatSec = 0.5f;


            public EnvironmentMoodHandler()
            {
                AddMoods();
            }


            /// <summary>
            /// Resets all flags with InIntro set, so restricted-area music waits for the intro to
            /// end; subscribes to info events, asks the area manager whether the player starts
            /// inside a restricted area and starts the restricted-area coroutine. Then looks up the
            /// ambience and, if one exists and is not already playing, loads it, starts it looped
            /// from silence and fades it in over two seconds. Only the Forlie mood adds thunder,
            /// every 5 to 10 seconds, and only when the ambience was started here.
            /// </summary>
            public void OnEnterIngame(ERegion _region)
            {
                InIntro = true;
                IsAlive = true;
                m_isInArea = false;
                InCombat = false;
                InCodex = false;
                Messenger.Instance.AddListener<InfoEvent>(OnInfoEvent);
                // Replaces the false set above with the area manager's answer for the player's
                // current position.
                m_isInArea = MissionManager.Instance.AreaManager.IsInArea(LogicMain.Player.transform.position, default(EMissionAreaType), true);

                m_isIngame = true;
                AudioManager.Instance.CoroutineHelper.StartCoroutine(HandleRestrictedAreaSound());

                CreateAudioHandle(_region);

                if (m_hEnvironmentMood != null && !m_hEnvironmentMood.IsPlaying)
                {
                    m_hEnvironmentMood.Load();
                    m_hEnvironmentMood.Volume = 0f;
                    m_hEnvironmentMood.Play(true);
                    m_hEnvironmentMood.VolumeFader.Start(1f, 2f);

                    if (Mood == UIMapData.ESoundMood.Forlie && AudioManager.Instance.CoroutineHelper != null)
                    {
                        AudioManager.Instance.CoroutineHelper.StartCoroutine(ThunderInterval(5, 10));
                    }
                }
            }

            /// <summary>
            /// Polls once per frame. isInside needs all five conditions: no combat, no codex, no
            /// intro, alive and inside the area. Only changes act: becoming inside stops any
            /// playing instance and starts the loop at full volume; becoming outside fades it out,
            /// over 0.5 seconds if combat is on and 6 seconds otherwise. When the mission ends the
            /// loop exits and the handle is unloaded and dropped.
            /// </summary>
            private IEnumerator HandleRestrictedAreaSound()
            {
                WaitForEndOfFrame wait = new WaitForEndOfFrame();

                m_restrictedAreaSound = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_mus_italy_restricted_area,
                                                                           ELoadStrategy.LoadNext,
                                                                           EStoppedFinishedStrategy.UnloadCurrent);

                bool wasInside = false;

                while (m_isIngame)
                {
                    bool isInside = !InCombat && !InCodex && !InIntro && m_isInArea && IsAlive;

                    if (isInside != wasInside)
                    {
                        if (isInside)
                        {
                            if (m_restrictedAreaSound.IsPlaying)
                            {
                                m_restrictedAreaSound.Stop();
                            }

                            // Loaded again on each entry into the area; the handle itself was
                            // created once when the coroutine began.
                            m_restrictedAreaSound.Load();
                            m_restrictedAreaSound.Volume = 1f;
                            m_restrictedAreaSound.Play(true);
                        }
                        else
                        {
                            m_restrictedAreaSound.VolumeFader.Start(0f, InCombat ? c_RestrictedAreaFadeOutToCombatSec : c_RestrictedAreaFadeOutSec);
                        }
                    }

                    wasInside = isInside;

                    yield return wait;
                }

                if (m_restrictedAreaSound != null)
                {
                    m_restrictedAreaSound.Unload();
                }

                m_restrictedAreaSound = null;
            }

            /// <summary>
            /// A playing ambience is faded out over 1.3 seconds and its handle kept; a silent one
            /// is stopped, unloaded and dropped. The parkour handle is unloaded and dropped, and
            /// the restricted-area coroutine winds itself down once m_isIngame is false.
            /// </summary>
            public void OnExitIngame()
            {
                Messenger.Instance.RemoveListener<InfoEvent>(OnInfoEvent);
                m_isIngame = false;

                if (m_hEnvironmentMood != null)
                {
                    if (m_hEnvironmentMood.IsPlaying)
                    {
                        m_hEnvironmentMood.VolumeFader.Start(0f, 1.3f);
                    }
                    else
                    {
                        m_hEnvironmentMood.Stop();
                        m_hEnvironmentMood.Unload();
                        m_hEnvironmentMood = null;
                    }
                }

                if (m_parkourSound != null)
                {
                    m_parkourSound.Unload();
                    m_parkourSound = null;
                }
            }

            /// <summary>
            /// Only entering and leaving a restricted area matter; other info event types are
            /// ignored.
            /// </summary>
            private void OnInfoEvent(InfoEvent _message)
            {
                switch (_message.InfoType)
                {
                    case EInfoEventType.RestrictedAreaEnter:
                        m_isInArea = true;
                        break;

                    case EInfoEventType.RestrictedAreaLeave:
                        m_isInArea = false;
                        break;
                }
            }

            /// <summary>
            /// Fills the region-to-mood table once, from the constructor. Each region lists every
            /// mood; an id other than GameID.Invalid means that region and mood pair has an
            /// ambience, and the last table maps all moods to the same loop. Regions not added here
            /// get no ambience.
            /// </summary>
            private void AddMoods()
            {
                #region Region 1, ClimbingSequence
                var climbingSequence = new BBDictionary<int, GameID>
                                           {
                                               {(int) UIMapData.ESoundMood.Day, AudioGameIds.Instance.ac_env_italy_monteriggioni_day},
                                               {(int) UIMapData.ESoundMood.Night, AudioGameIds.Instance.ac_env_italy_monteriggioni_night},
                                               {(int) UIMapData.ESoundMood.Sunset, GameID.Invalid},
                                               {(int) UIMapData.ESoundMood.NightVariant0, GameID.Invalid},
                                               {(int) UIMapData.ESoundMood.NightVariant1, GameID.Invalid},
                                               {(int) UIMapData.ESoundMood.NightStormy, GameID.Invalid},
                                               {(int) UIMapData.ESoundMood.ThunderStorm, GameID.Invalid},
                                               {(int) UIMapData.ESoundMood.Forlie, GameID.Invalid},
                                               {(int) UIMapData.ESoundMood.ForlieDusk, GameID.Invalid},
                                               {(int) UIMapData.ESoundMood.Unknown, GameID.Invalid}
                                           };
                m_environmentMoods.Add((int)ERegion.Region1, climbingSequence);
                #endregion

                #region Region2, Firenze
                var firenze = new BBDictionary<int, GameID>
                                               {
                                                   {(int) UIMapData.ESoundMood.Day, AudioGameIds.Instance.ac_env_italy_firenze_palazzo_day},
                                                   {(int) UIMapData.ESoundMood.Night, AudioGameIds.Instance.ac_env_italy_firenze_palazzo_night},
                                                   {(int) UIMapData.ESoundMood.Sunset, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.NightVariant0, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.NightVariant1, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.NightStormy, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.ThunderStorm, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Forlie, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.ForlieDusk, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Unknown, GameID.Invalid}
                                               };
                m_environmentMoods.Add((int)ERegion.Region2, firenze);
                #endregion

                #region Region3, Antonio
                var antonio = new BBDictionary<int, GameID>
                                               {
                                                   {(int) UIMapData.ESoundMood.Day, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Night, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Sunset, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.NightVariant0, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.NightVariant1, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.NightStormy, AudioGameIds.Instance.ac_env_italy_firenze_santa_croce_stormy},
                                                   {(int) UIMapData.ESoundMood.ThunderStorm, AudioGameIds.Instance.ac_env_italy_firenze_santa_croce_sunny},
                                                   {(int) UIMapData.ESoundMood.Forlie, AudioGameIds.Instance.ac_env_italy_rome_sant_angelo_stormy},
                                                   {(int) UIMapData.ESoundMood.ForlieDusk, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Unknown, GameID.Invalid}
                                               };
                m_environmentMoods.Add((int)ERegion.Region3, antonio);
                #endregion

                #region Region4, Barbarossa
                var barbarossa = new BBDictionary<int, GameID>
                                               {
                                                   {(int) UIMapData.ESoundMood.Day, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Night, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Sunset, AudioGameIds.Instance.ac_env_italy_rome_colosseum_afternoon},
                                                   {(int) UIMapData.ESoundMood.NightVariant0, AudioGameIds.Instance.ac_env_italy_rome_colosseum_foggy},
                                                   {(int) UIMapData.ESoundMood.NightVariant1, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.NightStormy, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.ThunderStorm, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Forlie, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.ForlieDusk, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Unknown, GameID.Invalid}
                                               };
                m_environmentMoods.Add((int)ERegion.Region4, barbarossa);
                #endregion

                #region Region5, Leonardo
                var leonardo = new BBDictionary<int, GameID>
                                               {
                                                   {(int) UIMapData.ESoundMood.Day, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Night, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Sunset, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.NightVariant0, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.NightVariant1, AudioGameIds.Instance.ac_env_italy_rome_sant_angelo_overcast},
                                                   {(int) UIMapData.ESoundMood.NightStormy, AudioGameIds.Instance.ac_env_italy_rome_sant_angelo_stormy}, //unused
                                                   {(int) UIMapData.ESoundMood.ThunderStorm, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Forlie, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.ForlieDusk, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Unknown, GameID.Invalid}
                                               };
                m_environmentMoods.Add((int)ERegion.Region5, leonardo);
                #endregion

                #region Region86, Forlie
                var forlie = new BBDictionary<int, GameID>
                                               {
                                                   {(int) UIMapData.ESoundMood.Day, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Night, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Sunset, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.NightVariant0, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.NightVariant1, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.NightStormy, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.ThunderStorm, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.Forlie, GameID.Invalid},
                                                   {(int) UIMapData.ESoundMood.ForlieDusk, AudioGameIds.Instance.ac_env_italy_forlie_siege},
                                                   {(int) UIMapData.ESoundMood.Unknown, AudioGameIds.Instance.ac_env_italy_forlie_dusk}
                                               };
                m_environmentMoods.Add((int)ERegion.Region86, forlie);
                #endregion

                #region RegionTutorial
                var regionAnimustutorial = new BBDictionary<int, GameID>
                                               {
                                                   {(int) UIMapData.ESoundMood.Day, AudioGameIds.Instance.ac_env_animus_tutorial_lp},
                                                   {(int) UIMapData.ESoundMood.Night, AudioGameIds.Instance.ac_env_animus_tutorial_lp},
                                                   {(int) UIMapData.ESoundMood.Sunset, AudioGameIds.Instance.ac_env_animus_tutorial_lp},
                                                   {(int) UIMapData.ESoundMood.NightVariant0, AudioGameIds.Instance.ac_env_animus_tutorial_lp},
                                                   {(int) UIMapData.ESoundMood.NightVariant1, AudioGameIds.Instance.ac_env_animus_tutorial_lp},
                                                   {(int) UIMapData.ESoundMood.NightStormy, AudioGameIds.Instance.ac_env_animus_tutorial_lp},
                                                   {(int) UIMapData.ESoundMood.ThunderStorm, AudioGameIds.Instance.ac_env_animus_tutorial_lp},
                                                   {(int) UIMapData.ESoundMood.Forlie, AudioGameIds.Instance.ac_env_animus_tutorial_lp},
                                                   {(int) UIMapData.ESoundMood.ForlieDusk, AudioGameIds.Instance.ac_env_animus_tutorial_lp},
                                                   {(int) UIMapData.ESoundMood.Unknown, AudioGameIds.Instance.ac_env_animus_tutorial_lp}
                                               };

                m_environmentMoods.Add((int)ERegion.Region7, regionAnimustutorial);
                #endregion
            }


            /// <summary>
            /// Drops the previous handle reference first, so with no valid id the ambience stays
            /// off. Example: Region2 with mood Night finds a valid id and gets a handle; Region3
            /// with mood Day finds GameID.Invalid and gets none.
            /// </summary>
            private void CreateAudioHandle(ERegion _region)
            {
                m_hEnvironmentMood = null;

                GameID gameId = GetEnvironmentMoodGameId(_region, Mood);

                if (GameID.IsValid(gameId))
                {
                    m_hEnvironmentMood = AudioManager.Instance.CreateHandle(gameId,
                                                                            ELoadStrategy.LoadNext,
                                                                            EStoppedFinishedStrategy.UnloadCurrent);
                }
            }


            /// <summary>
            /// Both keys are checked before indexing, so a region or mood missing from the table
            /// yields GameID.Invalid instead of failing.
            /// </summary>
            private GameID GetEnvironmentMoodGameId(ERegion _region, UIMapData.ESoundMood _mood)
            {
                if (m_environmentMoods.ContainsKey((int)_region) &&
                    m_environmentMoods[(int)_region].ContainsKey((int)_mood))
                {
                    GameID gameId = m_environmentMoods[(int)_region][(int)_mood];

                    if (GameID.IsValid(gameId))
                    {
                        return gameId;
                    }
                }
                return GameID.Invalid;
            }


            /// <summary>
            /// Waits a random time between _min and _max seconds (5 and 10 as called) before each
            /// storm rumble and checks m_isIngame only after each wait, so the loop ends at the
            /// first wake-up after the mission ends.
            /// </summary>
            private IEnumerator ThunderInterval(float _min, float _max)
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(_min, _max));

                while (m_isIngame)
                {
                    AudioManager.Instance.Play(AudioGameIds.Instance.ac_env_generic_storm_rumble);
                    yield return new WaitForSeconds(UnityEngine.Random.Range(_min, _max));
                }
            }


            /// <summary>
            /// Creates the handle once per mission and loads and plays it looped on each call.
            /// </summary>
            public void StartParkourTheme()
            {
                if (m_parkourSound == null)
                {
                    m_parkourSound = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_mus_parcour_run,
                                                                        ELoadStrategy.LoadNext,
                                                                        EStoppedFinishedStrategy.UnloadCurrent);
                }

                m_parkourSound.Load();
                m_parkourSound.Play(true);
            }


            /// <summary>
            /// Stops the theme but keeps the handle; OnExitIngame unloads it.
            /// </summary>
            public void EndParkourTheme()
            {
                if (m_parkourSound != null)
                {
                    m_parkourSound.Stop();
                }
            }
        }

        /// <summary>
        /// Plays the deny sound when the player enters hiding in an object but the state's payload
        /// has ShouldExit set.
        /// </summary>
        private class HotspotHandler : IAudioHandler
        {
            private IAudioHandle m_denySound;

            public HotspotHandler()
            {

            }

            public void OnEnterIngame()
            {
                LoadAudioHandles();
                LogicMain.PlayerEntity.PlayerCharacterStateMachines.PlayerMain.StateChanged += PlayerMainOnStateChanged;
            }

            /// <summary>
            /// Reads the payload the state machine holds for the new state; only HidingInObject is
            /// checked.
            /// </summary>
            private void PlayerMainOnStateChanged(IStateMachine _stateMachine, EStateType _from, EStateType _to)
            {
                if (_to == EStateType.PlayerMain_HidingInObject)
                {
                    var payload = _stateMachine.GetPayload<PlayerMain.HidingInObjectState.HidingInObjectPayload>(_to);

                    if (payload.ShouldExit)
                    {
                        m_denySound.Play(false);
                    }
                }
            }


            /// <summary>
            /// Removes the same state machine subscription OnEnterIngame added, so
            /// LogicMain.PlayerEntity must still exist at this point.
            /// </summary>
            public void OnExitIngame()
            {
                LogicMain.PlayerEntity.PlayerCharacterStateMachines.PlayerMain.StateChanged -= PlayerMainOnStateChanged;
                UnloadAudioHandles();
            }

            private void LoadAudioHandles()
            {
                UnloadAudioHandles();

                m_denySound = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_sfx_ui_menu_global_deny,
                                                                 ELoadStrategy.LoadAll,
                                                                 EStoppedFinishedStrategy.UnloadNone);
                m_denySound.Load();
            }

            private void UnloadAudioHandles()
            {
                if (m_denySound != null)
                {
                    m_denySound.Unload();
                }
            }
        }

        /// <summary>
        /// Coordinates one mission's audio: builds every per-mission sub-handler once, starts them
        /// together in Begin and stops them in End, and translates game events into their calls and
        /// flags. Pause sounds and player state changes are only handled from Begin until End or
        /// until the result screen opens.
        /// </summary>
        private class IngameHandler
        {
            private readonly MixStateHandler m_mixStateHandler;
            private readonly SlowMotionHandler m_slowMotionHandler;

            private readonly RegionIntroOutroHandler m_regionIntroOutroHandler;
            private readonly EnvironmentMoodHandler m_environmentMoodHandler;
            private readonly CombatHandler m_combatHandler;
            private readonly CrowdHandler m_crowdHandler;
            private readonly CodexHandler m_codexHandler;
            private readonly HotspotHandler m_hotspotHandler;
            private readonly AmbientSfxHandler m_ambientSfxHandler;

            /// <summary>
            /// Gates OnPlayerDie, so a death reported outside a mission does nothing.
            /// </summary>
            private bool m_isIngame;
            /// <summary>
            /// Lets OnResultScreenExit act once per result screen, also when End calls it.
            /// </summary>
            private bool m_isResultScreenOpen;

            public IngameHandler(MixStateHandler _mixStateHandler)
            {
                m_mixStateHandler = _mixStateHandler;

                m_slowMotionHandler = new SlowMotionHandler(m_mixStateHandler);
                m_regionIntroOutroHandler = new RegionIntroOutroHandler(m_mixStateHandler);
                m_environmentMoodHandler = new EnvironmentMoodHandler();
                m_combatHandler = new CombatHandler(m_mixStateHandler);
                m_crowdHandler = new CrowdHandler(m_mixStateHandler);
                m_codexHandler = new CodexHandler(m_mixStateHandler);
                m_hotspotHandler = new HotspotHandler();
                m_ambientSfxHandler = new AmbientSfxHandler();
            }

            public UIMapData.ESoundMood Mood
            {
                get { return m_environmentMoodHandler.Mood; }
                set { m_environmentMoodHandler.Mood = value; }
            }

            /// <summary>
            /// Subscribes to pause changes and player state events, then starts the sub-handlers,
            /// the mix state handler first and combat last; the combat handler needs UiMain's logic
            /// interface.
            /// </summary>
            public void Begin(ERegion _region)
            {
                m_isIngame = true;

                Timer.Instance.OnPauseChanged += OnPause;
                Messenger.Instance.AddListener<PlayerStateChangeEvent>(OnPlayerStateChange);
                
                m_mixStateHandler.OnEnterIngame();
                m_slowMotionHandler.OnEnterIngame();
                m_environmentMoodHandler.OnEnterIngame(_region);
                m_crowdHandler.OnEnterIngame();
                m_codexHandler.OnEnterIngame();
                m_hotspotHandler.OnEnterIngame();
                m_ambientSfxHandler.OnEnterIngame();
                m_combatHandler.OnEnterIngame();
            }

            /// <summary>
            /// Closes any open result screen first so the debrief mix is stopped, then ends combat
            /// instantly and stops the other sub-handlers; the mix handler's exit stops every mix
            /// state.
            /// </summary>
            public void End()
            {
                m_isIngame = false;

                Timer.Instance.OnPauseChanged -= OnPause;
                Messenger.Instance.RemoveListener<PlayerStateChangeEvent>(OnPlayerStateChange);

                OnResultScreenExit();

                m_combatHandler.OnExitIngame();
                m_slowMotionHandler.OnExitIngame();
                m_environmentMoodHandler.OnExitIngame();
                m_mixStateHandler.OnExitIngame();
                m_crowdHandler.OnExitIngame();
                m_codexHandler.OnExitIngame();
                m_hotspotHandler.OnExitIngame();
                m_ambientSfxHandler.OnExitIngame();
            }

            /// <summary>
            /// Combat ends instantly here rather than winding down, and the environment's combat
            /// flag is cleared directly because CombatHandler.End does not touch it.
            /// </summary>
            public void OnPlayerDie()
            {
                if (!m_isIngame)
                {
                    return;
                }

                m_combatHandler.End(true);
                m_environmentMoodHandler.InCombat = false;
                m_environmentMoodHandler.IsAlive = false;
                m_mixStateHandler.OnPlayerDie();
                AudioManager.Instance.Play(AudioGameIds.Instance.ac_mus_generic_player_die);
            }

            public void OnPlayerRevive()
            {
                m_mixStateHandler.OnPlayerRevive();
                m_environmentMoodHandler.IsAlive = true;
            }


            /// <summary>
            /// Removes the same pause and player-state subscriptions End removes, so no combat can
            /// be started from player state events while the result screen is up; InIntro is set to
            /// keep restricted-area music off.
            /// </summary>
            public void OnResultScreenEnter()
            {
                m_isResultScreenOpen = true;

                Timer.Instance.OnPauseChanged -= OnPause;
                Messenger.Instance.RemoveListener<PlayerStateChangeEvent>(OnPlayerStateChange);

                m_combatHandler.End(true);
                m_environmentMoodHandler.InCombat = false;
                m_environmentMoodHandler.InIntro = true;
                m_mixStateHandler.OnResultScreenEnter();
                m_slowMotionHandler.OnResultScreenEnter();

                // Success picks the mission-complete music; every other mission state gets the
                // failure music.
                bool success = MissionManager.Instance.MissionState == global::Mission.EMissionState.Success;
                AudioManager.Instance.Play(success ? AudioGameIds.Instance.ac_mus_generic_mission_complete : AudioGameIds.Instance.ac_mus_generic_mission_failed);
                AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_missionreward_open);
            }

            public void OnResultScreenExit()
            {
                if (m_isResultScreenOpen)
                {
                    m_isResultScreenOpen = false;
                    m_mixStateHandler.OnResultScreenExit();
                }
            }

            public void OnEnterCodex()
            {
                m_codexHandler.Begin();
                m_environmentMoodHandler.InCodex = true;
            }

            public void OnLeaveCodex()
            {
                m_codexHandler.End();
                m_environmentMoodHandler.InCodex = false;
            }

            public void OnParkourStart()
            {
                m_environmentMoodHandler.StartParkourTheme();
                m_combatHandler.IsMuted = true;
            }

            public void OnParkourEnd()
            {
                m_environmentMoodHandler.EndParkourTheme();
                m_combatHandler.IsMuted = false;
            }

            /// <summary>
            /// Any pause state other than Unpaused plays the pause sound; the mix side of pausing
            /// is handled by MixStateHandler.OnPause.
            /// </summary>
            private void OnPause(Timer.EPauseState _pauseReason)
            {
                AudioManager.Instance.Play(_pauseReason != Timer.EPauseState.Unpaused
                                              ? AudioGameIds.Instance.ac_sfx_ui_pause
                                              : AudioGameIds.Instance.ac_sfx_ui_unpause);
            }

            /// <summary>
            /// Only the Combat player state starts combat; every other state ends it gradually,
            /// which does nothing when combat was not on.
            /// </summary>
            private void OnPlayerStateChange(PlayerStateChangeEvent _playerStateChangeEvent)
            {
                switch (_playerStateChangeEvent.PlayerState)
                {
                    case Mission.UI.LogicInterface.EPlayerState.Combat:
                        m_combatHandler.Begin();
                        m_environmentMoodHandler.InCombat = true;
                        break;

                    default:
                        m_combatHandler.End();
                        m_environmentMoodHandler.InCombat = false;
                        break;
                }
            }

            /// <summary>
            /// Starts the region intro through the BeginOutro(ERegion) overload, the one that plays
            /// intro music, and keeps restricted-area music off.
            /// </summary>
            public void BeginIntro(ERegion _currentRegion)
            {
                m_regionIntroOutroHandler.BeginOutro(_currentRegion);
                m_environmentMoodHandler.InIntro = true;
            }


            public void EndIntro()
            {
                m_regionIntroOutroHandler.EndIntro();
                m_environmentMoodHandler.InIntro = false;
            }


            public void EndOutro()
            {
                m_regionIntroOutroHandler.EndOutro();
                m_environmentMoodHandler.InIntro = false;
            }


            public void BeginOutro()
            {
                m_regionIntroOutroHandler.BeginOutro();
                m_environmentMoodHandler.InIntro = true;
            }


            public void OnIntroMissionCathedralClimbAutomation()
            {
                m_regionIntroOutroHandler.OnIntroMissionCathedralClimbAutomation();
            }


            public void OnIntroMissionCathedralClimbWindStart()
            {
                m_regionIntroOutroHandler.OnIntroMissionCathedralClimbWindStart();
            }


            public void OnEscorteeThreatened(bool _escorteeThreatened)
            {
                m_combatHandler.OnEscorteeThreatened(_escorteeThreatened);
            }
        }

        /// <summary>
        /// Tracks why a loading screen is up. A change of reason releases the sounds of the old
        /// reason, loads those of the new one and updates the loading mix; only Downloading has
        /// music.
        /// </summary>
        private class LoadingHandler
        {
            public enum EReason
            {
                Idle,
                Loading,
                Downloading,
            }

            private readonly MixStateHandler m_mixStateHandler;

            private EReason m_currentReason;

            /// <summary>
            /// Download music; created once and then kept, also after its fade-out unload.
            /// </summary>
            private IAudioHandle m_downloadMusicHandler;

            /// <summary>
            /// Mirrors whether the loading mix state is on, so enter and leave are only sent on
            /// real changes.
            /// </summary>
            private bool m_mixStateOn;

            public LoadingHandler(MixStateHandler _mixStateHandler)
            {
                m_mixStateHandler = _mixStateHandler;
            }
            
            /// <summary>
            /// Setting the current value again does nothing. Otherwise unloading runs while the old
            /// reason is still stored and loading after the new one is stored. Example: Downloading
            /// to Idle starts the three-second fade-out, then leaves the loading mix; Idle to
            /// Loading loads nothing and enters the loading mix.
            /// </summary>
            public EReason CurrentReason
            {
                get
                {
                    return m_currentReason;
                }
                set
                {
                    if (m_currentReason == value)
                    {
                        return;
                    }

                    UnloadAudioHandles();
                    m_currentReason = value;
                    LoadAudioHandles();
                    UpdateAudio();
                }
            }

            private void UpdateAudio()
            {
                switch (CurrentReason)
                {
                    case EReason.Idle:
                        MixStateOn = false;
                        break;

                    case EReason.Loading:
                        MixStateOn = true;
                        break;

                    case EReason.Downloading:
                        // Played looped each time Downloading is entered.
                        m_downloadMusicHandler.Play(true);
                        MixStateOn = true;
                        break;
                }
            }

            /// <summary>
            /// Example: Loading to Downloading keeps the flag true, so the loading mix is not
            /// started a second time.
            /// </summary>
            private bool MixStateOn
            {
                get
                {
                    return m_mixStateOn;
                }
                set
                {
                    if (MixStateOn == value)
                    {
                        return;
                    }

                    m_mixStateOn = value;

                    if (m_mixStateOn)
                    {
                        m_mixStateHandler.OnEnterLoading();
                    }
                    else
                    {
                        m_mixStateHandler.OnLeaveLoading();
                    }
                }
            }
            
            /// <summary>
            /// Only Downloading needs a handle, and it is created and loaded only when none exists
            /// yet.
            /// </summary>
            private void LoadAudioHandles()
            {
                if (CurrentReason != EReason.Downloading)
                {
                    return;
                }

                if (m_downloadMusicHandler == null)
                {
                    m_downloadMusicHandler = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_mus_loading,
                                                                                ELoadStrategy.LoadNext,
                                                                                EStoppedFinishedStrategy.UnloadCurrent);
                    m_downloadMusicHandler.Load();
                }
            }

            
            /// <summary>
            /// Called while CurrentReason still holds the old value, so the fade runs only when
            /// leaving Downloading.
            /// </summary>
            private void UnloadAudioHandles()
            {
                if (CurrentReason != EReason.Downloading)
                {
                    return;
                }

                if (m_downloadMusicHandler != null)
                {
                    // The fade runs as a coroutine: the reason change completes at once while the
                    // music fades over three seconds.
                    AudioManager.Instance.CoroutineHelper.StartCoroutine(FadeOutMusic());
                }
            }

            /// <summary>
            /// Fades to silence over three seconds and unloads after three seconds of scaled game
            /// time.
            /// </summary>
            private IEnumerator FadeOutMusic()
            {
                m_downloadMusicHandler.VolumeFader.Start(0f, 3f);
                yield return new WaitForSeconds(3f);
                m_downloadMusicHandler.Unload();
            }

            public void OnTapToStart()
            {
                AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_taptostart_prompt);
            }
        }

        /// <summary>
        /// Wraps the named mix states of AudioManager.MixStateManager. One instance is shared by
        /// all handlers; each method starts or stops one state, except that entering the result
        /// screen or loading, and leaving a mission or loading, stop all states.
        /// </summary>
        private class MixStateHandler
        {
            private readonly AudioManager.MixGroupCarrier m_debriefScreenMixState;
            private readonly AudioManager.MixGroupCarrier m_pauseMixState;
            private readonly AudioManager.MixGroupCarrier m_slowmoMixState;
            private readonly AudioManager.MixGroupCarrier m_playerDieMixState;
            private readonly AudioManager.MixGroupCarrier m_combatMixState;
            private readonly AudioManager.MixGroupCarrier m_levelIntroMixState;
            private readonly AudioManager.MixGroupCarrier m_highAltitudeMixState;
            private readonly AudioManager.MixGroupCarrier m_loadingMixState;
            private readonly AudioManager.MixGroupCarrier m_heightDifferenceState;
            private readonly AudioManager.MixGroupCarrier m_adColonyState;
            private readonly AudioManager.MixGroupCarrier m_pausePopUpMixState;


            public MixStateHandler()
            {
                m_debriefScreenMixState = new AudioManager.MixGroupCarrier(MixStateGameIds.Instance.DebriefScreen);
                m_pauseMixState = new AudioManager.MixGroupCarrier(MixStateGameIds.Instance.Pause);
                m_pausePopUpMixState = new AudioManager.MixGroupCarrier(MixStateGameIds.Instance.PausePopUp);
                m_slowmoMixState = new AudioManager.MixGroupCarrier(MixStateGameIds.Instance.SlowMotion);
                m_playerDieMixState = new AudioManager.MixGroupCarrier(MixStateGameIds.Instance.PlayerDie);
                m_combatMixState = new AudioManager.MixGroupCarrier(MixStateGameIds.Instance.Combat);
                m_levelIntroMixState = new AudioManager.MixGroupCarrier(MixStateGameIds.Instance.LevelStartCameraPan);
                m_highAltitudeMixState = new AudioManager.MixGroupCarrier(MixStateGameIds.Instance.HigherGround);
                m_loadingMixState = new AudioManager.MixGroupCarrier(MixStateGameIds.Instance.Loading);
                m_heightDifferenceState = new AudioManager.MixGroupCarrier(MixStateGameIds.Instance.WallaFade);
                m_adColonyState = new AudioManager.MixGroupCarrier(MixStateGameIds.Instance.Adcolony);
            }


            /// <summary>
            /// Stopped again by OnPlayerRevive or by any StopAll.
            /// </summary>
            public void OnPlayerDie()
            {
                AudioManager.Instance.MixStateManager.Start(m_playerDieMixState);
            }


            public void OnPlayerRevive()
            {
                AudioManager.Instance.MixStateManager.Stop(m_playerDieMixState);
            }



            /// <summary>
            /// Stops listening to pause changes and replaces every active mix state, pause states
            /// included, with the debrief one.
            /// </summary>
            public void OnResultScreenEnter()
            {
                Timer.Instance.OnPauseChanged -= OnPause;
                AudioManager.Instance.MixStateManager.StopAll();
                AudioManager.Instance.MixStateManager.Start(m_debriefScreenMixState);
            }


            /// <summary>
            /// Ends slow motion and the debrief state; other mix states are left as they are.
            /// </summary>
            public void OnResultScreenExit()
            {
                OnSlowMotionExit();

                AudioManager.Instance.MixStateManager.Stop(m_debriefScreenMixState);
            }


            /// <summary>
            /// Keeps at most one of the two pause states on: OnePause and TotalPause use the pause
            /// mix, PauseForPanel uses the pop-up mix, and Unpaused stops both.
            /// </summary>
            private void OnPause(Timer.EPauseState _pauseReason)
            {
                switch (_pauseReason)
                {
                    case Timer.EPauseState.Unpaused:
                        AudioManager.Instance.MixStateManager.Stop(m_pauseMixState);
                        AudioManager.Instance.MixStateManager.Stop(m_pausePopUpMixState);
                        break;
                    case Timer.EPauseState.OnePause:
                    case Timer.EPauseState.TotalPause:
                        AudioManager.Instance.MixStateManager.Start(m_pauseMixState);
                        AudioManager.Instance.MixStateManager.Stop(m_pausePopUpMixState);
                        break;
                    case Timer.EPauseState.PauseForPanel:
                        AudioManager.Instance.MixStateManager.Start(m_pausePopUpMixState);
                        AudioManager.Instance.MixStateManager.Stop(m_pauseMixState);
                        break;
                }
            }


            /// <summary>
            /// Started and stopped by CrowdHandler from its panic counts.
            /// </summary>
            public void OnHeightDifferenceStart()
            {
                AudioManager.Instance.MixStateManager.Start(m_heightDifferenceState);
            }


            public void OnHeightDifferenceEnd()
            {
                AudioManager.Instance.MixStateManager.Stop(m_heightDifferenceState);
            }


            /// <summary>
            /// Started by SlowMotionHandler; stopped there, on result screen exit, on instant
            /// combat stops and at the end of the combat wind-down.
            /// </summary>
            public void OnSlowMotionEnter()
            {
                AudioManager.Instance.MixStateManager.Start(m_slowmoMixState);
            }


            public void OnSlowMotionExit()
            {
                AudioManager.Instance.MixStateManager.Stop(m_slowmoMixState);
            }


            /// <summary>
            /// Shared by region intros and the codex, so leaving either one stops it for both.
            /// </summary>
            public void OnRegionIntroStart()
            {
                AudioManager.Instance.MixStateManager.Start(m_levelIntroMixState);
            }


            public void OnRegionIntroEnd()
            {
                AudioManager.Instance.MixStateManager.Stop(m_levelIntroMixState);
            }

            /// <summary>
            /// Driven by the animus handler's ad video callbacks.
            /// </summary>
            public void OnAdColonyStart()
            {
                AudioManager.Instance.MixStateManager.Start(m_adColonyState);
            }


            public void OnAdColonyEnd()
            {
                AudioManager.Instance.MixStateManager.Stop(m_adColonyState);
            }


            /// <summary>
            /// Started by the cathedral-climb automation; stopped when the outro ends while the
            /// tutorial category is unfinished.
            /// </summary>
            public void OnHighAltidudeReached()
            {
                AudioManager.Instance.MixStateManager.Start(m_highAltitudeMixState);
            }


            public void OnLowAltitudeReached()
            {
                AudioManager.Instance.MixStateManager.Stop(m_highAltitudeMixState);
            }


            /// <summary>
            /// StopAll first, so during loading only the loading state is on.
            /// </summary>
            public void OnEnterLoading()
            {
                AudioManager.Instance.MixStateManager.StopAll();
                AudioManager.Instance.MixStateManager.Start(m_loadingMixState);
            }


            /// <summary>
            /// Stops every state, including any started by other handlers during loading.
            /// </summary>
            public void OnLeaveLoading()
            {
                AudioManager.Instance.MixStateManager.StopAll();
            }


            /// <summary>
            /// Pairs with OnExitIngame; OnResultScreenEnter also removes this subscription earlier.
            /// </summary>
            public void OnEnterIngame()
            {
                Timer.Instance.OnPauseChanged += OnPause;
            }


            public void OnExitIngame()
            {
                Timer.Instance.OnPauseChanged -= OnPause;
                AudioManager.Instance.MixStateManager.StopAll();
            }


            /// <summary>
            /// Started on every combat start, also when combat music was already running.
            /// </summary>
            public void OnEnterCombat()
            {
                AudioManager.Instance.MixStateManager.Start(m_combatMixState);
            }


            /// <summary>
            /// Stopped as soon as combat ends, before any music fade.
            /// </summary>
            public void OnExitCombat()
            {
                AudioManager.Instance.MixStateManager.Stop(m_combatMixState);
            }
        }

        /// <summary>
        /// Plays the region intro music and manages the cathedral-climb wind and the high-altitude
        /// mix.
        /// </summary>
        private class RegionIntroOutroHandler
        {
            /// <summary>
            /// Region as int to intro music id; GameID.Invalid means the region has no intro.
            /// </summary>
            private readonly BBDictionary<int, GameID> m_regionIntroductionMusic = new BBDictionary<int, GameID>();
            private readonly MixStateHandler m_mixStateHandler;

            /// <summary>
            /// Intro music of the current region, replaced each time an intro starts.
            /// </summary>
            private IAudioHandle m_hRegionIntro;
            private IAudioHandle m_introMissionWind;


            public RegionIntroOutroHandler(MixStateHandler _mixStatehandler)
            {
                m_mixStateHandler = _mixStatehandler;

                Init();
            }


            /// <summary>
            /// Enters the level-intro mix, then plays the region's intro once on a new handle. For
            /// a region without a valid id, the previous intro handle, if any, is stopped, unloaded
            /// and dropped.
            /// </summary>
            public void BeginOutro(ERegion _region)
            {
                m_mixStateHandler.OnRegionIntroStart();

                GameID gameId = GetRegionIntroGameId(_region);

                if (GameID.IsValid(gameId))
                {
                    m_hRegionIntro = AudioManager.Instance.CreateHandle(gameId,
                                                                        ELoadStrategy.LoadNext,
                                                                        EStoppedFinishedStrategy.UnloadCurrent);
                    m_hRegionIntro.Load();
                    m_hRegionIntro.Play(false);
                }
                else if (m_hRegionIntro != null)
                {
                    m_hRegionIntro.Stop();
                    m_hRegionIntro.Unload();
                    m_hRegionIntro = null;
                }
            }


            /// <summary>
            /// Leaves the intro mix and fades a still-playing intro to silence over three seconds.
            /// </summary>
            public void EndIntro()
            {
                m_mixStateHandler.OnRegionIntroEnd();

                if (m_hRegionIntro != null && m_hRegionIntro.IsPlaying)
                {
                    m_hRegionIntro.VolumeFader.Start(0f, 3f);
                }
            }


            public void BeginOutro()
            {

            }


            /// <summary>
            /// Only acts while the tutorial category default(ETutorialCategory) is unfinished: it
            /// then leaves the high-altitude mix and fades any wind loop out over half a second,
            /// dropping the reference so a second call does not fade it again.
            /// </summary>
            public void EndOutro()
            {
                if (!UiMain.Instance.TutorialManager.GetCategory(default(ETutorialCategory)).Finished)
                {
                    m_mixStateHandler.OnLowAltitudeReached();
                    if (m_introMissionWind != null)
                    {
                        m_introMissionWind.VolumeFader.Start(0f, 0.5f);
                        m_introMissionWind = null;
                    }
                }
            }


            public void OnIntroMissionCathedralClimbAutomation()
            {
                m_mixStateHandler.OnHighAltidudeReached();
            }


            /// <summary>
            /// The wind uses the UnloadAll stopped strategy, unlike the other loops in this class;
            /// it starts silent, loops and fades to full over three seconds.
            /// </summary>
            public void OnIntroMissionCathedralClimbWindStart()
            {
                m_introMissionWind = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_env_wind_cameraheight_lp,
                                                                        ELoadStrategy.LoadNext,
                                                                        EStoppedFinishedStrategy.UnloadAll);
                m_introMissionWind.Load();

                m_introMissionWind.Volume = 0;
                m_introMissionWind.Play(true);
                m_introMissionWind.VolumeFader.Start(1f, 3f);
            }


            /// <summary>
            /// Region0 through Region7 and Region86 share one generic intro; RegionAnimusTutorial
            /// is listed with GameID.Invalid, so it plays none.
            /// </summary>
            private void Init()
            {
                m_regionIntroductionMusic.Add((int)ERegion.RegionAnimusTutorial, GameID.Invalid);
                m_regionIntroductionMusic.Add((int)ERegion.Region0, AudioGameIds.Instance.ac_mus_italy_generic_levelstart_camerapan);
                m_regionIntroductionMusic.Add((int)ERegion.Region2, AudioGameIds.Instance.ac_mus_italy_generic_levelstart_camerapan);
                m_regionIntroductionMusic.Add((int)ERegion.Region3, AudioGameIds.Instance.ac_mus_italy_generic_levelstart_camerapan);
                m_regionIntroductionMusic.Add((int)ERegion.Region1, AudioGameIds.Instance.ac_mus_italy_generic_levelstart_camerapan);
                m_regionIntroductionMusic.Add((int)ERegion.Region7, AudioGameIds.Instance.ac_mus_italy_generic_levelstart_camerapan);
                m_regionIntroductionMusic.Add((int)ERegion.Region4, AudioGameIds.Instance.ac_mus_italy_generic_levelstart_camerapan);
                m_regionIntroductionMusic.Add((int)ERegion.Region5, AudioGameIds.Instance.ac_mus_italy_generic_levelstart_camerapan);
                m_regionIntroductionMusic.Add((int)ERegion.Region6, AudioGameIds.Instance.ac_mus_italy_generic_levelstart_camerapan);
                m_regionIntroductionMusic.Add((int)ERegion.Region86, AudioGameIds.Instance.ac_mus_italy_generic_levelstart_camerapan);
            }


            /// <summary>
            /// Same double check as the mood lookup: a region not in the table, or one with an
            /// invalid id, yields GameID.Invalid.
            /// </summary>
            private GameID GetRegionIntroGameId(ERegion _region)
            {
                if (m_regionIntroductionMusic.ContainsKey((int)_region))
                {
                    GameID gameId = m_regionIntroductionMusic[(int)_region];

                    if (GameID.IsValid(gameId))
                    {
                        return gameId;
                    }
                }

                return GameID.Invalid;
            }
        }

        /// <summary>
        /// Watches time scale changes, enters or leaves the slow-motion mix and plays a start sound
        /// on entry.
        /// </summary>
        private class SlowMotionHandler
        {
            private readonly MixStateHandler m_mixStateHandler;

            private IAudioHandle m_hSlowmoStart;
            /// <summary>
            /// Tracks the slow-motion state so only transitions send mix changes.
            /// </summary>
            private bool m_isSlowmo;

            public SlowMotionHandler(MixStateHandler _mixStatehandler)
            {
                m_mixStateHandler = _mixStatehandler;
            }

            /// <summary>
            /// Resets the slow-motion flag for a new mission before subscribing.
            /// </summary>
            public void OnEnterIngame()
            {
                m_isSlowmo = false;

                Timer.Instance.OnScaleChanged += OnTimeScaleChanged;
                
                LoadAudioHandles();
            }

            public void OnExitIngame()
            {
                Timer.Instance.OnScaleChanged -= OnTimeScaleChanged;
                
                UnloadAudioHandles();
            }

            /// <summary>
            /// Stops reacting to time scale for the rest of the mission; OnExitIngame removes the
            /// same subscription again.
            /// </summary>
            public void OnResultScreenEnter()
            {
                Timer.Instance.OnScaleChanged -= OnTimeScaleChanged;
            }

            /// <summary>
            /// Scale changes while paused are ignored. Entry needs a scale above 0.3 and below 1;
            /// exit needs 1 or more. Example: 1 to 0.5 enters slow motion; 0.5 to 0.2 stays in it;
            /// 1 straight to 0.2 never enters; 0.5 back to 1 exits.
            /// </summary>
            private void OnTimeScaleChanged(float _scale)
            {
                Timer.EPauseState pauseState = Timer.Instance.PauseState;

                if (m_isSlowmo && _scale >= 1f)
                {
                    if (pauseState == Timer.EPauseState.Unpaused)
                    {
                        m_isSlowmo = false;
                        OnSlowMotionExit();
                    }
                }
                else if (!m_isSlowmo && _scale < 1f && _scale > 0.3f)
                {
                    if (pauseState == Timer.EPauseState.Unpaused)
                    {
                        m_isSlowmo = true;
                        OnSlowMotionEnter();
                    }
                }
            }

            /// <summary>
            /// After success or failure no mix or sound is started, although OnTimeScaleChanged has
            /// already set the flag, so the later exit still stops the mix.
            /// </summary>
            private void OnSlowMotionEnter()
            {
                global::Mission.EMissionState missionState = MissionManager.Instance.MissionState;

                if (missionState == global::Mission.EMissionState.Failed || missionState == global::Mission.EMissionState.Success)
                {
                    return;
                }

                m_mixStateHandler.OnSlowMotionEnter();
                m_hSlowmoStart.Play(false);
            }
            private void OnSlowMotionExit()
            {
                m_mixStateHandler.OnSlowMotionExit();
            }
            
            /// <summary>
            /// Unloads an earlier handle before creating and loading a new one for this mission.
            /// </summary>
            private void LoadAudioHandles()
            {
                UnloadAudioHandles();
                m_hSlowmoStart = AudioManager.Instance.CreateHandle(AudioGameIds.Instance.ac_sfx_slowmotion_start,
                                                                    ELoadStrategy.LoadAll,
                                                                    EStoppedFinishedStrategy.UnloadNone);
                m_hSlowmoStart.Load();
            }
            
            private void UnloadAudioHandles()
            {
                if (m_hSlowmoStart != null)
                {
                    m_hSlowmoStart.Unload();
                }
            }
        }
        #endregion


        #region Members

        /// <summary>
        /// Set by OnIntroMissionReachCathedralTop and cleared by OnAnimusFullyLoadedAndInitialized;
        /// while set, the loading reason is left unchanged at scene unload and at animus start.
        /// </summary>
        private bool m_deactivateLoadingScreenDucking;

        /// <summary>
        /// Built once in the constructor and kept for the lifetime of this object.
        /// </summary>
        private readonly AnimusHandler    m_animusHandler;
        private readonly IngameHandler    m_ingameHandler;
        private readonly LoadingHandler   m_loadingHandler;

        /// <summary>
        /// Region of the last loaded mission scene; read when a mission or its intro starts.
        /// </summary>
        ERegion m_currentRegion;

        #endregion


    }
}
