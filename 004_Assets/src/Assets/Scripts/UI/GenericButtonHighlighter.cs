/*
 * Drives the pressed, hover and glow look of a UIButton and, for the inventory button, an
 * unseen-item marker. Awake makes sure a UIButton exists, hooks a press trigger and the button's
 * pressed-state event, builds a shrink tween on the sprite, and listens for inventory notification
 * changes. Start then applies colours and listens for screen changes. Configure copies one colour
 * set onto the sprite and button and refreshes the marker, and UpdateState reruns it and shows the
 * glow sprites only while the button is enabled. Pressing shrinks the sprite and hides the glow,
 * and releasing scales it back and restores the glow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Database;
using AcierProtocol;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class GenericButtonHighlighter : MonoBehaviour
    {
        #region internal

        [SerializeField]
        private UISprite m_Sprite;
        [SerializeField]
        private EColorType m_colorType;

        /// <summary>
        /// Glow sprites that are hidden while the button is held or disabled, and tinted with the
        /// glow colour of the chosen configuration.
        /// </summary>
        [SerializeField]
        private List<UISprite> m_spritesToTurnOff;

        /// <summary>
        /// Optional marker, shown and hidden through its alpha and only for the Inventory
        /// identifier.
        /// </summary>
        [SerializeField]
        private UISprite m_exclamationMark;

        [SerializeField]
        private EButtonIdentifier m_buttonIdentifier;

        private enum EButtonIdentifier
        {
            Invalid = 0,
            Inventory = 1
        }

        public enum EColorType
        {
            Invalid = 0,
            Green = 1,
            Blue = 2
        }

        [SerializeField]
        private UIButton m_button;

        [SerializeField]
        private UIEventTrigger m_eventTrigger;

        /// <summary>
        /// Write-only; setting it reapplies the colours at once through Configure, so a change made
        /// after Start still takes effect.
        /// </summary>
        public EColorType ColorType
        {
            set
            {
                m_colorType = value;
                Configure();
            }
        }

        private TweenScale m_tweenScale;

        private void Awake()
        {
            // The button must exist before SetupTrigger runs, since that method subscribes to the
            // button's pressed-state event.
            if (m_button == null)
            {
                m_button = gameObject.AddComponentIfNotExist<UIButton>();
            }

            SetupTrigger();
            SetupScaleTween();

            // Subscribed in Awake and removed in OnDestroy, as are the other three handlers this
            // component adds.
            EventDelegate.Add(StateManager.Instance.ItemNotificationManager.onInventoryNotificationChange, CheckInventoryNotifications);
        }

        private void Start()
        {
            Configure();
            EventDelegate.Add(UIScreenManager.Instance.onScreenChanged, UpdateState);
        }

        public void Configure()
        {
            Color32 pressedColor;
            Color32 hoverColor;
            Color32 defaultColor;
            // Invalid keeps the sprite's current colour for all three states. Green reads entry 1
            // of the button configurations and Blue reads entry 0, and both also tint the glow
            // sprites. Any other value throws.
            switch (m_colorType)
            {
                case EColorType.Invalid:
                    pressedColor = m_Sprite.color;
                    hoverColor = m_Sprite.color;
                    defaultColor = m_Sprite.color;
                    break;
                case EColorType.Green:
                    pressedColor = UIDataMapper.ButtonConfigurations[1].PressedColor;
                    hoverColor = UIDataMapper.ButtonConfigurations[1].HoverColor;
                    defaultColor = UIDataMapper.ButtonConfigurations[1].DefaultColor;

                    for (int i = 0; i < m_spritesToTurnOff.Count; i++)
                    {
                        m_spritesToTurnOff[i].color = UIDataMapper.ButtonConfigurations[1].GlowColor;
                    }
                    break;
                case EColorType.Blue:
                    pressedColor = UIDataMapper.ButtonConfigurations[0].PressedColor;
                    hoverColor = UIDataMapper.ButtonConfigurations[0].HoverColor;
                    defaultColor = UIDataMapper.ButtonConfigurations[0].DefaultColor;

                    for (int i = 0; i < m_spritesToTurnOff.Count; i++)
                    {
                        m_spritesToTurnOff[i].color = UIDataMapper.ButtonConfigurations[0].GlowColor;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The 0.05 second colour fade matches the duration of the scale tween, so the tint and
            // the shrink run together.
            if (m_button != null)
            {
                m_Sprite.color = defaultColor;
                m_button.defaultColor = defaultColor;
                m_button.hover = hoverColor;
                m_button.pressed = pressedColor;
                m_button.duration = 0.05f;
            }

            // Refreshing the marker here keeps it current whenever colours are reapplied,
            // including the first Configure from Start.
            CheckInventoryNotifications();
        }

        public void UpdateState()
        {
            // Unity's bool conversion of a component is false once it is destroyed, so a screen
            // change after teardown does nothing.
            if (m_button)
            {
                Configure();
                for (int i = 0; i < m_spritesToTurnOff.Count; i++)
                {
                    if (m_button.isEnabled)
                        m_spritesToTurnOff[i].enabled = true;
                    else
                        m_spritesToTurnOff[i].enabled = false;
                }
            }
        }

        private void SetupTrigger()
        {
            // Whatever this call returns replaces any trigger reference set in the inspector.
            m_eventTrigger = gameObject.AddComponentIfNotExist<UIEventTrigger>();
            EventDelegate.Add(m_eventTrigger.onPress, OnPressFunction);
            EventDelegate.Add(m_button.onPressedStateChange, OnStateChanged);
        }

        private void OnDestroy()
        {
            EventDelegate.Remove(m_eventTrigger.onPress, OnPressFunction);
            EventDelegate.Remove(m_button.onPressedStateChange, OnStateChanged);
            EventDelegate.Remove(UIScreenManager.Instance.onScreenChanged, UpdateState);
            EventDelegate.Remove(StateManager.Instance.ItemNotificationManager.onInventoryNotificationChange, CheckInventoryNotifications);
        }

        private void SetupScaleTween()
        {
            m_tweenScale = m_Sprite.gameObject.AddComponentIfNotExist<TweenScale>();
            // Scale tween from 1 down to 0.9 in 0.05 seconds, kept disabled and reset to full size
            // until a press plays it.
            m_tweenScale.enabled = false;
            m_tweenScale.from = Vector3.one;
            m_tweenScale.to = new Vector3(0.9f, 0.9f, 0.9f);
            m_tweenScale.duration = 0.05f;
            m_tweenScale.ResetToBeginning();
        }

        public void OnPressFunction()
        {
            // A disabled button neither shrinks nor hides its glow.
            if (!m_button.isEnabled)
            {
                return;
            }

            m_tweenScale.ResetToBeginning();

            for (int i = 0; i < m_spritesToTurnOff.Count; i++)
            {
                m_spritesToTurnOff[i].enabled = false;
            }

            // Drops any one-shot UpdateSprite listener left by the previous release, so the end of
            // this forward tween does not run it.
            EventDelegate.Remove(m_tweenScale.onFinished, UpdateSprite);
            m_tweenScale.PlayForward();
        }

        private void UpdateSprite()
        {
            for (int i = 0; i < m_spritesToTurnOff.Count; i++)
            {
                // Each glow sprite is updated and left at alpha 0.7.
                m_spritesToTurnOff[i].Update();
                m_spritesToTurnOff[i].alpha = 0.69f;
                m_spritesToTurnOff[i].alpha = 0.7f;
            }
        }

        private void OnStateChanged()
        {
            UpdateSprite();
            // On release the sprite scales back, the glow returns if the button is enabled, and
            // UpdateSprite runs once when the reverse tween ends, because the true argument makes
            // that listener one-shot. While pressed, the glow is hidden and the sprite shrinks.
            if (!m_button.ExtendedPressed)
            {
                m_tweenScale.PlayReverse();

                for (int i = 0; i < m_spritesToTurnOff.Count; i++)
                {
                    if (m_button.isEnabled)
                    {
                        m_spritesToTurnOff[i].enabled = true;
                    }
                    m_spritesToTurnOff[i].Update();
                }

                EventDelegate.Add(m_tweenScale.onFinished, UpdateSprite, true);
            }
            else
            {
                for (int i = 0; i < m_spritesToTurnOff.Count; i++)
                {
                    m_spritesToTurnOff[i].enabled = false;
                }
                m_tweenScale.PlayForward();
            }

            // Runs after either branch, so a disabled button never shows its glow whichever branch
            // ran.
            for (int i = 0; i < m_spritesToTurnOff.Count; i++)
            {
                if (!m_button.isEnabled)
                {
                    m_spritesToTurnOff[i].enabled = false;
                }
            }
        }

        private void CheckInventoryNotifications()
        {
            // Only the Inventory identifier reacts; other buttons leave the marker untouched.
            if (m_buttonIdentifier == EButtonIdentifier.Inventory)
            {
                if (LocalStorage.Instance.ItemUnseen)
                {
                    ShowExclamationmark();
                }
                else
                {
                    HideExclamationmark();
                }
            }
        }

        private void ShowExclamationmark()
        {
            if (m_exclamationMark != null)
            {
                // Visibility is set through alpha, so the marker's enabled state is never changed.
                m_exclamationMark.alpha = 1f;
            }
        }

        private void HideExclamationmark()
        {
            if (m_exclamationMark != null)
            {
                m_exclamationMark.alpha = 0f;
            }
        }

        #endregion
    }
}
