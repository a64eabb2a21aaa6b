//--------------------------------------------------------------------------------------
/// <summary>
/// UIRankBottomController.cs - created 25.08.2016
/// </summary>
//--------------------------------------------------------------------------------------
#region Usings
using Assets.Scripts.UI.MVC.UIView.Rankings;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils.Development;
using SolraDor;
using System;
using UnityEngine;
#endregion
namespace Assets.Scripts.UI.MVC.Controllers.Rankings
{
    //--------------------------------------------------------------------------------------
    /// <summary>
    /// 
    /// </summary>
    //--------------------------------------------------------------------------------------
    public class UIRankBottomController : UIControllerBase
    {
        #region Exported Members

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        [SerializeField, CheckAssigned]
        private UIRankBottomView m_rankEntryView = null;
        #endregion

        #region Methods

        //--------------------------------------------------------------------------------------
        /// <summary>
        /// 
        /// </summary>
        //--------------------------------------------------------------------------------------
        public void UpdateRefreshed(long _lastRefreshedUTC)
        {
            // The value is stored as the moment the countdown reaches zero.
            m_nextRefreshedDate = ServerTimeManager.ToUtcTime(_lastRefreshedUTC);

            // Updates the timer right away instead of waiting for the next frame.
            OnUpdateUnity();
        }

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
            totalSeconds = (m_nextRefreshedDate - utcNow).TotalSeconds;
            if (totalSeconds > 0)
            {
                // For example, 59.9 seconds left is truncated to 59 before formatting; the extra
                // false argument is passed on to UIDuration.FromSeconds.
                m_rankEntryView.SetTimer(UIDuration.FromSeconds((long)totalSeconds, false).ToString());
            }
            // Once the refresh time is reached or passed, the timer container is hidden and its
            // last text stays behind it.
            m_rankEntryView.TimerContainerVisibility = totalSeconds > 0;
        }

        /// <summary>
        /// Until UpdateRefreshed runs, this is DateTime's default value, which lies in the past, so
        /// the timer stays hidden.
        /// </summary>
        private DateTime m_nextRefreshedDate;
        #endregion
    }
} // Namespace
