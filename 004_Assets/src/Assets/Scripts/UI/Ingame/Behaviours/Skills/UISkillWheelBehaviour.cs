/*
 * Tracks a ring of skill buttons found under a container object, keeps at most one of them
 * selected, and shows or hides the wheel by toggling its own GameObject. Children scans the
 * container lazily and sorts the buttons by Direction, and every lookup and selection method walks
 * that cached list. Selection goes through the CurrentSelected setter, which calls Deselect on the
 * old button and Select on the new one. Callers change the selection by assigning it, not by
 * calling Select directly. Show and Exclude play a navigation sound only when the active state
 * really changes and the loading screen is hidden.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.UI.Ingame.Behaviours.Skills;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours.Skills
{
    public class UISkillWheelBehaviour : MonoBehaviour
    {
        public GameObject SkillWheelChildContainer;

        /// <summary>
        /// Comparison for List.Sort that orders buttons by their Direction enum value, so index
        /// order in Children follows direction order.
        /// </summary>
        protected static int SortByDirection(UISkillButtonBehaviour _a, UISkillButtonBehaviour _b)
        {
            return _a.Direction.CompareTo(_b.Direction);
        }

        private UISkillButtonBehaviour m_currentSelected;
        private readonly List<UISkillButtonBehaviour> m_children = new List<UISkillButtonBehaviour>();

        public List<UISkillButtonBehaviour> Children
        {
            get
            {
                // The scan runs only while the cache is empty, so a container without children
                // rescans on each access. Children added after the first successful scan are not
                // picked up.
                if (m_children.Count == 0)
                {
                    Transform childrenContainerTransform = SkillWheelChildContainer.transform;

                    for (int i = 0; i < childrenContainerTransform.childCount; i++)
                    {
                        UISkillButtonBehaviour childButton = SkillWheelChildContainer.transform.GetChild(i).GetComponent<UISkillButtonBehaviour>();
                        m_children.Add(childButton);
                    }

                    m_children.Sort(SortByDirection);
                }

                return m_children;
            }
        }

        public UISkillButtonBehaviour CurrentSelected
        {
            get { return m_currentSelected; }
            // Assigning the current value does nothing, so Select is not sent twice. Assigning
            // null deselects the old button and leaves nothing selected.
            set
            {
                // early out if we select the same button twice
                if (m_currentSelected == value)
                    return;

                if (m_currentSelected != null)
                    m_currentSelected.Deselect();

                m_currentSelected = value;

                if (m_currentSelected != null)
                    m_currentSelected.Select();
            }
        }

        public bool IsWheelOpen
        {
            get { return gameObject.activeSelf; }
        }

        public void Init()
        {
            if (CurrentSelected != null)
            {
                CurrentSelected.Deselect();
            }

            CurrentSelected = null;
        }

        public void Show()
        {
            // activeSelf is read before SetActive, so calling Show on a wheel that is already open
            // stays silent. The sound is also suppressed while the loading screen is up.
            if (!gameObject.activeSelf && Assets.Scripts.Mission.UI.UILoadingScreen.Instance.IsHidden)
            {
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_navigate);
            }

            gameObject.SetActive(true);
        }

        public void Exclude()
        {
            if (gameObject.activeSelf && Assets.Scripts.Mission.UI.UILoadingScreen.Instance.IsHidden)
            {
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_navigate);
            }

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Linear search that returns the first button whose SkillType equals the argument, or null
        /// when none matches.
        /// </summary>
        public UISkillButtonBehaviour GetSkillButton(Enum<SkillTypes> _skillType)
        {
            UISkillButtonBehaviour matchingButton = null;

            for (int i = 0; i < Children.Count; i++)
            {
                UISkillButtonBehaviour button = Children[i];
                if (_skillType == button.SkillType)
                {
                    matchingButton = button;
                    break;
                }
            }

            return matchingButton;
        }

        /// <summary>
        /// Returns the first button with the given Direction, or null. The controller uses it to
        /// pair each indicator with its button.
        /// </summary>
        public UISkillButtonBehaviour GetSkillButtonByDirection(UISkillButtonBehaviour.EDirection _direction)
        {
            UISkillButtonBehaviour matchingButton = null;

            for (int i = 0; i < Children.Count; i++)
            {
                UISkillButtonBehaviour button = Children[i];
                if (button.Direction == _direction)
                {
                    matchingButton = button;
                    break;
                }
            }

            return matchingButton;
        }

        /// <summary>
        /// With _deselectAll true, the selection is cleared and every button gets Deselect.
        /// Otherwise the button matching _direction becomes CurrentSelected and every other button
        /// gets Deselect. If no button matches, CurrentSelected is not reassigned.
        /// </summary>
        public void UpdateSkillSelection(UISkillButtonBehaviour.EDirection _direction, bool _deselectAll)
        {
            if (_deselectAll)
            {
                CurrentSelected = null;
            }
            
            for (int i = 0; i < Children.Count; i++)
            {
                UISkillButtonBehaviour button = Children[i];
                if (button.Direction == _direction && !_deselectAll)
                {
                    CurrentSelected = button;
                }
                else
                {
                    button.Deselect();
                }
            }
        }

        /// <summary>
        /// Clears the tracked selection and also calls Deselect on every button, which reaches
        /// buttons marked selected outside CurrentSelected.
        /// </summary>
        public void DeselectAllSkills()
        {
            CurrentSelected = null;

            for (int i = 0; i < Children.Count; i++)
            {
                UISkillButtonBehaviour button = Children[i];
                button.Deselect();
            }
        }
    }
}
