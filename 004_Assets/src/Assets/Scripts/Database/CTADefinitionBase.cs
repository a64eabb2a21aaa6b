/*
 * Defines a call-to-action entry loaded from the database, and decides whether its pop-up should
 * fire and what happens when the player answers it. CheckTriggerBase first applies the shared
 * gates: the entitlement, a mystery-box guard for some redirect screens, and a per-type mission
 * cooldown kept in LocalStorage counters. It then asks the subclass's CheckTrigger, and stores the
 * current mission count only when that returns Fullfilled. ShowPopup builds a two-button pop-up
 * from the localization keys. Accept runs RedirectToScreen, and every button reports back through
 * CallToActionPopup.Proceed.
 */
using System;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using AssetBundleData;
using Database;
using SolraDor.Utils;
/*
    Definition to steer the opening of various pop-ups at different conditions, and also how those are treated proporly

*/

namespace Assets.Scripts.Database
{
    /// <summary>
    /// Generic Call to Action Manager
    /// </summary>
    [global::Database.Database("CallToActionDefinition")]
    public abstract class CTADefinitionBase : DBEntry
    {
        /// <summary>
        /// Result of a trigger check. Only Fullfilled makes CheckTriggerBase store the mission
        /// counter. The shared gates return Proceed when they block, and among the subclasses here
        /// only CTADefinitionCommonCondition returns Abort.
        /// </summary>
        public enum EResult
        {
            Fullfilled,
            Proceed,
            Abort
        }

        /// <summary>
        /// custom trigger per CTA Type
        /// </summary>
        /// <returns></returns>
        protected abstract EResult CheckTrigger();

        /// <summary>
        /// Defaults for a fresh entry: enabled, checked only on mission update, priority 0, empty
        /// localization keys and no redirect target, so RedirectToScreen does nothing until data
        /// sets a screen.
        /// </summary>
        protected CTADefinitionBase(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo)
        {
            Enabled = true;
            CheckOnProfileUpdate = false;
            Priority = 0; //higher = better

            // Serialize writes into these LocaKey instances rather than replacing them, so they
            // have to exist before it runs.
            HeaderLocaKey = new LocaKey();
            BodyLocaKey = new LocaKey();
            AcceptLocaKey = new LocaKey();
            CancelLocaKey = new LocaKey();
            Image = new UnityResource(_assetBundleInfo);

            RedirectScreen = EScreenID.Invalid;
        }

        public bool Enabled { get; set; }
        public int Priority { get; set; }
        public int MinMissions { get; set; }
        public string Entitlement { get; set; }

        public LocaKey HeaderLocaKey { get; set; }
        public LocaKey BodyLocaKey { get; set; }
        public LocaKey AcceptLocaKey { get; set; }
        public LocaKey CancelLocaKey { get; set; }


        public UnityResource Image { get; set; }
        public string Banner { get; set; }
        public string AcceptSpriteName { get; set; }
        public EScreenID RedirectScreen { get; set; }
        public string RedirectItem { get; set; }

        /// <summary>
        /// codeless addition so by initial trigger, the CTA gets checked. On default - only triggered by mission update
        /// </summary>
        public bool CheckOnProfileUpdate { get; set; }

        /// <summary>
        /// Each Serialize call takes the current value and assigns its result back, so this one
        /// method both reads and writes an entry; the key strings are the stored field names.
        /// </summary>
        public override void Serialize(SharedBaseLib.Serialization.DataSerializerBase _s)
        {
            base.Serialize(_s);

            Enabled = _s.SerializeBool("Enabled", Enabled);
            Priority = _s.SerializeInt("Priority", Priority);
            MinMissions = _s.SerializeInt("MinMissions", MinMissions);
            Entitlement = _s.SerializeString("Entitlement", Entitlement);

            // Only the integer Key of each LocaKey is stored; ShowPopup casts it to a StringId for
            // lookup.
            HeaderLocaKey.Key = _s.SerializeInt("HeaderLocaKey", HeaderLocaKey.Key);
            BodyLocaKey.Key = _s.SerializeInt("BodyLocaKey", BodyLocaKey.Key);
            AcceptLocaKey.Key = _s.SerializeInt("AcceptLocaKey", AcceptLocaKey.Key);
            CancelLocaKey.Key = _s.SerializeInt("CancelLocaKey", CancelLocaKey.Key);

            Image.Serialize("Image", _s, AssetBundleInfo);
            Banner = _s.SerializeString("Banner", Banner);
            AcceptSpriteName = _s.SerializeString("AcceptSpriteName", AcceptSpriteName);

            // The screen is stored as its integer enum value and cast back to EScreenID.
            RedirectScreen =
                (EScreenID)
                    _s.SerializeEnum("RedirectScreen", typeof (EScreenID), (int) RedirectScreen);

            RedirectItem = _s.SerializeString("RedirectItem", RedirectItem);
        }


        /// <summary>
        /// checks proceed and cooldown
        /// </summary>
        /// <returns></returns>
        public virtual EResult CheckTriggerBase()
        {
            // Check entitlement first
            if (!string.IsNullOrEmpty(Entitlement) && !Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(Entitlement))
            {
                // A non-empty Entitlement that the profile lacks blocks the CTA; a null or empty
                // Entitlement skips this gate.
                return EResult.Proceed;
            }

            // Skin layers are not available during tutorials. Hide CTA in that case.
            if ((RedirectScreen == EScreenID.AssassinSelection ||
                RedirectScreen == EScreenID.AssassinSkillTree ||
                RedirectScreen == EScreenID.InventoryScreen) &&
                Assets.Scripts.UI.Utils.Extensions.UserProfileExtension.IsMysteryBoxOpen(Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.Profile))
            {
                // For redirects to these three screens, the CTA is held back while the profile's
                // mystery box is open.
                return EResult.Proceed;
            }


            var ls = SolraDor.Utils.Singleton<LocalStorage>.Instance;

            // Counter key built from the concrete class name, so all entries of the same subclass
            // share one last-fired mission number.
            var identifier = "Mission" + GetType().Name;
            // Global mission counter, read as 0 when nothing has been stored yet.
            var m = ls.CTACounterGet(LocalStorage.CTACounterMission, 0);

            // When CheckOnProfileUpdate is true, the mission cooldown below is skipped entirely.
            if (!CheckOnProfileUpdate)
            {
                // The default of m - MinMissions makes a never-fired type pass at once. With m=3
                // and MinMissions=5, the default is -2, and 3-(-2)=5 is not below 5. After it
                // fires at m=3, the check blocks at m=7 (gap 4) and passes again at m=8.
                var missionLastTimeSeen = ls.CTACounterGet(identifier, m - MinMissions);

                if (m- missionLastTimeSeen < MinMissions)
                {
                    return EResult.Proceed;
                }
            }

            // The subclass check runs only after all shared gates have passed.
            EResult r = CheckTrigger();

            if (r == EResult.Fullfilled)
            {
                // Only a Fullfilled result restarts the cooldown; Proceed or Abort leave the
                // stored mission number unchanged.
                ls.CTACounterSet(identifier, m); //update last number checked
            }


            return r;
        }

        /// <summary>
        /// Base returns null; subclasses may override it to supply a mapper for the body text.
        /// </summary>
        public virtual Assets.Scripts.UI.Localization.StringMapper GetBodyMapper()
        {
            return null;
        }

        #region easy wrapper for opening pop-up

        /// <summary>
        /// Shows the pop-up and plays the CTA sound. Cancel and close both report Proceed with
        /// false, and close also passes an extra true. Accept redirects first and then reports
        /// Proceed with true.
        /// </summary>
        public virtual void ShowPopup()
        {
            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(
                        new PopUpConfiguration
                        {
                            Aligntarget = UIPopup.EContentAlignTarget.Top,
                            Heading = Assets.Scripts.UI.Localization.LocalizationManager.Instance.Get((Assets.Scripts.UI.Localization.StringId)HeaderLocaKey.Key),

                            Buttons = new[]
                            {
                                new PopUpButtonConfiguration
                                {
                                    Label = Assets.Scripts.UI.Localization.LocalizationManager.Instance.Get((Assets.Scripts.UI.Localization.StringId)CancelLocaKey.Key),
                                    ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                                    SoundIntent = Assets.Scripts.UI.Behaviours.Buttons.EButtonIntent.Cancel,
                                    OnButtonPressed = _ =>
                                    {
                                        // The pop-up is hidden before CallToActionPopup is told
                                        // the outcome.
                                        Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                                        CallToActionPopup.Proceed(this, false);
                                    },
                                },
                                new PopUpButtonConfiguration
                                {
                                    Label = Assets.Scripts.UI.Localization.LocalizationManager.Instance.Get((Assets.Scripts.UI.Localization.StringId)AcceptLocaKey.Key),
                                    ButtonType = PopUpButtonConfiguration.EButtonType.eSuggestedClick,
                                    SoundIntent = Assets.Scripts.UI.Behaviours.Buttons.EButtonIntent.Accept,
                                    IconSpriteName = AcceptSpriteName,
                                    IconSpriteAtlas = UIScreenManager.EAtlasType.Animus,
                                    OnButtonPressed = _ =>
                                    {
                                        Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                                        // Redirect happens between hiding the pop-up and reporting
                                        // acceptance.
                                        RedirectToScreen();
                                        CallToActionPopup.Proceed(this, true);
                                    },
                                    Data = true
                                }
                            },
                            ShowCloseButton = true,
                            OnCloseButtonClicked = () =>
                            {
                                Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                                // The third argument tells this close path apart from the Cancel
                                // button, which uses the same false result.
                                CallToActionPopup.Proceed(this, false, true);
                            },
                            Data = new CallToActionContent.CallToActionData
                            {
                                Definition = this
                            }
                        });
            Assets.Scripts.Audio.AudioManager.Instance.Play(
                SolraDor.Utils.Singleton<Assets.Scripts.Audio.AudioGameIds>.Instance.ac_sfx_ui_cta_popup);
        }

        /// <summary>
        /// Shop with a RedirectItem opens the shop focused on that item. Any other valid screen,
        /// including the shop without an item, is opened via ChangeScreen. Invalid does nothing.
        /// </summary>
        public virtual void RedirectToScreen()
        {
            if (RedirectScreen == EScreenID.ShopScreen && !String.IsNullOrEmpty(RedirectItem))
            {
                var shopDetails = Singleton<UIScreenManager>.Instance.SceneData.ShopDetails;
                var shopItem = shopDetails.CategoryRootNode.GetShopItemById(RedirectItem);
                shopDetails.OpenAndSetFocusOnItem(shopItem, true);
            }
            else if (RedirectScreen != EScreenID.Invalid)
            {
                Singleton<UIScreenManager>.Instance.ChangeScreen(RedirectScreen, new UITweenHandle(null, null));
            }
        }

        #endregion
    }

}
