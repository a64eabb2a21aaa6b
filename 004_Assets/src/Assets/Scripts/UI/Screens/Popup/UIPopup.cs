/*
 * Drives a modal popup screen that hosts one content view per configuration. Configure on an
 * active popup with no change pending stores the new configuration, fades out, and re-enters
 * Configure when the tween finishes. Otherwise it resets and builds immediately: close button,
 * heading, buttons with an optional timer or spacer, and a content prefab loaded from Resources by
 * the path registered for its content type. Layout then runs as a callback chain. The button bar
 * repositions, the content lays itself out, the content parent takes the content height, the
 * content box repositions and fades in, and the appear animation plays. Update handles gamepad
 * shortcuts and a delayed collider refresh.
 */
using SolraDor.Utils;
using System;
using System.Collections.Generic;
using FensaZa;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial;
using Assets.Scripts.UI.Utils;
using AcierProtocol;
using Database;
using SolraDor.Utils.Extensions;
using UnityEngine;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.Native;
using Assets.Scripts.UI.Widget;
namespace Assets.Scripts.UI.Screens.Popup
{
    using Animation = UnityEngine.Animation;
    public class UIPopup : UIScreen
    {
        /// <summary>
        /// Added to the header height when content is aligned under the heading.
        /// </summary>
        private const int CONTENT_HEAD_OFFSET = 20;

        [Serializable]
        private sealed class PrefabHandle
        {
            /// <summary>
            /// One entry per content type. The indexer below adds or replaces entries.
            /// </summary>
            public UIPopup.EContentType Type;
            public string PrefabPath;
        }

        /// <summary>
        /// Applied to every created button widget. The inspector limits it to 1 through 500.
        /// </summary>
        [SerializeField]
        [Range(1f, 500f)]
        private int m_buttonWidth = 310;

        [SerializeField]
        private GameObject m_buttonPrefab;

        [SerializeField]
        private GameObject m_timerPrefab;

        [SerializeField]
        private UIWidget m_BackgroundFrame;

        [SerializeField]
        protected UILabel Header;

        [SerializeField]
        protected UIWidget HeaderContainer;

        [SerializeField]
        protected UIAlignmentBox ButtonBar;

        [SerializeField]
        protected UIAlignmentBox TimerWithOneButtonBar;

        [SerializeField]
        protected UIAlignmentBox m_contentBox;

        [SerializeField]
        protected UIButtonProxy m_closeButton;

        [SerializeField]
        protected GameObject m_contentParent;

        [SerializeField]
        protected GameObject m_defaultFrame;

        /// <summary>
        /// Hidden from the inspector and edited through the string indexer. ConfigContent uses it
        /// to find the prefab path for a content type.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private List<UIPopup.PrefabHandle> m_prefabs = new List<UIPopup.PrefabHandle>();

        [SerializeField]
        private Animation m_openAnimation;

        [SerializeField]
        protected BBTweenAlpha m_popupTween;

        /// <summary>
        /// Depth assigned to every created button widget.
        /// </summary>
        [SerializeField]
        private int m_buttonDepth;

        [SerializeField]
        private FullscreenBlocker m_blocker;

        /// <summary>
        /// The live content instance. DoDeActivate purges it and sets it to null before each
        /// rebuild.
        /// </summary>
        private PopUpContentView m_content;

        /// <summary>
        /// Set only at the very end of a rebuild. Update, CheckInput and OnButtonClick read it, so
        /// until then the popup ignores input.
        /// </summary>
        private PopUpConfiguration m_configuration;

        /// <summary>
        /// Non-null while a fade-out is pending. A second Configure during that fade finds it set,
        /// takes the immediate branch, and discards the pending change.
        /// </summary>
        private PopUpConfiguration m_nextContent;

        private PopUpConfiguration.CloseButtonPressHandler m_closeHandler;

        /// <summary>
        /// Starts as Invalid so the first valid id assigned through the property always loads a
        /// handle.
        /// </summary>
        private GameID m_closeButtonAudioControllerId = GameID.Invalid;

        private IAudioHandle m_closeButtonAudioHandle;

        public UIPopup.EContentType CurrentContentType
        {
            get;
            set;
        }

        public FullscreenBlocker Blocker
        {
            get
            {
                return this.m_blocker;
            }
        }

        private UIExtendedButton[] m_buttons;

        private PopupTimerHandler m_timerHandler;

        private int m_delayColliderFixFrames;

        /// <summary>
        /// The setter does nothing when AudioManager is unavailable or when the id is unchanged. On
        /// a change, it unloads any old handle and, for a valid id, creates and loads a new one.
        /// Setting Invalid therefore only releases the handle.
        /// </summary>
        private GameID CloseButtonAudioControllerId
        {
            get
            {
                return this.m_closeButtonAudioControllerId;
            }
            set
            {
                if (!AudioManager.IsAvailable)
                {
                    return;
                }
                if (this.m_closeButtonAudioControllerId != value)
                {
                    this.m_closeButtonAudioControllerId = value;
                    if (this.m_closeButtonAudioHandle != null)
                    {
                        this.m_closeButtonAudioHandle.UnloadAllNowOrOnDone();
                        this.m_closeButtonAudioHandle = null;
                    }
                    if (GameID.IsValid(this.m_closeButtonAudioControllerId))
                    {
                        this.m_closeButtonAudioHandle = AudioManager.Instance.CreateHandle(this.m_closeButtonAudioControllerId, ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadAll);
                        this.m_closeButtonAudioHandle.Load();
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by content type. The getter returns null for an unregistered type, and the
        /// setter updates the existing entry's path or appends a new entry.
        /// </summary>
        public string this[UIPopup.EContentType _type]
        {
            get
            {
                UIPopup.PrefabHandle prefabHandle = this.m_prefabs.Find((UIPopup.PrefabHandle x) => x.Type == _type);
                return (prefabHandle == null) ? null : prefabHandle.PrefabPath;
            }
            set
            {
                UIPopup.PrefabHandle prefabHandle = this.m_prefabs.Find((UIPopup.PrefabHandle x) => x.Type == _type);
                if (prefabHandle != null)
                {
                    prefabHandle.PrefabPath = value;
                }
                else
                {
                    this.m_prefabs.Add(new UIPopup.PrefabHandle
                    {
                        Type = _type,
                        PrefabPath = value
                    });
                }
            }
        }

        /// <summary>
        /// Handed to the timer handler. It is emptied and refilled with the configuration's
        /// OnTimerRanOut on every rebuild.
        /// </summary>
        private List<EventDelegate> TimerRanOut = new List<EventDelegate>();

        public virtual void Configure(PopUpConfiguration _conf)
        {
            // Deferral needs three things: the screen is active, nothing is pending, and a
            // configuration is given. Every other case rebuilds immediately.
            if (base.Active && this.m_nextContent == null && _conf != null)
            {
                this.m_nextContent = _conf;
                // Removing before the one-shot add keeps a single copy of the callback on the
                // tween.
                EventDelegate.Remove(this.m_popupTween.onFinished, new EventDelegate.Callback(this.OnChangingConfigOnTweenFinished));
                EventDelegate.Add(this.m_popupTween.onFinished, new EventDelegate.Callback(this.OnChangingConfigOnTweenFinished), true);
                this.m_popupTween.PlayReverse();
            }
            else
            {
                // _conf must be non-null from here on, since its members are read without checks.
                this.m_nextContent = null;
                EventDelegate.Remove(this.m_popupTween.onFinished, new EventDelegate.Callback(this.OnChangingConfigOnTweenFinished));
                this.TimerRanOut.Clear();
                EventDelegate.Add(this.TimerRanOut, _conf.OnTimerRanOut);
                base.gameObject.SetActive(true);
                if (this.m_blocker != null)
                {
                    // The blocker is hidden on each rebuild.
                    this.m_blocker.gameObject.SetActive(false);
                }
                // The fade tween is reset to its start and the appear animation is stopped, so the
                // new content starts invisible until the layout chain fades it in.
                this.m_popupTween.SetTweenToBeginning();
                this.m_openAnimation.Stop();
                // Clear drops the old configuration, heading and close listener. DoDeActivate then
                // purges the content and destroys buttons, timer and content children. Both run
                // before anything new is created.
                this.Clear();
                this.DoDeActivate();
                this.CurrentContentType = _conf.Data.Type;
                this.m_closeHandler = _conf.OnCloseButtonClicked;
                // Runs before ConfigureHeading so the header's right anchor is retargeted before
                // ConfigureHeading resets and updates the anchors.
                this.ConfigureCloseButton(_conf.ShowCloseButton, _conf.CloseButtonAudioControllerId);
                this.ConfigureHeading(_conf.Heading);
                // Resource-displaying content doubles as the request for a mid spacer between
                // buttons.
                this.ConfigButtons(_conf.Buttons, _conf.TimerDuration, _conf.Data.HasResourceContentDisplay);
                this.ConfigContent(_conf.Data, _conf);
                // Starts the asynchronous chain. The popup becomes visible only when
                // OnContentLayoutFinished starts the forward fade.
                this.UpdateLayouts();
                this.m_configuration = _conf;
                // Example: Update counts 2 to 1 and then 1 to 0 on the next two frames, and on the
                // third frame it refreshes colliders and sets -1.
                this.m_delayColliderFixFrames = 2;
            }
        }

        public UIExtendedButton GetButton(int _index)
        {
            // Returns null when no buttons have been built or the index is past the last button.
            if (this.m_buttons == null || _index >= this.m_buttons.Length)
            {
                return null;
            }
            return this.m_buttons[_index];
        }

        protected override void OnScreenAwoken()
        {
            base.OnScreenAwoken();
            // Popups are modal, leave the menu camera unchanged and keep no previous screen to
            // return to.
            base.Modal = true;
            base.CameraPosition = CameraMenuManager.EType.None;
            base.m_previousScreen = EScreenID.Invalid;
        }

        protected void Update()
        {
            if (!base.Active || this.m_configuration == null)
            {
                return;
            }
            // Gamepad shortcuts are polled only while EnableGamepadInAnimus is off.
            if (AcierInputHandler.Instance != null && !AcierInputHandler.Instance.EnableGamepadInAnimus)
            {
                this.CheckInput();
            }
            // The value -1 means the refresh is done, and it stays idle until the next Configure
            // sets 2 again.
            if (this.m_delayColliderFixFrames == 0)
            {
                UIUtil.UpdateColliderIfTimerPaused();
                this.m_delayColliderFixFrames = -1;
            }
            else if (this.m_delayColliderFixFrames > 0)
            {
                this.m_delayColliderFixFrames--;
            }
        }

        private void CheckInput()
        {
            GamepadWrapper gamepad = AcierInputHandler.Instance.Gamepad;
            // Accept always triggers the first button. Close does the same when no close button is
            // shown, and only if at least one button exists.
            if (gamepad.AcceptUp || (gamepad.CloseUp && !this.m_configuration.ShowCloseButton))
            {
                if (this.m_configuration != null && this.m_configuration.Buttons != null && this.m_configuration.Buttons.Length > 0)
                {
                    this.OnButtonClick(this.m_configuration.Buttons[0]);
                }
            }
            // With a close button shown, Close goes to the close handler instead.
            if (gamepad.CloseUp && this.m_configuration.ShowCloseButton)
            {
                this.OnCloseClicked();
            }
        }

        private void DeactivateAllButtons()
        {
            // Children without an UIExtendedButton, such as a spacer, are skipped.
            for (int i = 0; i < this.ButtonBar.transform.childCount; i++)
            {
                UIExtendedButton component = this.ButtonBar.transform.GetChild(i).GetComponent<UIExtendedButton>();
                if (component != null)
                {
                    component.isEnabled = false;
                }
            }
        }

        protected virtual void UpdateLayouts()
        {
            // The content's UpdateLayout waits for this one-shot callback, so content alignment
            // uses the final button bar.
            EventDelegate.Add(this.ButtonBar.OnReposition, new EventDelegate.Callback(this.OnButtonLayoutFinished), true);
            this.ButtonBar.RepositionNow = true;
            if (this.TimerWithOneButtonBar != null)
            {
                // The separate timer bar is repositioned, but the chain does not wait for it.
                this.TimerWithOneButtonBar.RepositionNow = true;
            }
        }

        protected void OnButtonLayoutFinished()
        {
            // The content raises onLayoutFinished when ready. Registering one-shot means each
            // rebuild receives one notification.
            EventDelegate.Add(this.m_content.onLayoutFinished, new EventDelegate.Callback(this.OnContentLayoutFinished), true);
            this.m_content.UpdateLayout();
        }

        protected void OnContentLayoutFinished()
        {
            UIWidget component = this.m_contentParent.GetComponent<UIWidget>();
            // The content parent is resized to the content height before the content box
            // repositions around it.
            component.height = (int)this.m_content.Size.y;
            EventDelegate.Add(this.m_contentBox.OnReposition, new EventDelegate.Callback(this.OnRepositionContentBox), true);
            // Reposition is called directly rather than flagged, so the box lays out now and the
            // fade starts in the same step.
            this.m_contentBox.Reposition();
            this.m_popupTween.StartTweenPlayForward();
        }

        /// <summary>
        /// Resets only heading, handlers and configuration. Buttons and content are removed in
        /// DoDeActivate.
        /// </summary>
        protected virtual void Clear()
        {
            this.Header.text = string.Empty;
            this.m_closeHandler = null;
            this.m_configuration = null;
            // Pairs with the add in ConfigureCloseButton so repeated configurations do not stack
            // close listeners.
            EventDelegate.Remove(this.m_closeButton.onClick, new EventDelegate.Callback(this.OnCloseClicked));
        }

        protected override void DoDeActivate()
        {
            if (this.m_content != null)
            {
                this.m_content.Purge();
            }
            this.m_content = null;
            if (this.ButtonBar != null)
            {
                // Click listeners are cleared before the buttons are destroyed below.
                for (int i = 0; i < this.ButtonBar.Children.Count; i++)
                {
                    Transform transform = this.ButtonBar.Children[i];
                    if (transform != null)
                    {
                        UIExtendedButton component = transform.GetComponent<UIExtendedButton>();
                        if (component != null)
                        {
                            component.onClick.Clear();
                        }
                    }
                }
            }
            if (this.ButtonBar != null)
            {
                this.ButtonBar.transform.ClearChildren();
            }
            if (this.TimerWithOneButtonBar != null)
            {
                this.TimerWithOneButtonBar.transform.ClearChildren();
            }
            if (this.m_contentParent != null)
            {
                this.m_contentParent.transform.ClearChildren();
            }
        }

        protected override void DoExit()
        {
            base.DoExit();
            this.Clear();
        }

        private void ConfigButtons(PopUpButtonConfiguration[] _buttons, float _timerDuration = 0, bool _addSpacer = false)
        {
            // flag turns on sorting and numbered names. It needs two or more buttons together with
            // a spacer request or a positive timer. flag2 allows the spacer, and flag3 is the TV
            // forced-timer case with one button or none.
            bool flag = _buttons.Length > 1 && (_addSpacer || _timerDuration > 0f);
            bool flag2 = _addSpacer && _buttons.Length > 1;
            bool flag3 = false;
            if (NativeTools.IsTVDevice && DevicePermissionHelper.ForceShowTimer && _buttons.Length <= 1)
            {
                flag3 = true;
                flag = true;
                // In the TV forced case, the timer goes into the separate bar, while flag also
                // turns on sorting for the main bar.
                this.TimerWithOneButtonBar.StartAndEndWithPadding = true;
                this.TimerWithOneButtonBar.StrechWidget = false;
                this.TimerWithOneButtonBar.IgnoreChildren = true;
                this.TimerWithOneButtonBar.transform.ClearChildren();
            }
            this.TimerWithOneButtonBar.gameObject.SetActive(flag3);
            this.ButtonBar.StartAndEndWithPadding = true;
            this.ButtonBar.StrechWidget = false;
            this.ButtonBar.IgnoreChildren = true;
            this.ButtonBar.Sorted = flag;
            // Leftover children are removed before the new layout is built, in addition to the
            // removal in DoDeActivate.
            this.ButtonBar.transform.ClearChildren();
            // Sized to the button count and read by GetButton.
            this.m_buttons = new UIExtendedButton[_buttons.Length];
            if (flag3)
            {
                this.AddTimer(this.TimerWithOneButtonBar.gameObject, _timerDuration);
            }
            else if (flag)
            {
                // A timer takes precedence over the spacer. Example: 2 buttons with timer 10 gives
                // "#1" button, "#2" timer, "#3" button. 2 buttons with no timer on resource
                // content gives a 92-wide "#2 MidSpacer".
                if (_timerDuration > 0f)
                {
                    this.AddTimer(this.ButtonBar.gameObject, _timerDuration);
                }
                else if (flag2)
                {
                    GameObject gameObject = NGUITools.AddChild(this.ButtonBar.gameObject);
                    gameObject.AddComponent<UIWidget>().width = 92;
                    gameObject.name = "#2 MidSpacer";
                }
            }
            for (int i = 0; i < _buttons.Length; i++)
            {
                PopUpButtonConfiguration conf = _buttons[i];
                GameObject gameObject2 = NGUITools.AddChild(this.ButtonBar.gameObject, this.m_buttonPrefab);
                if (flag)
                {
                    // The first button gets prefix #1 and every later button #3, so the #2 timer
                    // or spacer falls between them by name.
                    gameObject2.name = string.Format("#{0} {1}", (i != 0) ? 3 : 1, gameObject2.name);
                }
                UIExtendedButton component = gameObject2.GetComponent<UIExtendedButton>();
                this.m_buttons[i] = component;
                component.isEnabled = conf.IsEnabled;
                // conf is declared inside the loop, so each lambda captures its own button
                // configuration.
                EventDelegate.Add(component.onClick, new EventDelegate.Callback(delegate
                {
                    this.OnButtonClick(conf);
                }));
                UIWidget component2 = gameObject2.GetComponent<UIWidget>();
                component2.width = this.m_buttonWidth;
                component2.depth = this.m_buttonDepth;
                this.ConfigureButton(conf, component);
            }
        }

        private void AddTimer(GameObject _gameObject, float _timerDuration)
        {
            // Each timer is created from the prefab under the given bar and receives the
            // TimerRanOut list, which holds the configuration's callback.
            this.m_timerHandler = NGUITools.AddChild(_gameObject, this.m_timerPrefab).GetComponent<PopupTimerHandler>();
            this.m_timerHandler.name = string.Format("#2 {0}", this.m_timerHandler.name);
            this.m_timerHandler.Init(_timerDuration, this.TimerRanOut);
        }

        private void OnButtonClick(PopUpButtonConfiguration _configuration)
        {
            // With the default DeactivateButtonsOnTap, every bar button is disabled before the
            // handler runs. This also applies when the click comes from the gamepad.
            if (this.m_configuration.DeactivateButtonsOnTap)
            {
                this.DeactivateAllButtons();
            }
            if (_configuration.OnButtonPressed != null)
            {
                // The handler receives the button's own Data object.
                _configuration.OnButtonPressed(_configuration.Data);
            }
        }

        private void ConfigureButton(PopUpButtonConfiguration _config, UIExtendedButton _button)
        {
            UIButtonSounds component = _button.GetComponent<UIButtonSounds>();
            if (component != null)
            {
                component.SetSuppressAudio(_config.SuppressAudio);
                component.ButtonIntent = _config.SoundIntent;
            }
            // eSuggestedClick maps to the Suggested style, and any other type maps to Standard.
            _button.Type = ((_config.ButtonType != PopUpButtonConfiguration.EButtonType.eSuggestedClick) ? EButtonTypes.Standard : EButtonTypes.Suggested);
            _button.isEnabled = _config.IsEnabled;
            UIButtonLabelHandler component2 = _button.GetComponent<UIButtonLabelHandler>();
            component2.SetText(_config.Label);
            // An icon sprite name takes precedence. A resource is shown only when there is no icon
            // name.
            if (!string.IsNullOrEmpty(_config.IconSpriteName))
            {
                component2.SetIcon(Singleton<UIScreenManager>.Instance.GetAtlasByType(_config.IconSpriteAtlas), _config.IconSpriteName);
            }
            else if (_config.Resource != null)
            {
                component2.ShowResource = true;
                component2.ResourceType = _config.Resource.type;
            }
            UIGamepadSelectable uigamepadSelectable = _button.gameObject.AddComponentIfNotExist<UIGamepadSelectable>();
            // Gamepad priority is 3 for a suggested button and 2 for any other. The close button
            // gets 1.
            uigamepadSelectable.Priority = ((_config.ButtonType == PopUpButtonConfiguration.EButtonType.eSuggestedClick) ? 3 : 2);
        }

        private void OnRepositionContentBox()
        {
            // Last step of the layout chain: the content is told layout is final, then colliders
            // are refreshed and the appear clip plays.
            this.m_content.OnLayoutFinished();
            UIUtil.UpdateColliderIfTimerPaused();
            // The plain UIPopUp screen uses the framed clip, and any other screen id uses the bare
            // one.
            if (this.ScreenId == EScreenID.UIPopUp)
            {
                this.m_openAnimation.Play("UIPopupAppear");
            }
            else
            {
                this.m_openAnimation.Play("UIPopupAppearBare");
            }
        }

        private void ConfigureHeading(string _heading)
        {
            // A null or empty heading hides the whole header container and leaves its anchors as
            // they were.
            if (string.IsNullOrEmpty(_heading))
            {
                this.HeaderContainer.gameObject.SetActive(false);
                return;
            }
            this.Header.text = _heading;
            this.HeaderContainer.gameObject.SetActive(true);
            // Anchors are reset and updated so the header picks up the right anchor chosen in
            // ConfigureCloseButton.
            this.Header.parent.ResetAnchors();
            this.Header.parent.UpdateAnchors();
        }

        private void ConfigContent(PopUpContentData _data, PopUpConfiguration _config)
        {
            // Every content type passed to Configure needs a registered path, because the layout
            // chain later uses m_content.
            string text = this[_data.Type];
            if (!string.IsNullOrEmpty(text))
            {
                GameObject gameObject = UnityEngine.Resources.Load(text) as GameObject;
                UIWidget component = this.m_contentBox.GetComponent<UIWidget>();
                UIWidget component2 = gameObject.GetComponent<UIWidget>();
                // The content box takes its width from the prefab's widget before the prefab is
                // instantiated.
                component.width = component2.width;
                GameObject gameObject2 = NGUITools.AddChild(this.m_contentParent, gameObject);
                this.m_content = gameObject2.GetComponent<PopUpContentView>();
                // Data is rendered right after instantiation, before anchors and the background
                // offset are set.
                this.m_content.SetData(_data);
                UIWidget component3 = gameObject2.GetComponent<UIWidget>();
                // Zero absolute offsets on both sides stretch the content across the content
                // parent.
                component3.leftAnchor.target = this.m_contentParent.transform;
                component3.rightAnchor.target = this.m_contentParent.transform;
                component3.leftAnchor.absolute = 0;
                component3.rightAnchor.absolute = 0;
                // Sets the background top offset. Example: header 40 high gives 60 for Heading and
                // 40 for Top. A close button 80 high with topAnchor.absolute -10 gives 90. Overlay
                // gives 0, and an unknown value throws.
                switch (_config.Aligntarget)
                {
                    case UIPopup.EContentAlignTarget.Heading:
                        this.m_BackgroundFrame.topAnchor.absolute = this.Header.height + CONTENT_HEAD_OFFSET;
                        break;
                    case UIPopup.EContentAlignTarget.CloseButton:
                    {
                        UIWidget component4 = this.m_closeButton.GetComponent<UIWidget>();
                        this.m_BackgroundFrame.topAnchor.absolute = component4.height + Math.Abs(component4.topAnchor.absolute);
                        break;
                    }
                    case UIPopup.EContentAlignTarget.Top:
                        this.m_BackgroundFrame.topAnchor.absolute = this.Header.height;
                        break;
                    case UIPopup.EContentAlignTarget.CloseButtonOverlay:
                        this.m_BackgroundFrame.topAnchor.absolute = 0;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        private void ConfigureCloseButton(bool _show, GameID _audioControllerId)
        {
            this.m_closeButton.gameObject.SetActive(_show);
            if (_show)
            {
                // An invalid id falls back to the default close sound controller.
                if (!GameID.IsValid(_audioControllerId))
                {
                    _audioControllerId = DefaultAudioControllers.Close;
                }
                this.CloseButtonAudioControllerId = _audioControllerId;
                EventDelegate.Add(this.m_closeButton.onClick, new EventDelegate.Callback(this.OnCloseClicked));
                // With the close button shown, the header's right edge stops at the button.
                // Without it, the header ends 20 units inside the background frame's right edge.
                this.Header.parent.rightAnchor.target = this.m_closeButton.transform;
                this.Header.parent.rightAnchor.relative = 0f;
                this.Header.parent.rightAnchor.absolute = 0;
                UIGamepadSelectable uigamepadSelectable = this.m_closeButton.Button.gameObject.AddComponentIfNotExist<UIGamepadSelectable>();
                // Marked as the back button with the highest selection priority, 1.
                uigamepadSelectable.IsBackButton = true;
                uigamepadSelectable.Priority = 1;
            }
            else
            {
                this.Header.parent.rightAnchor.target = this.m_BackgroundFrame.transform;
                this.Header.parent.rightAnchor.relative = 1f;
                this.Header.parent.rightAnchor.absolute = -20;
            }
        }

        private void OnCloseClicked()
        {
            if (this.m_closeButtonAudioHandle != null)
            {
                // After playing, the id is set to Invalid, which releases the handle. Later clicks
                // stay silent until the next Configure.
                this.m_closeButtonAudioHandle.Play(false, null, 0f);
                this.CloseButtonAudioControllerId = GameID.Invalid;
            }
            if (this.m_closeHandler != null)
            {
                this.m_closeHandler();
            }
        }

        private void OnChangingConfigOnTweenFinished()
        {
            // m_nextContent is still set here, so Configure takes the immediate branch and builds
            // the stored configuration.
            this.Configure(this.m_nextContent);
        }

        /// <summary>
        /// Each value selects a prefab path through the indexer and is reported by the matching
        /// content data's Type.
        /// </summary>
        public enum EContentType
        {
            ErrorMessage,
            Skills,
            Item,
            FriendHireling,
            InventorySpace,
            AssassinSlot,
            ConvertCurrency,
            Module,
            EarlyAccess,
            AppRating,
            ThirdPartyAccount,
            FacebookInvite,
            RevivePlayer,
            SocialMediaShareAchievement,
            CallToAction,
            Forge,
            RefillEnergy,
            TutorialMission,
            UserConfirmation,
            ChooseSecondClass,
            RevivePlayerWithVideo,
            RememberPopup
        }

        /// <summary>
        /// Chooses the background frame's top offset in ConfigContent: below the heading, below the
        /// close button, at header height, or flush at zero.
        /// </summary>
        public enum EContentAlignTarget
        {
            Heading,
            CloseButton,
            Top,
            CloseButtonOverlay
        }
    }
}
