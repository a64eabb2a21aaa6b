/*
 * Shows the player's hard, soft and social currency in the wallet header and animates changes with
 * counting tweens. While ProfileSyncEnabled is true, each profile update reads the three amounts
 * into cached counts and writes them to the labels. The tween path instead adds to the cached
 * counts and ticks a label from the old value to the new one. TweenWaitForTweensCounter counts
 * running currency tweens plus registered external animations. When the last currency tween
 * finishes, profile sync is switched back on. Per-resource virtual amounts are added to every
 * value written through SetCurrencyText.
 */
using System;
using AcierProtocol;
using JetBrains.Annotations;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Behaviours.Buttons.Headers;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens
{
    public class UIWalletHandler : MonoBehaviour
    {
        [SerializeField]
        private UIExtendedLabel m_hardCurrencyLabel;
    
        [SerializeField]
        private UIExtendedLabel m_softCurrencyLabel;

        [SerializeField]
        private UIExtendedLabel m_socialCurrencyLabel;

        [SerializeField]
        private UISprite m_hardIcon;
        [SerializeField]
        private UISprite m_softIcon;
        [SerializeField]
        private UISprite m_socialIcon;

        [SerializeField]
        private GameObject m_hardCurrencyContainer;

        [SerializeField]
        private UIExtendedButton m_toShopButton;

        [NotNull] [SerializeField]
        private UIButtonHeaderGoToScreen m_goToScreenHeaderButtonHandler;

        [SerializeField] [NotNull]
        private UIAlignmentBox m_mainContainer;

        /// <summary>
        /// Only the setter changes this flag, which keeps the profile handlers from being added
        /// twice.
        /// </summary>
        private bool m_profileSyncEnabled;
        /// <summary>
        /// These are the last known amounts. They serve as start values for tweens and as the base
        /// for SubtractAmount.
        /// </summary>
        private long m_lastHardCurrencyCount;
        private long m_lastSoftCurrencyCount;
        private long m_lastSocialCurrencyCount;
        /// <summary>
        /// Holds one slot per resource, indexed by the enum value minus one. A slot keeps its value
        /// until it is set again or reset.
        /// </summary>
        private long[] m_virtualAmounts = new long[3];
        /// <summary>
        /// A verified direct purchase sets this flag, so the next hard currency tween plays the
        /// purchase sound instead of the claim sound.
        /// </summary>
        private bool m_isDirectPurchase;

        public UISprite HardIcon { get { return m_hardIcon; } }

        public UISprite SoftIcon { get { return m_softIcon; } }

        public UISprite SocialIcon { get { return m_socialIcon; } }

        public int TweenWaitForTweensCounter {get; private set;}

        public bool ProfileSyncEnabled
        {
            get
            {
                return m_profileSyncEnabled;
            }

            set
            {
                // Subscribing or unsubscribing happens only on a real change, so assigning the
                // same value again does nothing.
                if (m_profileSyncEnabled != value)
                {
                    m_profileSyncEnabled = value;
                    if (m_profileSyncEnabled)
                    {
                        Singleton<StateManager>.Instance.ProfileManager.OnProfileUpdate.Add(OnProfileUpdate);
                        Singleton<StateManager>.Instance.ProfileManager.onDirectPurchasedVerifyed += OnDirectPurchasedVerifyed;
                        // Fills the labels from the current profile at once instead of waiting for
                        // the next update.
                        OnProfileUpdate();
                    }
                    else
                    {
                        // Unsubscribing is skipped when the profile manager is not initialized.
                        if (Singleton<StateManager>.Instance.IsProfileManagerInitialized)
                        {
                            Singleton<StateManager>.Instance.ProfileManager.OnProfileUpdate.Remove(OnProfileUpdate);
                            Singleton<StateManager>.Instance.ProfileManager.onDirectPurchasedVerifyed -= OnDirectPurchasedVerifyed;
                        }
                    }
                }
            }
        }

        public bool ShowEventButton
        {
            get { return m_goToScreenHeaderButtonHandler.gameObject.activeSelf; }
            set
            {
                m_goToScreenHeaderButtonHandler.gameObject.SetActive(value);
                m_goToScreenHeaderButtonHandler.IsEnabled = value;
                // Showing or hiding the event button changes what the alignment box holds, so the
                // box lays out again.
                m_mainContainer.RepositionNow = true;
            }
        }

        private void OnDirectPurchasedVerifyed(string _obj)
        {
            m_isDirectPurchase = true;
        }

        public void ForceUpdateResourceType(EResourceType _type)
        {
            var profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
            // Skips the tween and writes the profile amount plus any virtual amount. The cached
            // count is left unchanged.
            SetCurrencyText(_type, profile.GetResourceAmountByType(_type));
        }
        
        public void SetupTweenCurrencyCallback(EResourceType _type, long _amount, EventDelegate.Callback _animationFinished)
        {
            // Counted before the tween starts; OnCurrencyTweenFinished takes it off again.
            TweenWaitForTweensCounter++; // increase for this tween
            TweenSetCurrency(_type, _amount, _animationFinished);
        }

        /// <summary>
        /// Returns the virtual amount added to the display for a resource.
        /// </summary>
        /// <param name="_type">Type of resource to handle.</param>
        public long GetVirtualAddedAmount(EResourceType _type)
        {
            return m_virtualAmounts[GetVirtualAmountIndex(_type)];
        }

        /// <summary>
        /// Allows to add some virtual amounts to the display. The virtual amounts must be reset manually.
        /// </summary>
        /// <param name="_type">Type of resource to handle.</param>
        /// <param name="_amount">The amount to add.</param>
        public void SetVirtualAddedAmount(EResourceType _type, long _amount)
        {
            m_virtualAmounts[GetVirtualAmountIndex(_type)] = _amount;
        }

        /// <summary>
        /// Resets all virtual added amounts.
        /// </summary>
        public void ResetVirtualAddedAmounts()
        {
            for (int i = 0; i < m_virtualAmounts.Length; i++)
            {
                m_virtualAmounts[i] = 0;
            }
        }

        /// <summary>
        /// Substract an amount instantly from the label. This does not change the server value.
        /// </summary>
        public void SubtractAmount(EResourceType _type, long _amount)
        {
            switch (_type)
            {
                case EResourceType.HardCurrency:
                    // Uses the cached count without the virtual amount and does not store the
                    // result, so the next SetCurrencyText or tween overwrites it. For example, a
                    // cached 500 minus 120 shows 380 while the cache stays at 500.
                    var newHardValue = m_lastHardCurrencyCount - _amount;
                    m_hardCurrencyLabel.SetAbbreviatedNumberIfNotFit(newHardValue);
                    break;
                case EResourceType.SoftCurrency:
                    var newSoftValue = m_lastSoftCurrencyCount - _amount;
                    m_softCurrencyLabel.SetAbbreviatedNumberIfNotFit(newSoftValue);
                    break;
                case EResourceType.SocialCurrency:
                    var newSocialValue = m_lastSocialCurrencyCount - _amount;
                    m_socialCurrencyLabel.SetAbbreviatedNumberIfNotFit(newSocialValue);
                    break;
                default:
                    break;
            }
        }
        
        private void Start()
        {
            TweenWaitForTweensCounter = 0;
            // Template data decides whether the hard currency part of the wallet is shown.
            m_hardCurrencyContainer.SetActive(Singleton<StateManager>.Instance.TemplateManager.ShowHCInWallet);
            // The setter subscribes to profile updates and fills the labels straight away.
            ProfileSyncEnabled = true;
        }

        private void OnDestroy()
        {
            // Unsubscribes from the profile manager, so no handler outlives this object.
            ProfileSyncEnabled = false;
        }

		private void OnProfileUpdate(params object[] _params)
        {
            var profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
            // With no profile yet, the labels keep their text and only the layout is refreshed.
            if (profile != null)
            {
                m_lastHardCurrencyCount = profile.GetResourceAmountByType(EResourceType.HardCurrency);
                m_lastSoftCurrencyCount = profile.GetResourceAmountByType(EResourceType.SoftCurrency);
                m_lastSocialCurrencyCount = profile.GetResourceAmountByType(EResourceType.SocialCurrency);

                SetCurrencyText(EResourceType.HardCurrency, m_lastHardCurrencyCount);
                SetCurrencyText(EResourceType.SoftCurrency, m_lastSoftCurrencyCount);
                SetCurrencyText(EResourceType.SocialCurrency, m_lastSocialCurrencyCount);
            
                // The shop button is enabled only if the profile holds the shop tab entitlement.
                m_toShopButton.isEnabled = Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.ShopTabEntitlementGUID);
            }
            
            m_mainContainer.RepositionNow = true;
        }

        private int GetVirtualAmountIndex(EResourceType _type)
        {
            // -1 cause The enum starts with 1
            return (int) _type - 1;
        }

        private void SetCurrencyText(EResourceType _type, long _amount)
        {
            var virtualAddedAmount = m_virtualAmounts[GetVirtualAmountIndex(_type)];
            // For example, a profile amount of 1000 with a virtual amount of 50 shows 1050.
            var amount = _amount + virtualAddedAmount;
            switch (_type)
            {
                case EResourceType.HardCurrency:
                    m_hardCurrencyLabel.SetAbbreviatedNumberIfNotFit(amount);
                    break;
                case EResourceType.SoftCurrency:
                    m_softCurrencyLabel.SetAbbreviatedNumberIfNotFit(amount);
                    break;
                case EResourceType.SocialCurrency:
                    m_socialCurrencyLabel.SetAbbreviatedNumberIfNotFit(amount);
                    break;
                default:
                    break;
            }
        }
        
        private void TweenSetCurrency(EResourceType _resource, long _increaseAmount, EventDelegate.Callback _onFinished = null)
        {
            UIExtendedLabel label = null;
            long startAmount = 0;
            
            switch (_resource)
            {
                case EResourceType.HardCurrency:
                    label = m_hardCurrencyLabel;
                    startAmount = m_lastHardCurrencyCount;
                    // The cache jumps to the target at once, so a second tween started before this
                    // one ends begins from the new total.
                    m_lastHardCurrencyCount += _increaseAmount;
                    // Only a hard currency gain plays a sound. The direct purchase flag is cleared
                    // on every hard currency tween, gain or not.
                    if(_increaseAmount > 0)
                    {
                        AudioManager.Instance.Play((m_isDirectPurchase) ? SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_currency_purchase : SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_claim);
                    }
                    m_isDirectPurchase = false;
                    break;
                case EResourceType.SoftCurrency:
                    label = m_softCurrencyLabel;
                    startAmount = m_lastSoftCurrencyCount;
                    m_lastSoftCurrencyCount += _increaseAmount;
                    break;
                case EResourceType.SocialCurrency:
                    label = m_socialCurrencyLabel;
                    startAmount = m_lastSocialCurrencyCount;
                    m_lastSocialCurrencyCount += _increaseAmount;
                    break;
            }

            if( label != null )
            {
                float time = 1.2f;
                BBTweenTickingCounterText tween = label.gameObject.GetComponent<BBTweenTickingCounterText>();
                if(!tween)
                {
                    tween = label.gameObject.AddComponent<BBTweenTickingCounterText>();
                    tween.enabled = false;
                }
                // A tween still running on this label is ended and its finish callbacks run before
                // the component is reused for the new range.
                if(tween.enabled)
                {
                    tween.FinishTween();
                    tween.ExecuteOnFinishCallbacks();
                }
                tween.enabled = false;
                // This equals the absolute increase. Amounts under 200 scale the 1.2 second
                // duration down, with a 0.1 second floor. For example, +50 gives 0.3 s, +10 gives
                // 0.06 s raised to 0.1 s, and 200 or more keeps 1.2 s.
                float amountDiff = Mathf.Abs((startAmount + _increaseAmount) - startAmount);
                //build a curve
                if( amountDiff < 200 )
                {
                    float factor = amountDiff / 200f;
                    
                    time *= factor;
                    time = Mathf.Max(0.1f, time);
                }
                tween.duration = time;

                tween.method = UITweener.Method.EaseInOut;
                tween.from = startAmount;
                tween.to = startAmount + _increaseAmount;

                if(_onFinished != null)
                {
                    // Both callbacks are one-shot, so they drop off after firing and do not build
                    // up on the reused tween.
                    EventDelegate.Add(tween.onFinished, _onFinished, true);
                }
                EventDelegate.Add(tween.onFinished, OnCurrencyTweenFinished, true);

                tween.StartTweenPlayForward();
            }
        }

        private void OnCurrencyTweenFinished()
        {
            TweenWaitForTweensCounter--;
            
            // Reaching zero or below means no tween or external animation is still waiting. If
            // sync is already on, the setter does nothing.
            if (TweenWaitForTweensCounter <= 0)
            {
                ProfileSyncEnabled = true;
            }     
        }

        /// <summary>
        /// Makes the UI wait for an external animation (i.e from DailyLoginController)
        /// </summary>
        public void RegisterWaitForExternalAnimation()
        {
            // Keeps the counter above zero, so a finishing currency tween does not turn profile
            // sync back on during the external animation. Each call needs a matching
            // UnregisterWaitForExternalAnimation.
            TweenWaitForTweensCounter++;
        }

        public void UnregisterWaitForExternalAnimation()
        {
            // This only decrements. Profile sync is switched back on at the next currency tween
            // finish, not here.
            TweenWaitForTweensCounter--;
        }
    }
}
