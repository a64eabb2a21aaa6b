/*
 * Stands in for a button prefab instance and configures it from serialized settings. These cover
 * label text and visibility, icon or resource display and gamepad selection, plus button type,
 * sounds and news display in play mode only. Setup happens in Init, which the Button property also
 * triggers on first access, so any property that touches Button instantiates and configures the
 * button first. The instance's click and state-change events are forwarded to this proxy's own
 * onClick and onStateChange lists, so callers can subscribe before the instance exists. OnDestroy
 * removes those forwarding handlers.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Notifications;
using SolraDor.Utils.Extensions;
using UnityEngine;
using AcierProtocol;

namespace Assets.Scripts.UI.Utils
{
    public class UIButtonProxy : UIPrefabProxy
    {
        #region Serialized variables
        /// <summary>
        /// The m_change flags mark which settings override the prefab's own values; when a flag is
        /// unset, that part of the instance stays as the prefab made it.
        /// </summary>
        [SerializeField]
        private bool m_changeTranslation;
        [SerializeField]
        private bool m_changeIcon;
        [SerializeField]
        private bool m_changeResource;
        [SerializeField]
        private bool m_changeNewsDisplay;
        [SerializeField]
        private ENewsType m_newsType;
        [SerializeField]
        private int m_translation;
        [SerializeField]
        private UIAtlas m_atlas;
        [SerializeField]
        private string m_spriteName;
        [SerializeField]
        private EResourceType m_resourceType;
        [SerializeField]
        private EButtonTypes m_type;
        [SerializeField]
        private bool m_allowDisabledClick;
        [SerializeField]
        private bool m_changeSound;
        [SerializeField]
        private EButtonSoundFamily m_soundFamily;
        [SerializeField]
        private EButtonIntent m_buttonIntent;
        [SerializeField]
        private bool m_showLabel = true;
        [SerializeField]
        private UIGamepadSelectable.EMode m_gamepadSelectableMode;
        [SerializeField]
        private int m_gamepadSelectablePriority;
        [SerializeField]
        private UIWidget m_gamepadSelectableWidget;
        #endregion

        private UIExtendedButton m_proxyButton;

        /// <summary>
        /// Listeners added here run whenever the instance's own onClick fires, through
        /// OnButtonClick.
        /// </summary>
        public List<EventDelegate> onClick = new List<EventDelegate>();
        public List<EventDelegate> onStateChange = new List<EventDelegate>();

        public bool ShowLabel
        {
            get { return Button.GetComponent<UIButtonLabelHandler>().ShowLabel; }
            set { Button.GetComponent<UIButtonLabelHandler>().ShowLabel = value; }
        }

        public bool AllowDisabledClick
        {
            get { return Button.AllowDisabledClick; }
            set { Button.AllowDisabledClick = value; }
        }

        public bool isEnabled
        {
            get
            {
                return Button.isEnabled;
            }
            set
            {
                Button.isEnabled = value;
            }
        }

        /// <summary>
        /// True only once Init has found the button. Unlike Button, checking this never triggers
        /// Init.
        /// </summary>
        public bool Isinstanciated
        {
            get
            {
                return m_proxyButton != null;
            }
        }

        public UIExtendedButton Button
        {
            get
            {
                if (m_proxyButton == null)
                    Init();
                return m_proxyButton;
            }
        }

        public UIButtonColor.State ButtonState
        {
            get
            {
                // Reads the state only if the button already exists and reports Normal otherwise,
                // so it never causes instantiation.
                return m_proxyButton != null ? m_proxyButton.state : UIButtonColor.State.Normal;
            }
        }

        public int TranslationKey
        {
            get
            {
                return m_translation;
            }
            // Setting the flag makes Init apply this key too. If Button triggers Init here, the
            // label is set during Init and then again below.
            set
            {                
                m_translation = value;
                m_changeTranslation = true;
                Button.SetLabel((StringId)m_translation);
            }
        }

        public bool ShowIcon
        {
            set
            {
                m_changeIcon = true;
                UIButtonLabelHandler labelHandler = Button.GetComponent<UIButtonLabelHandler>();
                if (labelHandler != null)
                {
                    labelHandler.ShowIcon = value;
                }
            }
        }

        public EResourceType ShowResourceType
        {
            set
            {
                // Switches the label handler to resource display and hides the icon, like the
                // resource branch of SetupTextAndIcon.
                m_changeResource = true;
                UIButtonLabelHandler labelHandler = Button.GetComponent<UIButtonLabelHandler>();
                if (labelHandler != null)
                {
                    labelHandler.ShowResource = true;
                    labelHandler.ShowIcon = false;
                    labelHandler.ResourceType = value;
                }
            }
        }

        public bool ShowResource
        {
            set
            {
                UIButtonLabelHandler labelHandler = Button.GetComponent<UIButtonLabelHandler>();
                if (labelHandler != null)
                {
                    labelHandler.ShowResource = value;
                }
            }
        }

        private void OnDestroy()
        {
            if (m_proxyButton != null)
            {
                EventDelegate.Remove(m_proxyButton.onClick, OnButtonClick);
                EventDelegate.Remove(m_proxyButton.onStateChange, OnStateChange);
            }
            // The handlers come off the instance's lists only when it exists; the proxy's own
            // onClick list is emptied either way.
            onClick.Clear();
            m_atlas = null;
        }
        
        public override void Init()
        {
            // Guards against running setup and adding the forwarding handlers a second time.
            if (IsInitalized)
            {
                return;
            }

            base.Init();
            // This is assigned before the setup calls because SetupTextAndIcon sets ShowLabel,
            // which goes through Button, and Button calls Init again while this is null.
            m_proxyButton = m_instance.GetComponent<UIExtendedButton>();

            this.SetupGamepadSelectable();
            
            SetupTextAndIcon();

            // In edit mode only the gamepad, text and icon settings are applied. Type,
            // disabled-click rule, sound and news are set only in play mode.
            if (Application.isPlaying)
            {
                SetupButton();
                SetupSound();
                SetupNews();
            }

            // Forwarding handlers, removed again in OnDestroy.
            EventDelegate.Add(m_proxyButton.onClick, OnButtonClick);
            EventDelegate.Add(m_proxyButton.onStateChange, OnStateChange);
            
        }

        public void OnButtonClick()
        {
            EventDelegate.Execute(onClick);
        }

        private void SetupGamepadSelectable()
        {
            // The component is added only when a field differs from its defaults (priority 0,
            // Autodetect mode, no widget). Otherwise the instance keeps whatever it has.
            if (m_gamepadSelectablePriority != 0 ||
                m_gamepadSelectableMode != UIGamepadSelectable.EMode.Autodetect ||
                m_gamepadSelectableWidget != null)
            {
                // Existing settings on an instance that already has the component are overwritten
                // by all three serialized values.
                UIGamepadSelectable selectable = m_instance.AddComponentIfNotExist<UIGamepadSelectable>();
                selectable.Mode = this.m_gamepadSelectableMode;
                selectable.Priority = this.m_gamepadSelectablePriority;
                selectable.Widget = this.m_gamepadSelectableWidget;
            }
        }
        
        private void SetupNews()
        {
            if (m_changeNewsDisplay)
            {
                UINewsDisplay labelHandler = m_instance.GetComponent<UINewsDisplay>();

                if (labelHandler != null)
                {
                    labelHandler.Type = m_newsType;
                }
            }
        }

        private void SetupSound()
        {
            if (!m_changeSound)
            {
                return;
            }

            UIButtonSounds soundButtons = m_proxyButton.gameObject.GetComponent<UIButtonSounds>();
            if (soundButtons != null)
            {
                soundButtons.SoundFamily = m_soundFamily;
                soundButtons.ButtonIntent = m_buttonIntent;
            }
        }

        private void SetupTextAndIcon()
        {
            ShowLabel = m_showLabel;

            if (m_changeTranslation)
            {
                m_proxyButton.SetLabel((StringId)m_translation);
            }

            // iconSprite overrides resource icon
            if (m_changeIcon)
            {
                UIButtonLabelHandler labelHandler = m_proxyButton.GetComponent<UIButtonLabelHandler>();

                if (labelHandler != null)
                {
                    labelHandler.SetIcon(m_atlas, m_spriteName);
                }
            }
            else if (m_changeResource)
            {
                UIButtonLabelHandler labelHandler = m_proxyButton.GetComponent<UIButtonLabelHandler>();

                if (labelHandler != null)
                {
                    // The resource display is used only when no icon sprite is set, and it shows
                    // the serialized resource type.
                    labelHandler.ResourceType = m_resourceType;
                    labelHandler.ShowResource = true;
                }
            }
        }

        private void SetupButton()
        {
            m_proxyButton.Type = m_type;
            m_proxyButton.AllowDisabledClick = m_allowDisabledClick;
        }

        private void OnStateChange()
        {
            EventDelegate.Execute(this.onStateChange);
        }
    }
}
