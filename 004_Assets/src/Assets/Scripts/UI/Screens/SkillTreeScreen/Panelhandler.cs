/*
 * Switches the skill tree screen between the help, info and second-class panels. Init subscribes
 * to data, selection and tab events and initializes all three panels with the same data. Every
 * event reruns the same choice, which depends on the active tab, the current assassin's class type
 * and whether a valid skill is selected. Disabling calls Clear, which unsubscribes and clears the
 * child panels, so Init is needed again before reuse.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    public class Panelhandler : MonoBehaviour
    {

        [SerializeField] private HelpPanelHandler m_helpHandler;

        [SerializeField] private InfoPanelHandler m_infoHandler;

        [SerializeField] private SecondClassPanelHandler m_secondClassPanelHandler;

        private SkillTreeData m_data;
         private TabHandler m_tabHandler;

        public void Init(SkillTreeData _data, TabHandler _tabHandler)
        {
            m_data = _data;
            m_tabHandler = _tabHandler;

            EventDelegate.Add(m_data.onDataChanged, OnDataUpdate);
            EventDelegate.Add(m_data.onSkillSelectionChange, OnSelectedSkillChange);

            EventDelegate.Add(m_tabHandler.onSelectFirstClass, OnSelectFirstClass);
            EventDelegate.Add(m_tabHandler.onSelectSecondClass, OnSelectSecondClass);

            // Children are initialized before UpdateHandler, so the panel shown first already has
            // its data.
            m_helpHandler.Init(_data);
            m_infoHandler.Init(_data);
            m_secondClassPanelHandler.Init(_data);

            UpdateHandler();
        }

        public void Clear()
        {
            if (m_data != null)
            {
                EventDelegate.Remove(m_data.onDataChanged, OnDataUpdate);
                EventDelegate.Remove(m_data.onSkillSelectionChange, OnSelectedSkillChange);
            }

            m_data = null;

            if (m_tabHandler != null)
            {
                EventDelegate.Remove(m_tabHandler.onSelectFirstClass, OnSelectFirstClass);
                EventDelegate.Remove(m_tabHandler.onSelectSecondClass, OnSelectSecondClass);
            }
            m_tabHandler = null;

            m_helpHandler.Clear();
            m_infoHandler.Clear();
            m_secondClassPanelHandler.Clear();
        }

        private void Awake()
        {

        }

        private void OnDisable()
        {
            Clear();
        }

        private void OnDataUpdate()
        {
            UpdateHandler();
        }

        private void OnSelectedSkillChange()
        {
            UpdateHandler();
        }

        private void OnSelectFirstClass()
        {
            UISkillId skill = m_data.SelectedSkill;

            // A valid selected skill shows the info panel; otherwise the help panel is shown with
            // its Normal text. The second-class panel is hidden in either case.
            if (skill != null && skill.Valid)
            {
                SetActive(m_helpHandler, false);

                SetActive(m_infoHandler, true);
            }
            else
            {
                m_helpHandler.State = HelpPanelHandler.EState.Normal;

                SetActive(m_helpHandler, true);
                SetActive(m_infoHandler, false);
            }

            SetActive(m_secondClassPanelHandler, false);
        }

        private void OnSelectSecondClass()
        {
            // Only an assassin of class type e4_Secondary gets the second-class panel; any other
            // class falls back to the first-class layout even with the second tab active.
            if (Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.extendedClassTypeId == Assassin.EClassTypeId.e4_Secondary)
            {
                SetActive(m_helpHandler, false);

                SetActive(m_infoHandler, false);

                SetActive(m_secondClassPanelHandler, true);
            }
            else
            {
                OnSelectFirstClass();
            }
        }

        private void UpdateHandler()
        {
            // Reads m_tabHandler, which Init sets and Clear nulls.
            if (m_tabHandler.PrimaryTabIsActive)
            {
                OnSelectFirstClass();
            }
            else
            {
                OnSelectSecondClass();
            }
        }

        /// <summary>
        /// Toggles the whole GameObject, so the child's own enable and disable callbacks run.
        /// </summary>
        private void SetActive(MonoBehaviour _monoBehaviour, bool _active)
        {
            _monoBehaviour.gameObject.SetActive(_active);
        }
    }
}
