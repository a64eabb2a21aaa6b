//--------------------------------------------------------------------------------------
/// <summary>
/// UITabButtonController.cs (03.03.2015)
/// </summary>
//--------------------------------------------------------------------------------------
#region Usings

using Assets.Scripts.Audio;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Models.Misc;
using Assets.Scripts.UI.MVC.UIView.Misc;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using SolraDor.Utils;
using System;
using UnityEngine;
#endregion
namespace Assets.Scripts.UI.MVC.Controllers.Misc
{
    //--------------------------------------------------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    //--------------------------------------------------------------------------------------
    public class UITabButtonController : UIControllerBase
    {
        #region Exported Members

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        [SerializeField, CheckAssigned]
        private UITabButtonViewPresenter m_viewPresenter = null;

        #endregion

        #region Properties

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public UITabButtonModel Model { get; set; }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public UITabButtonHeaderController HeaderController 
        { 
              // Returns the serialized header that the IsSelected setter shows while this tab is
              // selected and hides otherwise.
              get { return m_headerController; }
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public Action<UITabButtonController> OnClicked
        {
            // The stored delegate runs only when a click selects a previously unselected tab.
            get { return m_onTabClicked; }
            set { m_onTabClicked = value; }
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public bool IsSelected
        {
            get { return m_isSelected; }
            set
            {
                // Unchanged values return early, so the header is not shown or hidden again and
                // the timer is not recolored.
                if (m_isSelected == value)
                    return;

                m_isSelected = value;

                // Selected tabs show the header and use the shared timer color; deselected tabs
                // hide the header and use the grey of s_timerDeselectedColor.
                if (m_isSelected)
                {
                    m_headerController.Show();
                    m_viewPresenter.TimerColor = s_timerSelectedColor;
                }
                else
                {
                    m_headerController.Hide();
                    m_viewPresenter.TimerColor = s_timerDeselectedColor;
                }

                m_viewPresenter.IsSelected = m_isSelected;
            }
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public bool IsEnabled
        {
            get { return m_isEnabled; }
            set
            {
                if (m_isEnabled == value)
                    return;

                m_isEnabled = value;
                // Disabling also deselects the tab through UpdateEnableState; enabling does not
                // reselect it.
                UpdateEnableState();
            }
        }

        #endregion

        #region Methods

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void Initialize(UITabButtonModel _model)
        {
            // Shown before any state is set, so the view object is active when the selection and
            // texts are applied.
            Show();

            IsInitialized = true;
            // Forcing the field to true lets the next assignment pass the early return, so the
            // deselected branch runs even on a fresh instance whose field defaults to false: the
            // header is hidden, the timer turns grey and the view is set to deselected.
            m_isSelected = true;
            IsSelected = false;

            // Called unguarded here, although UpdateController below checks the header for null
            // before updating it.
            m_headerController.Initialize(_model);

            UpdateController(_model);
            // Runs the countdown once at once, so the timer text and visibility are correct before
            // the first frame update.
            OnUpdateUnity();
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void UpdateController(UITabButtonModel _model)
        {
            Model = _model;

            // Writes the field directly instead of using IsEnabled, so the early return is
            // bypassed and the collider state is always applied from the model; a disabled model
            // also deselects the tab.
            m_isEnabled = Model.IsEnabled;
            UpdateEnableState();

            m_viewPresenter.Title = LocalizationManager.Instance.Get(Model.TitleLoca);

            // The subtitle text is set only for a valid ID, and visibility follows the same check,
            // so a stale subtitle from a previous model is hidden.
            if (Model.SubTitleLoca.Valid)
            {
                m_viewPresenter.SubTitle = LocalizationManager.Instance.Get(Model.SubTitleLoca);
            }
            m_viewPresenter.SubTitleVisibility = Model.SubTitleLoca.Valid;

            // The converted end time is what OnUpdateUnity counts down to on every update.
            m_eventEndDate = ServerTimeManager.ToUtcTime(Model.EndTimeUTC);

            if (m_headerController != null)
            {
                m_headerController.UpdateController(_model);
            }
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void DeselectHeaderItem()
        {
            if (m_headerController != null)
            {
                // The header subclass decides what deselecting its reward item means.
                m_headerController.DeselectRewardItem();
            }
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void OnClickTab()
        {
            // Clicking the tab that is already selected plays no sound and fires no callback.
            if (!IsSelected)
            {
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_navigate);
                IsSelected = true;

                if (m_onTabClicked != null)
                {
                    m_onTabClicked(this);
                }
            }
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public override void Show()
        {
            base.Show();
            m_viewPresenter.gameObject.SetActive(true);
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public override void Hide()
        {
            base.Hide();
            m_viewPresenter.gameObject.SetActive(false);
        }
        #endregion

        #region Internal And Private

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        protected override void OnDisableUnity()
        {
            base.OnDisableUnity();

            // When the tab's object is disabled, any reward item selected in its header is
            // deselected.
            DeselectHeaderItem();
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        protected override void OnUpdateUnity()
        {
            base.OnUpdateUnity();
            // Remaining time is the end date minus server time now. For example, 90.7 seconds left
            // shows the duration for 90 seconds; when the time is zero or past, the container is
            // hidden and the old text stays behind it.
            double totalSeconds = 0.0;

            DateTime utcNow = StateManager.Instance.ServerTimeManager.UtcNow;
            totalSeconds = (m_eventEndDate - utcNow).TotalSeconds;
            if (totalSeconds > 0)
            {
                m_viewPresenter.Timer = UIDuration.FromSeconds((long)totalSeconds).ToString();
            }
            m_viewPresenter.TimerContainerVisibility = totalSeconds > 0;
        }
        
        private static readonly Color32 s_timerSelectedColor = UIDataMapper.UITextColors.TimerColor;
        /// <summary>
        /// Fixed grey used for the timer of deselected tabs.
        /// </summary>
        private static readonly Color32 s_timerDeselectedColor = new Color32(99,97,99,255);

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        private void UpdateEnableState()
        {
            // A disabled tab cannot remain selected.
            if (!m_isEnabled)
            {
                IsSelected = false;
            }

            // The collider state follows the enabled flag on every call.
            m_viewPresenter.IsColliderEnabled = m_isEnabled;
        }

        [SerializeField, CheckAssigned]
        private UITabButtonHeaderController m_headerController = null;

        private Action<UITabButtonController> m_onTabClicked;
        private bool m_isSelected;
        private bool m_isEnabled;
        /// <summary>
        /// Filled by UpdateController; before that it keeps DateTime's default value, which lies in
        /// the past, so the timer container stays hidden.
        /// </summary>
        private DateTime m_eventEndDate;

        #endregion
    }
} // Namespace
