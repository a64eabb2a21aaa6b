/*
 * Drives the HUD control that opens the skill wheel. It shows or hides itself, swaps its icon
 * between pressed and released sprites, and mirrors itself for left- or right-handed layouts. It
 * also copies the wheel's button states onto a set of indicators. Indicators are collected lazily
 * from a container, and UpdateIndicators pairs each one with the wheel button of the same
 * Direction.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours.Skills
{
    public class UISkillWheelControllerBehaviour : MonoBehaviour
    {
        private const string c_spriteButtonNamePrefix = "hud_btn_toggle_";
        public UIWidget ControllerWidget;
        public UISprite ControllerIcon;
        public UISprite ControllerBackground;

        public GameObject SkillIndicatorsContainer;
        public UISkillWheelBehaviour SkillWheelBehaviour;

        private readonly List<UISkillIndicatorBehaviour> m_children = new List<UISkillIndicatorBehaviour>();

        public List<UISkillIndicatorBehaviour> Children
        {
            get
            {
                // Filled once from SkillIndicatorsContainer on first access. Unlike the wheel's
                // buttons, indicators keep their child order and are not sorted.
                if (m_children.Count == 0)
                {
                    Transform childrenContainerTransform = SkillIndicatorsContainer.transform;

                    for (int i = 0; i < childrenContainerTransform.childCount; i++)
                    {
                        UISkillIndicatorBehaviour childIndicator = SkillIndicatorsContainer.transform.GetChild(i).GetComponent<UISkillIndicatorBehaviour>();
                        m_children.Add(childIndicator);
                    }
                }

                return m_children;
            }
        }

        private bool m_isVisible;
        public bool IsVisible
        {
            get
            {
                return m_isVisible;
            }
            set
            {
                m_isVisible = value;

                // Walks m_children directly instead of Children, so it reaches indicators only
                // after Children has been read at least once.
                for(int i = 0; i < m_children.Count; ++i)
                {
                    m_children[i].IsVisible = value;
                }
            }
        }

        /// <summary>
        /// Flips the layout on every call without reading _isRightHanded, so two calls restore the
        /// original. Call it only when the side actually changes.
        /// </summary>
        public void OnUIAlignmentChanged(bool _isRightHanded)
        {
            UIUtil.ToggleLeftAndRightAnchorPoints(ControllerWidget);

            Transform iconTransform = ControllerBackground.transform;
            Vector3 localPosition = iconTransform.localPosition;
            localPosition.x *= -1;
            iconTransform.localPosition = localPosition;

            Quaternion localRotation = iconTransform.localRotation;
            // Negating only z of a pure Z-axis rotation mirrors its angle; for example, 30 degrees
            // becomes -30 degrees.
            localRotation.z *= -1;
            iconTransform.localRotation = localRotation;
            
            ControllerWidget.ResizeCollider();
        }

        public void Init()
        {
            Show();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Exclude()
        {
            gameObject.SetActive(false);
        }
        
        public void UpdateIndicators()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                UISkillIndicatorBehaviour indicator = Children[i];
                UISkillButtonBehaviour button = SkillWheelBehaviour.GetSkillButtonByDirection(indicator.Direction);
                // Indicators with no matching button are left unchanged.
                if (button != null)
                {
                    indicator.UpdateStatus(button);
                }
            }
        }

        public void UpdateOpenButton(bool _pressed)
        {
            // Builds "hud_btn_toggle_down" when pressed and "hud_btn_toggle_up" otherwise.
            string button = _pressed ? "down" : "up";
            ControllerIcon.spriteName = c_spriteButtonNamePrefix + button;
        }
    }
}
