/*
 * Drives the in-game objective tracker panel. It queues primary objective IDs handed in through
 * ChangePhase, shows one at a time, and opens, holds and closes the panel through coroutines that
 * play the Unity animations and NGUI tweens. UpdateTracker is the central step: it advances the
 * panel state and the objective status-change state, looks up the current objective's data from
 * the mission tracker, writes texts and modifier rows, and decides whether to reopen the panel or
 * switch the checkbox marker. After the first objective, a finished objective is marked fulfilled
 * or failed while the panel is closed, and the next queued ID is dequeued only once that marker
 * transition has completed. Init must run before use so the tweener fields are filled, and audio
 * handles exist only while the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using SharedBaseLib.Core;
using SolraDor.Utils;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Ingame.Implementation;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.Network.Missions.Mission.Data;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    using Animation = UnityEngine.Animation;
    public class UIObjectiveTrackerBehaviour : UIBaseBehaviour
    {
        /// <summary>
        /// Progress of the checkbox marker for a finished objective. StateChangeStarted is set when
        /// the marker is switched while the panel is closed, and StateChangeCompleted once the
        /// check-box animation has stopped and the delay has run out. UpdateTracker resets it to
        /// None when it dequeues the next objective. StartStateChange is set only when mission end
        /// forces the tracker open.
        /// </summary>
        public enum EObjectiveStatusChangeState
        {
            None = 0,
            StartStateChange,
            StateChangeStarted,
            StateChangeCompleted
        }

        /// <summary>
        /// Panel visibility as driven by the coroutines. None means no objective has been shown
        /// since Init, which lets UpdateTracker dequeue the first objective without waiting for a
        /// close.
        /// </summary>
        public enum ETrackerState
        {
            None,
            Opening,
            Open,
            Closing,
            Closed
        }

        public delegate void TapTracker();

        /// <summary>
        /// Delay in seconds, on the scaled Time.time clock, between switching the marker and
        /// letting the status change count as completed.
        /// </summary>
        private const float m_transissionTime = 2.5f;

        /// <summary>
        /// Seconds the panel stays open before closing itself in normal play. The shorter switching
        /// time applies while objectives are being changed or after the mission has ended.
        /// </summary>
        public float DisplayTime = 5f;
        public float SwitchingMissionDisplayTime = 1.5f;

        /// <summary>
        /// Invoked by OnTapIcon before the panel opens, and only when taps are accepted.
        /// </summary>
        public TapTracker OnTapTracker;

        public Animation TrackerAnimation;

        public Animation CheckBoxAnimation;

        public UISprite ObjectiveIcon;

        public UIToggle ObjectivStatusBox;

        public UISprite BoxMarker;

        public UILabel MainObjectiveText;

        public UIAlignmentBox ModifiersChildContainer;

        public UIWidget ModifiersWidget;

        public UIWidget ModifierListWidget;

        public UIObjectiveModifier[] ObjectiveModifiers;

        public UIWidget QuickInfoContainer;

        public UILabel QuickInfoText;

        /// <summary>
        /// A value of -1 means no primary objective is shown. UpdateTracker sets it from the queue.
        /// </summary>
        private long m_currentPrimaryObjectiveID = -1;
        /// <summary>
        /// Phase IDs waiting to be shown. ChangePhase never enqueues an ID that is current or
        /// already queued.
        /// </summary>
        private readonly BBQueue<long> m_primaryObjectivesToBeShownQueue = new BBQueue<long>();
        private ETrackerState m_currentState;

        private EObjectiveStatusChangeState m_objectiveStatusChangeState;

        /// <summary>
        /// Real time the panel has been held open. Open resets it, so a repeated open during the
        /// hold restarts the countdown.
        /// </summary>
        private float m_elapsedWaitingTime = 0;
        /// <summary>
        /// True from the start of AnimateOpen until AnimateClose finishes, so it also covers the
        /// hold. Open reads it to avoid starting a second open sequence.
        /// </summary>
        private bool m_isAnimating = false;
        /// <summary>
        /// Collects modifier show/hide changes while the panel may be closed; the next open applies
        /// it and clears it.
        /// </summary>
        private bool m_repositionModifierListOnOpen = false;
        /// <summary>
        /// Starts true so the first open animates the modifier list. After that only the
        /// ModifierHash setter changes it.
        /// </summary>
        private bool m_modifiersHaveChanged = true;

        private UITweener m_modifiersScaleTweener;
        private UITweener m_quickInfoAlphaTweener;
        private UITweener m_modifiersFadingTweener;

        /// <summary>
        /// Holds the Time.time at which a started marker transition may count as completed, not the
        /// time it started.
        /// </summary>
        private float m_transissionStartTime;

        /// <summary>
        /// Set by the forced UpdateTracker call at mission end. It blocks taps and shortens the
        /// hold time.
        /// </summary>
        private bool m_hasMissionEnded;
        /// <summary>
        /// Set through SetPaused. While true, Update uses normal animation speed and scaled tweens.
        /// </summary>
        private bool m_isPaused;
        private IAudioHandle m_audioOpen;
        private IAudioHandle m_audioClose;

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType { get { return UIScreenWidgetManager.EUiScreenWidget.ObjectiveTracker; } }

        public ETrackerState CurrentTrackerOpenState
        {
            get { return m_currentState; }
        }

        /// <summary>
        /// True from ChangePhase until the queue of objectives has been drained. While it is set,
        /// taps are ignored and the panel holds for the shorter switching time.
        /// </summary>
        public bool IsChangingObjective
        {
            get;
            private set;
        }

        private bool HasNewObjectiveInQueue
        {
            get { return m_primaryObjectivesToBeShownQueue.Count != 0; }
        }

        /// <summary>
        /// True when the visible objectives need a modifier row: more than one objective, or a
        /// single one with a secondary description.
        /// </summary>
        private bool HasModifiers
        {
            get;
            set;
        }

        /// <summary>
        /// Remembers the previous fulfilled result of the primary objective, so a change to
        /// fulfilled is detected once, as an edge.
        /// </summary>
        private bool HasMainObjectiveBeenFulfilled
        {
            get;
            set;
        }

        /// <summary>
        /// Queues a new phase unless it is current or already waiting, so repeated calls with the
        /// same ID play no sound and change nothing. The modifier hash is stored before queuing, so
        /// m_modifiersHaveChanged reflects this phase when the panel next animates. UpdateTracker
        /// then starts closing an open panel, or dequeues at once if nothing has been shown yet.
        /// </summary>
        public void ChangePhase(long _phaseID, int _modifierHash)
        {
            if (m_currentPrimaryObjectiveID != _phaseID
                && !m_primaryObjectivesToBeShownQueue.Contains(_phaseID))
            {
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_mission_update);
                ModifierHash = _modifierHash;
                m_primaryObjectivesToBeShownQueue.Enqueue(_phaseID);
                IsChangingObjective = true;
                HasMainObjectiveBeenFulfilled = false;
                UpdateTracker(false);
            }
        }

        private int m_modifierHash;
        /// <summary>
        /// Setting clears m_modifiersHaveChanged and sets it again only for a different value.
        /// Reassigning the same hash, for example 42 after 42, marks the modifiers as unchanged, so
        /// their tweens are skipped.
        /// </summary>
        public int ModifierHash
        {
            get { return m_modifierHash; }
            set
            {
                m_modifiersHaveChanged = false;
                if (m_modifierHash != value)
                {
                    m_modifierHash = value;
                    m_modifiersHaveChanged = true;
                }
            }
        }

        /// <summary>
        /// Adjusts animation playback every frame from the Timer's scale and the pause flag. It
        /// reads the three tweener fields, so Init must have filled them before the first frame.
        /// </summary>
        public void Update()
        {
            if (Timer.Instance.timeScale > 0 && !m_isPaused)
            {
                // Speed is the inverse of the scale: a scale of 0.5 gives speed 2, and a scale of
                // 2 gives speed 0.5. The > 0 check above keeps this from dividing by zero.
                foreach (AnimationState anim in TrackerAnimation)
                {
                    anim.speed = 1.0f / Timer.Instance.timeScale;
                }
                foreach (AnimationState anim in CheckBoxAnimation)
                {
                    anim.speed = 1.0f / Timer.Instance.timeScale;
                }

                m_modifiersScaleTweener.ignoreTimeScale = true;
                m_quickInfoAlphaTweener.ignoreTimeScale = true;
                m_modifiersFadingTweener.ignoreTimeScale = true;
            }
            else
            {
                // With a zero scale or a manual pause, animations run at normal speed and the
                // tweeners follow scaled time again.
                foreach (AnimationState anim in TrackerAnimation)
                {
                    anim.speed = 1;
                }
                foreach (AnimationState anim in CheckBoxAnimation)
                {
                    anim.speed = 1;
                }

                m_modifiersScaleTweener.ignoreTimeScale = false;
                m_quickInfoAlphaTweener.ignoreTimeScale = false;
                m_modifiersFadingTweener.ignoreTimeScale = false;
            }
        }

        /// <summary>
        /// Advances the tracker after a phase change, a status change or mission end, and refreshes
        /// the shown data. It does nothing while the object is inactive, so calls made then are
        /// dropped rather than deferred.
        /// </summary>
        public void UpdateTracker(bool _missionEndedForceOpen = false)
        {
            if (gameObject.activeInHierarchy == false)
            {
                return;
            }
            bool hasStateChanged = false;
            // Mission end overrides the queue handling: the panel is reopened whatever its state,
            // and the status change restarts.
            if (_missionEndedForceOpen)
            {
                hasStateChanged = true;
                m_elapsedWaitingTime = 0;
                m_hasMissionEnded = true;
                m_objectiveStatusChangeState = EObjectiveStatusChangeState.StartStateChange;
            }
            else if (IsChangingObjective)
            {
                // Opening and Closing are not handled here. The running coroutine must finish
                // before a later call can move the change along.
                switch (m_currentState)
                {
                    // An open panel is closed first. AnimateClose gets false, so the modifier
                    // tweens are not reversed.
                    case ETrackerState.Open:
                        switch (m_objectiveStatusChangeState)
                        {
                            case EObjectiveStatusChangeState.None:
                            case EObjectiveStatusChangeState.StateChangeCompleted:
                                StopAllCoroutines();
                                StartCoroutine(AnimateClose(false));
                                break;
                        }
                        break;

                    case ETrackerState.Closed:
                        switch (m_objectiveStatusChangeState)
                        {
                            case EObjectiveStatusChangeState.None:
                            case EObjectiveStatusChangeState.StartStateChange:
                                break;

                            // The next objective is dequeued only after the marker transition has
                            // completed, and the marker is reset to unset for it.
                            // IsChangingObjective stays true only if more IDs are still waiting.
                            case EObjectiveStatusChangeState.StateChangeCompleted:
                                m_objectiveStatusChangeState = EObjectiveStatusChangeState.None;
                                if (HasNewObjectiveInQueue)
                                {
                                    m_currentPrimaryObjectiveID = m_primaryObjectivesToBeShownQueue.Dequeue();
                                    SetObjectiveMarkerImage(global::Mission.EProgressState.NotStarted);
                                    hasStateChanged = true;
                                }
                                IsChangingObjective = HasNewObjectiveInQueue;
                                break;
                        }
                        break;
						
                    // First objective since Init: it is shown at once, with no close and no marker
                    // transition.
                    case ETrackerState.None:
                        if (HasNewObjectiveInQueue)
                        {
                            m_currentPrimaryObjectiveID = m_primaryObjectivesToBeShownQueue.Dequeue();
                            IsChangingObjective = HasNewObjectiveInQueue;
                            hasStateChanged = true;
                        }
                        break;
                }
            }

            // The data is looked up even when nothing changed, so each call also refreshes texts,
            // modifiers and the marker logic. When the lookup returns null, nothing below runs.
            Mission.Mission.MissionTracker.ObjectiveData objectiveData = MissionManager.Instance.MissionTracker.GetObjectiveData(m_currentPrimaryObjectiveID);
            if (objectiveData != null)
            {
                List<IObjectiveBase> visibleObjectives = objectiveData.GetVisibleObjectives();
                // Example: a single visible objective with an empty secondary description gives
                // false and hides the modifiers. Two objectives, or one with a secondary text,
                // give true.
                HasModifiers = (visibleObjectives != null && visibleObjectives.Count > 0 && (visibleObjectives.Count > 1 || string.IsNullOrEmpty(visibleObjectives[0].SecondaryDescription) == false));
                ModifiersWidget.alpha = HasModifiers ? 1 : 0;

                // StartCoroutine runs the open sequence up to its first wait right away, so the
                // state is already Opening when UpdateData runs below.
                if (hasStateChanged)
                {
                    Open(true);
                }

                UpdateData(visibleObjectives);

                if (visibleObjectives != null && visibleObjectives.Count > 0)
                {
                    // The icon follows the first visible objective, which is the primary one.
                    SetObjectiveIcon(visibleObjectives[0].ObjectiveData.TrackerIcon);
                }
            }
        }

        private void SetObjectiveIcon(AcierProtocol.EObjectiveType _objectiveType)
        {
            UIMissionUtil.UpdateMissionIconByMissionObjectiveType(ObjectiveIcon, _objectiveType, false, null);
        }

        /// <summary>
        /// Resets all tracking state for a fresh mission and fetches the tweeners from their
        /// widgets. Update, AnimateOpen and AnimateClose use these tweeners without null checks.
        /// </summary>
        public void Init()
        {
            m_hasMissionEnded = false;
            m_isAnimating = false;
            m_currentPrimaryObjectiveID = -1;
            m_primaryObjectivesToBeShownQueue.Clear();
            m_currentState = ETrackerState.None;
            m_objectiveStatusChangeState = EObjectiveStatusChangeState.None;
            this.SetObjectiveMarkerImage(global::Mission.EProgressState.NotStarted);

            if (this.ModifiersWidget != null)
            {
                this.m_modifiersScaleTweener = this.ModifiersWidget.GetComponent<TweenScale>();
                // The fading tweener comes from ModifierListWidget, but it is fetched only when
                // ModifiersWidget is set.
                this.m_modifiersFadingTweener = this.ModifierListWidget.GetComponent<TweenAlpha>();
            }

            if (this.QuickInfoContainer != null)
            {
                this.m_quickInfoAlphaTweener = this.QuickInfoContainer.GetComponent<TweenAlpha>();
            }
        }

        /// <summary>
        /// Pause-state handler registered in Awake. NothingActive rewinds the extra tween and hides
        /// effects, ManuallyPaused rewinds it in reverse, and other states are ignored.
        /// </summary>
        private void OnScaleChanged(Timer.EPauseState _pauseReason)
        {
            switch (_pauseReason)
            {
                case Timer.EPauseState.NothingActive :
                    SeekToEnd(false);
                    break;
                case Timer.EPauseState.ManuallyPaused :
                    SeekToEnd(true);
                    break;
            }
        }

        /// <summary>
        /// Plays the extra alpha tween in the chosen direction, then rewinds and disables it at
        /// once, so only its reset state remains. Hiding also stops and clears every particle
        /// effect below this object.
        /// </summary>
        private void SeekToEnd(bool _show)
        {
            if (!_show)
            {
                AdditionalAlphaTweaner.PlayForward();
                AdditionalAlphaTweaner.ResetToBeginning();
                AdditionalAlphaTweaner.enabled = false;
            }
            else
            {
                AdditionalAlphaTweaner.PlayReverse();
                AdditionalAlphaTweaner.ResetToBeginning();
                AdditionalAlphaTweaner.enabled = false;
            }

            
            if (_show == false)
            {
                ParticleEmitter[] particleEmitter = gameObject.GetComponentsInChildren<ParticleEmitter>();
                foreach (ParticleEmitter emitterObject in particleEmitter)
                {
                    emitterObject.emit = false;
                    emitterObject.ClearParticles();
                }

                ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem emitterObject in particleSystems)
                {
                    emitterObject.Stop();
                    emitterObject.Clear(true);
                }
            }
        }

        /// <summary>
        /// Created on first access on the parent object, fading from 0 to 1, and then cached. It
        /// requires this transform to have a parent.
        /// </summary>
        public BBTweenAlpha AdditionalAlphaTweaner
        {
            get
            {
                if (m_additionalAlphaTweaner != null)
                {
                    return m_additionalAlphaTweaner;
                }

                BBTweenAlpha bbTweenAlpha = m_additionalAlphaTweaner = transform.parent.gameObject.AddComponent<BBTweenAlpha>();

                bbTweenAlpha.from = 0;
                bbTweenAlpha.to = 1;

                return bbTweenAlpha;
            }
        }

        /// <summary>
        /// Kill objectives count as force-open: in UpdateTrackerData, a changed description on the
        /// same objective ID marks the tracker changed so it reopens.
        /// </summary>
        public bool IsObjectiveForceOpenType(IObjectiveBase _baseData)
        {
            return _baseData is ObjectiveKill || _baseData is ObjectiveKillEnemyType;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Stops the animations before deactivating. Deactivation then runs OnDisable, which clears
        /// m_isAnimating and releases audio, while m_currentState keeps its last value.
        /// </summary>
        public void Exclude()
        {
            CancelAnimation();
            gameObject.SetActive(false);
        }

        private void CancelAnimation()
        {
            StopAllCoroutines();
            TrackerAnimation.Stop();
            CheckBoxAnimation.Stop();
        }

        /// <summary>
        /// Taps do nothing while objectives are switching or after mission end. Otherwise the
        /// callback runs and the panel opens without a content change.
        /// </summary>
        public void OnTapIcon()
        {
            if (IsChangingObjective || m_hasMissionEnded)
            {
                return;
            }
            if (OnTapTracker != null)
            {
                OnTapTracker();
            }
            Open(false);
        }

        public void SetPaused(bool _isPaused)
        {
            m_isPaused = _isPaused;
        }

        private BBTweenAlpha m_additionalAlphaTweaner;

        /// <summary>
        /// Subscribes for the object's whole lifetime; OnDestroy removes the handler.
        /// </summary>
        private void Awake()
        {
            Timer.Instance.OnPauseChanged += OnScaleChanged;
        }

        /// <summary>
        /// Creates and preloads the open and close sounds only if they are missing, since OnDisable
        /// releases and nulls them.
        /// </summary>
        private void OnEnable()
        {
            if (m_audioOpen == null)
            {
                m_audioOpen = AudioManager.Instance.CreateHandle(Singleton<AudioGameIds>.Instance.ac_sfx_ui_mission_info_open, ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadCurrent);
                m_audioOpen.Load();
            }
            if (m_audioClose == null)
            {
                m_audioClose = AudioManager.Instance.CreateHandle(Singleton<AudioGameIds>.Instance.ac_sfx_ui_mission_info_close, ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadCurrent);
                m_audioClose.Load();
            }
        }

        private void OnDisable()
        {
            m_isAnimating = false;

            if (m_audioOpen != null)
            {
                m_audioOpen.UnloadAllNowOrOnDone();
                m_audioOpen = null;
            }
            if (m_audioClose != null)
            {
                m_audioClose.UnloadAllNowOrOnDone();
                m_audioClose = null;
            }

            // Stops and empties the emitters and particle systems in children, as SeekToEnd(false)
            // does.
            ParticleEmitter[] particleEmitter = gameObject.GetComponentsInChildren<ParticleEmitter>();
            foreach (ParticleEmitter emitterObject in particleEmitter)
            {
                emitterObject.emit = false;
                emitterObject.ClearParticles();
            }

            ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem emitterObject in particleSystems)
            {
                emitterObject.Stop();
                emitterObject.Clear(true);
            }
        }

        private void OnDestroy()
        {
            Timer.Instance.OnPauseChanged -= OnScaleChanged;
        }

        /// <summary>
        /// Starts an open, hold and close sequence. Each call resets the hold countdown. A call
        /// during closing stops it and reopens, while a call during opening or holding only extends
        /// the hold. Example: tapping after 4 of 5 seconds open gives another full 5 seconds.
        /// </summary>
        private void Open(bool _dataUpdate)
        {
            if (gameObject.activeInHierarchy == false)
            {
                return;
            }

            m_elapsedWaitingTime = 0;
            if (m_currentState == ETrackerState.Closing)
            {
                StopAllCoroutines();
            }
            else if (m_isAnimating)
            {
                return;
            }

            StartCoroutine(AnimateOpenAutoClose(_dataUpdate));
        }

        /// <summary>
        /// Content counts as changed only for data-driven opens while objectives are switching. The
        /// same flag goes to the close, so modifier tweens are reversed only in that case.
        /// </summary>
        private IEnumerator AnimateOpenAutoClose(bool _dataUpdate)
        {
            bool contentChanged = _dataUpdate && IsChangingObjective;
            yield return StartCoroutine(AnimateOpen(contentChanged));

            m_elapsedWaitingTime = 0;
            // The limit is re-evaluated each frame, so mission end or a new objective during the
            // hold cuts it to SwitchingMissionDisplayTime. RealTime.deltaTime is NGUI's unscaled
            // frame time, so the hold does not depend on the scale.
            while (m_elapsedWaitingTime < ((!m_hasMissionEnded && !IsChangingObjective)
                       ? DisplayTime
                       : SwitchingMissionDisplayTime))
            {
                m_elapsedWaitingTime += RealTime.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            yield return StartCoroutine(AnimateClose(contentChanged));
        }

        /// <summary>
        /// Marks the panel Opening, plays the open sound and hides quick info. It then waits for
        /// the appear animation and, when the modifiers changed, for their fade-in, before setting
        /// Open. m_isAnimating is left true for the hold and the close.
        /// </summary>
        private IEnumerator AnimateOpen(bool _contentChanged)
        {
            m_isAnimating = true;
            m_currentState = ETrackerState.Opening;
            if (m_audioOpen != null)
            {
                m_audioOpen.Load();
                m_audioOpen.Play(false);
            }

            this.m_quickInfoAlphaTweener.enabled = false;
            QuickInfoContainer.alpha = 0f;

            if (this.m_modifiersHaveChanged)
            {
                // For an ordinary open with changed modifiers, PlayForward followed by
                // ResetToBeginning sets both tweens forward at their start. Disabling them holds
                // them there until the appear animation ends.
                if (!_contentChanged)
                {
                    this.m_modifiersScaleTweener.PlayForward();
                    this.m_modifiersScaleTweener.ResetToBeginning();
                    this.m_modifiersScaleTweener.enabled = false;

                    this.m_modifiersFadingTweener.PlayForward();
                    this.m_modifiersFadingTweener.ResetToBeginning();
                    this.m_modifiersFadingTweener.enabled = false;
                }
            }

            TrackerAnimation.Play("misson_appear");
            // Polls every 0.1 seconds of unscaled time until the Unity animation stops.
            while (TrackerAnimation.isPlaying)
            {
                yield return StartCoroutine(Timer.WaitForSecondsUnscaled(0.1f));
            }

            this.m_modifiersScaleTweener.enabled = true;
            this.m_modifiersScaleTweener.PlayForward();

            if (this.m_modifiersHaveChanged && this.HasModifiers)
            {
                this.m_modifiersFadingTweener.PlayForward();

                // Waits until the NGUI tweener turns itself off at the end of its run.
                while (this.m_modifiersFadingTweener.enabled)
                {
                    yield return StartCoroutine(Timer.WaitForSecondsUnscaled(0.1f));
                }
            }

            // Applies the reposition collected by UpdateTrackerBehaviour and clears it.
            ModifiersChildContainer.RepositionNow = m_repositionModifierListOnOpen;
            m_repositionModifierListOnOpen = false;
            m_currentState = ETrackerState.Open;
        }

        /// <summary>
        /// Marks Closing and plays the close sound. It reverses the modifier tweens only for
        /// changed content with changed modifiers. It then plays the disappear animation while
        /// restarting the quick-info fade, and ends in Closed with m_isAnimating cleared.
        /// </summary>
        private IEnumerator AnimateClose(bool _contentChanged)
        {
            m_currentState = ETrackerState.Closing;
            if (m_audioClose != null)
            {
                m_audioClose.Load();
                m_audioClose.Play(false);
            }

            if (this.m_modifiersHaveChanged)
            {
                if (_contentChanged)
                {
                    this.m_modifiersScaleTweener.PlayReverse();
                    this.m_modifiersFadingTweener.PlayReverse();
                    if (this.HasModifiers)
                    {
                        while (this.m_modifiersFadingTweener.enabled)
                        {
                            yield return StartCoroutine(Timer.WaitForSecondsUnscaled(0.1f));
                        }
                    }
                }
            }

            TrackerAnimation.Play("mission_disappear");

            // The quick-info fade runs alongside the disappear animation instead of waiting for
            // it.
            this.m_quickInfoAlphaTweener.ResetToBeginning();
            this.m_quickInfoAlphaTweener.PlayForward();

            while (TrackerAnimation.isPlaying)
            {
                yield return StartCoroutine(Timer.WaitForSecondsUnscaled(0.1f));
            }

            m_currentState = ETrackerState.Closed;
            m_isAnimating = false;
        }

        /// <summary>
        /// A null or empty list hides the whole tracker and marks the status change completed.
        /// Otherwise the data is written first and then acted on.
        /// </summary>
        private void UpdateData(List<IObjectiveBase> _objectiveData)
        {
            if (_objectiveData == null || _objectiveData.Count <= 0)
            {
                Exclude();
                m_objectiveStatusChangeState = EObjectiveStatusChangeState.StateChangeCompleted;
            }
            else
            {
                bool hasModifiersVisibilityChanged = false;
                bool hasAnyModifierFailed = false;
                bool hasAllMissionSucceeded = false;
                bool hasTrackerChanged = false;
                UpdateTrackerData(_objectiveData, ref hasModifiersVisibilityChanged, ref hasAllMissionSucceeded, ref hasAnyModifierFailed, ref hasTrackerChanged);
                UpdateTrackerBehaviour(hasModifiersVisibilityChanged, hasAllMissionSucceeded, hasAnyModifierFailed, hasTrackerChanged);
            }
        }

        /// <summary>
        /// Fills the main texts and modifier rows from the list, whose element 0 is the primary
        /// objective. Through the ref flags it reports whether all required objectives succeeded,
        /// any failed, any row was shown or hidden, and whether the content changed enough to
        /// reopen.
        /// </summary>
        private void UpdateTrackerData(List<IObjectiveBase> _objectiveData, ref bool _hasModifiersVisibilityChanged, ref bool _hasAllMissionSucceeded, ref bool _hasAnyModifierFailed, ref bool _hasTrackerChanged)
        {
            IObjectiveBase primaryObjectiveData = _objectiveData[0];
            MainObjectiveText.text = primaryObjectiveData.Description;
            QuickInfoText.text = primaryObjectiveData.ShortDescription;

            _hasAllMissionSucceeded = primaryObjectiveData.Result == global::Mission.EObjectiveResult.Fulfilled;
            _hasAnyModifierFailed = primaryObjectiveData.Result == global::Mission.EObjectiveResult.Failed;

            // Edge detection: only the change to fulfilled marks the tracker changed, not every
            // call while it stays fulfilled.
            if (HasMainObjectiveBeenFulfilled == false && _hasAllMissionSucceeded)
            {
                _hasTrackerChanged = true;
            }
            HasMainObjectiveBeenFulfilled = _hasAllMissionSucceeded;

            // At mission end, a failed mission counts as failure even when the primary objective
            // itself has not failed.
            if (m_hasMissionEnded)
            {
                _hasAnyModifierFailed |= (MissionManager.Instance.MissionState == global::Mission.EMissionState.Failed);
            }

            int uiModifierCounter = 0;

            // The primary's secondary text takes modifier slot 0 with ID -1, which shifts the
            // listed objectives one slot down.
            bool showSecondaryProgressText = !string.IsNullOrEmpty(primaryObjectiveData.SecondaryDescription);
            if (showSecondaryProgressText)
            {
                ++uiModifierCounter;
                UIObjectiveModifier firstModifier = ObjectiveModifiers[0];
                firstModifier.UpdateData(primaryObjectiveData.SecondaryDescription
                                         , -1
                                         , primaryObjectiveData.Result == global::Mission.EObjectiveResult.Failed && m_currentState == ETrackerState.Open);
            }

            const int objectiveDataStartIndex = 1;  // index zero contains primary objective that is already processed in previous steps.

            for (int modifierIndex = uiModifierCounter; modifierIndex < ObjectiveModifiers.Length; modifierIndex++)
            {
                UIObjectiveModifier uiModifier = ObjectiveModifiers[modifierIndex];
                // Example with three slots. With a secondary text, slot 1 maps to element 1 and
                // slot 2 to element 2. Without one, slot 0 maps to element 1 and slot 2 to element
                // 3, which is hidden when the list has only three entries.
                int objectiveDataIndex = modifierIndex - uiModifierCounter + objectiveDataStartIndex;
                if (_objectiveData.Count > objectiveDataIndex)
                {
                    IObjectiveBase currentObjectiveBase = _objectiveData[objectiveDataIndex];
                    ObjectiveBaseData currentObjectiveData = currentObjectiveBase.ObjectiveData;
                    // If the primary had no short description, the first listed objective that has
                    // one supplies the quick info.
                    if (QuickInfoText.text.Length == 0)
                    {
                        QuickInfoText.text = currentObjectiveBase.ShortDescription;
                    }
                    else if (IsObjectiveForceOpenType(currentObjectiveBase)
                             && currentObjectiveData.ID == uiModifier.LastDataFromObjectiveId
                             && uiModifier.ModifierText.text != currentObjectiveBase.Description)
                    {
                        _hasTrackerChanged = true;
                    }

                    bool hasModifierFailed = currentObjectiveBase.Result == global::Mission.EObjectiveResult.Failed;

                    // A slot that is inactive before being filled counts as a visibility change.
                    _hasModifiersVisibilityChanged |= uiModifier.IsActive == false;

                    // Optional objectives do not affect the overall success or failure flags.
                    if (currentObjectiveData.IsOptionalObjective == false)
                    {
                        _hasAllMissionSucceeded = _hasAllMissionSucceeded && currentObjectiveBase.Result == global::Mission.EObjectiveResult.Fulfilled;
                        _hasAnyModifierFailed = _hasAnyModifierFailed || hasModifierFailed;
                    }
                    // The row receives the failure flag only while the panel is Open. The row's
                    // return value also marks the tracker changed.
                    _hasTrackerChanged |= uiModifier.UpdateData(currentObjectiveBase.Description
                                                                , currentObjectiveData.ID
                                                                , hasModifierFailed && m_currentState == ETrackerState.Open);
                }
                else
                {
                    // Unused slots are hidden, and one that was active counts as a visibility
                    // change.
                    _hasModifiersVisibilityChanged |= uiModifier.IsActive;
                    uiModifier.Hide();
                }
            }
        }

        /// <summary>
        /// Acts on the collected flags: it hides empty quick info, shows or hides the modifier
        /// container, and runs the marker part of the status-change state.
        /// </summary>
        private void UpdateTrackerBehaviour(bool _hasModifiersVisibilityChanged, bool _hasAllMissionSucceeded, bool _hasAnyModifierFailed, bool _hasTrackerChanged)
        {
            if (QuickInfoText.text.Length == 0)
            {
                QuickInfoContainer.alpha = 0f;
            }

            ModifiersChildContainer.gameObject.SetActive(HasModifiers);

            m_repositionModifierListOnOpen |= _hasModifiersVisibilityChanged;
            
            if (m_objectiveStatusChangeState != EObjectiveStatusChangeState.StateChangeStarted)
            {
                // A finished objective ends the switching unless more IDs are waiting. The marker
                // is set only while the panel is Closed; in other states nothing is set here.
                // Failure wins when both flags are set.
                if (_hasAllMissionSucceeded || _hasAnyModifierFailed)
                {
                    IsChangingObjective = HasNewObjectiveInQueue;

                    if (m_currentState == ETrackerState.Closed)
                    {
                        global::Mission.EProgressState progress = global::Mission.EProgressState.Fulfilled;
                        if (_hasAnyModifierFailed)
                        {
                            progress = global::Mission.EProgressState.Failed;
                        }
                        SetObjectiveMarkerImage(progress);
                        // Example: switched at Time.time 10, the change may complete from 12.5 on.
                        m_transissionStartTime = Time.time + m_transissionTime;
                        m_objectiveStatusChangeState = EObjectiveStatusChangeState.StateChangeStarted;
                    }
                }
                else if (_hasTrackerChanged && !IsChangingObjective)
                {
                    Open(false);
                }
            }
            else if (m_objectiveStatusChangeState == EObjectiveStatusChangeState.StateChangeStarted 
                     && !CheckBoxAnimation.isPlaying 
                     && m_transissionStartTime <= Time.time)
            {
                m_objectiveStatusChangeState = EObjectiveStatusChangeState.StateChangeCompleted;
            }
        }

        /// <summary>
        /// Fulfilled and Failed show the matching checkbox sprite, play its sound and play the set
        /// animation. Every other state hides the marker, plays unset and sets its alpha to zero.
        /// </summary>
        private void SetObjectiveMarkerImage(global::Mission.EProgressState _progress)
        {
            bool show = true;
            string sprite = string.Empty;
            switch (_progress)
            {
                case global::Mission.EProgressState.Fulfilled:
                    {
                        sprite = "hud_Checkbox_true";
                        Assets.Scripts.Audio.AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_mission_objective_success);
                    }
                    break;
                case global::Mission.EProgressState.Failed:
                    {
                        sprite = "hud_Checkbox_false";
                        Assets.Scripts.Audio.AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_mission_objective_fail);
                    }
                    break;
                default:
                    show = false;
                    break;
            }

            BoxMarker.enabled = show;
            if (show)
            {
                BoxMarker.spriteName = sprite;
                CheckBoxAnimation.Play("set");
            }
            else
            {
                CheckBoxAnimation.Play("unset");
                BoxMarker.alpha = 0;
            }
        }
    }
}
