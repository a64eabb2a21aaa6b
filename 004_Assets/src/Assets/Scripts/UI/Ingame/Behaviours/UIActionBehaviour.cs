/*
 * Runs the HUD action button. It shows the current action's icon, dims it when the action is
 * unavailable, and turns press and release input into the OnPrepareAction, OnTriggerAction and
 * OnCancelAction callbacks. The icon arrives either as an IconMaterial, resolved to a texture
 * through IconManager, or directly as a texture. Both paths end in HandleSkillTextureChange, which
 * also sets the enabled flag that gates triggering and press sounds. Alignment changes mirror the
 * widget horizontally only when the side differs from the one last applied.
 */
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.UI.NGUIExtentions;
using Assets.Scripts.UI.Utils;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    public class UIActionBehaviour : UIBaseBehaviour
    {
        public delegate bool Action();

        private const string c_spriteButtonNamePrefix = "hud_btn_toggle_";
        [SerializeField] private UIWidget m_actionWidget;
        [SerializeField] private UISprite m_actionButtonBackground;
        [SerializeField] private UITexture m_skillTexture;
        [SerializeField] private UISprite m_actionRim;
        [SerializeField] private UISprite m_actionBackground;
        [SerializeField] private UIPlayAudio m_playAudio;
        public Action OnTriggerAction;
        public Action OnPrepareAction;
        public Action OnCancelAction;
        private bool m_enabled;

        public bool IsButtonPressed { get; private set; }
        public IconMaterial CurrentActionIcon { get; private set; }

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.Action; }
        }
        
        public override void OnUIAlignmentChanged(bool _isRightHanded)
        {
            // Comparing with the last applied side keeps repeated calls, such as those from
            // OnValidate, from flipping the layout back and forth.
            if (_isRightHanded != IsLastRightHandedAlignment)
            {
                UIUtil.ToggleLeftAndRightAnchorPoints(m_actionWidget);

                Transform backgroundSprite = m_actionBackground.transform;
                Vector3 localPosition = backgroundSprite.localPosition;
                localPosition.x *= -1;
                backgroundSprite.localPosition = localPosition;

                Quaternion localRotation = backgroundSprite.localRotation;
                localRotation.z *= -1;
                backgroundSprite.localRotation = localRotation;

                m_actionWidget.ResizeCollider();
            }
            
            base.OnUIAlignmentChanged(_isRightHanded);
        }

        public void HandleSkillTextureChange(Texture2D texture, bool enabled)
        {
            m_enabled = enabled;
            // Resets the icon to Invalid because a raw texture has no IconMaterial.
            // HandleIconChange sets it back after this call.
            CurrentActionIcon = IconMaterial.Invalid;

            m_skillTexture.mainTexture = texture;
            m_skillTexture.enabled = (texture != null);

            // A disabled action shows its icon at half alpha and hides the button background
            // (alpha 0) and the rim.
            m_skillTexture.alpha = m_enabled ? 1.0f : 0.5f;
            
            m_actionButtonBackground.alpha = m_enabled ? 1.0f : 0.0f;
            m_actionRim.enabled = m_enabled;
        }

        public void HandleIconChange(IconMaterial _newIcon)
        {
            CurrentActionIcon = _newIcon;
            // Any icon other than Invalid enables the action.
            m_enabled = !(CurrentActionIcon == IconMaterial.Invalid);

            Texture2D texture = Singleton<IconManager>.Instance.GetTexture(CurrentActionIcon);

            HandleSkillTextureChange(texture, m_enabled);
            CurrentActionIcon = _newIcon;
        }
        
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Exclude()
        {
            gameObject.SetActive(false);
        }

        private void OnValidate()
        {
            OnUIAlignmentChanged(IsRightHandedAlignment);
        }
        
        /// <summary>
        /// Single-argument form for plain press events. It skips the hover check, so every release
        /// of an enabled button triggers the action.
        /// </summary>
        public void OnPress(bool _isPressed)
        {
            OnPress(_isPressed, false);
        }

        public void ClearPressedState()
        {
            IsButtonPressed = false;
            UpdateButtonBackground(false);
        }
        public void OnPress(bool _isPressed, bool _checkHover)
        {
            IsButtonPressed = _isPressed;
            // Press sounds are muted when the action is disabled or the player entity is in
            // combat.
            m_playAudio.Volume = m_enabled && !CharacterHelper.GetIsInCombat(LogicMain.PlayerEntity) ? 1.0f : 0.0f;

            // OnPrepareAction fires on every press, even while disabled, because it runs before
            // the enabled check.
            if (_isPressed && OnPrepareAction != null)
            {
                OnPrepareAction();
            }

            if (!m_enabled)
            {
                UpdateButtonBackground(false);
                return;
            }

            if (!_isPressed)
            {
                // On release, the action triggers if the pointer is still over this button or
                // hover is not checked. Releasing elsewhere calls OnCancelAction instead.
                if (UICamera.hoveredObject == gameObject || !_checkHover)
                {
                    if (OnTriggerAction != null)
                    {
                        OnTriggerAction();
                    }
                }
                else
                {
                    if (OnCancelAction != null)
                    {
                        OnCancelAction();
                    }
                }
            }

            UpdateButtonBackground(_isPressed);
        }

        private void OnDrag()
        {
            // While dragging, the pressed look follows whether the pointer is over the button, so
            // sliding off shows it released.
            IsButtonPressed = UICamera.hoveredObject == gameObject;
            UpdateButtonBackground(IsButtonPressed);
        }

        private void UpdateButtonBackground(bool _pressed)
        {
            string button = _pressed ? "down" : "up";
            m_actionButtonBackground.spriteName = c_spriteButtonNamePrefix + button;
        }
    }
}
