/*
 * Shared logic for the end-of-mission result screens. Init hooks up the retry, next-mission and
 * cancel-overlay buttons, and OnDestroy unhooks them. PlayMainAnimation starts the subclass's
 * named animation. UpdateScreen, called repeatedly, watches that animation to stop an Everyplay
 * recording once, show the cancel overlay and let a gamepad accept press skip ahead. Skipping
 * plays a screen flash, while OnInstantFinishAnimation jumps the main animation to its end.
 * SetOlduserProfile keeps the current assassin's data from before the mission so subclasses can
 * compare results with it.
 */
using System.Collections;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    using Animation = UnityEngine.Animation;
    public abstract class UIBaseResultBehaviour : UIBaseBehaviour
    {
        public delegate void TapHandler();

        [SerializeField] protected UIExtendedButton m_retryButton;
        [SerializeField] protected UIExtendedButton m_nextMissionButton;
        [SerializeField] protected UIExtendedLabel m_missionName;
        [SerializeField] protected Animation m_mainAnimation;
        [SerializeField] protected GameObject m_cancelAnimationOverlay;
        [SerializeField] protected UIEventTrigger m_cancelAnimationEventTrigger;
        [SerializeField] protected UIPanel m_screenFlash;
        [SerializeField] protected Animation m_flashAnimation;
        [SerializeField] protected UIOnScreenMessageBehaviour m_onScreenMessage;
        [HideInInspector] public bool IsAnimationPlaying;
        protected bool m_hasAnimationStarted;
        protected bool m_missionCompleted;
        protected MissionRootData m_missionDescription;
        private bool m_cancelAnimationTriggered;
        private bool m_everyplayRecordingWasStopped;

        public TapHandler OnRetryTapped;
        public TapHandler OnNextMissionTapped;
        public TapHandler OnReturnToAnimusTapped;

        /// <summary>
        /// Null when no current assassin existed at the time SetOlduserProfile ran.
        /// </summary>
        protected AcierProtocol.Assassin AssassinDataBeforeMissionStart { get; set; }
        
        protected abstract string GetAnimationName();
        protected abstract void UpdateMissionRelatedData();

        public virtual void UpdateScreen()
        {
            m_mainAnimation.UpdateAnimationSpeed(1.0f);
            // Counts as playing if the started animation is still running or if IsAnimationPlaying
            // was set from outside.
            bool mainAimationPlaying = (m_hasAnimationStarted && m_mainAnimation.isPlaying) || IsAnimationPlaying;

            // The flag limits the stop to once per SetMissionData call, which resets it.
            if (mainAimationPlaying && !m_everyplayRecordingWasStopped)
            {
                m_everyplayRecordingWasStopped = true;
                if (EveryplayManager.IsRecording)
                {
                    EveryplayManager.StopRecording(true);
                }
            }
            // The overlay that catches skip taps shows before the animation starts and while it
            // plays, and hides once it has finished.
            bool showCancelOverlay = !m_hasAnimationStarted || mainAimationPlaying;
            m_cancelAnimationOverlay.SetActive(showCancelOverlay);

            var inputHandler = AcierInputHandler.Instance;
            var gamepad = inputHandler.Gamepad;
            if (mainAimationPlaying && !m_cancelAnimationTriggered && gamepad.AcceptDown)
            {
                // Resetting input axes keeps the same accept press from being read again this
                // frame. The trigger flag limits gamepad skipping to once per Init.
                Input.ResetInputAxes();
                m_cancelAnimationTriggered = true;
                OnTapInstantFinishAnimation();
            }


        }


        public virtual void SetMissionData(bool _missionCompleted, MissionRootData _missionDescription)
        {
            // Points the on-screen message subsystem at this screen's message behaviour so
            // messages appear on the result screen.
            Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ScreenMessageBehaviour = m_onScreenMessage;
            m_everyplayRecordingWasStopped = false;
        }

        protected virtual void ValidateFields()
        {
        }


        protected IEnumerator PlayMainAnimation()
        {
            // Samples the first frame and waits for the end of the frame before making the panel
            // opaque, so the screen appears already in its starting pose. The clip name comes from
            // the subclass's GetAnimationName.
            m_mainAnimation.SampleAnimation(0.0f);
            yield return new WaitForEndOfFrame();

            gameObject.GetComponent<UIPanel>().alpha = 1;
            m_mainAnimation.Play(GetAnimationName());
            m_mainAnimation.Sample();
            m_hasAnimationStarted = true;
        }

        protected void OnTapRetry()
        {
            if (OnRetryTapped != null)
            {
                OnRetryTapped();
            }
                      
        }

        protected void OnTapNextMission()
        {
            if (OnNextMissionTapped != null)
            {
                OnNextMissionTapped();
            }
        }

        
        public virtual void Init()
        {
            // Resets per-run state: the on-screen message and the flash start hidden, and the
            // animation counts as not yet started.
            m_cancelAnimationTriggered = false;

            m_onScreenMessage.gameObject.SetActive(false);

            EventDelegate.Add(m_retryButton.onClick, OnTapRetry);
            EventDelegate.Add(m_nextMissionButton.onClick, OnTapNextMission);
            m_screenFlash.gameObject.SetActive(false);
            m_hasAnimationStarted = false;

            EventDelegate.Add(m_cancelAnimationEventTrigger.onClick, OnTapInstantFinishAnimation);
        }

        public virtual void SetMissionRewards(AcierProtocol.MissionReward _missionReward)
        {
        }

        public virtual void UpdatePlayerPortrait(EntityId _entityId)
        {
        }

        public void SetOlduserProfile(AcierProtocol.UserProfile _oldUserProfile)
        {
            AssassinDataBeforeMissionStart = null;

            var currentAssassin = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin;

            // The id is cast to the UI id type that GetAssassin takes.
            if (currentAssassin != null)
                AssassinDataBeforeMissionStart = _oldUserProfile.GetAssassin((UIAssasinId)currentAssassin.id);
        }

        /// <summary>
        /// Replaces the tweened base version, so visibility switches the GameObject on or off at
        /// once.
        /// </summary>
        public override void SetVisibility(bool _visible)
        {
            m_visible = _visible;
            gameObject.SetActive(_visible);
        }

        public void OnTapInstantFinishAnimation()
        {
            // Only the flash runs here. Jumping the main animation to its end is done by
            // OnInstantFinishAnimation.
            StartCoroutine(PlayInstantFinishAnimation());
        }

        private IEnumerator PlayInstantFinishAnimation()
        {
            WaitForEndOfFrame wait = new WaitForEndOfFrame();

            m_screenFlash.gameObject.SetActive(true);
            m_flashAnimation.SampleAnimation(0.0f);
            m_flashAnimation.Play();

            // The flash is advanced through UpdateAnimationSpeed each frame until it stops, and
            // then its panel is hidden again.
            while (m_flashAnimation.isPlaying)
            {
                m_flashAnimation.UpdateAnimationSpeed(1.0f);
                yield return wait;
            }

            m_screenFlash.gameObject.SetActive(false);
        }

        public void OnInstantFinishAnimation()
        {
            m_mainAnimation.Stop(GetAnimationName());
            // Sampling at 1.0 after stopping leaves the screen posed at the end of the animation.
            m_mainAnimation.SampleAnimation(1.0f);
        }
        
        protected void OnDestroy()
        {
            // Removes the handlers added in Init.
            EventDelegate.Remove(m_cancelAnimationEventTrigger.onClick, OnTapInstantFinishAnimation);
            EventDelegate.Remove(m_retryButton.onClick, OnTapRetry);
            EventDelegate.Remove(m_nextMissionButton.onClick, OnTapNextMission);
        }
    }

}
