//--------------------------------------------------------------------------------------
/// <summary>
/// UITimerController.cs - created 03.08.2016
/// </summary>
//--------------------------------------------------------------------------------------
#region Usings
using Assets.Scripts.UI.MVC.UIView.Misc;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils.Development;
using System;
using UnityEngine;
#endregion
namespace Assets.Scripts.UI.MVC.Controllers.Misc
{
    //--------------------------------------------------------------------------------------
    /// <summary>
    /// Controller to display a timer in UIView.Misc.UITimerView
    /// </summary>
    //--------------------------------------------------------------------------------------
    public class UITimerController : UIControllerBase
    {
        #region Exported Members

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        [SerializeField, CheckAssigned]
        private UITimerViewPresenter m_timerView = null;

        #endregion

        #region Methods

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void UpdateController(long _timeUTC, Color _color)
        {
            // The color is applied first, then the time is handled by the single-argument
            // overload.
            m_timerView.TimerColor = _color;
            UpdateController(_timeUTC);
        }

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void UpdateController(long _timeUTC)
        {
            // Stores the target moment that OnUpdateUnity counts down to.
            m_timeDate = ServerTimeManager.ToUtcTime(_timeUTC);

            // Every call marks the controller initialized and shows it again, even if it was
            // hidden.
            IsInitialized = true;
            Show();
        }

        #endregion

        #region Internal And Private

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        protected override void OnUpdateUnity()
        {
            base.OnUpdateUnity();
            double totalSeconds = 0.0;

            DateTime utcNow = StateManager.Instance.ServerTimeManager.UtcNow;
            // For example, 3725.8 seconds left is truncated to 3725 before formatting.
            totalSeconds = (m_timeDate - utcNow).TotalSeconds;
            if (totalSeconds > 0)
            {
                m_timerView.Timer = UIDuration.FromSeconds((long)totalSeconds).ToString();
            }
            // At zero or past the target the container is hidden; the last text remains set but is
            // not visible.
            m_timerView.TimerContainerVisibility = totalSeconds > 0;
        }

        /// <summary>
        /// Until UpdateController runs, this holds DateTime's default value, which lies in the
        /// past, so the countdown stays hidden.
        /// </summary>
        private DateTime m_timeDate;        

        #endregion
    }
} // Namespace
