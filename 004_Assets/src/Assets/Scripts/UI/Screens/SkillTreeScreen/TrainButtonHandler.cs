/*
 * Runs the button under the skill tree that either trains the selected skill or unlocks it. It
 * also shows hint labels when the button is hidden. Whenever the data changes or the selected
 * skill changes, UpdateHandler picks the mode from SkillTreeData, sets the button's label, enabled
 * state and visibility, and stores the mode. A click then raises onTrain or onUnlockSkill
 * according to that stored mode. Init must supply data before updates do anything; until then
 * UpdateHandler does nothing.
 */
using SolraDor.Utils;
using System;
using System.Collections.Generic;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    public class TrainButtonHandler : MonoBehaviour
    {
        #region Private serialized members

        [SerializeField]
        private UIExtendedButton m_button;
        [SerializeField]
        private UIExtendedLabel m_noSkilPointsInfo;
        [SerializeField]
        private UIExtendedLabel m_tierLockedInfo;
        #endregion

        #region Interface

        public List<EventDelegate> onTrain = new List<EventDelegate>();
        public List<EventDelegate> onUnlockSkill = new List<EventDelegate>();

        /// <summary>
        /// Init subscribes to the data events and refreshes the button at once, so the button is
        /// correct before any event arrives.
        /// </summary>
        public void Init(SkillTreeData _data)
        {
            m_data = _data;
            EnableListeners();
            UpdateHandler();
        }

        public void Clear()
        {
            if (m_data != null)
            {
                EventDelegate.Remove(m_data.onDataChanged, OnDataUpdated);
                EventDelegate.Remove(m_data.onSkillSelectionChange, OnSelectedSkillChange);

            }
            m_data = null;
        }

        public bool Enabled
        {
            get { return m_button.isEnabled; }
            set { m_button.isEnabled = value; }
        }

        /// <summary>
        /// Every set first clears both hint labels. When the button is being hidden, the setter
        /// decides which hint to show instead.
        /// </summary>
        public bool Visible
        {
            get { return gameObject.activeSelf; }
            set 
            {
               TurnAllLabelsOff();
                if (!value)
                {
                    // With no skill points, the no-points hint appears only if a skill is selected
                    // and its level is below UIConstants.MAX_SKILL_LEVEL.
                    if (m_data.SkillPoints < 1)
                    {
                        if (m_data.SelectedSkillData != null && m_data.SelectedSkillData.Level < UIConstants.MAX_SKILL_LEVEL)
                        {
                            m_noSkilPointsInfo.gameObject.SetActive(true);
                        }
                    }
                    else if (m_data.SelectedSkill != null)
                    {
                        var skill = m_data.GetSkill(m_data.SelectedSkill);
                        var tier = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.GetTier(skill.TierId, m_data.PrimarySelected ? AssassinSkillInTraining.SkillClass.Primary : AssassinSkillInTraining.SkillClass.Secondary);

                        if (tier.Locked())
                        {
                            m_tierLockedInfo.gameObject.SetActive(true);
                        }

                        // Any skill above level 4 removes the hints again, even the tier-locked
                        // one set just above.
                        if (skill.Level > 4)
                        {
                            TurnAllLabelsOff();
                        }
                    }
                } 
                gameObject.SetActive(value); 
            }
        }

        private void TurnAllLabelsOff()
        {
            m_noSkilPointsInfo.gameObject.SetActive(false);
            m_tierLockedInfo.gameObject.SetActive(false);
        }
        #endregion

        #region MonoBehaviour implementation

        void Awake()
        {
        }

        void OnDestroy()
        {
            Clear();
        }

        /// <summary>
        /// The listeners are added again on every enable, and the button state is refreshed, so
        /// changes made while the object was inactive are picked up.
        /// </summary>
        void OnEnable()
        {
            EnableListeners();
            EventDelegate.Add(m_button.onClick, OnButtonClick);
            UpdateHandler();
        }

        void OnDisable()
        {
            EventDelegate.Remove(m_button.onClick, OnButtonClick);
        }
        #endregion

        #region Private
        private enum EState
        {
            Train,
            Unlock
        }

        private static readonly StringId s_TRAIN_ID = StringId.Train1;
        private static readonly StringId s_UNLOCK_ID = StringId.Unlock;

        private void EnableListeners()
        {
            if (m_data != null)
            {
                EventDelegate.Add(m_data.onDataChanged, OnDataUpdated);
                EventDelegate.Add(m_data.onSkillSelectionChange, OnSelectedSkillChange);
            }
        }
        /// <summary>
        /// The action depends on the mode stored by the last UpdateHandler call, not on the data at
        /// the moment of the click.
        /// </summary>
        private void OnButtonClick()
        {
            switch (m_state)
            {
                case EState.Train:
                    EventDelegate.Execute(onTrain);
                    break;
                case EState.Unlock:
                    EventDelegate.Execute(onUnlockSkill);
                    break;
                // EState has only two values, so this case is reached only with an invalid cast
                // value.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void OnDataUpdated()
        {
            UpdateHandler();
        }

        private void OnSelectedSkillChange()
        {
            UpdateHandler();
        }

        private void UpdateHandler()
        {
            if (m_data == null)
                return;

            // Unlock mode takes priority over training. In this mode the button is always enabled.
            if (m_data.CanUnlockSelectedSkill)
            {
                m_state = EState.Unlock;
                m_button.SetLabel(LocalizationManager.Instance.Get(s_UNLOCK_ID));
                m_button.isEnabled = true;
                // In unlock mode the button hides once the maximum skill points have been spent,
                // and the Visible setter then shows a hint instead.
                Visible = !m_data.HasSpentMaxSkillPoints;
            }
            else
            {
                m_state = EState.Train;
                m_button.SetLabel(LocalizationManager.Instance.Get(s_TRAIN_ID));
                // In train mode, CanTrain controls both the enabled state and the visibility. For
                // example, when CanTrain is false the button is disabled and hidden, and a hint
                // may appear.
                m_button.isEnabled = m_data.CanTrain;
                Visible = m_data.CanTrain;
            }

            // The highlighter is optional. If it is present, it is refreshed so its look matches
            // the new enabled state.
            if (m_button.gameObject.GetComponent<GenericButtonHighlighter>() != null)
            {
                m_button.gameObject.GetComponent<GenericButtonHighlighter>().UpdateState();
            }
        }

        private EState m_state;

        private SkillTreeData m_data;

        private float m_seconds;
        #endregion
    }
}
