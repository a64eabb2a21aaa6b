/*
 * A timed popup that fills in a header and either a message or an animated progress counter, loads
 * an image, then plays appear and disappear animations. Each ShowNotification overload activates
 * the object, sets the display time and starts an image load. Every load path ends in
 * OnTextureUpdated, which reveals the matching texture widget, plays the appear animation and
 * sound, starts the progress tweens and clears the waiting flag. The owner must call
 * UpdateNotification each frame: it counts the display time down in real time, starts the
 * disappear animation when the time runs out, and raises Hidden and deactivates the object once
 * that animation ends.
 */
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.NGUIExtentions;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using System;
using System.Collections;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    using Animation = UnityEngine.Animation;
    public class UINotificationPopupBehaviour : UIBaseBehaviour
    {
        [SerializeField] private UIExtendedLabel                m_headerLabel;
        [SerializeField] private UIExtendedLabel                m_notificationLabel;
        [SerializeField] private UITexture                      m_normalTexture;
        [SerializeField] private UIAchievementTexture           m_achievementTexture;
        [SerializeField] private Animation                      m_animationClip;
        [SerializeField] private UIPlayAudio                    m_audioShowInfo;

        [SerializeField] private UIExtendedLabel                m_progressText;
        [SerializeField] private UIWidget                       m_progressBarContainer;
        [SerializeField] private UIProgressBar                  m_progressBar;
        [SerializeField] private BBTweenProgressBar             m_tweenProgressBar;
        [SerializeField] private BBTweenTickingCounterText      m_tweenProgressText;

        /// <summary>
        /// Indexed by the rank passed with achievement notifications, so the rank must be a valid
        /// index into this array.
        /// </summary>
        [SerializeField] private Texture[]                      m_achievementRankTextures = null;

        /// <summary>
        /// Kept because OnTextureUpdated receives no type, yet must know which texture widget to
        /// reveal.
        /// </summary>
        private ETextureType m_textureType;

        /// <summary>
        /// Seconds left before the fade starts, counted down with unscaled RealTime.deltaTime.
        /// </summary>
        private float m_showTime;
        /// <summary>
        /// While true, UpdateNotification does nothing, so the display time starts only after the
        /// image has appeared.
        /// </summary>
        private bool m_isWaitingForImageToLoad;
        /// <summary>
        /// Set when the disappear animation starts; it keeps the fade from restarting and tells
        /// UpdateNotification to wait for the animation to end.
        /// </summary>
        private bool m_isFadingOut = false;

        public enum ETextureType
        {
            NormalTexture,
            Achievement
        }

        /// <summary>
        /// Raised after the disappear animation finishes, when a paused popup is dropped, and from
        /// OnDisabled.
        /// </summary>
        public event Action Hidden;

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType { get { return UIScreenWidgetManager.EUiScreenWidget.Notification; } }

        /// <summary>
        /// Uses a texture that is already loaded, so the whole reveal happens within this call and
        /// the waiting flag is never set.
        /// </summary>
        public void ShowNotification(string _headerText, string _infoText, ETextureType _type, int _rank, UnityEngine.Texture _texture, int _calculatedAnimationTime)
        {
            m_textureType = _type;

            m_headerLabel.text          = _headerText;
            m_notificationLabel.text    = _infoText;
            m_notificationLabel.gameObject.SetActive(true);

            m_showTime = _calculatedAnimationTime;
            m_isFadingOut = false;

            m_notificationLabel.gameObject.SetActive(true);
            m_progressBarContainer.gameObject.SetActive(false);
            Show();

            // If a parent is inactive, SetActive(true) does not make this object active in the
            // hierarchy; the popup then stays unrevealed and no appear animation plays.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            m_normalTexture.gameObject.SetActive(false);
            m_achievementTexture.gameObject.SetActive(false);
            UpdateTexture(_texture, _type, _rank);
        }

        /// <summary>
        /// Loads the texture asynchronously from a resource; the reveal happens when the coroutine
        /// finishes.
        /// </summary>
        public void ShowNotification(string _headerText, string _infoText, ETextureType _type, global::Database.UnityResource _texResource, int _calculatedAnimationTime, int _rank = 0)
        {
            m_textureType = _type;

            m_headerLabel.text = _headerText;
            m_notificationLabel.text = _infoText;

            m_showTime = _calculatedAnimationTime;
            m_isFadingOut = false;

            m_notificationLabel.gameObject.SetActive(true);
            m_progressBarContainer.gameObject.SetActive(false);
            Show();

            // Unity cannot start a coroutine on an object that is inactive in the hierarchy, so
            // the load is skipped in that case.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            StartCoroutine(UpdateNotificationTexture(_texResource, _type, _rank));
        }

        /// <summary>
        /// Progress variant: hides the message label and shows a bar and counter that tween from
        /// _startValue to _progress out of _endValue; for example 20, 35 and 50 tween the bar from
        /// 0.4 to 0.7 and count the text from 20 to 35 with the suffix " / 50".
        /// </summary>
        public void ShowNotification(string _headerText, long _startValue, long _endValue, long _progress, string _resourceGuid, string _texResourcePath, int  _calculatedAnimationTime)
        {
            m_textureType = ETextureType.NormalTexture;
            m_headerLabel.text = _headerText;

            m_showTime = _calculatedAnimationTime;
            m_isFadingOut = false;

            m_tweenProgressText.from = _startValue;
            m_tweenProgressText.to = _progress;
            m_tweenProgressText.StringSufix = " / " + LocalizationManager.Instance.GetInteger(_endValue);
            m_tweenProgressText.SetTweenToBeginning();

            // The long values are divided as floats, so an _endValue of zero yields infinity or
            // NaN instead of throwing.
            m_tweenProgressBar.from = 1.0f * _startValue / _endValue;
            m_tweenProgressBar.to = 1.0f * _progress / _endValue;

            // Manually set initial values, otherwise the tween progress bar will update right away
            m_progressBar.value = 1.0f * _startValue / _endValue;
            m_progressBar.ForceUpdate();

            // Fills the "value" and "max_value" placeholders of the localized string with the
            // start and maximum values.
            StringMapper progressTextStringMapper = new StringMapper()
            {
                { "value",       LocalizationManager.Instance.GetInteger(_startValue) },
                { "max_value",   LocalizationManager.Instance.GetInteger(_endValue)   }
            };
            string progressText = LocalizationManager.Instance.Get(StringId.ID_1936, progressTextStringMapper);
            m_progressText.text = progressText;

            m_notificationLabel.gameObject.SetActive(false);
            m_progressBarContainer.gameObject.SetActive(true);
            Show();
            
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            // A GUID takes priority; otherwise the resource path is used, and an empty path still
            // reveals the popup with whatever texture is already set.
            if (string.IsNullOrEmpty(_resourceGuid))
            {
                UpdateNotificationTextureByResourcePath(_texResourcePath);
            }
            else
            {
                UpdateNotificationTextureByGuid(_resourceGuid);
            }            
        }

        /// <summary>
        /// The running clip is stopped first so that either transition replaces it. Hiding zeroes
        /// the display time and sets the fading flag, so UpdateNotification waits for this clip
        /// before raising Hidden.
        /// </summary>
        public override void SetVisibility(bool _visible)
        {
            m_animationClip.Stop();
            m_visible = _visible;

            if (_visible)
            {
                m_animationClip.Rewind();
                m_animationClip.Play("NotificationHighlightAppear");
            }
            else
            {
                m_showTime = 0f;
                m_isFadingOut = true;
                m_animationClip.Play("NotificationHighlightDisappear");
            }
        }

        public void Update()
        {
            m_animationClip.UpdateAnimationSpeed(1.0f);
        }

        /// <summary>
        /// Example: 3 seconds left and a 0.5 second frame leave 2.5. The first frame below zero
        /// starts the fade, and later frames wait for the clip to stop. While the Timer is paused
        /// the countdown freezes, and a popup that has expired or is fading is dropped at once,
        /// without waiting for its animation.
        /// </summary>
        public void UpdateNotification()
        {
            if (gameObject.activeInHierarchy && !m_isWaitingForImageToLoad)
            {
                if (!Timer.Instance.IsPaused())
                {
                    m_showTime -= RealTime.deltaTime;

                    if (m_showTime < 0f && !m_isFadingOut)
                    {
                        SetVisibility(false);
                    }
                    else if (m_isFadingOut && !m_animationClip.isPlaying)
                    {
                        OnHidden();
                        Exclude();
                    }
                }
                else
                {
                    if (m_showTime <= 0f || m_isFadingOut)
                    {
                        OnHidden();
                        Exclude();
                    }
                }
            }
        }

        /// <summary>
        /// The popup starts fully transparent and inactive until a ShowNotification call.
        /// </summary>
        public void Init()
        {
            gameObject.GetComponent<UIPanel>().alpha = 0;
            Exclude();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Exclude()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Interrupts only a popup still inside its display time by starting the disappear
        /// animation; it does nothing when the popup is already fading or has expired.
        /// </summary>
        public void OnAbortAnimation()
        {
            if (m_showTime > 0f && !m_isFadingOut)
            {
                SetVisibility(false);
            }
        }

        protected void OnHidden()
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot cause a null invocation.
            Action handler = Hidden;
            if (null != handler)
            {
                handler();
            }
        }

        private void Awake()
        {
        }

        private void OnDisabled()
        {
            OnHidden();
        }
        
        /// <summary>
        /// The item definition is ignored; the parameter exists so this method can serve as the
        /// UIItemUtil.UpdateUITexture callback.
        /// </summary>
        private void OnTextureUpdated(global::Database.ItemDef _itemDef)
        {
            if (m_textureType == ETextureType.NormalTexture)
            {
                m_normalTexture.gameObject.SetActive(true);
            }
            else if (m_textureType == ETextureType.Achievement)
            {
                m_achievementTexture.gameObject.SetActive(true);
            }

            SetVisibility(true);

            if (m_audioShowInfo != null)
            {
                m_audioShowInfo.Play();
            }

            // The container is active only for the progress overload, so only that overload plays
            // the tweens.
            if (m_progressBarContainer.gameObject.activeSelf)
            {
                // Play tweens
                m_tweenProgressBar.StartTweenPlayForward();
                m_tweenProgressText.StartTweenPlayForward();
            }

            // Cleared last so the countdown starts on the next UpdateNotification.
            m_isWaitingForImageToLoad = false;
        }

        /// <summary>
        /// A synchronous load: Resources.Load returns null when nothing is found at the path, and
        /// that null is then assigned as the texture.
        /// </summary>
        private void UpdateNotificationTextureByResourcePath(string _path)
        {
            m_isWaitingForImageToLoad = true;
            m_normalTexture.gameObject.SetActive(false);
            m_achievementTexture.gameObject.SetActive(false);

            if (!string.IsNullOrEmpty(_path))
            {
                var texture2d = (Texture2D)Resources.Load(_path, typeof(Texture2D));
                m_normalTexture.mainTexture = texture2d;
            }

            OnTextureUpdated(null);
        }

        /// <summary>
        /// With a GUID, the reveal waits for UIItemUtil to call back; without one, it happens
        /// immediately.
        /// </summary>
        private void UpdateNotificationTextureByGuid(string _guid)
        {
            m_isWaitingForImageToLoad = true;
            m_normalTexture.gameObject.SetActive(false);
            m_achievementTexture.gameObject.SetActive(false);

            if (!string.IsNullOrEmpty(_guid))
            {
                UIItemUtil.UpdateUITexture(_guid, m_normalTexture, OnTextureUpdated);
            }
            else
            {
                OnTextureUpdated(null);
            }
        }

        /// <summary>
        /// Yielding on the coroutine started by Main.Instance suspends this method until
        /// PrepareAsync completes, and only then is the prepared texture read.
        /// </summary>
        private IEnumerator UpdateNotificationTexture(global::Database.UnityResource _resource, ETextureType _type, int _rankIconIndex = 0)
        {
            m_isWaitingForImageToLoad = true;
            m_normalTexture.gameObject.SetActive(false);
            m_achievementTexture.gameObject.SetActive(false);

            yield return Main.Instance.StartCoroutine(_resource.PrepareAsync());
                
            var texture = _resource.AccessObject<Texture>();
            UpdateTexture(texture, _type, _rankIconIndex);
        }

        /// <summary>
        /// A null texture keeps whatever texture was shown before, but the popup is still revealed.
        /// </summary>
        private void UpdateTexture(Texture _texture, ETextureType _type, int _rankIconIndex)
        {
            if (_texture != null)
            {
                if (_type == ETextureType.NormalTexture)
                {
                    m_normalTexture.mainTexture = _texture;
                }
                else if (_type == ETextureType.Achievement)
                {
                    m_achievementTexture.SetMaterialData(_texture, m_achievementRankTextures[_rankIconIndex]);
                }
            }

            OnTextureUpdated(null);
        }
    }
}
