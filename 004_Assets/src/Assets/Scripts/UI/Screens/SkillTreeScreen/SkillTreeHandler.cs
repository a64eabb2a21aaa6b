/*
 * Runs the four skill-tree tiers as one screen. InitScreen builds the tier array from the
 * serialized slots, and it must run before Init or Clear because both loop over that array. Init
 * binds the shared SkillTreeData and listens for class-selection changes, which re-initialize
 * every tier. It also passes each tier's unlock event on through OnUnlockHandler with the tier's
 * index. Clear undoes these subscriptions and also runs when the object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    public class SkillTreeHandler : MonoBehaviour
    {
        #region Private serialized members

        [SerializeField]
        private TierHandler m_Tier1;
        [SerializeField]
        private TierHandler m_Tier2;
        [SerializeField]
        private TierHandler m_Tier3;
        [SerializeField]
        private TierHandler m_Tier4;

        #endregion

        public bool Visible
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        /// <summary>
        /// Receives the zero-based index of the tier whose unlock control fired.
        /// </summary>
        public delegate void OnUnlock(int _tierIndex);
        public OnUnlock OnUnlockHandler;

        private TierHandler[] m_tierHandlers;
        private SkillTreeData m_data;

        #region Interface

        public void InitScreen()
        {
            // The array order fixes the index each tier gets: m_Tier1 is index 0 and m_Tier4 is
            // index 3. Init and OnClassSelectionChange pass these indices to TierHandler.Init.
            m_tierHandlers = new[] { m_Tier1, m_Tier2, m_Tier3, m_Tier4 };
            for (var i = 0; i < m_tierHandlers.Length; i++)
            {
                m_tierHandlers[i].InitScreen();
            }
        }

        public void Init(SkillTreeData _data)
        {
            Visible = true;
            m_data = _data;
            EventDelegate.Add(m_data.onClassSelectionChanged, OnClassSelectionChange);

            var classType = m_data.SelectedClass;
            // When the selected class is AssaGunner, Init stops after subscribing to class
            // changes. The tiers are not initialized here and not hooked to unlock events.
            if (classType == AcierProtocol.Assassin.EClassTypeId.AssaGunner)
            {
                return;
            }
            var skills = m_data.GetSkills(m_data.PrimaryClass == classType);
            for (var i = 0; i < m_tierHandlers.Length; i++)
            {
                m_tierHandlers[i].Init(_data, i);
                EventDelegate.Add(m_tierHandlers[i].onUnlock, OnUnlockClicked);
            }
        }

        public void Clear()
        {
            if (m_data != null)
            {
                EventDelegate.Remove(m_data.onClassSelectionChanged, OnClassSelectionChange);
            }

            for (var i = 0; i < m_tierHandlers.Length; i++)
            {
                m_tierHandlers[i].Clear();
                EventDelegate.Remove(m_tierHandlers[i].onUnlock, OnUnlockClicked);
            }
        }

        #endregion

        #region MonoBehaviour implementation

        void Awake()
        {
            Visible = true;
        }

        void OnDestroy()
        {
            Clear();
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// TierHandler sets its static Current only while it raises onUnlock, so Current.Index here
        /// is the tier that fired. OnUnlockHandler needs a subscriber, or Invoke throws
        /// NullReferenceException.
        /// </summary>
        private void OnUnlockClicked()
        {
            OnUnlockHandler.Invoke(TierHandler.Current.Index);
        }

        /// <summary>
        /// Re-runs each tier's Init with the same data so the tiers read PrimarySelected again for
        /// the newly selected class.
        /// </summary>
        private void OnClassSelectionChange()
        {
            for (var i = 0; i < m_tierHandlers.Length; i++)
            {
                m_tierHandlers[i].Init(m_data, i);
            }
        }

        #endregion
    }
}
