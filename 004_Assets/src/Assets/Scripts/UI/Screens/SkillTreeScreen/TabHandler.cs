/*
 * Switches the skill tree between its primary-class and second-class tabs. Switching is done by
 * tweening and by writing the chosen class into the shared SkillTreeData. Init rebuilds the tabs
 * for new data and can reopen the second tab if that was the last tab chosen. Tab clicks are wired
 * up in OnEnable and removed in OnDisable, and OnDisable also clears the data. When the details
 * panel reports that a class was chosen, the handler plays an effect on the second tab and moves
 * to it.
 */
using SolraDor.Utils;
using System.Collections.Generic;
using Assets.Scripts.UI.State;
using AcierProtocol;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    using Animation = UnityEngine.Animation;
    public class TabHandler : MonoBehaviour
    {
        #region Private serialized fields

        [SerializeField]
        private ClassTabHandler m_primaryClass;
        [SerializeField]
        private ClassTabHandler m_secondClass;
        [SerializeField]
        private TweenHandling.TweenHandler m_tweener;
        [SerializeField]
        private GameObject m_effectPrefab;
        #endregion

        #region Interface

        public List<EventDelegate> onSelectFirstClass = new List<EventDelegate>();
        public List<EventDelegate> onSelectSecondClass = new List<EventDelegate>();
        
        /// <summary>
        /// Init always starts on the primary tab with the tween rewound. It then jumps forward to
        /// the second tab only if the user last picked that tab and the second class is not
        /// AssaGunner.
        /// </summary>
        public void Init(SkillTreeData _data, SkillTreeDetails _details)
        {
            if (m_instantiatedPrefab == null)
            {
                // The effect is created once, as a child of the second tab. Later Init calls only
                // hide it again.
                m_instantiatedPrefab = NGUITools.AddChild(m_secondClass.gameObject, m_effectPrefab);
                m_animation = m_instantiatedPrefab.GetComponent<Animation>();
            }
            m_instantiatedPrefab.SetActive(false);
            m_data = _data;
            m_primaryClass.Init(m_data, true);
            m_secondClass.Init(m_data, false);
            // Setting SelectedClass here can make SkillTreeData raise its class-change event, so
            // the other listeners see the primary class first.
            m_data.SelectedClass = m_data.PrimaryClass;
            m_tweener.ResetToBeginning();
            m_currentTab = m_primaryClass;

            if (m_gotoSecondClassOnInit)
            {
                if (m_data.SecondaryClass != AcierProtocol.Assassin.EClassTypeId.AssaGunner)
                {
                    m_currentTab = m_secondClass;
                    m_data.SelectedClass = m_currentTab.ClassType;
                    m_tweener.StartTweeningForward();
                }
                else
                {
                    // The remembered wish to reopen the second tab is dropped when the second
                    // class is AssaGunner.
                    m_gotoSecondClassOnInit = false;
                }
            }

            // The handler unsubscribes from the old details panel before subscribing to the new
            // one. Without this, repeated Init calls would leave the handler bound to an earlier
            // panel.
            if (m_details != null)
            {
                EventDelegate.Remove(m_details.onChooseClass, InitTreeAfterSecondClassisChosen);
            }
            m_details = _details;
            EventDelegate.Add(m_details.onChooseClass, InitTreeAfterSecondClassisChosen);
            
        }

        /// <summary>
        /// Also called from OnDisable, so a disabled tab handler needs a new Init before it uses
        /// m_data again.
        /// </summary>
        public void Clear()
        {
            if (m_details != null)
            {
                EventDelegate.Remove(m_details.onChooseClass, InitTreeAfterSecondClassisChosen);
            }
            m_details = null;

            m_data = null;
            m_currentTab = null;
            m_primaryClass.Clear();
            m_secondClass.Clear();
        }

        /// <summary>
        /// Moves to the second tab without the click rules: it does not check the tween, and it
        /// does not set or clear m_gotoSecondClassOnInit.
        /// </summary>
        public void ViewSecondClass()
        {
            m_currentTab = m_secondClass;
            m_data.SelectedClass = m_currentTab.ClassType;
            m_tweener.StartTweeningForward();
        }

        #endregion

        #region MonoBehaviour implementation
        void Awake()
        {            
        }
        
        void OnDestroy()
        {
            if (m_instantiatedPrefab != null)
            {
                NGUITools.Destroy(m_instantiatedPrefab);
            }
            m_currentTab = null;
            m_details = null;
            m_data = null;
            m_animation = null;
        }

        void OnEnable()
        {
            EventDelegate.Add(m_primaryClass.onClick, OnFirstClicked);
            EventDelegate.Add(m_secondClass.onClick, OnSecondClicked);
            Singleton<StateManager>.Instance.ProfileManager.OnAssassinChange += OnAssassinChange;
        }

        void OnDisable()
        {
            EventDelegate.Remove(m_primaryClass.onClick, OnFirstClicked);
            EventDelegate.Remove(m_secondClass.onClick, OnSecondClicked);
            Singleton<StateManager>.Instance.ProfileManager.OnAssassinChange -= OnAssassinChange;
            Clear();
        }
        #endregion

        public bool PrimaryTabIsActive { get { return m_currentTab == m_primaryClass; } }

        /// <summary>
        /// Clicks are ignored while a tween is running or when this tab is already current. The
        /// reopen-second-tab flag is still cleared on every click.
        /// </summary>
        private void OnFirstClicked()
        {
            if (m_currentTab != m_primaryClass && !m_tweener.IsTweening)
            {
                m_currentTab = m_primaryClass;
                m_tweener.StartTweeningReverse();                
                m_data.SelectedClass = m_currentTab.ClassType;
                // Selecting the primary tab resets PreviewClass to AssaGunner.
                m_data.PreviewClass = AcierProtocol.Assassin.EClassTypeId.AssaGunner;
                EventDelegate.Execute(onSelectFirstClass);
            }
            m_gotoSecondClassOnInit = false;
        }
        
        /// <summary>
        /// SelectedClass is only changed when the second tab's class is not AssaGunner. The tween
        /// and onSelectSecondClass still fire either way.
        /// </summary>
        private void OnSecondClicked()
        {
            if (m_currentTab != m_secondClass && !m_tweener.IsTweening)
            {
                m_currentTab = m_secondClass; 
                if (m_currentTab.ClassType != AcierProtocol.Assassin.EClassTypeId.AssaGunner)
                {
                    m_data.SelectedClass = m_currentTab.ClassType;
                }
                m_tweener.StartTweeningForward();
                EventDelegate.Execute(onSelectSecondClass);
            }
            // This flag is set even when the click is ignored, so the next Init will try to open
            // the second tab.
            m_gotoSecondClassOnInit=true;
        }

        private void PlayAnimation()
        {
            m_instantiatedPrefab.SetActive(true);
            m_animation.Play();
        }

        #region Callbacks

        /// <summary>
        /// Called when the details panel raises onChooseClass. It plays the effect and moves to the
        /// second tab without the tween check.
        /// </summary>
        private void InitTreeAfterSecondClassisChosen()
        {
            PlayAnimation();

            m_currentTab = m_secondClass;
            m_data.SelectedClass = m_currentTab.ClassType;
            m_tweener.StartTweeningForward();            
        }

        /// <summary>
        /// A change of assassin drops the wish to reopen the second tab on the next Init.
        /// </summary>
        private void OnAssassinChange(params object[] _params)
        {
            m_gotoSecondClassOnInit = false;
        }

        #endregion


        #region Private members
        private SkillTreeData m_data;
        private SkillTreeDetails m_details;
        private ClassTabHandler m_currentTab;
        private GameObject m_instantiatedPrefab;
        private Animation m_animation;
        /// <summary>
        /// Set to true by a second-tab click, and set to false by a primary-tab click, by an
        /// assassin change, or when Init finds the second class is AssaGunner.
        /// </summary>
        private bool m_gotoSecondClassOnInit;
        #endregion
    }
}
