/*
 * Drives a progress bar view from a UIProgressBarModel and owns the looping tick sound that is
 * played while the bar animates. Initialize shows the bar, marks it initialized and applies the
 * model. UpdateController stores the model and configures the view's tweener with the current,
 * end, start and max values. The sound handle is created and loaded in OnAwakeUnity, then stopped,
 * unloaded and released in OnDestroyUnity. Callers start and stop the sound themselves.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.MVC.Models.Misc;
using Assets.Scripts.UI.MVC.UIView.Misc;
using Assets.Scripts.UI.Utils.Development;
using SolraDor.Utils;
using UnityEngine;

#pragma warning disable 1591

namespace Assets.Scripts.UI.MVC.Controllers.Misc
{
    public class UIProgressBarController : UIControllerBase
    {
        /* Variables */
        [SerializeField, CheckAssigned] private UIProgressBarViewPresenter m_viewPresenter = null;

        /// <summary>
        /// Created once in awake. It stays null until then, which is why the play and stop calls
        /// check it.
        /// </summary>
        private IAudioHandle m_progressTickAudio;

        /* Properties */
        public UIProgressBarModel Model { get; set; }

        /// <summary>
        /// Exposes the tween's finish list directly, so callers can add callbacks that run when the
        /// bar animation ends.
        /// </summary>
        public List<EventDelegate> OnTweenFinished { get { return m_viewPresenter.ProgressBarTween.onFinished; } }

        public bool IsMaxProgress
        {
            // The bar value is a float, so full progress is tested within 0.0001 of 1. For
            // example, 0.99995 counts as maximum and 0.9998 does not.
            get { return Math.Abs(m_viewPresenter.ProgressBar.value - 1.0f) < 0.0001f; }
        }

        /* Behaviour methods */
        public void Initialize(UIProgressBarModel _model, bool _instant)
        {
            Show();
            IsInitialized = true;
            UpdateController(_model, _instant);
        }

        /// <summary>
        /// Setting up the tweener only passes the model's values to the view. Whether the animation
        /// plays is left to the view and tween.
        /// </summary>
        public void UpdateController(UIProgressBarModel _model, bool _instant = false)
        {
            Model = _model;

            m_viewPresenter.ShowIcons = _model.ShowIcons;

            m_viewPresenter.SetupTweener(_model.CurrentValue, _model.AnimationEndValue, _model.StartValue, _model.MaxValue);
        }

        public void PlayProgressSound()
        {
            if (m_progressTickAudio != null)
            {
                m_progressTickAudio.Play();
            }
        }

        public void StopProgressSound()
        {
            if (m_progressTickAudio != null)
            {
                m_progressTickAudio.Stop();
            }
        }

        public override void Show()
        {
            base.Show();
            m_viewPresenter.gameObject.SetActive(true);
        }

        public override void Hide()
        {
            base.Hide();
            m_viewPresenter.gameObject.SetActive(false);
        }

        /* Unity Methods */
        protected override void OnAwakeUnity()
        {
            base.OnAwakeUnity();
            // The handle loads all data up front and unloads nothing when playback stops, so
            // repeated play and stop calls reuse the loaded sound until destroy.
            m_progressTickAudio = AudioManager.Instance.CreateHandle(Singleton<AudioGameIds>.Instance.ac_sfx_ui_missionreward_score_loop, ELoadStrategy.LoadAll, EStoppedFinishedStrategy.UnloadNone);
            m_progressTickAudio.Load();
        }

        /// <summary>
        /// The handle is stopped before it is unloaded, then set to null so that later play or stop
        /// calls do nothing.
        /// </summary>
        protected override void OnDestroyUnity()
        {
            base.OnDestroyUnity();

            if (m_progressTickAudio != null)
            {
                m_progressTickAudio.Stop();
                m_progressTickAudio.Unload();
                m_progressTickAudio = null;
            }
        }
    }
}
