/*
 * Shows the remaining skill points and controls the reset button for one SkillTreeData. Init
 * subscribes to data changes and class-selection changes, and both rerun UpdateHandler. Clicking
 * reset only raises onResetPoints for a listener to act on, and disabling the component
 * unsubscribes from both the button and the data.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    public class SkillPointsHandler : MonoBehaviour
    {
        [SerializeField]
        private UIExtendedLabel m_pointLabel;
        [SerializeField]
        private UIButtonProxy m_resetButton;

        private SkillTreeData m_data;

        public List<EventDelegate> onResetPoints = new List<EventDelegate>();

        /// <summary>
        /// Write-only switch for the reset button; nothing here reads it back.
        /// </summary>
        public bool Enabled
        {
            set
            {
                m_resetButton.isEnabled = value;
            }
        }

        public void Init(SkillTreeData _data)
        {
            m_data = _data;
            EventDelegate.Add(m_data.onDataChanged, OnDataUpdated);
            EventDelegate.Add(m_data.onClassSelectionChanged, OnDataUpdated);
            UpdateHandler();
        }
        
        /// <summary>
        /// Removes both subscriptions but keeps m_data, so a direct UpdateHandler call still works
        /// afterwards.
        /// </summary>
        public void Clear()
        {
            if (m_data != null)
            {
                EventDelegate.Remove(m_data.onDataChanged, OnDataUpdated);
                EventDelegate.Remove(m_data.onClassSelectionChanged, OnDataUpdated);
            }
        }
        
        /// <summary>
        /// Reset is off while the second-class preview is shown and no secondary class exists.
        /// Otherwise it is on only when points have been spent in the currently selected class,
        /// primary or secondary. The label shows unspent points read through the current facade.
        /// </summary>
        public void UpdateHandler()
        {
            var primaryClassWithNoSecondary = m_data.SecondaryClass == Assassin.EClassTypeId.NONE;

            if (primaryClassWithNoSecondary && m_data.IsSecondClassPreviewShown)
            {
                Enabled = false;
            }
            else
            {
                Enabled = m_data.Assassin.PointSpent(m_data.PrimarySelected) > 0;        
            }

            

            m_pointLabel.SetNumber(m_data.SkillPoints);
        }

        #region Events

        void Awake()
        {
        }

        void OnEnable()
        {
            EventDelegate.Add(m_resetButton.onClick, OnResetClick);
        }

        void OnDisable()
        {
            EventDelegate.Remove(m_resetButton.onClick, OnResetClick);
            Clear();
        }

        void OnResetClick()
        {
            EventDelegate.Execute(onResetPoints);
        }
        
        void OnDataUpdated()
        {
            UpdateHandler();
        }
       
        #endregion
    }
}
