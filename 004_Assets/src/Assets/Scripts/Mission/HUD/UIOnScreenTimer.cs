/*
 * Shows a countdown for the first visible timed objective of the mission tracker's last phase, and
 * plays a tick sound once the remaining time falls to a fifth of the first value seen. UpdateFrame
 * polls every frame, but only while the mission is InProgress. When the value changes it goes
 * through OnTimerChanged, which records the start time on the first change from -1, then
 * HandleTimerSound and SetTimerText. The widget's visibility follows m_hasText, which holds only
 * for positive times.
 */
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Ingame.Behaviours;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Mission.HUD
{
    public class UIOnScreenTimer : UIBase
    {
        /// <summary>
        /// Fraction of the start time at or below which every displayed change plays the tick.
        /// </summary>
        private const float TimerSoundStartAtPercentageLeft = 0.2f;
        private UIOnScreenTimerBehaviour m_onScreenTimerBehaviour;
        private bool m_hasText;
        /// <summary>
        /// -1 means no timer was shown; it is also the value polled when no timed objective is
        /// visible.
        /// </summary>
        private int m_lastTimeDisplayed = -1;
        /// <summary>
        /// First value seen after the sentinel, used as the denominator in HandleTimerSound.
        /// </summary>
        private int m_startTime;

        private IAudioLoadHandle m_audioTimerTick;

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.OnScreenTimer; }
        }

        public override UIBaseBehaviour Details
        {
            get
            {
                return m_onScreenTimerBehaviour;
            }
        }

        public override bool InitiallyVisible
        {
            get
            {
                return false;
            }
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            if (!IsActiveOnSceneLoaded)
                return;

            Init();
        }

        public override void OnSceneUnload()
        {
            base.OnSceneUnload();

            IsInitialized = false; // required to reset containers of scaleformobjects
            m_onScreenTimerBehaviour = null;

            // The audio handle is loaded once per scene by Init and released here.
            if (m_audioTimerTick != null)
            {
                m_audioTimerTick.Unload();
                m_audioTimerTick = null;
            }
        }

        public override void OnMissionEnded()
        {
            base.OnMissionEnded();

            if (!IsActive)
                return;

            Reset();
        }

        public override void UpdateFrame(float _deltaTime)
        {
            // Outside InProgress the widget is hidden before base.UpdateFrame runs, and nothing
            // else is polled.
            if (Singleton<MissionManager>.Instance.MissionState != global::Mission.EMissionState.InProgress)
            {
                SetVisible(false);
                return;
            }

            base.UpdateFrame(_deltaTime);

            int newTimerTime = -1;

            MissionTracker.ObjectiveData objectiveData = Singleton<MissionManager>.Instance.MissionTracker.GetLastPhaseObjectiveData();

            if (objectiveData != null)
            {
                List<IObjectiveBase> visibleObjectives = objectiveData.GetVisibleObjectives();

                // Takes the first visible objective that implements IObjectiveTimer and reports
                // HasTimer; later timers are ignored.
                for (int i = 0; i < visibleObjectives.Count; i++)
                {
                    global::Mission.IObjectiveTimer timerObjective = visibleObjectives[i] as global::Mission.IObjectiveTimer;

                    if (timerObjective == null || !timerObjective.HasTimer)
                    {
                        continue;
                    }
                    
                    newTimerTime = timerObjective.GetTime();
                    break;
                }
            }

            // Acts only on changes, so each distinct second triggers the sound and text update
            // once. If no timer is found, -1 is passed on and m_hasText becomes false, which hides
            // the widget.
            if (m_lastTimeDisplayed != newTimerTime)
            {
                OnTimerChanged(newTimerTime);
                m_lastTimeDisplayed = newTimerTime;
            }

            SetVisible(m_hasText);
        }

        public void SetTimerText(int _timeInSecond)
        {
            if (HasMissionEnded)
                return;

            // Only positive values count as text, so 0 or -1 hides the widget on the next
            // UpdateFrame.
            m_hasText = _timeInSecond > 0;
            m_onScreenTimerBehaviour.SetDisplayTime(_timeInSecond);
        }


        private void Reset()
        {
            // Uses Unity's object truth test, which is also false for a destroyed widget.
            if (m_onScreenTimerBehaviour)
            {
                m_onScreenTimerBehaviour.ClearTimer();
            }
            
            m_hasText = false;
            // Restoring the sentinel makes the next timer value set a fresh m_startTime.
            m_lastTimeDisplayed = -1;
            m_startTime = 0;
        }

        private void Init()
        {
            if (m_onScreenTimerBehaviour != null)
                return;

            UIBaseBehaviour widgetByType = Singleton<UIScreenWidgetManager>.Instance.GetWidgetByType(ScreenWidgetType);

            if (widgetByType != null)
            {
                m_onScreenTimerBehaviour = widgetByType as UIOnScreenTimerBehaviour;

                // If the widget has the wrong type, Init returns before loading audio or setting
                // IsInitialized.
                if (m_onScreenTimerBehaviour == null)
                    return;

                Reset();
                SetVisible(false);
            }

            m_audioTimerTick = AudioManager.Instance.CreateLoadHandle(Singleton<AudioGameIds>.Instance.ac_sfx_ui_timer_1s_ping);
            m_audioTimerTick.Load();

            IsInitialized = true;
        }

        private void OnTimerChanged(int _timeInSecond)
        {
            // A change away from -1 starts a new timer: 60 seen first sets m_startTime to 60.
            // After dropping back to -1, a later 30 starts a new countdown at 30.
            if (m_lastTimeDisplayed == -1)
            {
                OnTimerStarted(_timeInSecond);
            }
            
            HandleTimerSound(_timeInSecond);
            SetTimerText(_timeInSecond);
        }

        private void OnTimerStarted(int _timeInSecond)
        {
            m_startTime = _timeInSecond;
        }

        private void HandleTimerSound(int _timeInSecond)
        {
            // With m_startTime 60, the tick first plays at 12 (12 / 60 = 0.2) and then on every
            // later change.
            if (_timeInSecond / (float)m_startTime <= TimerSoundStartAtPercentageLeft)
            {
                AudioManager.Instance.Play(m_audioTimerTick.AudioControllerId);
            }
        }
    }
}
