/*
 * Manages one tier of the skill tree: three skill buttons (active, common, specialization) and a
 * lock control. InitScreen must run first, because it builds the button array that UpdateHandler
 * walks through. Init binds the data and the tier index and subscribes to data changes and to the
 * lock control's unlock event. When the tier goes from locked to unlocked, a particle burst plays.
 * Unlock clicks are passed upward through onUnlock, with the static Current pointing at this tier
 * only while that event runs.
 */
using System.Collections.Generic;
using System.Collections;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using UnityEngine;
using Assets.Scripts.UI.TweenHandling;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    public class TierHandler : MonoBehaviour
    {
        #region Public members
        /// <summary>
        /// This is non-null only while OnUnlock runs onUnlock, so listeners can read the tier that
        /// fired without receiving an argument.
        /// </summary>
        public static TierHandler Current;
        public int Index { get { return m_index; } }
        public List<EventDelegate> onUnlock = new List<EventDelegate>();        
        #endregion

        #region Private serialized members

        [SerializeField]
        private SkillButtonHandler m_activeHandler;
        [SerializeField]
        private SkillButtonHandler m_passiveOneHandler;
        [SerializeField]
        private SkillButtonHandler m_passiveTwoHandler;

        [SerializeField]
        private LockHandler m_lockHandler;
        [SerializeField]
        private NGUIExtensions.UIAlignmentBox m_skillsContainer;

        [SerializeField]
        private ParticleEffectsToolDynamic m_effectTool;
        [SerializeField]
        private ParticleSystem m_particleSystem;

        #endregion

        #region Private members

        private SkillTreeData m_data;
        private SkillButtonHandler[] m_handlers;
        private SkillButtonHandler m_highlighted;
        private bool m_oldLockedStatus;
        /// <summary>
        /// Stays -1 until Init assigns the zero-based tier index.
        /// </summary>
        private int m_index = -1;

        #endregion

        #region Interface

        public void InitScreen()
        {
            // The array order sets the order UpdateHandler uses to find the highlighted button.
            m_handlers = new[] { m_activeHandler, m_passiveOneHandler, m_passiveTwoHandler };
            
            m_activeHandler.InitScreen(AssassinSkillInTraining.SkillType.Active);
            m_passiveOneHandler.InitScreen(AssassinSkillInTraining.SkillType.Common);
            m_passiveTwoHandler.InitScreen(AssassinSkillInTraining.SkillType.Specialization);
        }

        public void Init(SkillTreeData _data, int _tierIndex)
        {
            m_data = _data;
            m_index = _tierIndex;
            // The tier's locked state at Init is the baseline that OnDataChanged compares against
            // to detect an unlock.
            m_oldLockedStatus = m_data.GetTierByIndex(m_index, m_data.PrimarySelected).Locked();
            m_particleSystem.gameObject.SetActive(false);
            m_activeHandler.Init(_data, _tierIndex, AssassinSkillInTraining.SkillType.Active);
            m_passiveOneHandler.Init(_data, _tierIndex, AssassinSkillInTraining.SkillType.Common);
            m_passiveTwoHandler.Init(_data, _tierIndex, AssassinSkillInTraining.SkillType.Specialization);

            m_lockHandler.Init(_data, _tierIndex);

            // Each subscription here is undone in Clear.
            EventDelegate.Add(m_data.onDataChanged, OnDataChanged);
            EventDelegate.Add(m_lockHandler.onUnlock, OnUnlock);

            UpdateHandler();
        }

        public void Clear()
        {
            m_activeHandler.Clear();
            m_passiveOneHandler.Clear();
            m_passiveTwoHandler.Clear();
            m_lockHandler.Clear();

            if (m_data != null)
            {
                EventDelegate.Remove(m_data.onDataChanged, OnDataChanged);
            }
            m_data = null;

            EventDelegate.Remove(m_lockHandler.onUnlock, OnUnlock);

        }
        #endregion

        #region MonoBehaviour implementation

        void DiableWithAnimation()
        {
            StartCoroutine(PlayAnimation(2f));
        }

        /// <summary>
        /// The particle object is activated and filled with particles. The loop then checks once
        /// per frame whether the system has stopped, waits one more frame, and hides the object
        /// again. The _time argument does not affect how long this runs.
        /// </summary>
        private IEnumerator PlayAnimation(float _time)
        {
            m_particleSystem.gameObject.SetActive(true);
            m_effectTool.createParticlesDynamically();
            while(true)
            {
                yield return new WaitForEndOfFrame();
                if (!m_particleSystem.isPlaying)
                {
                    yield return new WaitForEndOfFrame();
                    m_particleSystem.gameObject.SetActive(false);
                    yield break;
                }
            }
        }

        void OnDestroy()
        {
            Clear();
        }
        #endregion

        #region Callbacks

        /// <summary>
        /// Current is set and then reset to null around the event, so its value is only valid
        /// during the synchronous listeners. For example, SkillTreeHandler reads Index here.
        /// </summary>
        private void OnUnlock()
        {
            Current = this;
            EventDelegate.Execute(onUnlock);
            Current = null;
        }


        /// <summary>
        /// This runs on every data change. The unlock burst plays only when the tier goes from
        /// locked to unlocked, for example if it was locked before and is unlocked now.
        /// </summary>
        private void OnDataChanged()
        {
            var locked = m_data.GetTierByIndex(m_index, m_data.PrimarySelected).Locked();
            
            if (m_oldLockedStatus && !locked)
            {
                StartCoroutine(PlayAnimation(0.4f));
            }
            m_oldLockedStatus = locked;
            UpdateHandler();
        }
        #endregion


        #region Private methods

        /// <summary>
        /// All highlights are cleared first, then OnReposition restores one. If several buttons
        /// were highlighted, only the last one in array order, such as the passive-two button,
        /// stays highlighted.
        /// </summary>
        private void UpdateHandler()
        {
            for (var i = 0; i < m_handlers.Length; i++)
            {
                if (m_handlers[i].Highlighted)
                {
                    m_highlighted = m_handlers[i];
                }
                m_handlers[i].Highlighted = false; 
            }
            OnReposition();

        }

        /// <summary>
        /// The remembered button is cleared after it is restored, so a later update does not
        /// highlight a stale button.
        /// </summary>
        private void OnReposition()
        {

            if (m_highlighted != null)
            {
                m_highlighted.Highlighted = true;
            }
            m_highlighted = null;
        }
        #endregion
    }
}
