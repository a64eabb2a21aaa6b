/*
 * Controls the lock overlay of one tree tier. Init subscribes to data and class-selection changes;
 * each change reads the tier again, updates the points-required label and switches the lock
 * visuals through the Locked setter. The unlock button is listened to only while enabled, and its
 * click runs onUnlock with the static Current pointing at this handler.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    public class LockHandler : MonoBehaviour
    {
        [SerializeField] private UIExtendedLabel m_unlockLabel;
        [SerializeField] private GameObject m_labelContainer;

        [SerializeField] private UIButtonProxy m_unlockButton;

        [SerializeField] private UISprite m_overlay;

        /// <summary>
        /// Non-null only while onUnlock runs, so a listener can tell which tier's button was
        /// clicked.
        /// </summary>
        public static LockHandler Current = null;

        public List<EventDelegate> onUnlock = new List<EventDelegate>();
       
        private SkillTreeData m_data;

        private int m_tierIndex;

        private bool m_isLocked;

        public void Init(SkillTreeData _data, int _tierindex)
        {
            m_data = _data;

            m_tierIndex = _tierindex;

            EventDelegate.Add(m_data.onDataChanged, OnDataChanged);
            EventDelegate.Add(m_data.onClassSelectionChanged, OnClassSelectionChange);

            UpdateHandler();
        }

        public void Clear()
        {
            if (m_data != null)
            {
                EventDelegate.Remove(m_data.onDataChanged, OnDataChanged);
                EventDelegate.Remove(m_data.onClassSelectionChanged, OnClassSelectionChange);
            }
        }

        /// <summary>
        /// A locked tier shows the unlock button and label and hides the overlay; an unlocked tier
        /// does the reverse.
        /// </summary>
        public bool Locked
        {
            get
            {
                return m_isLocked;
            }
            private set
            {
                m_isLocked = value;

                m_unlockButton.gameObject.SetActive(value);
                m_overlay.gameObject.SetActive(!value);

                m_labelContainer.gameObject.SetActive(value);
            }
        }

        private void Awake()
        {

        }

        private void OnDestroy()
        {
            // Unsubscribing needs m_data, so the reference is nulled only after Clear.
            Clear();

            m_data = null;
        }

        private void OnEnable()
        {
            EventDelegate.Add(m_unlockButton.onClick, OnUnlockClicked);
        }

        private void OnDisable()
        {
            EventDelegate.Remove(m_unlockButton.onClick, OnUnlockClicked);
        }

        private void OnDataChanged()
        {
            UpdateHandler();
        }

        private void OnClassSelectionChange()
        {
            UpdateHandler();
        }

        private void OnUnlockClicked()
        {
            Current = this;
            EventDelegate.Execute(onUnlock);
            Current = null;
        }

        private void UpdateHandler()
        {
            var tier = m_data.GetTierByIndex(m_tierIndex);

            m_unlockLabel.SetLocalizationKey(StringId.ASSASSIN_SKILLTREE_LOCK_UNLOCK, new StringMapper
            {
                { "Skill_Points_Required",  tier.pointsRemaining }
            });

            // Locked applies the normal layout first. When the tree has spent its max skill
            // points, the button and label of a still-locked tier are hidden again, leaving
            // nothing to unlock.
            Locked = tier.Locked();

            //if last lock and maxed skill points just remove them all
            if (Locked && m_data.HasSpentMaxSkillPoints)
            {
                m_unlockButton.gameObject.SetActive(false);
                m_labelContainer.gameObject.SetActive(false);
            }
        }
    }
}
