/*
 * Shows the full-screen loading overlay around a mission and fills it from a MissionRootData. Open
 * fades the overlay in and Close fades it out through an optional tweener. UpdateScreen writes the
 * map name, mission title, briefing or debriefing text and background. Setting CurrentState
 * switches between an empty status, a loading spinner and a tap prompt that plays a completion
 * animation. ResetAnimation zeroes the timing fields, which Update then reads to advance that
 * animation and its particle system by real time. Taps on the collider raise OnTapScreen, and the
 * end of the close fade raises OnScreenClosed.
 */
using System;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State.MissionManager;
using Assets.Scripts.UI.Utils;
using UnityEngine;
using SolraDor.Utils;
using Assets.Scripts.UI.ScreenManager;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.State;

namespace Assets.Scripts.UI.LoadingScreen
{
    using Animation = UnityEngine.Animation;
    public class UILoadingScreenDetails : UIBaseBehaviour
    {
        public UITweener Tweener;
        public UITexture BackgroundTexture;
        public UITexture BackgroundTextureBlurred;
        public UIExtendedLabel MapName;
        public UIExtendedLabel MissionName;
        public UIExtendedLabel MissionDescription;
        public UIExtendedLabel LoadingStatus;
        public TweenAlpha SpinnerTweener;
        public TweenColor StatusColorTweener;
        public UISlider ProgressSlider;
        public UISprite MissionType;
        /// <summary>
        /// Parent of the MissionType icon; it is shown when a region is known and hidden by
        /// ClearElements.
        /// </summary>
        [SerializeField] private UISprite m_missionTypeContainer;

        [SerializeField]
        public Animation m_loadingCompleteEffect;
        [SerializeField]
        public ParticleSystem m_particleSystem;

        /// <summary>
        /// True from the tap prompt until Update has sampled past twice the clip length; while
        /// true, Update drives the animation and particles.
        /// </summary>
        private bool m_isPlaying;
        /// <summary>
        /// Realtime stamp of the previous Update, used to compute each frame's real delta;
        /// ResetAnimation resets it so the first delta is near zero.
        /// </summary>
        private float m_previousTimeSinceStartup;
        /// <summary>
        /// Real seconds accumulated since the completion animation was last reset.
        /// </summary>
        private float m_elapsedTime;

        /// <summary>
        /// Getter returns 0 when no slider is assigned. The setter also toggles the bar, so
        /// assigning 0 hides it and any positive value shows it.
        /// </summary>
        public float Progress
        {
            get
            {
                return ProgressSlider != null ? ProgressSlider.value : 0;
            }
            set
            {
                if (ProgressSlider != null)
                {
                    ProgressSlider.value = value;
                    ShowProgressBar(value > 0);
                }
            }
        }

        /// <summary>
        /// Status of the overlay. None clears the status text, Loading shows a spinner, and
        /// WaitForTap shows the completion effect and prompt.
        /// </summary>
        public enum EState
        {
            None,
            Loading,
            WaitForTap
        }

        private EState m_currentState;
        public EState CurrentState
        {
            get { return m_currentState; }
            set
            {
                // UpdateState runs on every assignment, even for the same value, so re-setting
                // Loading restarts the spinner fade.
                m_currentState = value;
                UpdateState();
            }
        }

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType { get { return UIScreenWidgetManager.EUiScreenWidget.LoadingScreen; } }

        /// <summary>
        /// Stays false until the open tween has reported completion, and becomes false again as
        /// soon as the state is set to None.
        /// </summary>
        public override bool FullyVisible { get { return CurrentState != EState.None && m_tweenerDone; } }

        public delegate void TapScreen();
        /// <summary>
        /// Raised from OnClick, which only receives clicks while Open has enabled the collider.
        /// </summary>
        public TapScreen OnTapScreen;

        public delegate void ScreenClosed();
        /// <summary>
        /// Raised after the close fade has deactivated the object and cleared the labels.
        /// </summary>
        public ScreenClosed OnScreenClosed;

        private bool m_tweenerDone;

        public UITexture m_abstergoLogo;

        /// <summary>
        /// Resets the animation and status before the early return, so calling Open on an already
        /// active overlay still resets the overlay and re-enables input but skips the fade.
        /// </summary>
        public void Open()
        {
            ResetAnimation();
            CurrentState = EState.Loading;

            GetComponent<Collider>().enabled = true;

            if (gameObject.activeSelf) return;
            gameObject.SetActive(true);
            if (Tweener)
            {
                m_tweenerDone = false;
                // Registered as one-shot, so the handler is dropped from onFinished after it fires
                // once.
                EventDelegate.Add(Tweener.onFinished, OnOpenTweenFinished, true);
                // Close may have left a 0.6 second delay on the tweener, so the open fade clears
                // it first.
                Tweener.delay = 0.0f;
                Tweener.PlayForward();
            }
            else
            {
                OnOpenTweenFinished();
            }
        }

        /// <summary>
        /// Input is disabled at once, but the object stays active until the reverse tween finishes,
        /// or at once when there is no tweener.
        /// </summary>
        public void Close(bool _delayed)
        {
            CurrentState = EState.None;

            GetComponent<Collider>().enabled = false;

            if (Tweener)
            {
                EventDelegate.Add(Tweener.onFinished, OnCloseTweenFinished, true);
                if (_delayed)
                {
                    // The fade-out starts 0.6 seconds late; without the flag, the delay set by the
                    // last Open (0) is used.
                    Tweener.delay = 0.6f;
                }

                Tweener.PlayReverse();
            }
            else
            {
                OnCloseTweenFinished();
            }
        }

        /// <summary>
        /// With no mission, the labels are cleared, the first region of EEra.Abstergo supplies the
        /// background, and m_abstergoLogo is made fully opaque.
        /// </summary>
        public void UpdateScreen(MissionRootData _missionDesc, bool _isElite, bool _isLeavingGame)
        {
            if (_missionDesc == null)
            {
                ClearElements();
                SetDefaultBackground();
                m_abstergoLogo.alpha = 1;
            }
            else
            {
                UpdateElements(_missionDesc, _isElite, _isLeavingGame);
            }
        }

        private void OnClick()
        {
            if(OnTapScreen != null) OnTapScreen();
        }

        private void OnOpenTweenFinished()
        {
            m_tweenerDone = true;
        }

        /// <summary>
        /// Deactivation comes before ClearElements and the callback, so listeners see an already
        /// hidden, emptied overlay.
        /// </summary>
        private void OnCloseTweenFinished()
        {
            gameObject.SetActive(false);

            ClearElements();

            if (OnScreenClosed != null) OnScreenClosed();
        }

        private void ShowProgressBar(bool _show)
        {
            if (ProgressSlider != null)
            {
                ProgressSlider.gameObject.SetActive(_show);
            }
        }

        /// <summary>
        /// The real delta is recomputed every frame, even while idle, so m_previousTimeSinceStartup
        /// is never stale when playback starts.
        /// </summary>
        void Update()
        {
            float realtimeSinceStartup = Time.realtimeSinceStartup;
            float deltaRealTime = realtimeSinceStartup - m_previousTimeSinceStartup;
            m_previousTimeSinceStartup = realtimeSinceStartup;


            if (m_isPlaying)
            {
                m_elapsedTime += deltaRealTime;
                // The clip is sampled by elapsed real time. For example, with a 1.5 s clip and
                // 0.75 s elapsed, normalizedTime is 0.5.
                m_loadingCompleteEffect["Transition"].normalizedTime = m_elapsedTime / m_loadingCompleteEffect["Transition"].length;

                // Advances the particles by the same real delta, including child systems, without
                // restarting them.
                m_particleSystem.Simulate(deltaRealTime, true, false);

                // Playback stops once elapsed time exceeds twice the clip length, for example
                // after 3 s for a 1.5 s clip.
                if (m_loadingCompleteEffect["Transition"].normalizedTime > 2.0f)
                {
                    m_isPlaying = false;
                }
            }
        }

        /// <summary>
        /// When arriving, the labels show the region name, the mission title and the briefing. When
        /// leaving, they show the results headline, a survived or failed title, and the debriefing
        /// or a failure text. Progress is reset at the end, which hides the bar.
        /// </summary>
        private void UpdateElements(MissionRootData _missionDesc, bool _isElite, bool _isLeavingGame)
        {
            string mapName = string.Empty;
            string messageSubText = string.Empty;
            string missionName = string.Empty;

            RegionDefinition region = _missionDesc.GetRegionDefinition();
            RegionDefinition.AppearanceOption appearanceOption = null;

            if (region != null)
            {
                // For these two objective types, the icon comes from ObjectiveType, and the region
                // appearance comes from the campaign mission currently selected in
                // MissionSelectionManager. Other missions keep a null appearanceOption.
                if (_missionDesc.ObjectiveType == EObjectiveType.Campaign30 || _missionDesc.ObjectiveType == EObjectiveType.SkillUpgradeMission )
                {
                    // Campaign 30 missions use the icon of their objective type.
                    UIMissionUtil.UpdateMissionIconByMissionObjectiveType(MissionType, _missionDesc.ObjectiveType, false, m_missionTypeContainer);
                    // Grab the current selected mission
                    MissionSelectionManager missionSelectionManager = Singleton<StateManager>.Instance.MissionSelectionManager;

                    if (missionSelectionManager != null && missionSelectionManager.CampaignMission != null)
                    {
                        // This will give us the correct appearance name for the Campaign 30 mission.

                        appearanceOption =
                            region.GetRegionAppearanceOption(missionSelectionManager.CampaignMission.regionAppearanceOption);
                    }
                }
                else
                {
                    // If the mission is not a campaign one, then use the mission type color and icon.
                    UIMissionUtil.UpdateMissionIconByMissionObjectiveType(MissionType, _missionDesc.MissionKind, _isElite, m_missionTypeContainer);
                }

                m_missionTypeContainer.gameObject.SetActive(true);

                // The region name and map both depend on appearanceOption, so a Campaign30 mission
                // can show a different name and background than the plain region.
                global::Database.LocaKey regionNameLoca = region.GetRegionNameLoca(appearanceOption);
                mapName = LocalizationManager.Instance.Get((StringId)regionNameLoca.Key);

                UpdateBackgroundTexture(region.GetRegionMap(appearanceOption).GetObject<Texture>());
            }
            else
            {
                SetDefaultBackground();
            }

            // Hidden whenever mission details are shown; only the null-mission path in
            // UpdateScreen restores its alpha.
            m_abstergoLogo.gameObject.SetActive(false);

            if (!_isLeavingGame)
            {
                // Only Campaign30 and SkillUpgradeMission get their own localized name; every
                // other mission uses the generic session title.
                missionName = _missionDesc.ObjectiveType == EObjectiveType.Campaign30 || _missionDesc.ObjectiveType == EObjectiveType.SkillUpgradeMission ? _missionDesc.LocaName(region) : LocalizationManager.Instance.Get(StringId.screen_entersession_missiontitle_generic);
                
                if (_isElite)
                {
                    // The elite format wraps the name chosen above through the elite_mission_name
                    // placeholder.
                    missionName = LocalizationManager.Instance.Get(StringId.loadingscreen_missionname_startelitesession, new StringMapper{{"elite_mission_name", missionName}});
                }

                messageSubText = _missionDesc.LocaBriefing();
            }
            else
            {
                // When leaving, the region name set earlier is replaced by the results headline.
                mapName = LocalizationManager.Instance.Get(StringId.screen_results_headline);

                if (SolraDor.Utils.Singleton<UiMain>.Instance.WasLastMissionSuccessful)
                {
                    messageSubText = _missionDesc.LocaDebriefing();
                    missionName = LocalizationManager.Instance.Get(StringId.screen_results_mission_survived);
                }
                else
                {
                    missionName = LocalizationManager.Instance.Get(StringId.screen_results_mission_failed);
                    // A failed SkillUpgradeMission gets its own failure text; every other failure
                    // uses the generic failure subtext.
                    if (_missionDesc.ObjectiveType == EObjectiveType.SkillUpgradeMission)
                    {
                        messageSubText = LocalizationManager.Instance.Get(StringId.screen_results_failed_hostility30);
                    }
                    else
                    {
                        messageSubText = LocalizationManager.Instance.Get(StringId.screen_results_failure_subtext);
                    }
                }
            }

            SetLabel(MapName, mapName);
            SetLabel(MissionDescription, messageSubText);
            SetLabel(MissionName, missionName);

            Progress = 0;
        }

        /// <summary>
        /// Only an exact empty string hides the label; any other value, including whitespace,
        /// leaves it shown.
        /// </summary>
        private void SetLabel(UILabel _label, string _value)
        {
            bool visible = _value != string.Empty;

            _label.text = _value;
            _label.gameObject.SetActive(visible);
        }

        /// <summary>
        /// Applies the text, spinner and effect for m_currentState. The status colour is then reset
        /// to its tween start value, and the colour tween runs only for WaitForTap.
        /// </summary>
        private void UpdateState()
        {
            bool enableStatusTween = false;

            switch (m_currentState)
            {
                case EState.None:
                    LoadingStatus.text = string.Empty;
                    SpinnerTweener.gameObject.SetActive(false);
                    break;
                case EState.Loading:
                    LoadingStatus.text = LocalizationManager.Instance.Get(StringId.loadingscreen_loading);
                    SpinnerTweener.gameObject.SetActive(true);
                    SpinnerTweener.from = 0.0f;
                    SpinnerTweener.to = 1.0f;
                    SpinnerTweener.RewindAndPlay();
                    break;
                case EState.WaitForTap:
                    enableStatusTween = true;
                    // Rewinds the clip and particles and hides the effect object, which is
                    // activated again on the next line so the effect starts from time zero.
                    ResetAnimation();

                    m_loadingCompleteEffect.gameObject.SetActive(true);
                
                    // The status text id depends on whether SceneLoader reports InAnimus; the
                    // chosen integer is cast straight to StringId.
                    int loca = Main.Instance.SceneLoader.InAnimus ? 3791 : 1415;
                    LoadingStatus.text = LocalizationManager.Instance.Get((StringId)loca);

                    ShowProgressBar(false);

                    m_loadingCompleteEffect.Play();
                    m_isPlaying = true;
                    
                    // In WaitForTap, the spinner fades out from 1 to 0 instead of in.
                    SpinnerTweener.from = 1.0f;
                    SpinnerTweener.to = 0.0f;
                    SpinnerTweener.RewindAndPlay();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            LoadingStatus.color = StatusColorTweener.from;
            StatusColorTweener.enabled = enableStatusTween;
            if (enableStatusTween) StatusColorTweener.PlayForward();

            // Called directly so the new state's animation is sampled right away; right after
            // ResetAnimation the delta is near zero, so the clip sits at its start.
            Update();
        }

        /// <summary>
        /// Zeroes the clip time and elapsed counter, restarts the particle system at time zero and
        /// hides the effect. The realtime stamp is reset so the next Update does not add the time
        /// spent idle.
        /// </summary>
        void ResetAnimation()
        {
            m_elapsedTime = 0;

            m_previousTimeSinceStartup = Time.realtimeSinceStartup;

            m_loadingCompleteEffect["Transition"].normalizedTime = 0;
            m_loadingCompleteEffect["Transition"].time = 0;
            m_loadingCompleteEffect.Stop();
            m_particleSystem.Simulate(0, true, true);

            m_loadingCompleteEffect.gameObject.SetActive(false);
        }

        /// <summary>
        /// Clears the text labels and the progress bar but leaves the background texture in place.
        /// </summary>
        private void ClearElements()
        {
            MapName.text = string.Empty;
            MissionName.text = string.Empty;
            MissionDescription.text = string.Empty;
            m_missionTypeContainer.gameObject.SetActive(false);

            Progress = 0.0f;

            m_abstergoLogo.alpha = 1;
        }

        /// <summary>
        /// Falls back to the map of the first region defined for EEra.Abstergo, or to no texture
        /// when no such region exists.
        /// </summary>
        private void SetDefaultBackground()
        {
            Texture texture = null;

            // First defined region for era Abstergo
            RegionDefinition regionDefinition = EraExtensions.GetFirstRegionDefinition(EEra.Abstergo, false);
            if (regionDefinition != null)
            {
                texture = regionDefinition.Map.GetObject<Texture>();
            }

            UpdateBackgroundTexture(texture);
        }

        /// <summary>
        /// Both textures always share the same main texture. The previous texture is released with
        /// Resources.UnloadAsset only when a different texture replaces it, so passing the same
        /// texture keeps it loaded.
        /// </summary>
        private void UpdateBackgroundTexture(Texture _texture)
        {
            Texture oldTexture = BackgroundTexture.mainTexture;
            BackgroundTexture.mainTexture = _texture;
            BackgroundTextureBlurred.mainTexture = BackgroundTexture.mainTexture;

            if (oldTexture != null && oldTexture != _texture)
            {
                UnityEngine.Resources.UnloadAsset(oldTexture);        
            }
        }
    }
}
