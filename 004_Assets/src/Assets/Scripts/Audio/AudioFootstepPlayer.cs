/*
 * Plays the player's footstep sounds when the animator raises footstep events. The sound is chosen
 * by the player's current floor type (ground or roof) and by the kind of step the event carries.
 * Awake registers this component for animator events and builds a table of handles for each floor
 * and step kind. Update watches the player's floor type and, when it changes to a valid one,
 * unloads the old floor's table handles and loads the new floor's. Playback does not use that
 * table: each event takes an idle handle for the same controller from a separate pool, or creates
 * one and adds it to the pool.
 */
using Database;

namespace Assets.Scripts.Audio
{
    using System.Collections.Generic;

    using Assets.Scripts.Mission.Logic;
    using static Assets.Scripts.Mission.Logic.StateMachines.PlayerMain;

    using Database;

    using SolraDor;
    using SolraDor.Debug;
    using SolraDor.Utils;

    using UnityEngine;

    using SharedBaseLib.Core;

    public class AudioFootstepPlayer : MonoBehaviour, IAnimatorEventListener
    {
        /// <summary>
        /// Values start at 0 and are used as the inner dictionary keys in FillHandles.
        /// </summary>
        public enum EFootstepType
        {
            Crouch = 0,
            Walk,
            Run,
            Sprint,
            Slide,
            Stop
        }

        /// <summary>
        /// Starts as default(EFloorType) and changes only in Update, when the player's floor
        /// differs and is not Invalid.
        /// </summary>
        private EFloorType m_currentFloorType;

        /// <summary>
        /// Playback pool, which only grows in the shown code. A handle is reused only when its
        /// controller id matches and it is not playing.
        /// </summary>
        private readonly List<IAudioHandle> m_playHandles = new List<IAudioHandle>();

        /// <summary>
        /// The outer index is (int)EFloorType and the inner key is (int)EFootstepType. FillHandles
        /// adds exactly two dictionaries, so Ground and Roof must cast to 0 and 1.
        /// </summary>
        private List<Dictionary<int, IAudioHandle>> m_handles = new List<Dictionary<int, IAudioHandle>>();

        private AnimatorDataController m_animatorDataController;

        private void Awake()
        {
            m_animatorDataController = GetComponent<AnimatorDataController>();
            // Registering here is what makes OnAnimatorEvent get called.
            m_animatorDataController.RegisterEventListener(this);

            // The table must exist before Update first calls Load or Unload.
            FillHandles(ref m_handles);
        }

        private void OnDestroy()
        {
            m_animatorDataController.UnregisterEventListener(this);
            // Releases only the current floor's table handles, not the playback pool.
            Unload(m_currentFloorType);
        }

        private void Update()
        {
            // While the player or its main state machine is missing, the floor type stays
            // unchanged.
            if (LogicMain.PlayerEntity == null || LogicMain.PlayerEntity.PlayerCharacterStateMachines == null ||
                LogicMain.PlayerEntity.PlayerCharacterStateMachines.PlayerMain == null)
            {
                return;
            }

            EFloorType currentFloor = LogicMain.PlayerEntity.PlayerCharacterStateMachines.PlayerMain.FloorType;
            // An Invalid floor is ignored, so the last valid floor stays loaded. The old floor is
            // unloaded before m_currentFloorType is overwritten, because Unload reads the type it
            // is given.
            if (currentFloor != m_currentFloorType && currentFloor != EFloorType.Invalid)
            {
                Unload(m_currentFloorType);

                m_currentFloorType = currentFloor;
                Load(m_currentFloorType);
            }
        }

        private void Load(EFloorType _type)
        {
            if (_type == EFloorType.Invalid)
            {
                return;
            }

            Profiling.Start("AudioFootstepPlayer::Load()");

            // Indexes the list directly, so only floor types with a slot from FillHandles can
            // reach this point.
            Dictionary<int, IAudioHandle> list = m_handles[(int)_type];
            foreach (KeyValuePair<int, IAudioHandle> pair in list)
            {
                pair.Value.Load();
            }

            Profiling.Stop();
        }

        private void Unload(EFloorType _type)
        {
            // Mirrors Load, so an Invalid type never indexes the table.
            if (_type == EFloorType.Invalid)
            {
                return;
            }

            Dictionary<int, IAudioHandle> list = m_handles[(int)_type];
            foreach (KeyValuePair<int, IAudioHandle> pair in list)
            {
                pair.Value.UnloadAllNowOrOnDone();
            }
        }

        /// <summary>
        /// Returns null for an Invalid floor, or when GetAudioControllerGameId finds no valid
        /// controller for the pair.
        /// </summary>
        private IAudioHandle GetHandle(EFloorType _type, EFootstepType _footstepType)
        {
            IAudioHandle handle = null;

            if (_type != EFloorType.Invalid)
            {
                GameID gameId = GetAudioControllerGameId(_type, _footstepType);
                if (GameID.IsValid(gameId))
                {
                    handle = CreateOrGetFreeHandle(gameId);
                }
            }

            return handle;
        }

        /// <summary>
        /// Example: Roof with Slide gives ac_sfx_step_rooftop_slide. Any floor other than Ground or
        /// Roof, or an unlisted step kind, leaves GameID.Invalid.
        /// </summary>
        private GameID GetAudioControllerGameId(EFloorType _type, EFootstepType _footstepType)
        {
            GameID controller = GameID.Invalid;
            AudioGameIds gameIds = Singleton<AudioGameIds>.Instance;

            if (_type == EFloorType.Ground)
            {
                switch (_footstepType)
                {
                    case EFootstepType.Crouch:
                        controller = gameIds.ac_sfx_step_ground_crouch;
                        break;
                    case EFootstepType.Walk:
                        controller = gameIds.ac_sfx_step_ground_walk;
                        break;
                    case EFootstepType.Run:
                        controller = gameIds.ac_sfx_step_ground_run;
                        break;
                    case EFootstepType.Sprint:
                        controller = gameIds.ac_sfx_step_ground_sprint;
                        break;
                    case EFootstepType.Slide:
                        controller = gameIds.ac_sfx_step_ground_slide;
                        break;
                    case EFootstepType.Stop:
                        controller = gameIds.ac_sfx_step_ground_stop;
                        break;
                }
            }
            else if (_type == EFloorType.Roof)
            {
                switch (_footstepType)
                {
                    case EFootstepType.Crouch:
                        controller = gameIds.ac_sfx_step_rooftop_crouch;
                        break;
                    case EFootstepType.Walk:
                        controller = gameIds.ac_sfx_step_rooftop_walk;
                        break;
                    case EFootstepType.Run:
                        controller = gameIds.ac_sfx_step_rooftop_run;
                        break;
                    case EFootstepType.Sprint:
                        controller = gameIds.ac_sfx_step_rooftop_sprint;
                        break;
                    case EFootstepType.Slide:
                        controller = gameIds.ac_sfx_step_rooftop_slide;
                        break;
                    case EFootstepType.Stop:
                        controller = gameIds.ac_sfx_step_rooftop_stop;
                        break;
                }
            }

            return controller;
        }

        /// <summary>
        /// Linear scan that returns the first idle match. Example: a second Walk step while the
        /// first is still playing finds no idle handle, so a new one is created and the pool grows.
        /// </summary>
        private IAudioHandle CreateOrGetFreeHandle(GameID _id)
        {
            if (!GameID.IsValid(_id))
            {
                return null;
            }

            for (int i = 0; i < m_playHandles.Count; i++)
            {
                IAudioHandle handle = m_playHandles[i];
                if (handle.AudioController.Id == _id && !handle.IsPlaying)
                {
                    return handle;
                }
            }

            return CreateAddHandle(_id);
        }

        private IAudioHandle CreateAddHandle(GameID _id)
        {
            // These strategies differ from the table handles' LoadAll/UnloadNone.
            ELoadStrategy loadStrategy = ELoadStrategy.LoadNext;
            EStoppedFinishedStrategy finishedStrategy = EStoppedFinishedStrategy.UnloadCurrent;
            IAudioHandle handle = AudioManager.Instance.CreateHandle(_id, loadStrategy, finishedStrategy);

            m_playHandles.Add(handle);

            return handle;
        }

        /// <summary>
        /// The initial Run is only a placeholder, overwritten when the mapping succeeds. The method
        /// returns false for every event.
        /// </summary>
        public bool OnAnimatorEvent(AnimatorEvent _e)
        {
            EFootstepType footstepType = EFootstepType.Run;

            if (AnimatorEventTypeToFootstepType(_e.Type, ref footstepType))
            {
                IAudioHandle handle = GetHandle(m_currentFloorType, footstepType);
                if (handle != null)
                {
                    // Load is called before every Play, for new and reused handles alike.
                    handle.Load();
                    handle.Play(false, null);
                }
            }

            return false;
        }

        /// <summary>
        /// Maps the six SoundFoot event types. Any other type returns false and leaves the ref
        /// value untouched.
        /// </summary>
        public static bool AnimatorEventTypeToFootstepType(AnimatorEventType _animatorEventType, ref EFootstepType _outFootstepType)
        {
            switch (_animatorEventType)
            {
                case AnimatorEventType.SoundFootCrouch:
                    _outFootstepType = EFootstepType.Crouch;
                    return true;
                case AnimatorEventType.SoundFootWalk:
                    _outFootstepType = EFootstepType.Walk;
                    return true;
                case AnimatorEventType.SoundFootRun:
                    _outFootstepType = EFootstepType.Run;
                    return true;
                case AnimatorEventType.SoundFootSprint:
                    _outFootstepType = EFootstepType.Sprint;
                    return true;
                case AnimatorEventType.SoundFootSlide:
                    _outFootstepType = EFootstepType.Slide;
                    return true;
                case AnimatorEventType.SoundFootStop:
                    _outFootstepType = EFootstepType.Stop;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Appends to the list it is given and expects it to be empty, because the floor slots are
        /// then indexed from 0. Called once from Awake.
        /// </summary>
        public static void FillHandles(ref List<Dictionary<int, IAudioHandle>> _handles)
        {
            AudioGameIds gameIds = Singleton<AudioGameIds>.Instance;
            ELoadStrategy loadStrategy = ELoadStrategy.LoadAll;
            EStoppedFinishedStrategy finishedStrategy = EStoppedFinishedStrategy.UnloadNone;

            // One dictionary per floor slot.
            _handles.Add(new BBDictionary<int, IAudioHandle>());
            _handles.Add(new BBDictionary<int, IAudioHandle>());

            // Each floor gets a handle for all six step kinds, keyed by the step kind's int value.
            int slot = (int)EFloorType.Ground;
            _handles[slot].Add((int)EFootstepType.Crouch, AudioManager.Instance.CreateHandle(gameIds.ac_sfx_step_ground_crouch, loadStrategy, finishedStrategy));
            _handles[slot].Add((int)EFootstepType.Walk, AudioManager.Instance.CreateHandle(gameIds.ac_sfx_step_ground_walk, loadStrategy, finishedStrategy));
            _handles[slot].Add((int)EFootstepType.Run, AudioManager.Instance.CreateHandle(gameIds.ac_sfx_step_ground_run, loadStrategy, finishedStrategy));
            _handles[slot].Add((int)EFootstepType.Sprint, AudioManager.Instance.CreateHandle(gameIds.ac_sfx_step_ground_sprint, loadStrategy, finishedStrategy));
            _handles[slot].Add((int)EFootstepType.Slide, AudioManager.Instance.CreateHandle(gameIds.ac_sfx_step_ground_slide, loadStrategy, finishedStrategy));
            _handles[slot].Add((int)EFootstepType.Stop, AudioManager.Instance.CreateHandle(gameIds.ac_sfx_step_ground_stop, loadStrategy, finishedStrategy));

            slot = (int)EFloorType.Roof;
            _handles[slot].Add((int)EFootstepType.Crouch, AudioManager.Instance.CreateHandle(gameIds.ac_sfx_step_rooftop_crouch, loadStrategy, finishedStrategy));
            _handles[slot].Add((int)EFootstepType.Walk, AudioManager.Instance.CreateHandle(gameIds.ac_sfx_step_rooftop_walk, loadStrategy, finishedStrategy));
            _handles[slot].Add((int)EFootstepType.Run, AudioManager.Instance.CreateHandle(gameIds.ac_sfx_step_rooftop_run, loadStrategy, finishedStrategy));
            _handles[slot].Add((int)EFootstepType.Sprint, AudioManager.Instance.CreateHandle(gameIds.ac_sfx_step_rooftop_sprint, loadStrategy, finishedStrategy));
            _handles[slot].Add((int)EFootstepType.Slide, AudioManager.Instance.CreateHandle(gameIds.ac_sfx_step_rooftop_slide, loadStrategy, finishedStrategy));
            _handles[slot].Add((int)EFootstepType.Stop, AudioManager.Instance.CreateHandle(gameIds.ac_sfx_step_rooftop_stop, loadStrategy, finishedStrategy));
        }
    }
}
