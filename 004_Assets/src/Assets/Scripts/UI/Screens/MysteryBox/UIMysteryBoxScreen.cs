/*
 * Drives the mystery box screen. Each activation builds a fresh MysteryBoxData and subscribes to
 * its loot-again, reset and claim events and to the chain manager's animations-done event. It then
 * hands the data to the chain and preview managers, and deactivation or destroy unsubscribes and
 * drops it. The claim and loot buttons act on that data object, whose events in turn refresh the
 * buttons and the remaining-box label. Looting again first checks inventory and mail space, then,
 * when overspending or in the mystery box tutorial, goes through a cost popup before calling
 * LootAgain. While that tutorial is active the preview is hidden, the label shows zero in red and
 * the cost counts as affordable.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.MysteryBoxScreen;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.EarlyAccess;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.MysteryBox
{
    using Animation = UnityEngine.Animation;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using AcierProtocol;

    using static Assets.Scripts.UI.Screens.Popup.UIPopupResourcesContent;

    public class UIMysteryBoxScreen : UIScreenChild
    {
        /// <summary>
        /// Clip name looked up on m_mainAnimaton, played by co_StartAnimation and stopped on
        /// deactivation.
        /// </summary>
        private const string k_screenAnimation = "ScreenOpen";

        [SerializeField]
        private Animation m_mainAnimaton;

        [SerializeField]
        private ChainManager m_chainManager;

        [SerializeField]
        private MysteryBoxPreviewManager m_previewManager;

        [SerializeField]
        private UIExtendedButton m_claimButton;

        [SerializeField]
        private UIExtendedButton m_lootButton;

        [SerializeField]
        private UIMysteryBoxBehaviour m_mysteryBoxBehaviour;

        [SerializeField]
        private UIExtendedLabel m_mysterBoxesLeftLabel;

        [SerializeField]
        private ParticleSystem m_starGlow;

        /// <summary>
        /// Created anew in OnScreenActivate and set to null by ClearScreen, so it is null before
        /// the first activation and after deactivation or destroy; the button handlers and Check
        /// methods dereference it without a null test.
        /// </summary>
        private MysteryBoxData m_data;
        /// <summary>
        /// Set after the data handlers are attached in OnScreenActivate and cleared together with
        /// the data in ClearScreen.
        /// </summary>
        private bool m_eventsAdded;

        /// <summary>
        /// Queried afresh on every use, so the screen follows the tutorial state as it changes;
        /// while true, looting always goes through the cost popup and the cost counts as
        /// affordable.
        /// </summary>
        private static bool IsTutorialActive
        {
            get
            {
                return Singleton<UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatMs25MysteryBox);
            }
        }

        /// <summary>
        /// Returns null instead of throwing when no data exists.
        /// </summary>
        public Resource OverspendingCost
        {
            get
            {
                return m_data != null ? m_data.OverspendingCost : null;
            }
        }

        /// <summary>
        /// Hooks the screen lifecycle and both buttons; OnScreenDestroy removes exactly these four
        /// delegates.
        /// </summary>
        protected override void OnScreenInit()
        {
            EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Add(m_screen.onDeActivate, OnScreenDeActivate);
            EventDelegate.Add(m_claimButton.onClick, OnClickedClaimButton);
            EventDelegate.Add(m_lootButton.onClick, OnClickedLootAgain);
        }

        private void Awake()
        {
            m_eventsAdded = false;
        }

        protected override void OnScreenDestroy()
        {
            EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeActivate);
            EventDelegate.Remove(m_claimButton.onClick, OnClickedClaimButton);
            EventDelegate.Remove(m_lootButton.onClick, OnClickedLootAgain);

            // Releases the data handlers even if the screen is destroyed without
            // OnScreenDeActivate running first.
            ClearScreen();
        }

        private void OnScreenActivate()
        {
            // SceneData may be null, so dimming is only toggled when it exists.
            if (Singleton<UIScreenManager>.Instance.SceneData != null)
            {
                Singleton<UIScreenManager>.Instance.SceneData.DimmingBehaviour.SetDimming(true);
            }

            // A new data object per activation; the previous one was already released by
            // ClearScreen.
            m_data = new MysteryBoxData();
            m_data.OnLootedAgain += OnLootedAgain;
            m_data.OnReset += OnResetData;
            m_data.OnClaimedChain += OnClaimed;

            m_eventsAdded = true;

            // Must follow the creation of m_data because it reads the chain's type and quality;
            // SetupElements reads m_data as well.
            m_mysteryBoxBehaviour.Activate(m_data.Chain.mysteryBoxType, m_data.Chain.quality);
            SetupElements();

            // Buttons are rechecked each time the chain animations finish, in addition to the
            // immediate check in SetupElements.
            m_chainManager.OnAllAnimationsDone += CheckClaimButton;
            m_chainManager.OnAllAnimationsDone += CheckLootMoreButton;

            if (m_mainAnimaton != null)
            {
                // Run as a coroutine so the start pose can be set before waiting for the end of
                // the frame; see co_StartAnimation.
                StartCoroutine(co_StartAnimation());
            }
        }

        private void OnScreenDeActivate()
        {
            if (Singleton<UIScreenManager>.Instance.SceneData != null)
            {
                Singleton<UIScreenManager>.Instance.SceneData.DimmingBehaviour.SetDimming(false);
            }

            // From here m_data is null, which is why the chain manager handlers are removed below:
            // both Check methods dereference m_data.
            ClearScreen();

            m_mysteryBoxBehaviour.Deactivate();

            if (m_mainAnimaton != null)
            {
                m_mainAnimaton.Stop(k_screenAnimation);
            }

            m_chainManager.OnAllAnimationsDone -= CheckClaimButton;
            m_chainManager.OnAllAnimationsDone -= CheckLootMoreButton;
            m_chainManager.CheckForRunningAnimations();

            if (Singleton<UIScreenManager>.Instance.SceneData != null)
            {
                Singleton<UIScreenManager>.Instance.SceneData.RecivedItemMgr.ForceStopAnimation();
            }
        }

        /// <summary>
        /// Initial pass binding the managers to the current data and setting label and buttons; the
        /// same label and Check methods run again later from data and animation events.
        /// </summary>
        private void SetupElements()
        {
            m_chainManager.Setup(m_data, m_mysteryBoxBehaviour);
            // During the mystery box tutorial the preview is hidden and never set up.
            m_previewManager.gameObject.SetActive(!IsTutorialActive);
            
            if (!IsTutorialActive)
            {
                m_previewManager.Setup(m_data);
            }
            
            UpdateOwnedMysteryBoxesLabel();
            CheckLootMoreButton();
            CheckClaimButton();
        }

        /// <summary>
        /// Can be called repeatedly: it only acts when data exists, so deactivation followed by
        /// destroy unsubscribes once.
        /// </summary>
        private void ClearScreen()
        {
            if (m_data != null)
            {
                m_data.OnLootedAgain -= OnLootedAgain;
                m_data.OnReset -= OnResetData;
                m_data.OnClaimedChain -= OnClaimed;

                m_data = null;
                m_eventsAdded = false;
            }
        }

        /// <summary>
        /// With a chain it claims it and locks both buttons until a reset or animations-done event
        /// rechecks them; with no chain the button reads Ok (see CheckClaimButton) and leads to the
        /// inventory screen.
        /// </summary>
        private void OnClickedClaimButton()
        {
            if (m_data.Chain != null)
            {
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_navigate);
                m_data.ClaimChain();

                m_claimButton.isEnabled = false;
                m_lootButton.isEnabled = false;
            }
            else
            {
                AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_mysterybox_lock);
                Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.InventoryScreen);
            }
        }

        /// <summary>
        /// When rewards cannot be received, the inventory-and-mail-full popup gets
        /// OnLootAgainAllowed as its continue action, so the overspending check and loot still
        /// follow if the player continues.
        /// </summary>
        private void OnClickedLootAgain()
        {
            if (!m_data.CanReciveMysteryBoxRewards())
            {
                // Falls back to the state manager's current chain when the data holds none, so the
                // popup can still compute the space a claim needs.
                MysteryBoxChain chain = m_data.Chain ?? Singleton<StateManager>.Instance.CurrentChain;
                ShowInventoryAndMailIsFullPopup(OnLootAgainAllowed, chain);
            }
            else
            {
                OnLootAgainAllowed();
            }
        }

        /// <summary>
        /// In the tutorial or when looting would overspend, the cost popup decides; otherwise
        /// looting starts directly.
        /// </summary>
        private void OnLootAgainAllowed()
        {
            if (IsTutorialActive || m_data.Overspending)
            {
                ShowOverspendingPopup();
                return;
            }

            StartLootAgain();
        }

        /// <summary>
        /// Both buttons stay locked until the data's loot-again or reset event or the chain
        /// manager's animations-done event rechecks them.
        /// </summary>
        private void StartLootAgain()
        {
            m_data.LootAgain();

            m_lootButton.isEnabled = false;
            m_claimButton.isEnabled = false;
        }

        /// <summary>
        /// Overspending (always assumed in the tutorial) shows "0" in red with no tween; otherwise
        /// the remaining count shows in white with a scale tween, e.g. 3 boxes left gives "3" in
        /// white.
        /// </summary>
        private void UpdateOwnedMysteryBoxesLabel()
        {
            BBTweenScale tweenScaler = m_mysterBoxesLeftLabel.gameObject.GetComponent<BBTweenScale>();

            bool overspending = IsTutorialActive ? true : m_data.Overspending;

            if (!overspending)
            {
                tweenScaler.StartTweenPlayForward();
            }

            m_mysterBoxesLeftLabel.color = overspending ? Color.red : Color.white;

            m_mysterBoxesLeftLabel.text = LocalizationManager.Instance.Get(StringId.CurrentDecryptionAmount,
                new StringMapper() { { "Decryption_Amount_Current", overspending ? "0" : m_data.MysteryBoxesLeft.ToString() } });
        }

        /// <summary>
        /// Rechecks only the loot button and the count; the claim button is rechecked by the
        /// animations-done handler.
        /// </summary>
        private void OnLootedAgain(object _param)
        {
            CheckLootMoreButton();
            UpdateOwnedMysteryBoxesLabel();
            m_chainManager.CheckForRunningAnimations();
        }

        /// <summary>
        /// Reset re-enables the claim button and rechecks whether looting is possible.
        /// </summary>
        private void OnResetData(object _param)
        {
            CheckClaimButton();
            CheckLootMoreButton();
        }

        private void OnClaimed(object _param)
        {
            m_starGlow.Play();
        }

        /// <summary>
        /// The label takes the overspending cost type from the template for this box quality and
        /// type but shows it only when overspending or in the tutorial. Looting stays enabled while
        /// at least two chain slots are unrolled: length 5 with 3 rolled gives 4 &lt; 5, enabled;
        /// with 4 rolled, 5 &lt; 5 is false, disabled. With no chain it is always enabled.
        /// </summary>
        private void CheckLootMoreButton(object _param = null)
        {
            UIButtonLabelHandler btnLootLableHandler = m_lootButton.gameObject.GetComponent<UIButtonLabelHandler>();
            btnLootLableHandler.ResourceType = Singleton<StateManager>.Instance.TemplateManager.MysteryBoxMapping.GetEntryByQualityAndType(
                m_data.BoxQuality,
                m_data.BoxType).overspendingCost.type;

            btnLootLableHandler.ShowResource = IsTutorialActive ? true : m_data.Overspending;

            m_lootButton.isEnabled = m_data.RolledElements.Count + 1 < m_data.OverallChainLenght || m_data.Chain == null;
        }

        /// <summary>
        /// Uses the opposite condition to the loot button: with 4 of 5 rolled and a chain present
        /// it takes the accent style. It is always enabled here and reads Ok instead of Claim when
        /// there is no chain.
        /// </summary>
        private void CheckClaimButton(object _param = null)
        {
            m_claimButton.Type = m_data.RolledElements.Count + 1 >= m_data.OverallChainLenght && m_data.Chain != null
                                     ? EButtonTypes.AccentFilling
                                     : EButtonTypes.Normal;

            m_claimButton.isEnabled = true;

            if (m_data.Chain == null)
            {
                m_claimButton.GetComponent<UIButtonLabelHandler>().SetText(StringId.Ok);
            }
            else
            {
                m_claimButton.GetComponent<UIButtonLabelHandler>().SetText(StringId.Claim);
            }
        }

        /// <summary>
        /// The first call, with time 0, runs before the end-of-frame wait; then the open clip is
        /// played and Sample applies its state at once, not at the next animation update.
        /// </summary>
        private IEnumerator co_StartAnimation()
        {
            m_mainAnimaton.SampleAnimation(0, string.Empty);
            yield return new WaitForEndOfFrame();
            m_mainAnimaton.Play(k_screenAnimation);
            m_mainAnimaton.Sample();
        }

        /// <summary>
        /// Builds a one-button popup whose button shows m_data.OverspendingCost and passes the same
        /// resource to OnLootAgain. In the tutorial the close button is hidden and the cost is
        /// marked affordable, so continuing is the only choice.
        /// </summary>
        private void ShowOverspendingPopup()
        {
            Resource resources = m_data.OverspendingCost;
            UserProfile usr = Singleton<StateManager>.Instance.ProfileManager.Profile;

            List<ResourceConfiguration> resourceCfgList = new List<ResourceConfiguration>
                                                              {
                                                                      new ResourceConfiguration
                                                                          {
                                                                                  HasEnoughResources = IsTutorialActive ? true : usr.HasEnoughResources(resources),
                                                                                  Resource = resources
                                                                          }
                                                              };
            PopUpButtonConfiguration[] buttons = new[]
                                                     {
                                                         UIBuyHelper.CreateResourceCostButton(
                                                             resourceCfgList[0],
                                                             StringId.DecryptAgain,
                                                             () => OnLootAgain(resources))
                                                     };

            PopUpConfiguration config = new PopUpConfiguration
                                            {
                                                ShowCloseButton = !IsTutorialActive,
                                                OnCloseButtonClicked = () => Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(),
                                                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                                                Heading = LocalizationManager.Instance.Get(StringId.PopupAdditionalDecryptionHeadline),
                                                Buttons = buttons,
                                                Data = new EarlyAccessContent.EarlyAccessData
                                                           {
                                                               ShowResources = false,
                                                               ShowModifier = false,
                                                               RewardIncreaseFactor = 0,
                                                               ResourcesCost = resourceCfgList,
                                                               ResourceSymbolAdditive = false,
                                                               Description = LocalizationManager.Instance.Get(StringId.PopupAdditionalDecryptionText)
                                                           }
                                            };
            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(config);
        }

        /// <summary>
        /// In the tutorial the popup is closed here and looting starts with no purchase check;
        /// otherwise UIBuyHelper decides from the cost whether StartLootAgain runs.
        /// </summary>
        private void OnLootAgain(Resource _cost)
        {
            if (IsTutorialActive)
            {
                Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                StartLootAgain();
            }
            else
            {
                UIBuyHelper.DetermineAllowPurches(_cost, StartLootAgain);
            }
        }

        /// <summary>
        /// Static so other code can show the same space warning; this overload derives the required
        /// space from box type and quality, the next one from a chain.
        /// </summary>
        public static void ShowInventoryAndMailIsFullPopup(Action _onContinueAction, EMysteryBoxType _mysteryBoxType, Quality.EQuality _quality)
        {
            UIBuyHelper.ShowInventoryAndMailIsFullPopup(_onContinueAction, _mysteryBoxType.GetInventorySpaceRequiredForClaim(_quality));
        }

        public static void ShowInventoryAndMailIsFullPopup(Action _onContinueAction, MysteryBoxChain _chain)
        {
            UIBuyHelper.ShowInventoryAndMailIsFullPopup(_onContinueAction, _chain.GetInventorySpaceRequiredForClaim());
        }
    }
}
