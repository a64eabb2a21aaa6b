/*
 * Shows one localized help text in a label, chosen by a three-value state. Setting State stores
 * the value and rewrites the label, and Awake starts it in Normal. Only the SecondClass text needs
 * the skill tree data given by Init; the other two texts need no data.
 */
using Assets.Scripts.UI.Localization;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    public class HelpPanelHandler : MonoBehaviour
    {
        public enum EState
        {
            Normal,
            SecondClass,
            SelectSecondClass
        }

        private static readonly StringId s_helpId = StringId.ASSASSIN_SKILLTREE_UNLOCKS_HELP;

        private static readonly StringId s_secondClass = StringId.ASSASSIN_SKILLTREE_SECONDCLASS_HELP;

        private static readonly StringId s_selectSecondClass = StringId.ASSASSIN_SKILLTREE_SELECT_SECONDCLASS_HELP;

        [SerializeField] private UIExtendedLabel m_label;

        private SkillTreeData m_data;

        private EState m_state;

        public void Init(SkillTreeData _data)
        {
            m_data = _data;
        }

        public void Clear()
        {
            m_data = null;
        }

        /// <summary>
        /// Each assignment rewrites the label, even when the value equals the current state.
        /// </summary>
        public EState State
        {
            get { return m_state; }
            set
            {
                m_state = value;

                switch (value)
                {
                case EState.Normal:

                    m_label.text = LocalizationManager.Instance.Get(s_helpId);

                    break;

                case EState.SelectSecondClass:

                    m_label.text = LocalizationManager.Instance.Get(s_selectSecondClass);

                    break;

                case EState.SecondClass:

                    // Reads m_data here, so SecondClass may only be set after Init and before
                    // Clear. The count fills the Skill_Points_Required placeholder of the
                    // localized text.
                    m_label.text = LocalizationManager.Instance.Get(s_secondClass, new StringMapper
                    {
                        { "Skill_Points_Required", m_data.PointsUntillSecondClass }
                    });

                    break;

                default:
                    // m_state has already been assigned by the time this throws.
                    throw new System.ArgumentOutOfRangeException("value");
                }
            }
        }

        private void Awake()
        {
            State = EState.Normal;
        }

        private void OnDestroy()
        {
            Clear();
        }

    }
}
