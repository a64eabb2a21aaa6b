/*
 * A base for shop bundle preview popups. OpenPreview raises the open event, refreshes the content
 * through the virtual UpdatePreview, activates the object and plays the open clip. Closing raises
 * the close event, closes the info popup and plays the close clip, which deactivates the object
 * once it finishes. While enabled, the preview refreshes on shop percentage events and closes
 * itself after a purchase event. Update counts down to an optional end time measured against
 * server time, and subclasses hook in through the OnUnity* virtuals.
 */
namespace Assets.Scripts.UI.Behaviours.ShopBundlePreview
{
    #region Using Directives

    #region System

    using System;
    using System.Collections;
    using System.Collections.Generic;

    #endregion

    #region Game

    using AcierProtocol;

    using Assets.Scripts.Audio;
    using Assets.Scripts.Mission.UI;
    using Assets.Scripts.UI.Helpers.Shop;
    using Assets.Scripts.UI.InfoPopup;
    using Assets.Scripts.UI.Localization;
    using Assets.Scripts.UI.NGUIExtensions;
    using Assets.Scripts.UI.ScreenManager;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.State.EventManager;
    using Assets.Scripts.UI.Types;
    using Assets.Scripts.UI.Utils;
    using Assets.Scripts.UI.Utils.Development;
    using Assets.Scripts.UI.Utils.Extensions;

    #endregion

    using SolraDor.Utils;

    using UnityEngine;

    #endregion

    /// <summary>
    /// UIBaseBundlePreview.
    /// </summary>
    public class UIBaseBundlePreview : MonoBehaviour
    {
        #region Constants

        /// <summary>
        /// Clip names looked up in m_mainAnimation by OnStartAnimation; each must exist on that
        /// Animation for the open and close transitions to play.
        /// </summary>
        protected const string c_openAnimationName = "ItemBundleOpen";
        protected const string c_closeAnimationName = "ItemBundleClose";

        #endregion

        #region Events

        /// <summary>
        /// Raised by ExecuteOnOpenPreview, which runs before UpdatePreview and before the object is
        /// activated.
        /// </summary>
        public event Action OnPreviewOpenCallback;
        /// <summary>
        /// Raised only when OnClosePopup runs while the object is active, before the close clip
        /// starts.
        /// </summary>
        public event Action OnPreviewCloseCallback;

        #endregion

        #region Serialized Fields

        /// <summary>
        /// Optional popup; when present it is closed in Awake, disabled by ResetInfoPoup on every
        /// refresh and closed again when the preview closes.
        /// </summary>
        [CheckAssigned(NullAllowed = true)]
        [SerializeField]
        protected UIInfoPopup m_infoPopup;

        [SerializeField]
        [CheckAssigned(NullAllowed = true)]
        protected UIWidget m_infoPopupPlaceHolder;

        [SerializeField]
        [CheckAssigned]
        protected Animation m_mainAnimation;

        [SerializeField]
        [CheckAssigned]
        protected UIWidget m_mainContainer;

        [CheckAssigned]
        [SerializeField]
        protected UIAlignmentBox m_alignmentBoxMain;

        [SerializeField]
        [CheckAssigned]
        protected UISprite m_background;

        [SerializeField]
        [CheckAssigned]
        protected UISprite m_headerBackground;

        [CheckAssigned]
        [SerializeField]
        protected UIExtendedLabel m_headline;

        [CheckAssigned]
        [SerializeField]
        protected UIExtendedLabel m_description;

        [CheckAssigned]
        [SerializeField]
        protected UIExtendedLabel m_categoryDescription;

        [SerializeField]
        [CheckAssigned]
        protected UIWidget m_resourceContainer;

        [SerializeField]
        [CheckAssigned]
        protected UIAlignmentBox m_resourceCostBox;

        /// <summary>
        /// Shown only when UpdateCurrency receives an old price greater than zero; the same rule
        /// applies to the discount container.
        /// </summary>
        [CheckAssigned]
        [SerializeField]
        protected GameObject m_oldPriceContainer;

        [CheckAssigned]
        [SerializeField]
        protected UIExtendedLabel m_oldPrice;

        /// <summary>
        /// Strike-through sprite that UpdateCurrency sizes and rotates to lie along the diagonal of
        /// m_oldPrice.
        /// </summary>
        [CheckAssigned]
        [SerializeField]
        protected UISprite m_oldPriceLine;

        [CheckAssigned]
        [SerializeField]
        protected UIAlignmentBox m_alignmentBoxNewPrice;

        [CheckAssigned]
        [SerializeField]
        protected UIExtendedLabel m_newPrice;

        [CheckAssigned]
        [SerializeField]
        protected UIExtendedLabel m_prePriceText;

        [CheckAssigned]
        [SerializeField]
        protected UISprite m_newPriceCurrencyIcon;

        [CheckAssigned]
        [SerializeField]
        protected GameObject m_discountContainer;

        [CheckAssigned]
        [SerializeField]
        protected UIExtendedLabel m_discountValue;

        [CheckAssigned]
        [SerializeField]
        protected UIButtonProxy m_actionButton;

        /// <summary>
        /// Active only while the remaining time computed in Update is positive.
        /// </summary>
        [SerializeField]
        [CheckAssigned]
        protected UIWidget m_timerContainer;

        [CheckAssigned]
        [SerializeField]
        protected UIExtendedLabel m_timerText;
        
        #endregion

        #region Fields

        /// <summary>
        /// Run with EventDelegate.Execute at the end of OnClosePopup, after the close clip has been
        /// started.
        /// </summary>
        public List<EventDelegate> OnCloseButton = new List<EventDelegate>();
        /// <summary>
        /// Run by the base OnStartShopItemPurchased, so after a purchase these fire before
        /// OnCloseButton.
        /// </summary>
        public List<EventDelegate> OnAcceptedButton = new List<EventDelegate>();

        /// <summary>
        /// Update does the countdown only when this is greater than zero and
        /// m_availableEndTimeInDateTime also has a value; otherwise the timer stays hidden.
        /// </summary>
        protected long m_availableEndTimeValue;
        protected DateTime? m_availableEndTimeInDateTime;
        /// <summary>
        /// This and m_overrideDescription are reset to empty in OnDisable, so overrides do not
        /// carry over to the next time the preview is shown.
        /// </summary>
        protected string m_overrideTitle;
        protected string m_overrideDescription;
        /// <summary>
        /// Zeroed by UpdatePreview; each OnAlignmentBoxReposition call decrements it, and the main
        /// box repositions once it reaches zero or below. Starting from 2, only the second call
        /// repositions; starting from 0, the first call does.
        /// </summary>
        protected int m_waitForAlignmentCounter;

        #endregion

        #region Public Methods

        public void OnCloseButtonUnity()
        {
            OnClosePopup();
        }

        public void OnActionButtonUnity()
        {
            OnActionButton();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Guarded by activeSelf, so a second close on an already hidden preview neither replays
        /// the clip nor fires the callbacks again.
        /// </summary>
        protected virtual void OnClosePopup()
        {
            if (gameObject.activeSelf)
            {
                if (OnPreviewCloseCallback != null)
                {
                    OnPreviewCloseCallback();
                }

                if (m_infoPopup != null)
                {
                    m_infoPopup.Close();
                }

                // Cancels a still-running open clip coroutine, so only the close coroutine's
                // deactivate callback remains pending.
                StopAllCoroutines();
                StartCoroutine(OnStartAnimation(c_closeAnimationName, () => gameObject.SetActive(false)));
                EventDelegate.Execute(OnCloseButton);
            }
        }

        protected virtual void OnActionButton()
        {
        }

        protected virtual void OnUnityAwake()
        {
        }

        protected virtual void OnUnityEnable()
        {
        }

        protected virtual void OnUnityDisable()
        {
        }

        protected virtual void OnUnityDestroy()
        {
        }

        protected virtual void OnUnityUpdate()
        {
        }

        /// <summary>
        /// The base ignores wasSentToInventory and only fires OnAcceptedButton.
        /// </summary>
        protected virtual void OnStartShopItemPurchased(bool wasSentToInventory)
        {
            EventDelegate.Execute(OnAcceptedButton);
        }

        protected virtual void OnBeforePopupCloseCallback()
        {
        }

        protected void OnAnimationFinished()
        {
            AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_claim);
        }

        /// <summary>
        /// Runs on open, on shop percentage events and each frame after the end time has passed;
        /// the base only resets the popup and background and zeroes the alignment counter.
        /// </summary>
        protected virtual void UpdatePreview()
        {
            ResetInfoPoup();

            m_waitForAlignmentCounter = 0;
        }

        protected void ExecuteOnOpenPreview()
        {
            if (OnPreviewOpenCallback != null)
            {
                OnPreviewOpenCallback();
            }
        }

        /// <summary>
        /// An oldPrice of zero or less hides the discount and old-price parts, and a null newPrice
        /// hides the whole price area. Example: oldPrice 200 and newPrice 150 give 1 - 0.75 = 0.25,
        /// shown as 25. Math.Abs also turns a higher new price, such as 250, into 25.
        /// </summary>
        protected void UpdateCurrency(int oldPrice, Resource newPrice, string preText)
        {
            bool hasOriginPrice = oldPrice > 0;
            bool hasPrice = newPrice != null;
            m_discountContainer.gameObject.SetActive(hasOriginPrice);
            m_oldPriceContainer.gameObject.SetActive(hasOriginPrice);
            m_alignmentBoxNewPrice.gameObject.SetActive(hasPrice);
            m_resourceContainer.gameObject.SetActive(hasPrice);

            if (hasPrice)
            {
                string priceIconName = string.Empty;
                CurrencyDescription description = null;
                // If the currency type has no description, the icon sprite name stays empty.
                if (Singleton<UIDataMapper>.Instance.CurrencyDescriptions.TryGetValue((int)newPrice.type, out description))
                {
                    priceIconName = description.SmallIconName;
                }

                m_newPrice.text = LocalizationManager.Instance.GetInteger(newPrice.amount);
                m_newPriceCurrencyIcon.spriteName = priceIconName;
                m_newPriceCurrencyIcon.gameObject.SetActive(true);
                if (hasOriginPrice)
                {
                    m_prePriceText.UseLocalizedText = false;
                    // A null or empty preText falls back to the localized UiTTShopOnly string.
                    m_prePriceText.text = string.IsNullOrEmpty(preText) ? LocalizationManager.Instance.Get(StringId.UiTTShopOnly) : preText;
                    m_discountValue.text = LocalizationManager.Instance.Get(StringId.UiTTDiscountPercentage, new StringMapper { { "value", Math.Abs(Math.Round((1 - ((float)newPrice.amount / (float)oldPrice)) * 100)) } });
                    m_oldPrice.text = LocalizationManager.Instance.GetInteger(oldPrice);
                    m_oldPrice.color = UIDataMapper.UITextColors.DiscountOldPriceColorBright;

                    // localCorners[0] and [2] are opposite corners, so their difference gives the
                    // diagonal's angle. For a 100x30 label, the line width becomes sqrt(100² +
                    // 30²) ≈ 104, and it starts at -50 on the x axis; the division is integer
                    // division.
                    Vector3[] corners = m_oldPrice.localCorners;
                    Vector2 cornerDifference = corners[0] - corners[2];
                    var angle = Mathf.Atan2(cornerDifference.y, cornerDifference.x) * 180 / Mathf.PI;

                    m_oldPriceLine.width = (int)Mathf.Sqrt(m_oldPrice.width * m_oldPrice.width + m_oldPrice.height * m_oldPrice.height);
                    m_oldPriceLine.transform.localRotation = Quaternion.Euler(0, 0, angle);
                    m_oldPriceLine.transform.localPosition = new Vector3(-m_oldPrice.width / 2, 0);
                    m_oldPriceLine.color = UIDataMapper.UITextColors.DiscountCrossOutLineColorBright;
                }

                // Both boxes are flagged so they re-lay out for the changed texts and icon.
                m_alignmentBoxNewPrice.RepositionNow = true;
                m_resourceCostBox.RepositionNow = true;
            }
        }

        /// <summary>
        /// Also restores the background to s_defaultbackgroundColor, undoing any colour set while
        /// the preview was shown.
        /// </summary>
        protected virtual void ResetInfoPoup()
        {
            if (m_infoPopup != null)
            {
                m_infoPopup.IsEnabled = false;
            }

            m_background.color = s_defaultbackgroundColor;
        }

        /// <summary>
        /// The object is activated before StartCoroutine, since Unity cannot start coroutines on an
        /// inactive object. StopAllCoroutines drops a pending close clip, whose callback would
        /// otherwise hide the newly opened preview.
        /// </summary>
        protected void OpenPreview()
        {
            ExecuteOnOpenPreview();

            UpdatePreview();

            gameObject.SetActive(true);

            StopAllCoroutines();
            StartCoroutine(OnStartAnimation(c_openAnimationName));
        }

        protected void OnAlignmentBoxReposition()
        {
            m_waitForAlignmentCounter--;

            if (m_waitForAlignmentCounter <= 0)
            {
                m_alignmentBoxMain.RepositionNow = true;
            }
        }

        /// <summary>
        /// When no end time is set, timerInSecond stays 0 and the timer is hidden. Once the end
        /// time passes, UpdatePreview runs and the method returns early, which skips the timer
        /// toggle and OnUnityUpdate. This repeats every frame for as long as the end time lies in
        /// the past.
        /// </summary>
        protected void Update()
        {
            double timerInSecond = 0;
            if (m_availableEndTimeValue > 0)
            {
                DateTime serverTIme;
                if (m_availableEndTimeInDateTime.HasValue)
                {
                    serverTIme = Assets.Scripts.UI.State.StateManager.Instance.ServerTimeManager.UtcNow;
                    timerInSecond = (m_availableEndTimeInDateTime.Value - serverTIme).TotalSeconds;
                    if (timerInSecond <= 0)
                    {
                        UpdatePreview();
                        return;
                    }
                }
            }

            if (timerInSecond > 0)
            {
                // The cast drops the fractional second; for example, 3725.8 seconds is formatted
                // as 3725.
                m_timerText.text = UIDuration.FromSeconds((long)timerInSecond).ToString();
            }

            m_timerContainer.gameObject.SetActive(timerInSecond > 0);

            OnUnityUpdate();
        }

        #endregion

        #region Unity Methods

        /// <summary>
        /// The subscription made here is removed in OnDestroy, not in OnDisable, so it lasts
        /// through enable and disable cycles.
        /// </summary>
        private void Awake()
        {
            if (m_infoPopup != null)
            {
                m_infoPopup.Close();
                m_infoPopup.OnBeforePopupCloseCallback += OnBeforePopupCloseCallback;
            }

            OnUnityAwake();
        }

        /// <summary>
        /// Every subscription made here is mirrored in OnDisable. The purchase hook is added only
        /// when UiMain is available and the scene has shop details with a buy helper.
        /// </summary>
        private void OnEnable()
        {
            OnUnityEnable();

            EventManager eventManager = StateManager.Instance.EventManager;
            eventManager.GetEventManger(EEventType.Event_Shop_Category_Percentage).OnChanged += OnEventUpdatePopup;
            eventManager.GetEventManger(EEventType.Event_Shop_Item_Percentage).OnChanged += OnEventUpdatePopup;

            if (Singleton<UiMain>.IsAvailable && (UIScreenManager.Instance.SceneData.ShopDetails != null))
            {
                UIBuyShopItemHelper uiBuyShopItemHelper = UIScreenManager.Instance.SceneData.ShopDetails.BuyShopItemHelper;
                if (uiBuyShopItemHelper != null)
                {
                    uiBuyShopItemHelper.OnPurchasedEvent += OnShopItemPurchased;
                }
            }
        }

        private void OnDisable()
        {
            OnUnityDisable();

            m_overrideTitle = string.Empty;
            m_overrideDescription = string.Empty;

            EventManager eventManager = StateManager.Instance.EventManager;
            // The event manager may be gone during teardown, so unsubscription is skipped in that
            // case.
            if (eventManager != null)
            {
                eventManager.GetEventManger(EEventType.Event_Shop_Category_Percentage).OnChanged -= OnEventUpdatePopup;
                eventManager.GetEventManger(EEventType.Event_Shop_Item_Percentage).OnChanged -= OnEventUpdatePopup;
            }

            if (Singleton<UiMain>.IsAvailable && UIScreenManager.Instance.SceneData != null && UIScreenManager.Instance.SceneData.ShopDetails != null)
            {
                UIBuyShopItemHelper uiBuyShopItemHelper = UIScreenManager.Instance.SceneData.ShopDetails.BuyShopItemHelper;
                if (uiBuyShopItemHelper != null)
                {
                    uiBuyShopItemHelper.OnPurchasedEvent -= OnShopItemPurchased;
                }
            }
        }

        private void OnDestroy()
        {
            OnUnityDestroy();

            if (m_infoPopup != null)
            {
                m_infoPopup.OnBeforePopupCloseCallback -= OnBeforePopupCloseCallback;
            }
        }

        private void OnEventUpdatePopup(params object[] arg1)
        {
            UpdatePreview();
        }

        /// <summary>
        /// Expects params_[1] to hold a boxed bool. The purchase hook runs before OnClosePopup, so
        /// accepted delegates fire before close delegates.
        /// </summary>
        private void OnShopItemPurchased(params object[] params_)
        {
            bool wasSentToInventory = (bool)params_[1];
            OnStartShopItemPurchased(wasSentToInventory);
            OnClosePopup();
        }

        #endregion

        #region Coroutines

        /// <summary>
        /// Applied by ResetInfoPoup on every refresh.
        /// </summary>
        protected static Color32 s_defaultbackgroundColor = new Color32(68, 136, 162, 255); //#4488A2

        /// <summary>
        /// Sampling time 0 first shows the clip's opening pose at once, before playback begins.
        /// isPlaying is then polled at the end of each frame with a single reused
        /// WaitForEndOfFrame, and the callback runs only after the clip stops.
        /// </summary>
        private IEnumerator OnStartAnimation(string name_, Action callback = null)
        {
            m_mainAnimation.SampleAnimation(0.0f, name_);

            m_mainAnimation.Play(name_);

            var wait = new WaitForEndOfFrame();
            while (m_mainAnimation.isPlaying)
            {
                yield return wait;
            }

            if (callback != null)
            {
                callback();
            }
        }

        #endregion
    }
}
