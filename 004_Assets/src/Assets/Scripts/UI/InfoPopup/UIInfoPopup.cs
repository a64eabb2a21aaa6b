/*
 * Drives one info popup. Configure resets earlier state, then wires the close button, heading, one
 * or two action buttons and a content view loaded from a prefab path registered per content type.
 * It anchors the content either above the button bar or to the bottom of the parent, then asks the
 * content to lay out. When layout finishes, the show animation plays, or is only sampled if the
 * popup was already open, and OnPopupOpenedCallback fires. Closing runs through Close,
 * CloseWithDelayed or CloseNow; the animated path plays the hide clip and waits for it before
 * DisableNow hides the object and raises OnPopupClosedCallback.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using UnityEngine;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using Assets.Scripts.UI.Behaviours.Buttons;

namespace Assets.Scripts.UI.InfoPopup
{
	using Animation = UnityEngine.Animation;
	public class UIInfoPopup : MonoBehaviour
	{
	    /// <summary>
	    /// Shared by all popups: each instance adds itself in OnEnable and removes itself in
	    /// OnDisable.
	    /// </summary>
	    public static BBList<UIInfoPopup> InfoPopupInstanceList = new BBList<UIInfoPopup>();

		/// <summary>
		/// _conf.Data.Type selects which registered prefab in m_prefabs is shown as the content.
		/// </summary>
		public enum EContentType
		{
            InventoryItem,
            Module,
			Outfits,
			MysteryBox,
            Blueprint,
			Entitlement,
            BasicContent,
            UnknownItem,
            BasicContentWithCount,
		}

		public enum EPlacementSide
		{
			Auto = -1,
			Left,
			Right,
		}

		/// <summary>
		/// These must match clip names on m_animation. The coroutines below are started and stopped
		/// by string name, so renaming those methods breaks StopCoroutine in Configure.
		/// </summary>
		private const string c_showInfoPopupName = "ShowInfoPopup";
		private const string c_hideInfoPopupName = "HideInfoPopup";

	    [SerializeField]
	    private bool m_createArrow;

		[SerializeField]
		private UIWidget m_arrowContainer;

		[SerializeField] 
		private UIWidget m_fadeAtBoarderContainer;

		[SerializeField]
		private UIWidget m_backgroundFrame;

		[SerializeField]
		private UITexture m_qualityTexture;

	    [SerializeField]
		private UIExtendedLabel m_headerText;

		[SerializeField]
		private UIWidget m_headerContainer;

		[SerializeField]
		private UIButtonProxy m_closeButton;

		[SerializeField]
		private UIWidget m_buttonBar;

		[SerializeField]
		private UIWidget m_contentParent;

		[SerializeField]
		private UIButtonProxy m_singleButton;

		[SerializeField]
		private UIButtonProxy m_secondaryButton;

		[SerializeField]
		private UIButtonProxy m_primaryButton;

		[SerializeField]
		private Animation m_animation;

		[SerializeField]
		private FullscreenBlocker m_blocker;

		/// <summary>
		/// Hidden in the inspector and edited through the indexer. Lookups use the first handle
		/// whose Type matches.
		/// </summary>
		[SerializeField, HideInInspector]
		private List<PrefabHandle> m_prefabs = new List<PrefabHandle>();

		[SerializeField]
		private bool m_fadeAtBorder = true;

		private UIInfoPopupArrowHandler m_arrowHandler;
		private GameObject m_currentContentObject;
		private InfoPopUpContentView m_content;

		public bool IsClosing { get; private set; }
		private InfoPopUpConfiguration m_configuration;
        private InfoPopUpConfiguration.CloseButtonPressHandler m_closeHandler;
        /// <summary>
        /// Frame countdown for the collider refresh in Update: 2 after Configure, -1 when idle.
        /// </summary>
        private int m_delayColliderFixFrames;
        /// <summary>
        /// True only when Configure found the popup hidden, so reconfiguring an open popup does not
        /// replay the show animation.
        /// </summary>
        private bool m_playShowAnimation;

        // EVENTS
        public event System.Action OnPopupClosedCallback;
        public event System.Action OnBeforePopupCloseCallback;
        public event System.Action OnPopupOpenedCallback;

        public bool IsEnabled
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public bool IsCloseButtonShown
        {
            // Returns false before the first Configure and after Clear.
            get { return m_configuration != null ? m_configuration.ShowCloseButton : false; }
        }

        public Transform IndicatorTarget { get; set; }

		public EContentType CurrentContentType { get; set; }

		public FullscreenBlocker Blocker { get { return m_blocker; } }

        public UIButtonProxy SingleButton { get { return m_singleButton; } }

        public UIButtonProxy SecondaryButton { get { return m_secondaryButton; } }

        public UIButtonProxy PrimaryButton { get { return m_primaryButton; } }

        /// <summary>
        /// The getter returns null when no handle exists for the type. The setter changes the path
        /// in place or adds a new handle. An instance already created from the old path stays
        /// cached and is still used by GetContentObject.
        /// </summary>
        public string this[EContentType _type]
        {
            get
            {
                PrefabHandle handle = m_prefabs.Find(_handle => _handle.Type == _type);
                return handle != null ? handle.PrefabPath : null;
            }
            set
            {
                PrefabHandle handle = m_prefabs.Find(_handle => _handle.Type == _type);
                if (handle != null)
                {
					handle.PrefabPath = value;
                }
                else
                {
                    m_prefabs.Add(new PrefabHandle { Type = _type, PrefabPath = value });
                }
            }
        }

        /// <summary>
        /// CachedInstance is a property, so Unity does not serialize it. It is filled lazily at
        /// runtime.
        /// </summary>
        [System.Serializable]
        private sealed class PrefabHandle
        {
            public EContentType Type;
            public string PrefabPath;

            public GameObject CachedInstance { get; set; }
        }

        #region Unity

        /// <summary>
        /// The arrow handler exists only when m_createArrow is set. Every other arrow call is
        /// guarded by a null check.
        /// </summary>
        void Awake()
        {
            if (m_createArrow)
            {
                m_arrowHandler = gameObject.AddComponent<UIInfoPopupArrowHandler>();
                m_arrowHandler.Init(m_arrowContainer, m_fadeAtBorder, m_fadeAtBoarderContainer);
            }
        }

        void OnEnable()
        {
            InfoPopupInstanceList.Add(this);
        }

        public void ShowArrows(bool _showArrows)
        {
            if (m_arrowHandler != null)
            {
                m_arrowHandler.IsActive = _showArrows;
            }
        }

		/// <summary>
		/// m_content is null before the first Configure and after OnDisable.
		/// </summary>
		public UIPortraitTexture GetPortraitTexture()
		{
			return m_content.GetPortraitTexture();
		}
        #endregion

        /// <summary>
        /// Clears click listeners on every instantiated button before ConfigButtons adds new ones,
        /// so each button has only the handler from the current configuration.
        /// </summary>
        public void ReActivateButtons()
        {
            if (m_configuration != null)
            {
                foreach (UIButtonProxy button in new[] { m_singleButton, m_secondaryButton, m_primaryButton })
                {
                    if (button.Isinstanciated)
                        button.Button.onClick.Clear();
                }
                ConfigButtons(m_configuration.Buttons);
            }
        }

		/// <summary>
		/// Buttons are disabled and the before-close event fires before anything else. An object
		/// that is not active in the hierarchy cannot run the hide coroutine, so it is disabled at
		/// once.
		/// </summary>
		public void Close()
		{
			if (!IsEnabled)
			{
				return;
			}
            SetButtonsActive(false);
			OnBeforePopupClose();
			IsClosing = true;

			if (gameObject.activeInHierarchy)
			{
				DisableWithAnimation();
			}
			else
			{
				DisableNow();
			}
		}
		/// <summary>
		/// The coroutine is started by name so Configure can cancel a pending delayed close. If
		/// this component is not active and enabled, it closes without the delay.
		/// </summary>
		public void CloseWithDelayed(float _delayTime)
		{
			if (isActiveAndEnabled)
			{
				SetButtonsActive(false);
				StartCoroutine("CloseWithAnimationDelayed", _delayTime);
			}
			else
			{
				Close();
			}
		}
		/// <summary>
		/// Skips OnBeforePopupClose and the hide animation, but DisableNow still raises
		/// OnPopupClosedCallback.
		/// </summary>
		public void CloseNow()
		{
			if (!IsEnabled)
			{
				return;
			}
            SetButtonsActive(false);
            DisableNow();
		}


		/// <summary>
		/// Can be called on an open popup. Stopping the animation and both coroutines keeps a
		/// pending close from hiding the newly configured content. Clear runs before
		/// m_configuration is assigned, because Clear sets it to null.
		/// </summary>
		public virtual void Configure(InfoPopUpConfiguration _conf)
		{
            m_playShowAnimation = !IsEnabled;
			IsEnabled = true;

			//cancel disable action
			IsClosing = false;
			m_animation.Stop();
			StopCoroutine("WaitBeforeDisabling");
			StopCoroutine("CloseWithAnimationDelayed");
			Clear();

			m_configuration = _conf;
            m_delayColliderFixFrames = 2;
            CurrentContentType = _conf.Data.Type;

            m_closeHandler = _conf.OnCloseButtonClicked;

            // Populating
            ConfigureCloseButton(_conf.ShowCloseButton);
            ConfigureHeading(_conf.Heading);
            ConfigButtons(_conf.Buttons);
            ConfigContent(_conf.Data, _conf);

            // With no buttons, the content bottom anchors to the parent's bottom edge (relative
            // 0). Otherwise it anchors to the top of the button bar (relative 1). Each target rect
            // is updated first.
            if (_conf.Buttons == null || _conf.Buttons.Length == 0)
            {
				m_contentParent.transform.parent.GetComponent<UIRect>().Update();
				m_contentParent.bottomAnchor.Set(m_contentParent.transform.parent, 0, 0);
            }
            else 
            {
                m_buttonBar.Update();
				m_contentParent.bottomAnchor.Set(m_buttonBar.transform, 1, 0);
            }

            // Resets and updates the anchors so the new bottom anchor takes effect in this frame,
            // before the content lays out.
            m_contentParent.ResetAnchors();
            m_contentParent.UpdateAnchors();
            m_contentParent.Update();

            UpdateLayouts();
		}

	    /// <summary>
	    /// Returns null when no handle or path is registered. The first request for a type loads
	    /// the prefab from Resources, parents it under the content parent and caches it. On that
	    /// first load only, the popup panel's depth is added to the arrow panel and the content's
	    /// child panels. For example, a popup depth of 10 raises an arrow panel depth of 2 to 12,
	    /// and loading a second content type raises it to 22.
	    /// </summary>
	    private GameObject GetContentObject(EContentType _type)
	    {
            var handle = m_prefabs.Find(_handle => _handle.Type == _type);
            if (handle != null && !string.IsNullOrEmpty(handle.PrefabPath))
            {
                var content = handle.CachedInstance;
                if (content == null)
                {
                    var res = Resources.Load(handle.PrefabPath) as GameObject;
                    content = NGUITools.AddChild(m_contentParent.gameObject, res);
                    handle.CachedInstance = content;

                    if (content != null)
                    {
                        int contentDepth = GetComponent<UIPanel>().depth;

                        // ARROW CONTAINER ----------------------------------------------
                        GameObject arrowParent = m_arrowContainer.transform.parent.gameObject;
                        arrowParent.GetComponent<UIPanel>().depth += contentDepth;

                        // CONTENT  ----------------------------------------------
                        InfoPopUpContentView content2 = content.GetComponent<InfoPopUpContentView>();
                        if (content2 != null)
                        {
                            content2.UpdateChildPannelsDepth(contentDepth);
                        }
                    }
                }
                return content;
            }
            return null;
	    }

		#region Fill Data

		/// <summary>
		/// An empty heading hides the whole header container. Otherwise the NGUI formatting is
		/// cleared from the text and the header anchors are refreshed.
		/// </summary>
		private void ConfigureHeading(string _heading)
		{
			if (string.IsNullOrEmpty(_heading))
			{
				m_headerContainer.gameObject.SetActive(false);
			}
			else
			{
				m_headerText.text = LocalizationManager.Instance.ClearNGUIFormat(_heading);
				m_headerContainer.gameObject.SetActive(true);
				m_headerText.parent.ResetAnchors();
                m_headerText.parent.UpdateAnchors();
			}
		}

		/// <summary>
		/// A non-empty prefab path must be registered for _data.Type, because the result is
		/// dereferenced directly. The content widget is anchored to fill m_contentParent with zero
		/// offsets.
		/// </summary>
		private void ConfigContent(InfoPopUpContentData _data, InfoPopUpConfiguration _config)
		{
		    var go = GetContentObject(_data.Type);
			m_currentContentObject = go;
		    m_currentContentObject.SetActive(true);
			m_content = m_currentContentObject.GetComponent<InfoPopUpContentView>();

			m_content.SetData(_data);

			var widget = m_currentContentObject.GetComponent<UIWidget>();
			widget.SetAnchor(m_contentParent.gameObject, 0, 0, 0, 0);

			// QUALITIES
			m_qualityTexture.color = _config.QualityColor;
			m_backgroundFrame.color = _config.FrameColor;
			m_headerText.color = _config.QualityTextColor;


			// HACK!
			if (m_arrowHandler != null)
			{
				m_arrowHandler.ConfigContent(_config, IndicatorTarget);
			}
		}

		/// <summary>
		/// When the close button is shown, the header's right edge ends at the close button's left
		/// edge (relative 0), and the close button becomes the gamepad back button with priority 2.
		/// When it is hidden, the header stretches to the frame's right edge (relative 1).
		/// </summary>
		private void ConfigureCloseButton(bool _show)
		{
			m_closeButton.gameObject.SetActive(_show);

			if (_show)
			{
                EventDelegate.Add(m_closeButton.onClick, OnCloseClicked);
				
				// Right anchor needs to be corrected.
				m_headerText.parent.rightAnchor.target = m_closeButton.transform;
				m_headerText.parent.rightAnchor.relative = 0;

                UIGamepadSelectable gs = m_closeButton.Button.gameObject.AddComponentIfNotExist<UIGamepadSelectable>();
			    gs.IsBackButton = true;
			    gs.Priority = 2;
			}
			else
			{
				m_headerText.parent.rightAnchor.target = m_backgroundFrame.transform;
				m_headerText.parent.rightAnchor.relative = 1;
			}
		}

		/// <summary>
		/// One entry uses the single button. Two or more use the primary button for the first entry
		/// and the secondary for the second; later entries are not shown. With null or empty input,
		/// only the bar is hidden.
		/// </summary>
		private void ConfigButtons(PopUpButtonConfiguration[] _buttons)
		{
			bool showButtons = _buttons != null && _buttons.Length > 0;
			m_buttonBar.gameObject.SetActive(showButtons);
			if (showButtons)
			{
				bool single = _buttons.Length == 1;
				if (single)
				{
                    ConfigureButton(_buttons[0], m_singleButton.Button);
				}
				else
				{
					ConfigureButton(_buttons[0], m_primaryButton.Button);
					ConfigureButton(_buttons[1], m_secondaryButton.Button);
				}
				m_singleButton.gameObject.SetActive(single);
				m_secondaryButton.gameObject.SetActive(!single);
				m_primaryButton.gameObject.SetActive(!single);
			}
		}

		/// <summary>
		/// A suggested click gets the Suggested visual type and gamepad priority 10, above 9 for
		/// other buttons. An icon sprite name takes precedence over a resource. With neither, both
		/// icon and resource are hidden.
		/// </summary>
		private void ConfigureButton(PopUpButtonConfiguration _config, UIExtendedButton _button)
		{
			EventDelegate.Add(_button.onClick, () => OnButtonClick(_config));
		    _button.Type = _config.ButtonType == PopUpButtonConfiguration.EButtonType.eSuggestedClick ? EButtonTypes.Suggested : EButtonTypes.Standard;
		    _button.AllowDisabledClick = _config.IsDisabledClickAllowed;
		    _button.isEnabled = _config.IsEnabled;

			UIButtonLabelHandler btnLabel = _button.GetComponent<UIButtonLabelHandler>();
			btnLabel.SetText(_config.Label);
			if (!string.IsNullOrEmpty(_config.IconSpriteName))
			{
				btnLabel.SetIcon(Singleton<UIScreenManager>.Instance.GetAtlasByType(_config.IconSpriteAtlas), _config.IconSpriteName);
			}
			else if (_config.Resource != null)
			{
				btnLabel.ShowResource = true;
				btnLabel.ResourceType = _config.Resource.type;
			}
			else
			{
                btnLabel.ShowIcon = false;
                btnLabel.ShowResource = false;
			}

		    UIButtonSounds buttonSounds = _button.GetComponent<UIButtonSounds>();
		    buttonSounds.ButtonIntent = _config.SoundIntent;

            UIGamepadSelectable gs = _button.gameObject.AddComponentIfNotExist<UIGamepadSelectable>();
            gs.Priority = _config.ButtonType == PopUpButtonConfiguration.EButtonType.eSuggestedClick ? 10 : 9;
		}
		#endregion

		/// <summary>
		/// Registers a one-shot listener before starting the layout, so OnContentLayoutFinished
		/// runs once per Configure.
		/// </summary>
		private void UpdateLayouts()
		{
            EventDelegate.Add(m_content.onLayoutFinished, OnContentLayoutFinished, true);
			m_content.UpdateLayout();
		}

        /// <summary>
        /// Updates the colliders and then either plays the show clip or samples it, for a popup
        /// that was already visible, before announcing that it has opened.
        /// </summary>
        private void OnContentLayoutFinished()
        {
            m_content.OnLayoutFinished();
			UIUtil.UpdateColliderIfTimerPaused();
            if (m_playShowAnimation)
            {
                m_animation.Play(c_showInfoPopupName);
            }
            else
            {
                m_animation.SampleAnimation(1, c_showInfoPopupName);
            }
            if (OnPopupOpenedCallback != null)
            {
                OnPopupOpenedCallback();
            }
        }

		/// <summary>
		/// Hides the current content but keeps it cached in its PrefabHandle for reuse. Dropping
		/// the configuration also stops Update and CheckInput from acting.
		/// </summary>
		private void Clear()
		{
			if (m_currentContentObject != null)
			{
				m_currentContentObject.SetActive(false);
			}
			m_currentContentObject = null;
			if (m_singleButton.Isinstanciated)
			{
				m_singleButton.Button.onClick.Clear();
			}
			if (m_secondaryButton.Isinstanciated)
			{
				m_secondaryButton.Button.onClick.Clear();
			}
			if (m_primaryButton.Isinstanciated)
			{
				m_primaryButton.Button.onClick.Clear();
			}
			m_closeHandler = null;
			m_configuration = null;

		}

		#region Events

		/// <summary>
		/// WaitBeforeDisabling polls until the hide clip stops, then calls DisableNow.
		/// </summary>
		private void DisableWithAnimation()
		{
			if (!IsEnabled)
			{
				return;
			}
			m_animation.Play(c_hideInfoPopupName);
			StartCoroutine("WaitBeforeDisabling");
		}

	    /// <summary>
	    /// Runs on any deactivation, including DisableNow and outside code. It unregisters the
	    /// instance, clears state and purges the content view.
	    /// </summary>
	    void OnDisable()
	    {
			InfoPopupInstanceList.Remove(this);
	        Clear();
	        if (m_content != null)
		    {
		        m_content.Purge();
		    }
		    m_content = null;

	        IsEnabled = false;
	    }

	    /// <summary>
	    /// Drops the cached content references and clears the content parent's children, so no
	    /// handle points at destroyed objects.
	    /// </summary>
	    void OnDestroy()
	    {
			for (int i = 0; i < m_prefabs.Count; i++)
			{
				m_prefabs[i].CachedInstance = null;
			}
			m_arrowHandler = null;
            IndicatorTarget = null;
			if (m_contentParent != null)
			{
				m_contentParent.transform.ClearChildren();
			}
	    }

		private IEnumerator WaitBeforeDisabling()
		{
			while (m_animation.isPlaying)
			{
				yield return 0;
			}
			DisableNow();
		}

		/// <summary>
		/// Public so it can be started by name from CloseWithDelayed.
		/// </summary>
		public IEnumerator CloseWithAnimationDelayed(float _delay)
		{
			yield return new WaitForSeconds( _delay);
			Close();
		}

	    /// <summary>
	    /// Does nothing until configured. CheckInput runs only while EnableGamepadInAnimus is
	    /// false. The countdown from Configure runs 2, 1, 0, so the collider refresh fires on the
	    /// third Update and then idles at -1.
	    /// </summary>
	    void Update()
        {
            if (m_configuration == null)
            {
                return;
            }

			// Need to call updateAnimationSpeed here, since this is an infopopup, and nescesary for UpdateColliderIfTimerPaused to work correctly.
			m_animation.UpdateAnimationSpeed(1.0f);

			if (!AcierInputHandler.Instance.EnableGamepadInAnimus) { CheckInput(); }

			if (m_delayColliderFixFrames == 0)
			{
				UIUtil.UpdateColliderIfTimerPaused();
				m_delayColliderFixFrames = -1;
			}
			else if(m_delayColliderFixFrames > 0) {
				m_delayColliderFixFrames--;
			}

        }

		// Check input for Singleton OR closeButton
		private void CheckInput()
		{
			GamepadWrapper gamepad = AcierInputHandler.Instance.Gamepad;
			if (gamepad.AcceptUp || (gamepad.CloseUp && !m_configuration.ShowCloseButton )  )
			{
				if (m_configuration != null && m_configuration.Buttons != null && m_configuration.Buttons.Length > 0)
				{
					OnButtonClick(m_configuration.Buttons[0]);
				}
			}
			if (gamepad.CloseUp && m_configuration != null && m_configuration.ShowCloseButton)
			{
				OnCloseClicked();
			}
		}


        private void SetButtonsActive(bool _active)
        {
            m_singleButton.isEnabled = _active;
            m_secondaryButton.isEnabled = _active;
            m_primaryButton.isEnabled = _active;
        }

		/// <summary>
		/// Only forwards the button's Data to its callback. The popup stays open unless the
		/// callback closes it.
		/// </summary>
		void OnButtonClick(PopUpButtonConfiguration _configuration)
		{
			if (_configuration.OnButtonPressed != null)
			{
				_configuration.OnButtonPressed(_configuration.Data);
			}
		}

		/// <summary>
		/// Close runs before the handler, so the buttons are disabled and the before-close event
		/// fires first.
		/// </summary>
		private void OnCloseClicked()
		{
			Close();
			if (m_closeHandler != null)
			{
                m_closeHandler();
			}
		}

		/// <summary>
		/// Buttons are re-enabled here so they work the next time the popup is shown. Setting
		/// IsEnabled to false triggers OnDisable, which clears the configuration.
		/// </summary>
		private void DisableNow()
		{
            IsEnabled = false;
			IsClosing = false;
            SetButtonsActive(true);
			if (m_arrowHandler != null)
			{
				m_arrowHandler.IsActive = false;
			}

			OnPopupClosed();
		}

		/// <summary>
		/// The event is read into a local once, so the null check and the call use the same
		/// delegate.
		/// </summary>
		private void OnPopupClosed()
		{
            var onPopupClosedCallback = OnPopupClosedCallback;
            if (onPopupClosedCallback != null)
            {
                onPopupClosedCallback();
            }
		}

		private void OnBeforePopupClose()
		{
			var onBeforePopupCloseCallback = OnBeforePopupCloseCallback;
			if (onBeforePopupCloseCallback != null)
			{
				onBeforePopupCloseCallback();
			}
		}



		#endregion

	}
}
