/*
 * Runs the loading screen: a rotating background image whose logo and privacy-link colours follow
 * each image, cycling tips of the day, a progress label and a mute button. Update stays idle until
 * the shared UIDownloadScreen instance reports images loaded and localization ready, then copies
 * its image packages once and swaps images every imageSwapTime and tips every tipSwapTime seconds
 * of unscaled time. Assigning CurrentState reconfigures labels, spinner and input through
 * UpdateState; in WaitForTap a tap or gamepad action raises OnTapScreen. Close fades the widget
 * out, after which OnCloseTweenFinished deactivates the object, frees cached images, clears
 * initialization and raises the closed callbacks.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Database;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Ingame.Behaviours;
using Assets.Scripts.UI.NGUIExtentions;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI {
    public class UIDownloadScreenDetails : UIBaseBehaviour {
        /// <summary>
        /// Screen phases; UpdateState gives each value its own spinner, label and input setup and
        /// throws for any value outside this list.
        /// </summary>
        public enum EState {
            None,
            LoadingData,
            LoadingMission,
            WaitForTap,
            Closing,
        }

        /// <summary>
        /// Static hook raised with true by OnCloseTweenFinished, before the instance's
        /// OnScreenClosed.
        /// </summary>
        public delegate void DownloadScreenClosed(bool fade);

        public delegate void ScreenClosed();

        public delegate void TapScreen();

        /// <summary>
        /// Raised by OnClick, which runs only in WaitForTap, from a screen tap or an unclaimed
        /// gamepad action.
        /// </summary>
        public TapScreen OnTapScreen;

        public ScreenClosed OnScreenClosed;

        public static DownloadScreenClosed DownloadScreenClosedEvent = null;

        [SerializeField] private GameObject m_progressSpinner;

        [SerializeField] private UILabel m_legalLabel;

        [SerializeField] private UISprite m_muteSprite;

        [SerializeField] private UISprite m_muteSpriteBackground;

        [SerializeField] private TweenAlpha m_downloadWidgetTween;

        [SerializeField] private UITexture m_TextureOne;

        [SerializeField] private UITexture m_SupportTexture;

        [SerializeField] private UITexture m_blackTexture;

        [SerializeField] private UITexture m_whiteTexture;

        [SerializeField] private TweenAlpha m_tweenOne;

        [SerializeField] private TweenAlpha m_blackLogo;

        [SerializeField] private TweenAlpha m_whiteLogo;

        [SerializeField] private UILabel m_downloadProgress;

        [SerializeField] private UILabel m_tipOfTheDay;

        [SerializeField] private TweenAlpha m_tipOfTheDayTween;

        [SerializeField] private BoxCollider m_tipOfTheDayGamePadCollider;

        [SerializeField] private UISprite m_tipOfTheDayBackground;

        [SerializeField] private UILabel m_statLabel;

        [SerializeField] private UILabel m_MB;

        [SerializeField] private UIWidget m_Logo;

        [SerializeField] private TweenColor m_TOSLink;

        /// <summary>
        /// Seconds between background swaps and between tips; compared against unscaled time, so
        /// swapping goes on even when the time scale is zero.
        /// </summary>
        [SerializeField] private int imageSwapTime = 8;
        [SerializeField] private int tipSwapTime = 30;

        private EState m_currentState;
        private int m_textureIndexOne = 0;
        private int m_currentTip = 0;

        /// <summary>
        /// Count of tweens whose one-shot OnTweenFinished handler is still pending; raised when the
        /// handler is attached and lowered when it fires.
        /// </summary>
        private int m_tweensActive = 0;
        private float m_imageCounter;

        private float m_tipCounter;
        /// <summary>
        /// Null until the first image chooses a logo colour, so that first image always plays a
        /// logo tween; afterwards true means the black logo is shown.
        /// </summary>
        private bool? m_blackLogoActive = null;

        /// <summary>
        /// Copy of the shared instance's packages taken at initialization; emptied when the screen
        /// closes.
        /// </summary>
        private readonly BBList<ImagePackage> imagePackageList = new BBList<ImagePackage>();

        /// <summary>
        /// Localization string ids filled by GetTips.
        /// </summary>
        private readonly BBList<int> m_tipsOfTheDayList = new BBList<int>();
        private bool m_initialized;
        private bool m_isMusicAvailable;

        public class ImagePackage {
            public Texture Image;
            public DownloadScreenDef.EAlignment alignment;
            public global::Database.UnityResource imageResource;
            public DownloadScreenDef.EColorType logoType;
            public DownloadScreenDef.EColorType privacyTextType;
        }

        public bool CycleTips {
            get;
            set;
        }

        /// <summary>
        /// True while any counted tween has not finished; the private setter moves the counter by
        /// one instead of storing the value.
        /// </summary>
        public bool TweenActive {
            get { return m_tweensActive != 0; }
            private set {
                if (value) {
                    m_tweensActive++;
                } else {
                    m_tweensActive--;
                }
            }
        }

        public string ScaleUnit {
            get { return m_MB.text; }
            set { m_MB.text = value; }
        }

        public string StatText {
            get { return m_statLabel.text; }
            set { m_statLabel.text = value; }
        }

        private void Start() {
            m_downloadProgress.gameObject.SetActive(true);
            CycleTips = true;
            SetupMuteButton();
        }

        private void OnTweenFinished() {
            TweenActive = false;
        }

        /// <summary>
        /// Sets the image timer back by the current unscaled frame time, so the increment in the
        /// following Update leaves it near zero instead of counting this frame.
        /// </summary>
        public void OnLevelWasLoaded() {
            m_imageCounter = -Time.unscaledDeltaTime;
        }

        private void Update() {
            // One-time setup, repeated only after OnCloseTweenFinished clears m_initialized; it
            // needs both the shared image packages and a loaded language, since tip texts and the
            // logo come from localization.
            if (UIDownloadScreen.Instance.ImageLoadingDone && !m_initialized && Localization.LocalizationManager.LanguageLoaded) {
                GetTips();
                Engine.Helpers.ClearIfNotEmpty(imagePackageList);
                imagePackageList.AddRange(UIDownloadScreen.Instance.imagePackageList);
                m_initialized = true;

                // Random.Range with ints excludes the upper bound: with 5 packages this yields 0
                // to 3, and with one package Range(0, 0) returns 0.
                m_textureIndexOne = UnityEngine.Random.Range(0, imagePackageList.Count - 1);

                m_currentTip = UnityEngine.Random.Range(0, m_tipsOfTheDayList.Count - 1);

                var texture = UIImageLocalizationHelper.GetLogoForCurrentLanguage();

                m_whiteTexture.mainTexture = texture;
                m_blackTexture.mainTexture = texture;
                m_MB.alpha = 1;
                m_Logo.alpha = 1;
                SetNewImage(true);

                // Starts the first tip cycle: the tip tween runs from 0 to 1, and its finish
                // callback picks a tip and plays the tween back from 1 to 0.
                StartTipTween(SetTipOfTheDay);
            }

            if (m_initialized) {
                m_imageCounter += Time.unscaledDeltaTime;
                if (m_imageCounter > imageSwapTime) {
                    SetNewImage(false);
                    // Reset to zero rather than reduced by imageSwapTime, so time beyond the
                    // threshold is dropped.
                    m_imageCounter = 0;
                }

                if (CycleTips) {
                    m_tipCounter += Time.unscaledDeltaTime;
                    if (m_tipCounter > tipSwapTime) {
                        StartTipTween(SetTipOfTheDay);
                        m_tipCounter = 0;
                    }
                }
            }

            // m_isMusicAvailable is set before the coroutine starts, so the sound bundles are
            // requested only once.
            if (!m_isMusicAvailable && UIDownloadScreen.Instance.IsSoundReady) {
                m_isMusicAvailable = true;
                StartCoroutine(StartAudio());
            }

            GamepadWrapper gamepad = AcierInputHandler.Instance.Gamepad;

            if (CurrentState == EState.WaitForTap) {
                UIGamepadHandler gamepadHandler = AcierInputHandler.Instance.UIGamepadHandler;
                // A gamepad action counts as a tap only when no UI element holds gamepad
                // selection, so a press while a control is selected does not also raise
                // OnTapScreen.
                var triggeredByUi = gamepadHandler.CurrentSelection != null;
                if (!triggeredByUi && gamepad.ActionDown) {
                    OnClick();
                }
            }

            if (m_isMusicAvailable) {
                // Once sound is available, the pause button toggles mute, but only when the
                // gamepad handler reports the mute button's collider can be hit.
                if (gamepad.PauseDown && UIGamepadHandler.CanHitCollider(m_muteSpriteBackground.gameObject)) {
                    OnMuteButtonRelease();
                }
            }

            // The progress label is hidden while the shared value is null, empty or exactly "0",
            // and otherwise shows it verbatim.
            bool displayDownloadProgress = !string.IsNullOrEmpty(UIDownloadScreen.Instance.ProgressValue) && UIDownloadScreen.Instance.ProgressValue != "0";
            m_downloadProgress.gameObject.SetActive(displayDownloadProgress);
            m_downloadProgress.text = UIDownloadScreen.Instance.ProgressValue;
        }

        /// <summary>
        /// Requests every sound-type asset bundle from the database's bundle list, polls every 0.1
        /// seconds until the request reports completion, then gives the mute button a navigation
        /// click sound, shows it and tells the audio event manager the download screen was entered.
        /// </summary>
        private System.Collections.IEnumerator StartAudio() {
            WaitForSeconds delay = new WaitForSeconds(0.1f);

            FensaZa.Provider.AssetBundleProviderInput input = new FensaZa.Provider.AssetBundleProviderInput {
                AssetBundles = new BBHashSet<AssetBundleData.AssetBundleInfo>()
            };

            foreach (AssetBundleData.AssetBundleInfo bi in Main.Instance.GameDB.GetAssetBundleInfos()) {
                if (bi.Type == AssetBundleData.AssetBundleInfo.EType.Sound) {
                    input.AssetBundles.Add(bi);
                }
            }

            // Stays null until the request callback runs, so the loop below checks for null as
            // well as completion.
            FensaZa.Communication.QueryResult result = null;
            FensaZa.NetworkProvider.Instance.Request<FensaZa.Provider.AssetBundleProviderResult>((_result, _type) => {
                result = _result;
            }, input);

            while (result == null || !result.IsCompleted) {
                yield return delay;
            }

            UIPlayAudio plAudio = m_muteSprite.parent.gameObject.AddComponent<UIPlayAudio>();
            plAudio.AudioController = Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_navigate;
            m_muteSprite.parent.gameObject.SetActive(true);
            AudioManager.Instance.EventManager.OnEnterDownloadScreen();
        }

        /// <summary>
        /// Releases the outgoing image's cached resource, steps to another package, fades it in
        /// over the support texture and retints logo and privacy link to match the new package.
        /// </summary>
        private void SetNewImage(bool _first) {
            bool doLogoWhiteTween = true;
            {
                ImagePackage activeImage = imagePackageList[m_textureIndexOne];
                activeImage.imageResource.ClearCache();

                // Advances by a random offset from 0 to Count - 2, wrapping: with 4 packages at
                // index 2 the offset is 0, 1 or 2, giving 2, 3 or 0.
                m_textureIndexOne = (m_textureIndexOne + UnityEngine.Random.Range(0, imagePackageList.Count - 1)) % imagePackageList.Count;

                activeImage = imagePackageList[m_textureIndexOne];

                m_TextureOne.mainTexture = activeImage.imageResource.GetObject<Texture>();
                
                // A black privacy text type fades the link from white to black; any other type
                // fades it to white.
                if (activeImage.privacyTextType == DownloadScreenDef.EColorType.Black) {
                    SetAndPlayTweener(m_TOSLink, Color.white, Color.black);
                } else {
                    SetAndPlayTweener(m_TOSLink, Color.black, Color.white);
                }

                // doLogoWhiteTween is always true, so this reads as: switch to the black logo
                // unless it is already shown; the white branch below is the mirror case.
                if (activeImage.logoType == DownloadScreenDef.EColorType.Black) {
                    if (!m_blackLogoActive.HasValue || m_blackLogoActive != doLogoWhiteTween) {
                        SetAndPlayTweener(m_whiteLogo, 1, 0);
                        SetAndPlayTweener(m_blackLogo, 0, 1);
                        m_blackLogoActive = true;
                    }
                }

                if (activeImage.logoType == DownloadScreenDef.EColorType.White) {
                    if (!m_blackLogoActive.HasValue || m_blackLogoActive == doLogoWhiteTween) {
                        SetAndPlayTweener(m_whiteLogo, 0, 1);
                        SetAndPlayTweener(m_blackLogo, 1, 0);
                        m_blackLogoActive = false;
                    }
                }

                SetAlignment(m_TextureOne, activeImage.alignment);
                m_tweenOne.ResetToBeginning();
                // Handlers are attached only when OnTweenFinished is not already on the list, so
                // swaps that restart the tween before it finishes neither stack callbacks nor
                // raise the tween count twice; both are one-shot and removed after firing.
                if (EventDelegate.GetDelegate(m_tweenOne.onFinished, OnTweenFinished) == null) {
                    TweenActive = true;
                    EventDelegate.Add(m_tweenOne.onFinished, OnTweenFinished, true);
                    EventDelegate.Add(m_tweenOne.onFinished, () => {
                        // On finish the support texture takes the new image and alignment, so the
                        // next fade starts over it, and then a resource unload is requested.
                        m_SupportTexture.mainTexture = m_TextureOne.mainTexture;
                        SetAlignment(m_SupportTexture, activeImage.alignment);
                        Main.Instance.RequestResourceUnload();
                    }, true);
                }
            }
            m_tweenOne.PlayForward();
        }

        /// <summary>
        /// Skips the tween when the current value already equals the target; otherwise restarts it
        /// from _from. For example a logo at alpha 0 asked to go 1 to 0 is left alone, while one at
        /// 1 fades out.
        /// </summary>
        private void SetAndPlayTweener(TweenAlpha _tweener, float _from, float _to) {
            if (_tweener.value != _to) {
                _tweener.from = _from;
                _tweener.to = _to;

                _tweener.ResetToBeginning();
                _tweener.PlayForward();
            }
        }

        /// <summary>
        /// Same rule as the alpha overload, comparing colours.
        /// </summary>
        private void SetAndPlayTweener(TweenColor _tweener, Color _from, Color _to) {
            if (_tweener.value != _to) {
                _tweener.from = _from;
                _tweener.to = _to;

                _tweener.ResetToBeginning();
                _tweener.PlayForward();
            }
        }

        /// <summary>
        /// Plays the tip tween from 0 to 1 and queues onFinished as a one-shot handler on every
        /// call, while OnTweenFinished is added only if not already pending so the tween count
        /// rises once.
        /// </summary>
        public void StartTipTween(EventDelegate.Callback onFinished) {
            m_tipOfTheDayTween.from = 0;
            m_tipOfTheDayTween.to = 1;
            m_tipOfTheDayTween.ResetToBeginning();
            if (EventDelegate.GetDelegate(m_tipOfTheDayTween.onFinished, OnTweenFinished) == null) {
                TweenActive = true;
                EventDelegate.Add(m_tipOfTheDayTween.onFinished, OnTweenFinished, true);
            }
            EventDelegate.Add(m_tipOfTheDayTween.onFinished, onFinished, true);
            m_tipOfTheDayTween.PlayForward();
        }

        public void SetTipOfTheDayImpl(string _text) {
            // Null or empty text starts no tween and leaves the previous tip in place.
            if (!string.IsNullOrEmpty(_text)) {
                m_tipOfTheDay.text = _text;
                m_tipOfTheDayTween.from = 1;
                m_tipOfTheDayTween.to = 0;
                m_tipOfTheDayTween.ResetToBeginning();
                // The tip background is forced back to full alpha whenever a tip is shown.
                if (m_tipOfTheDayBackground.alpha != 1) {
                    m_tipOfTheDayBackground.alpha = 1;
                }
                if (EventDelegate.GetDelegate(m_tipOfTheDayTween.onFinished, OnTweenFinished) == null) {
                    TweenActive = true;
                    EventDelegate.Add(m_tipOfTheDayTween.onFinished, OnTweenFinished, true);
                }
                m_tipOfTheDayTween.PlayForward();
            }
        }

        /// <summary>
        /// Shows the tip at the current index, then advances the index by the same random-offset
        /// wrap as SetNewImage; with 38 tips the step is 0 to 36.
        /// </summary>
        private void SetTipOfTheDay() {
            int tipIndex = m_tipsOfTheDayList[m_currentTip];
            m_currentTip = (m_currentTip + UnityEngine.Random.Range(0, m_tipsOfTheDayList.Count - 1)) % m_tipsOfTheDayList.Count;
            // The stored ints are cast directly to localization string ids.
            SetTipOfTheDayImpl(Localization.LocalizationManager.Instance.Get((Localization.StringId)tipIndex));
        }

        /// <summary>
        /// Rebuilds the fixed list of tip string ids; cleared first, so repeated initialization
        /// does not duplicate entries. It must run before m_currentTip is drawn, as the draw uses
        /// the list's count.
        /// </summary>
        private void GetTips() {
            m_tipsOfTheDayList.Clear();
            m_tipsOfTheDayList.Add(2351);
            m_tipsOfTheDayList.Add(2352);
            m_tipsOfTheDayList.Add(2353);
            m_tipsOfTheDayList.Add(2354);
            m_tipsOfTheDayList.Add(2355);
            m_tipsOfTheDayList.Add(2356);
            m_tipsOfTheDayList.Add(2357);
            m_tipsOfTheDayList.Add(2358);
            m_tipsOfTheDayList.Add(2359);
            m_tipsOfTheDayList.Add(2360);
            m_tipsOfTheDayList.Add(2361);
            m_tipsOfTheDayList.Add(2362);
            m_tipsOfTheDayList.Add(2363);
            m_tipsOfTheDayList.Add(2364);
            m_tipsOfTheDayList.Add(2365);
            m_tipsOfTheDayList.Add(2366);
            m_tipsOfTheDayList.Add(2367);
            m_tipsOfTheDayList.Add(2369);
            m_tipsOfTheDayList.Add(2370);
            m_tipsOfTheDayList.Add(2371);
            m_tipsOfTheDayList.Add(2372);
            m_tipsOfTheDayList.Add(2373);
            m_tipsOfTheDayList.Add(2374);
            m_tipsOfTheDayList.Add(2375);
            m_tipsOfTheDayList.Add(2376);
            m_tipsOfTheDayList.Add(2377);
            m_tipsOfTheDayList.Add(2378);
            m_tipsOfTheDayList.Add(2379);
            m_tipsOfTheDayList.Add(2380);
            m_tipsOfTheDayList.Add(2381);
            m_tipsOfTheDayList.Add(2382);
            m_tipsOfTheDayList.Add(2384);
            m_tipsOfTheDayList.Add(2385);
            m_tipsOfTheDayList.Add(2386);
            m_tipsOfTheDayList.Add(3807);
            m_tipsOfTheDayList.Add(7805);
            m_tipsOfTheDayList.Add(7806);
            m_tipsOfTheDayList.Add(7807);
        }

        /// <summary>
        /// Top and Bottom shift the sampled UV rect by -0.125 or +0.125 vertically and set the
        /// matching pivot; values outside the three cases leave the texture untouched.
        /// </summary>
        private void SetAlignment(UITexture _tex, DownloadScreenDef.EAlignment _alignment) {
            switch (_alignment) {
                case DownloadScreenDef.EAlignment.Top:
                    _tex.uvRect = new Rect(0f, -0.125f, 1f, 1f);
                    _tex.pivot = UIWidget.Pivot.Top;
                    break;
                case DownloadScreenDef.EAlignment.Center:
                    _tex.uvRect = new Rect(0f, 0f, 1f, 1f);
                    _tex.pivot = UIWidget.Pivot.Center;
                    break;
                case DownloadScreenDef.EAlignment.Bottom:
                    _tex.uvRect = new Rect(0f, 0.125f, 1f, 1f);
                    _tex.pivot = UIWidget.Pivot.Bottom;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Both textures start with the splash logo, so the screen has an image before any package
        /// is loaded.
        /// </summary>
        private void Awake() {
            var texture = UIImageLocalizationHelper.GetSplashScreenLogoForCurrentLanguage();

            m_SupportTexture.mainTexture = texture;
            m_TextureOne.mainTexture = texture;
        }

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType {
            get { return UIScreenWidgetManager.EUiScreenWidget.DownloadScreen; }
        }

        /// <summary>
        /// The setter runs UpdateState on every assignment, even when the value is unchanged.
        /// </summary>
        public EState CurrentState {
            get { return m_currentState; }
            set {
                m_currentState = value;
                UpdateState();
            }
        }

        /// <summary>
        /// Resets to None and re-enables input and the legal label; if already active it returns
        /// there, otherwise it activates the object, reapplies None and fades the widget in from
        /// the start with no delay.
        /// </summary>
        public void Open() {
            CurrentState = EState.None;
            gameObject.GetComponent<UnityEngine.Collider>().enabled = true;
            m_legalLabel.enabled = true;

            if (gameObject.activeSelf) {
                return;
            }

            gameObject.SetActive(true);
            CurrentState = EState.None;
            if(m_downloadWidgetTween) {
                m_downloadWidgetTween.ResetToBeginning();
                m_downloadWidgetTween.delay = 0;
                m_downloadWidgetTween.PlayForward();
            }
            SetupMuteButton();
        }

        /// <summary>
        /// Assigning Closing runs UpdateState, which plays the widget tween forward; the
        /// PlayReverse below is issued afterwards, so the widget fades out, after 0.5 seconds when
        /// delayed. Without a tween, cleanup runs at once.
        /// </summary>
        public void Close(bool _delayed) {
            CurrentState = EState.Closing;
            gameObject.GetComponent<UnityEngine.Collider>().enabled = false;
            if(m_downloadWidgetTween) {
                EventDelegate.Add(m_downloadWidgetTween.onFinished, OnCloseTweenFinished, true);
                if(_delayed) {
                    m_downloadWidgetTween.delay = 0.5f;
                }
                m_downloadWidgetTween.PlayReverse();
            } else {
                OnCloseTweenFinished();
            }
        }

        /// <summary>
        /// Ignored while closing; TV devices, or any device when s_useTvShowPolicy is set, use the
        /// native policy view, others open the localized URL externally.
        /// </summary>
        public void OnTOSTapped() {
            if (CurrentState != EState.Closing) {
                if (Native.NativeTools.IsTVDevice || s_useTvShowPolicy) {
                    Native.NativeTools.ShowPrivacyPolicy(PrivacyPolicyUrl);
                } else {
                    Application.OpenURL(PrivacyPolicyUrl);
                }
            }
        }

        public void OnWaitForTapClicked() {
            if (CurrentState == EState.WaitForTap) {
                OnClick();
            }
        }

        public void OnMuteButtonPress() {
            UpdateButtonBackground(true);
        }

        /// <summary>
        /// Mute toggles only if the pointer is still over the button on release, so dragging off
        /// cancels; the up sprite is restored either way.
        /// </summary>
        public void OnMuteButtonRelease() {
            if (UICamera.hoveredObject == m_muteSpriteBackground.gameObject) {
                SoundMenuNavigation.IsMute = !SoundMenuNavigation.IsMute;
                SetupMuteButton();
            }
            UpdateButtonBackground(false);
        }

        /// <summary>
        /// While dragging, the button looks pressed only while the pointer stays over it.
        /// </summary>
        public void OnMuteDrag() {
            UpdateButtonBackground(UICamera.hoveredObject == m_muteSpriteBackground.gameObject);
        }

        /// <summary>
        /// Refreshes the icon from the mute flag and shows the button only when sound is available
        /// and the state is LoadingData.
        /// </summary>
        private void SetupMuteButton() {
            bool mute = SoundMenuNavigation.IsMute;
            m_muteSprite.spriteName = mute ? "aUI_icon_soundoff" : "aUI_icon_soundon";
            m_muteSprite.parent.gameObject.SetActive(m_isMusicAvailable && CurrentState == EState.LoadingData);
        }

        private void UpdateButtonBackground(bool _pressed) {
            m_muteSpriteBackground.spriteName = "hud_btn_toggle_" + (_pressed ? "down" : "up");
        }

        private void OnClick() {
            if (OnTapScreen != null) {
                OnTapScreen();
            }
        }

        /// <summary>
        /// Cleanup after the fade-out: deactivates the object, clears both textures and every
        /// cached image, and resets m_initialized so the next opening reinitializes in Update; then
        /// raises the static event before OnScreenClosed.
        /// </summary>
        private void OnCloseTweenFinished() {
            gameObject.SetActive(false);

            m_SupportTexture.ClearTexture();
            m_TextureOne.ClearTexture();

            for (int i = 0; i < imagePackageList.Count; i++) {
                imagePackageList[i].imageResource.ClearCache();
            }

            imagePackageList.Clear();
            m_initialized = false;
            
            if (DownloadScreenClosedEvent != null) {
                DownloadScreenClosedEvent(true);
            }

            if (OnScreenClosed != null) {
                OnScreenClosed();
            }
        }

        /// <summary>
        /// Disables the gamepad tip collider first so only WaitForTap turns it back on; each state
        /// then sets spinner, labels and cycling, and SetupMuteButton at the end keeps mute button
        /// visibility in step with the state.
        /// </summary>
        private void UpdateState() {
            m_tipOfTheDayGamePadCollider.enabled = false;
            switch (m_currentState) {
                case EState.None:
                    m_progressSpinner.SetActive(true);
                    StatText = Localization.LocalizationManager.Instance.Get(Localization.StringId.Download_Loading);
                    ScaleUnit = string.Empty;
                    break;
                case EState.LoadingData:
                    m_legalLabel.enabled = false;
                    m_progressSpinner.SetActive(true);
                    StatText = Localization.LocalizationManager.Instance.Get(Localization.StringId.Download_DownloadingUpdate);
                    ScaleUnit = Localization.LocalizationManager.Instance.Get(Localization.StringId.Download_MB);
                    break;
                case EState.LoadingMission:
                    m_legalLabel.enabled = false;
                    m_progressSpinner.SetActive(true);
                    StatText = Localization.LocalizationManager.Instance.Get(Localization.StringId.General_Loading);
                    ScaleUnit = Localization.LocalizationManager.Instance.Get(Localization.StringId.Loading_Km);
                    break;
                case EState.WaitForTap:
                    m_tipOfTheDayGamePadCollider.enabled = true;
                    m_legalLabel.enabled = false;
                    m_progressSpinner.SetActive(false);
                    ScaleUnit = string.Empty;
                    StatText = string.Empty;
                    CycleTips = false;
                    // Tip cycling stops and the tip fades to the localized tap-to-join text.
                    StartTipTween(() => SetTipOfTheDayImpl(Localization.LocalizationManager.Instance.Get(Localization.StringId.Download_TapToJoin)));
                    break;
                case EState.Closing:
                    if(m_downloadWidgetTween) {
                        m_downloadWidgetTween.PlayForward();
                    }
                    m_legalLabel.enabled = false;
                    m_progressSpinner.SetActive(false);
                    CycleTips = false;
                    StatText = string.Empty;
                    ScaleUnit = string.Empty;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
            SetupMuteButton();
        }

        /// <summary>
        /// Read from localization on each access, so the URL follows the current language.
        /// </summary>
        public string PrivacyPolicyUrl {
            get {
                return Localization.LocalizationManager.Instance.Get(Localization.StringId.URL_PrivacyPolicy);
            }
        }

        /// <summary>
        /// Static flag that makes OnTOSTapped use the native policy view on non-TV devices too.
        /// </summary>
        public static bool s_useTvShowPolicy;
    }
}
