/*
 * Drives the forge panel of the inventory screen from the shared UIInventoryScreenData: its events
 * and state decide whether the forge slots, level label and forge button are shown and enabled.
 * While in the Forge state, items enter and leave the forge through callbacks registered on the
 * item and blueprint info popup helpers, and clicking a slot opens a details popup with a remove
 * action. Pressing forge opens a cost popup; confirming sends a blocked network request, in a
 * tutorial or a normal variant. The rolled element is stored and played out through the result
 * animation, and observers then open its details with reroll and claim actions. Coroutines run the
 * panel animations and hold a full-screen blocker on while they play. Initialize must run before
 * members that read m_data, and Clear undoes what it and the Forge state registered.
 */
namespace Assets.Scripts.UI.Screens.InventoryScreen
{
    using AcierProtocol;
    using Assets.Scripts.Audio;
    using Assets.Scripts.Mission.UI;
    using Assets.Scripts.Network;
    using Assets.Scripts.UI.Animations.ValueObservers;
    using Assets.Scripts.UI.Behaviours.Buttons;
    using Assets.Scripts.UI.Helpers;
    using Assets.Scripts.UI.Helpers.InfoPopup;
    using Assets.Scripts.UI.InfoPopup;
    using Assets.Scripts.UI.Interfaces;
    using Assets.Scripts.UI.Localization;
    using Assets.Scripts.UI.Network;
    using Assets.Scripts.UI.NGUIExtensions.Tweens;
    using Assets.Scripts.UI.Screens.Popup;
    using Assets.Scripts.UI.Screens.Popup.ForgePopup;
    using Assets.Scripts.UI.ScreenManager;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Utils;
    using Assets.Scripts.UI.Utils.Extensions;
    using Assets.Scripts.UI.Utils.Development;
    using Database;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using SolraDor.Utils;
    using UnityEngine;

    public class UIForgeHandler : UIScreenChild, IInitialized<UIInventoryScreenData>
    {
        [SerializeField]
        [CheckAssigned]
        private UIExtendedButton m_closeButton;

        /// <summary>
        /// Raised at the end of every non-empty slot click with the current selection, which is
        /// null after the selected slot was clicked a second time.
        /// </summary>
        public event Action<UIForgeItemHandler> OnSelectedItemsChange;
        /// <summary>
        /// Clip names looked up by string on m_animation or on the slot animations handed to
        /// m_itemTween, so each must match a clip name on those components.
        /// </summary>
        private const string k_resetForgeClip = "ResetForge";
        private const string k_forgeOverExposureClip = "ForgeOverExposure";
        private const string k_startForgeClip = "StartForge";
        private const string k_UpdateForgeClip = "ForgeUpdateTween";
        private const string k_forgeItemHide = "ForgeItemHide";
        private const string k_forgeItemShow = "ForgeItemShow";
        private const string k_itemForgeResult = "ItemForgeResult";
        private const string k_forgeCompleated = "ForgeResult";
        private const string k_reForgeCompleated = "ReForgeResult";

        [SerializeField]
        [CheckAssigned]
        private UIExtendedButton m_forgeButton;

        [SerializeField]
        [CheckAssigned]
        private UIExtendedLabel m_leveLabel;

        /// <summary>
        /// Forge slot handlers; their Changed, Visible and ItemCurrentlyVisible flags decide which
        /// slot animations each coroutine collects.
        /// </summary>
        [CheckAssigned]
        [SerializeField]
        private UIForgeItemHandler[] m_forges;

        [SerializeField]
        [CheckAssigned]
        private UIInfoPopup m_detailsPopup;

        [CheckAssigned]
        [SerializeField]
        private Transform m_popupCenter;

        [SerializeField]
        [CheckAssigned]
        private UIInventoryBlocker m_blocker;

        [CheckAssigned]
        [SerializeField]
        private Animation m_animation;

        [CheckAssigned]
        [SerializeField]
        private BBTweenAnimation m_itemTween;

        /// <summary>
        /// When these observers raise OnActive they open the result details, fade the background,
        /// or close the details popup, in that order of fields.
        /// </summary>
        [SerializeField]
        [CheckAssigned]
        private UIBoolObserver m_triggerDetailsObserver;

        [CheckAssigned]
        [SerializeField]
        private UIBoolObserver m_blockBackgroundObserver;

        [CheckAssigned]
        [SerializeField]
        private BBTweenAlpha m_armsTweenAlpha;

        [CheckAssigned]
        [SerializeField]
        private UIBoolObserver m_closeDetailsObserver;

        [CheckAssigned]
        [SerializeField]
        private GameObject m_reforgeEffectObj;

        private UIInventoryScreenData m_data;
        private UIButtonLabelHandler m_buttonLabelHandler;
        /// <summary>
        /// Localized level text, formatted in UpdateScreen with the forge_item_lvl key.
        /// </summary>
        private static readonly StringId s_levelId = new StringId(6801);

        private UIForgeItemHandler m_currentItem;

        /// <summary>
        /// Full-screen blocker handle taken in OnScreenInit. The animation coroutines turn it on
        /// while they play; after a forge result it stays on until OnItemClaimed or OnReRoll turns
        /// it off.
        /// </summary>
        private UIInventoryBlocker.BlockerHandle m_fullBlocker;
        /// <summary>
        /// Rolled element from the last forge or reroll response, read by OnTriggerDetails;
        /// DoReRoll sets it to null before each new request.
        /// </summary>
        private InventoryElement m_forgeResult;
        /// <summary>
        /// True while the empty help view is showing instead of the items. co_ShowForge uses it to
        /// pick the start clip over the update clip, and OnHideGridPreview only returns to help
        /// when it is false.
        /// </summary>
        private bool m_helpDisplayed = true;

        /// <summary>
        /// Executed by OnForgeClicked right after the forge cost popup is shown.
        /// </summary>
        public List<EventDelegate> OnOpenForgeItemPopup = new List<EventDelegate>();

        public UIForgeItemHandler CurrentItem { get { return m_currentItem; } }

        private static bool IsForgeTutorialActive
        {
            get { return Singleton<UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatMs25Forge); }
        }

        /// <summary>
        /// During the forge tutorial this returns a new one-entry zero-cost list on every read;
        /// otherwise it returns the data's list, or null before Initialize and after Clear.
        /// </summary>
        public List<UIPopupResourcesContent.ResourceConfiguration> ForgeCostConfiguration
        {
            get
            {
                if (IsForgeTutorialActive) { return CreateZeroCostConfiguration(); }
                return m_data == null ? null : m_data.ForgeCostConfiguration;
            }
        }

        /// <summary>
        /// Same rule as ForgeCostConfiguration, for the reroll costs; callers index entry 0, so the
        /// list must not be empty.
        /// </summary>
        public List<UIPopupResourcesContent.ResourceConfiguration> ReRollCostConfigurations
        {
            get
            {
                if (IsForgeTutorialActive) { return CreateZeroCostConfiguration(); }
                return m_data == null ? null : m_data.ReRollCostConfigurations;
            }
        }

        public static bool IsForgeUnlocked()
        {
            return Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.FusionEntitlementGUID);
        }

        public static bool CanForge()
        {
            // True only when the fusion entitlement is held and at least one inventory element
            // reports CanStartForge.
            return IsForgeUnlocked() && Singleton<StateManager>.Instance.ProfileManager.Profile.Inventory.elements.Count(_x => _x.CanStartForge()) > 0;
        }

        public static bool CanForge(int _minNumber, AcierProtocol.Quality.EQuality _quality)
        {
            // Does not check the entitlement. For example, with three forgeable elements of
            // quality q, CanForge(3, q) is true and CanForge(4, q) is false; a _minNumber of 0 is
            // always true.
            return Singleton<StateManager>.Instance.ProfileManager.Profile.Inventory.elements.Count(_x => _x.CanBeForged() && _x.quality == _quality) >= _minNumber;
        }

        protected override void OnScreenInit()
        {
            // Cached here because UpdateForgeButton writes to it on every forge change.
            m_buttonLabelHandler = m_forgeButton.GetComponent<UIButtonLabelHandler>();
            // The Full handle is fetched once and reused by every coroutine, and by the reroll
            // popup callbacks.
            m_fullBlocker = m_blocker.GetBlocker(UIInventoryBlocker.EBlocker.Full);
            m_blocker.gameObject.SetActive(true);

            m_animation.SampleAnimation(0, string.Empty);
            m_helpDisplayed = true;
        }

        protected override void OnScreenDestroy()
        {
            m_buttonLabelHandler = null;
            m_fullBlocker = null;
        }

        public void Initialize(UIInventoryScreenData _data)
        {
            m_data = _data;
            // Clear removes these three handlers; calling Initialize again without Clear would add
            // a second copy of each.
            m_data.OnStateChanged += OnStateChanged;
            m_data.OnForgeChange += OnForgeDataChange;
            m_data.OnForgeCleared += OnForgeCleared;

            // Each slot gets the same data object, so the slots and this handler read one shared
            // forge.
            for (int i = 0; i < m_forges.Length; ++i)
            {
                m_forges[i].Initialize(m_data);
            }

            // Applies the current state at once, so a screen that is already in Forge state
            // registers its callbacks and shows its slots without waiting for a change event.
            UpdateScreenState(m_data.State);
            // Sets the inventory filter to match whatever the forge already holds.
            UpdateFilter();
        }

        public void Clear()
        {
            if (m_data != null)
            {
                m_data.OnStateChanged -= OnStateChanged;
                m_data.OnForgeChange -= OnForgeDataChange;
                m_data.OnForgeCleared -= OnForgeCleared;
                
                // These are only added in the Forge case of UpdateScreenState; removing a handler
                // that was never added leaves a C# event unchanged.
                m_data.OnForgeShowGridPreview -= OnShowGridPreview;
                m_data.OnForgeHideGridPreview -= OnHideGridPreview;
                m_data.ClearForge(false);
            }
            
            m_reforgeEffectObj.gameObject.SetActive(false);
            m_data = null;

            // Undo the helper callbacks the Forge state registered, so popups opened later no
            // longer reach this handler.
            ItemInfoPopupHelper.OnAddToForgeCallback.Remove(OnAddItemToForge);
            BlueprintInfoPopupHelper.OnAddToForgeCallback.Remove(OnAddItemToForge);
            ItemInfoPopupHelper.OnRemoveFromForgeCallback.Remove(OnRemoveItemFromForge);
            BlueprintInfoPopupHelper.OnRemoveFromForgeCallback.Remove(OnRemoveItemFromForge);

            for (int i = 0; i < m_forges.Length; ++i)
            {
                m_forges[i].Clear();
            }

            // Dropping the selection and the stored result means a later OnTriggerDetails has no
            // element until a new forge finishes.
            m_currentItem = null;
            m_forgeResult = null;

            DisableForgeItems();
        }

        /// <summary>
        /// Adds straight to the data without the CanBeAddedToForge check or the filter update that
        /// OnAddItemToForge does, then plays the over-exposure on the changed slots.
        /// </summary>
        public void TutorialAddlInventoryElement(InventoryElement _inventoryElement)
        {
            m_data.AddToForge(_inventoryElement);
            StartCoroutine(co_UpdateItems());
        }

        public void RemoveSelection()
        {
            if (m_currentItem != null)
            {
                // The old slot is unhighlighted before the reference is dropped, so no slot stays
                // selected with no current item.
                m_currentItem.Selected = false;
            }
            m_currentItem = null;
        }

        /// <summary>
        /// Any change to the forge contents refreshes the button's enabled state and the outcome
        /// level label.
        /// </summary>
        private void OnForgeDataChange()
        {
            UpdateForgeButton();
            UpdateScreen();
        }

        private void OnForgeCleared()
        {
            UpdateFilter();
        }

        /// <summary>
        /// Only acts while the forge is open; it then behaves exactly like pressing the close
        /// button.
        /// </summary>
        public void ForceCloseForge()
        {
            if (m_data.State == UIInventoryScreenData.EScreenState.Forge)
            {
                OnCloseButtonClick();
            }
        }

        private void Awake()
        {
        }

        /// <summary>
        /// Every subscription made here is removed in OnDisable, so handlers only run while this
        /// component is enabled.
        /// </summary>
        private void OnEnable()
        {
            EventDelegate.Add(m_closeButton.onClick, OnCloseButtonClick);
            EventDelegate.Add(m_forgeButton.onClick, OnForgeClicked);
            m_detailsPopup.OnPopupClosedCallback += OnDetailsClosed;
            ItemInfoPopupHelper.OnClameItemCallback.Add(OnItemClaimed);
            ItemInfoPopupHelper.OnReRollCallback.Add(OnReRoll);

            m_triggerDetailsObserver.OnActive += OnTriggerDetails;
            m_blockBackgroundObserver.OnActive += OnBlockBackground;
            m_closeDetailsObserver.OnActive += OnCloseDetails;

            for (int i = 0; i < m_forges.Length; ++i)
            {
                m_forges[i].OnClick += OnItemClicked;
            }
        }

        private void OnDisable()
        {
            EventDelegate.Remove(m_closeButton.onClick, OnCloseButtonClick);
            EventDelegate.Remove(m_forgeButton.onClick, OnForgeClicked);
            m_detailsPopup.OnPopupClosedCallback -= OnDetailsClosed;
            ItemInfoPopupHelper.OnClameItemCallback.Remove(OnItemClaimed);
            ItemInfoPopupHelper.OnReRollCallback.Remove(OnReRoll);

            m_triggerDetailsObserver.OnActive -= OnTriggerDetails;
            m_blockBackgroundObserver.OnActive -= OnBlockBackground;
            m_closeDetailsObserver.OnActive -= OnCloseDetails;

            for (int i = 0; i < m_forges.Length; ++i)
            {
                m_forges[i].OnClick -= OnItemClicked;
                // Disabling the panel also hides every slot; UpdateScreenState or co_ShowForge
                // turns them back on.
                m_forges[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Empty slots are ignored. A second click on the already selected slot deselects it and
        /// closes the popup; any other click moves the selection there and opens the blueprint or
        /// item popup next to that slot.
        /// </summary>
        private void OnItemClicked(UIForgeItemHandler _forgeItemHandler)
        {
            if (_forgeItemHandler.Empty)
            {
                return;
            }

            // All three checks must hold: after OnDetailsClosed the slot stays current but is no
            // longer Selected, so the next click on it reselects it and reopens the popup instead
            // of deselecting it.
            if (m_currentItem != null && m_currentItem == _forgeItemHandler && _forgeItemHandler.Selected)
            {
                RemoveSelection();
                m_detailsPopup.Close();
            }
            else
            {
                if (m_currentItem != null)
                {
                    m_currentItem.Selected = false;
                }

                if (!_forgeItemHandler.Empty)
                {
                    m_currentItem = _forgeItemHandler;
                    m_currentItem.Selected = true;

                    // Blueprints get a blueprint popup with one remove-from-forge button.
                    if (_forgeItemHandler.Element.IsBlueprint())
                    {
                        Transform parentTransform = _forgeItemHandler.transform;
                        BlueprintInfoPopupHelper.ShowBlueprintInfoPopup(m_detailsPopup, _forgeItemHandler.Element,
                            new[] {
                                new Button
                                {
                                    Active = true,                      
                                    Mode = Button.ButtonMode.RemoveFromForge,
                                    OnClick = _b =>
                                    {
                                        // The button's bool must be true to remove; this calls the
                                        // data directly rather than OnRemoveItemFromForge.
                                        if (_b) { m_data.RemoveFromForge(_forgeItemHandler.Element); }
                                    }
                                },
                            }, true, parentTransform, string.Empty);
                    }
                    else
                    {
                        AcierProtocol.Assassin profile = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin;
                        // Other items open in RemoveForge mode, compared against whatever the
                        // current assassin has equipped in the matching place.
                        AcierProtocol.InventoryElement equivalent = profile.GetEquipedEquivalent(_forgeItemHandler.Element);
                        ItemInfoPopupHelper.ShowInfoPopup(m_detailsPopup, profile, ItemInfoPopupHelper.EMode.RemoveForge, _forgeItemHandler.Element, equivalent, _forgeItemHandler.transform, null, true, 0, string.Empty, false);
                    }

                    // Auto placement lets the popup pick which side of the slot to open on.
                    m_detailsPopup.MovePopupToTarget(_forgeItemHandler.gameObject, UIInfoPopup.EPlacementSide.Auto);
                }
            }

            // Copying the event to a local before the null check means a handler removed in
            // between cannot make the call fail.
            Action<UIForgeItemHandler> handler = OnSelectedItemsChange;
            if (handler != null) { handler(m_currentItem); } 
        }

        /// <summary>
        /// Only the highlight is cleared; m_currentItem is kept, which is why OnItemClicked also
        /// checks Selected.
        /// </summary>
        private void OnDetailsClosed()
        {
            if (m_currentItem != null)
            {
                m_currentItem.Selected = false;
            }
        }

        private void OnCloseButtonClick()
        {
            // The state goes back to Inventory before the forge is emptied and the selection is
            // dropped.
            m_data.State = UIInventoryScreenData.EScreenState.Inventory;
            m_data.ClearForge(false);
            RemoveSelection();
        }

        private void OnStateChanged(UIInventoryScreenData.StateChangeData _stateChangeData)
        {
            UpdateScreenState(_stateChangeData.NewState);
        }

        /// <summary>
        /// The element is read from _params[1], so callers must pass at least two arguments;
        /// anything that is not an InventoryElement is ignored.
        /// </summary>
        private void OnAddItemToForge(params object[] _params)
        {
            InventoryElement element = _params[1] as InventoryElement;
            if (element != null)
            {
                if (m_data.CanBeAddedToForge(element))
                {
                    // Read before adding, so the filter is recomputed only when the first item
                    // goes in. For example, adding to an empty forge narrows the filter to the
                    // forge's quality; a second item leaves the filter alone.
                    bool forgeEmpty = m_data.IsForgeEmpty;

                    m_data.AddToForge(element);
                    // The popup that offered "add" is closed before the slot animation plays.
                    m_detailsPopup.Close();
                    StartCoroutine(co_UpdateItems());

                    if (forgeEmpty)
                    {
                        UpdateFilter();
                    }
                }
            }
        }

        /// <summary>
        /// Plays the intro only while the forge is empty, revealing the slots for a preview.
        /// </summary>
        public void OnShowGridPreview()
        {
            if (m_data.IsForgeEmpty)
            {
                StartCoroutine(co_ShowForge());
            }    
        }

        /// <summary>
        /// Returns to the help view only when the items view is showing and the forge is still
        /// empty.
        /// </summary>
        public void OnHideGridPreview()
        {
            if (m_helpDisplayed == false && m_data.IsForgeEmpty)
            {
                StartCoroutine(co_ShowHelp());
            }
        }

        private void OnRemoveItemFromForge(params object[] _params)
        {
            InventoryElement element = _params[1] as InventoryElement;
            if (element != null)
            {
                m_data.RemoveFromForge(element);
            }
            // The popup closes even when no element was passed.
            m_detailsPopup.Close();

            // If what remains is no longer a valid forge, everything is cleared, and the empty
            // check below then plays the help animation.
            if (!m_data.IsForgeValid)
            {
                m_data.ClearForge(true);
            }

            if (m_data.IsForgeEmpty)
            {
                StartCoroutine(co_ShowHelp());
            }
            else
            {
                StartCoroutine(co_UpdateItems());
            }
        }

        private void OnForgeClicked()
        {
            m_detailsPopup.Close();

            // A full forge uses Forge mode, anything less uses Merge; the tutorial always counts
            // as full.
            ForgePopUpContent.ForgePopUpData.EMode mode = IsForgeFull ? ForgePopUpContent.ForgePopUpData.EMode.Forge : ForgePopUpContent.ForgePopUpData.EMode.Merge;
            string description = LocalizationManager.Instance.Get(IsForgeFull ? ForgePopUpContent.ForgeDescriptionFull : ForgePopUpContent.ForgeDescriptionOverSpend);
            AcierProtocol.Quality.EQuality outcomeQuality = m_data.ForgeOutcomeQuality;
            // A known outcome picks its description by using the outcome type's integer value as
            // an index into ForgeDescriptions; otherwise the unknown-outcome id is shown.
            global::Database.GameID gameID = m_data.IsOutcomeKnown ? Singleton<UIDataMapper>.Instance.ForgeDescriptions[(int)m_data.ForgeOutcomeType].GUID : Singleton<GlobalGameIDs>.Instance.m_unkownOutcomeGUID;

            List<PopUpButtonConfiguration> buttonsConfigurations = new List<PopUpButtonConfiguration>();
            // Needs Initialize to have run, because the loop reads Count on this list. In the
            // tutorial it has exactly one zero-cost soft currency entry, so one button is built.
            List<UIPopupResourcesContent.ResourceConfiguration> resourcesConfigurations = ForgeCostConfiguration;

            for (int i = 0; i < resourcesConfigurations.Count; ++i)
            {
                UIPopupResourcesContent.ResourceConfiguration resCost = resourcesConfigurations[i];
                // resCost is declared inside the loop, so each button's lambda captures its own
                // entry rather than the last one.
                PopUpButtonConfiguration buyButton = UIBuyHelper.CreateResourceCostButton(resCost, (StringId)3948, () => OnForgeOkPressed(resCost.Resource), IsForgeTutorialActive);

                buttonsConfigurations.Add(buyButton);
            }

            var configuration = new PopUpConfiguration
            {
                Buttons = buttonsConfigurations.ToArray(),
                Heading = LocalizationManager.Instance.Get((StringId)2341),
                Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                ShowCloseButton = !IsForgeTutorialActive,
                OnCloseButtonClicked = () => Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen(),
                Data = new ForgePopUpContent.ForgePopUpData
                {
                    Description = description,
                    Element = null,
                    Mode = mode,
                    Quality = outcomeQuality,
                    GUID = gameID,
                    Cost = resourcesConfigurations
                },

                CloseButtonAudioControllerId = Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_backcancel
            };

            Singleton<UIScreenManager>.Instance.ShowPopUpScreen(configuration);

            EventDelegate.Execute(OnOpenForgeItemPopup);
        }

        private bool IsForgeFull
        {
            get { return IsForgeTutorialActive || m_data.IsForgeFull; }
        }

        private void OnForgeOkPressed(AcierProtocol.Resource _resource)
        {
            // The forge sound plays on confirm, before any purchase check.
            AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_forge);

            if (IsForgeTutorialActive)
            {
                Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                DoForgeItems(_resource);
            }
            else
            {
                UIBuyHelper.DetermineAllowPurches(_resource, () => DoForgeItems(_resource));
            }
        }

        private void DoForgeItems(AcierProtocol.Resource _resource)
        {
            // Marked as forging before the request; it is reset on an error response or by
            // OnItemClaimed.
            m_data.IsForging = true;

            if (IsForgeTutorialActive)
            {
                List<string> tutorialForgeItems = new List<string>();

                // Only the tutorial request leaves out the last ForgedIds entry. With three ids,
                // the first two are sent; with none, the loop does not run.
                for (int i = 0; i < m_data.ForgedIds.Count - 1; ++i)
                {
                    var item = m_data.ForgedIds[i];
                    tutorialForgeItems.Add(item);
                }

                AsyncCallback callback = OnTutorialForgeFinished;
                // The request body receives the adaptor's callback, and the adaptor then passes
                // the result to OnTutorialForgeFinished.
                UINetworkAdaptor.BlockedNetworkRequest(delegate(AsyncCallback _asyncCallback) {
                    Singleton<StateManager>.Instance.ProfileManager.ForgeDuringTutorial(tutorialForgeItems, _resource, m_data.ForgeOutcomeLevel, _asyncCallback);
                }, null, callback);
            }
            else
            {
                AsyncCallback callback = OnForgeFinished;
                UINetworkAdaptor.BlockedNetworkRequest(delegate(AsyncCallback _asyncCallback) {
                    Singleton<StateManager>.Instance.ProfileManager.Forge(m_data.ForgedIds, _resource, m_data.ForgeOutcomeLevel, _asyncCallback);
                }, null, callback);
            }
        }

        private void OnTutorialForgeFinished(IAsyncResult _ar)
        {
            // The popup is hidden on both success and error.
            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();

            if (_ar.IsError())
            {
                m_data.IsForging = false;
                return;
            }

            // The tutorial moves forward a step before the result animation starts.
            var moveToNextTutorialStep = Singleton<UiMain>.Instance.TutorialManager.NextStep(ETutorialCategory.TutCatMs25Forge);

            // The cast relies on the tutorial request producing a ForgeDuringTutorialResponse
            // result.
            AsyncDataResult<AcierProtocol.ForgeDuringTutorialResponse> data = (AsyncDataResult<AcierProtocol.ForgeDuringTutorialResponse>)_ar;
            AcierProtocol.ForgeDuringTutorialResponse response = data.Result();

            UpdateForgeResult(response.rolledElement, false);
        }

        private void OnForgeFinished(IAsyncResult _ar) 
        {
            // On error only the forging flag is reset; the forge contents and the blocker are left
            // as they are.
            if (_ar.IsError())
            {
                m_data.IsForging = false;
                return;
            }

            AsyncDataResult<AcierProtocol.ForgeResponse> data = (AsyncDataResult<AcierProtocol.ForgeResponse>)_ar;
            AcierProtocol.ForgeResponse response = data.Result();

            UpdateForgeResult(response.rolledElement, false);
        }

        /// <summary>
        /// Claiming ends the result view: it turns off the blocker held since co_ForgeEnded,
        /// empties the forge, restores the default forge-items filter and plays the help animation.
        /// </summary>
        private void OnItemClaimed(params object[] _params)
        {
            m_fullBlocker.Off(true);
            m_data.IsForging = false;
            m_data.ClearForge(true);
            ResetFilter();
            StartCoroutine(co_ShowHelp());
        }

        private void OnReRoll(params object[] _params)
        {
            // The blocker is turned off first so the reroll popup can be used; cancelling or
            // closing turns it back on, returning to the result view.
            m_fullBlocker.Off(true);

            InventoryElement element = _params[1] as InventoryElement;
            if (element != null)
            {
                List<PopUpButtonConfiguration> buttonsConfigurations = new List<PopUpButtonConfiguration>();

                // Outside the tutorial a cancel button is offered; in the tutorial only the paid
                // confirm button is built.
                if (!IsForgeTutorialActive)
                {
                    // cancel button
                    buttonsConfigurations.Add(new PopUpButtonConfiguration
                    {
                        ButtonType = PopUpButtonConfiguration.EButtonType.eNormal,
                        Label = LocalizationManager.Instance.Get(new StringId(1781)),
                        SoundIntent = EButtonIntent.Cancel,
                        OnButtonPressed = _p =>
                        {
                            m_fullBlocker.On(true);
                            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                        }
                    });
                }

                // ok button
                buttonsConfigurations.Add(UIBuyHelper.CreateResourceCostButton(ReRollCostConfigurations[0], (StringId)3948, () => OnReRollOkPressed(element), false));

                // The close callback restores the blocker just like the cancel button, so closing
                // never leaves the result view unblocked.
                PopUpConfiguration configuration = new PopUpConfiguration
                {
                    Buttons = buttonsConfigurations.ToArray(),
                    Heading = LocalizationManager.Instance.Get((StringId)2341),
                    Aligntarget = UIPopup.EContentAlignTarget.CloseButton,
                    ShowCloseButton = !IsForgeTutorialActive,
                    OnCloseButtonClicked = () =>
                    {
                        m_fullBlocker.On(true);
                        Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                    },
                    Data = new ForgePopUpContent.ForgePopUpData
                    {
                        Description = LocalizationManager.Instance.Get(ForgePopUpContent.RerollDescription, new StringMapper() { { "name_of_the_item", LocalizationManager.Instance.Get((StringId)element.langKey.neutral) } }),
                        Element = element,
                        GUID = Singleton<GlobalGameIDs>.Instance.m_unkownOutcomeGUID,
                        Mode = ForgePopUpContent.ForgePopUpData.EMode.ReRoll,
                        Quality = element.quality,
                        Cost = ReRollCostConfigurations
                    },
                };

                Singleton<UIScreenManager>.Instance.ShowPopUpScreen(configuration);                
            }
        }

        private void OnReRollOkPressed(AcierProtocol.InventoryElement _element)
        {
            // Same split as OnForgeOkPressed, but the purchase check is made against
            // m_data.ReRollCost.
            AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_forge);

            if (IsForgeTutorialActive)
            {
                Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                DoReRoll();
            }
            else 
            {
                UIBuyHelper.DetermineAllowPurches(m_data.ReRollCost, DoReRoll);
            }            
        }

        private void DoReRoll()
        {
            // The old result is dropped before the request; the new one arrives through
            // UpdateForgeResult.
            m_forgeResult = null;

            if (IsForgeTutorialActive)
            {
                AsyncCallback callback = OnTutorialReRollFinished;
                UINetworkAdaptor.BlockedNetworkRequest(delegate(AsyncCallback _asyncCallback) 
                {
                    Singleton<StateManager>.Instance.ProfileManager.ForgeRerollDuringTutorial(m_data.ReRollCost, _asyncCallback);
                }, null, callback);
            }
            else
            {
                AsyncCallback callback = OnReRollFinished;
                UINetworkAdaptor.BlockedNetworkRequest(delegate(AsyncCallback _asyncCallback) 
                {
                    Singleton<StateManager>.Instance.ProfileManager.ForgeReroll(m_data.ReRollCost, _asyncCallback);
                }, null, callback);
            }
        }

        private void OnTutorialReRollFinished(IAsyncResult _ar)
        {
            Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();

            // Unlike the forge callbacks, a failed reroll leaves IsForging untouched, so the forge
            // is still counted as in progress.
            if (_ar.IsError())
            {
                return;
            }

            AsyncDataResult<AcierProtocol.ForgeRerollDuringTutorialResponse> data = (AsyncDataResult<AcierProtocol.ForgeRerollDuringTutorialResponse>)_ar;
            AcierProtocol.ForgeRerollDuringTutorialResponse response = data.Result();

            UpdateForgeResult(response.rolledElement, true);
        }

        private void OnReRollFinished(IAsyncResult _ar) 
        {
            if (_ar.IsError())
            {
                return;
            }

            AsyncDataResult<AcierProtocol.ForgeRerollResponse> data = (AsyncDataResult<AcierProtocol.ForgeRerollResponse>)_ar;
            AcierProtocol.ForgeRerollResponse response = data.Result();

            UpdateForgeResult(response.rolledElement, true);
        }

        /// <summary>
        /// Stores the rolled element for OnTriggerDetails, then plays the forge or reroll end
        /// animation.
        /// </summary>
        private void UpdateForgeResult(AcierProtocol.InventoryElement _element, bool _reroll) 
        {
            m_forgeResult = _element;
            StartCoroutine(co_ForgeEnded(_reroll));
        }

        private void OnCloseDetails() 
        {
            m_detailsPopup.Close();
        }

        /// <summary>
        /// Inventory and Details remove the popup and preview callbacks and hide the slots. Forge
        /// adds them, shows and prepares every slot, samples the start clip and refreshes the
        /// button. Any other state value changes nothing.
        /// </summary>
        private void UpdateScreenState(UIInventoryScreenData.EScreenState _state)
        {
            switch (_state)
            {
                case UIInventoryScreenData.EScreenState.Inventory:
                case UIInventoryScreenData.EScreenState.Details:
                    DisableForgeItems();
                    ItemInfoPopupHelper.OnAddToForgeCallback.Remove(OnAddItemToForge);
                    BlueprintInfoPopupHelper.OnAddToForgeCallback.Remove(OnAddItemToForge);
                    
                    // Uses m_data, so this must only run after Initialize; Initialize and
                    // OnStateChanged are the callers.
                    m_data.OnForgeShowGridPreview -= OnShowGridPreview;
                    m_data.OnForgeHideGridPreview -= OnHideGridPreview;

                    ItemInfoPopupHelper.OnRemoveFromForgeCallback.Remove(OnRemoveItemFromForge);
                    BlueprintInfoPopupHelper.OnRemoveFromForgeCallback.Remove(OnRemoveItemFromForge);
                    break;
                case UIInventoryScreenData.EScreenState.Forge:
                    ItemInfoPopupHelper.OnAddToForgeCallback.Add(OnAddItemToForge);
                    BlueprintInfoPopupHelper.OnAddToForgeCallback.Add(OnAddItemToForge);
                    
                    m_data.OnForgeShowGridPreview += OnShowGridPreview;
                    m_data.OnForgeHideGridPreview += OnHideGridPreview;

                    ItemInfoPopupHelper.OnRemoveFromForgeCallback.Add(OnRemoveItemFromForge);
                    BlueprintInfoPopupHelper.OnRemoveFromForgeCallback.Add(OnRemoveItemFromForge);

                    for (int i = 0; i < m_forges.Length; ++i)
                    {
                        m_forges[i].gameObject.SetActive(true);
                        m_forges[i].PrepareVisibility();
                    }
                    
                    m_animation.SampleAnimation(0, k_startForgeClip);
                    // Entering the forge always starts in the help view, so the first preview
                    // plays the start clip.
                    m_helpDisplayed = true;

                    UpdateForgeButton();
                    break;
            }
        }

        private void UpdateForgeButton()
        {
            // The button never shows a resource cost here. It is enabled only when the forge holds
            // something and the data reports ForgePossible.
            m_buttonLabelHandler.ShowResource = false;
            m_forgeButton.isEnabled = !m_data.IsForgeEmpty && m_data.ForgePossible;
        }

        private void UpdateScreen()
        {
            // The label is hidden for an empty forge; otherwise it shows the outcome level.
            m_leveLabel.gameObject.SetActive(!m_data.IsForgeEmpty);
            if (!m_data.IsForgeEmpty)
            {
                m_leveLabel.text = LocalizationManager.Instance.Get(s_levelId, new StringMapper() { { "forge_item_lvl", m_data.ForgeOutcomeLevel } });
            }
        }

        /// <summary>
        /// Empty forge: anything forgeable. Known outcome: forgeable items of the forged quality,
        /// plus blueprints. Valid forge with unknown outcome: the stricter rule below. If none of
        /// these cases holds, the previous filter is left in place.
        /// </summary>
        private void UpdateFilter()
        {
            if (m_data.ForgeSize == 0)
            {
                // we have no items in the forge - default filter
                m_data.CurrentFilter = _element => _element.Element.CanBeForged();
            }
            else if (m_data.IsOutcomeKnown)
            {
                // Only the quality test is paired with the blueprint alternative, so a forgeable
                // blueprint of any quality passes.
                m_data.CurrentFilter = _element => _element.Element.CanBeForged()
                                                && (_element.Element.quality == m_data.ForgedQuality || _element.Element.IsBlueprint());
            }
            else if (m_data.IsForgeValid)
            {
                // BuyBluePrintSlot entries always pass. Other entries need an element that is a
                // blueprint, or that is forgeable, has the forged quality and has an id also found
                // in VisibleInventory. && binds tighter than ||, so the blueprint case skips the
                // quality and id checks.
                m_data.CurrentFilter = _element => _element is BuyBluePrintSlot
                    || (_element.Element != null
                        && (_element.Element.CanBeForged() && _element.Element.quality == m_data.ForgedQuality && m_data.VisibleInventory.Exists(_x => _x.Element != null && _x.Element.id.Equals(_element.Element.id))
                            || _element.Element.IsBlueprint()));
            }
        }

        private void ResetFilter()
        {
            // Claiming restores the shared forge-items filter instead of recomputing one from the
            // forge contents.
            m_data.CurrentFilter = ItemFilters.FilterForgeItems;
        }

        private void EnableForgeItems()
        {
            for (int i = 0; i < m_forges.Length; i++)
            {
                m_forges[i].gameObject.SetActive(true);
            }
        }

        private void DisableForgeItems()
        {
            for (int i = 0; i < m_forges.Length; i++)
            {
                m_forges[i].gameObject.SetActive(false);
            }
        }

        private void OnBlockBackground()
        {
            // Fades the background behind the result through the full blocker.
            m_fullBlocker.ShowFade(true, true);
        }

        /// <summary>
        /// Shows the stored forge result at the popup centre with reroll and claim actions,
        /// compared with the equipped equivalent. Currency icons are hidden when the first reroll
        /// cost is zero or less; in the tutorial the zero-cost entry makes that 0, so they are
        /// hidden.
        /// </summary>
        private void OnTriggerDetails()
        {
            AcierProtocol.Assassin profile = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin;
            AcierProtocol.InventoryElement equivalent = profile.GetEquipedEquivalent(m_forgeResult);

            m_detailsPopup.transform.position = m_popupCenter.position;
            ItemInfoPopupHelper.ShowInfoPopup(
                _infoPopup: m_detailsPopup,
                _assassin: profile,
                _modes: ItemInfoPopupHelper.EMode.ReRoll | ItemInfoPopupHelper.EMode.ForgeClaim,
                _item: m_forgeResult,
                _compareToItem: equivalent, 
                _hideCurrencyIcons: ReRollCostConfigurations[0].Resource.amount <= 0);
        }

        /// <summary>
        /// Reveals the slots: the blocker goes on, the button and label refresh, and the start clip
        /// plays if help was showing, otherwise the update clip. Slot show animations play
        /// alongside, and once the main clip ends the slot visibility updates and changed slots
        /// play their over-exposure. Only then is help marked hidden and the blocker released.
        /// </summary>
        private IEnumerator co_ShowForge()
        {
            m_fullBlocker.On();
            UpdateForgeButton();
            UpdateScreen();

            string currentClip = m_helpDisplayed ? k_startForgeClip : k_UpdateForgeClip;
            m_animation.SampleAnimation(0, currentClip);

            EnableForgeItems();
            List<Animation> anims = new List<Animation>(m_forges.Length);           
            for (int j = 0; j < m_forges.Length; ++j)
            {
                m_forges[j].PrepareVisibility();
                anims.Add(m_forges[j].GetComponent<Animation>());
            }

            // The arms fade is set to go from fully transparent to 0.3 alpha for this reveal.
            m_armsTweenAlpha.from = 0f;
            m_armsTweenAlpha.to = 0.3f;

            m_itemTween.SetAnimationList(anims.ToArray(), k_forgeItemShow);
            m_itemTween.IgnoreParent = true;
            m_itemTween.enabled = false;
            m_itemTween.StartAnimation();

            m_animation.Play(currentClip);
            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            // Polls once per end of frame until the clip stops playing.
            while (m_animation.IsPlaying(currentClip))
            {
                yield return wait;
            }

            for (int j = 0; j < m_forges.Length; ++j)
            {
                m_forges[j].UpdateVisibility();
            }

            // Waits for the nested coroutine to finish, so m_helpDisplayed only turns false after
            // the slot updates.
            yield return StartCoroutine(co_UpdateItems());

            m_helpDisplayed = false;
            m_fullBlocker.Off();
        }

        /// <summary>
        /// Returns to the help view: it plays the hide animation only on slots whose item is
        /// visible, plays the reset clip, and deactivates every slot once the clip ends.
        /// </summary>
        private IEnumerator co_ShowHelp()
        {
            m_fullBlocker.On();

            m_helpDisplayed = true;

            List<Animation> anims = new List<Animation>(m_forges.Length);           
            for (int j = 0; j < m_forges.Length; ++j)
            {                               
                if (m_forges[j].ItemCurrentlyVisible)
                {
                    anims.Add(m_forges[j].GetComponent<Animation>());
                }
            }

            m_itemTween.SetAnimationList(anims.ToArray(), k_forgeItemHide);
            m_itemTween.IgnoreParent = true;
            m_itemTween.enabled = true;
            m_itemTween.StartAnimation();

            m_animation.Play(k_resetForgeClip);
            m_helpDisplayed = true;

            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            while (m_animation.IsPlaying(k_resetForgeClip))
            {
                yield return wait;
            }

            DisableForgeItems();
            m_fullBlocker.Off();
        }

        /// <summary>
        /// Plays the over-exposure only on slots flagged Changed. It waits on the tween rather than
        /// the main clip, keeping the blocker on until every slot animation is done.
        /// </summary>
        private IEnumerator co_UpdateItems()
        {
            m_fullBlocker.On();

            List<Animation> anims = new List<Animation>(m_forges.Length);
            for (int i = 0; i < m_forges.Length; i++)
            {
                if (m_forges[i].Changed)
                {
                    anims.Add(m_forges[i].GetComponent<Animation>());
                }
            }

            m_itemTween.SetAnimationList(anims.ToArray(), k_forgeOverExposureClip);
            m_itemTween.IgnoreParent = true;
            m_itemTween.enabled = true;
            m_itemTween.StartAnimation();

            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            while (m_itemTween.IsAnimating)
            {
                yield return wait;
            }

            m_fullBlocker.Off();
        }

        /// <summary>
        /// Plays the forge or reroll result clip. A reroll clears the slot animation list; a forge
        /// queues the visible slots' result animation with a 0.05 second stagger. The tween delay
        /// is restored afterwards, but the blocker is left on for the result view.
        /// </summary>
        private IEnumerator co_ForgeEnded(bool _reRoll)
        {
            string clip = _reRoll ? k_reForgeCompleated : k_forgeCompleated;
            float tmpDelay = m_itemTween.Delay;

            m_fullBlocker.On(_reRoll);

            if (_reRoll)
            {
                m_itemTween.SetAnimationList(new Animation[0], string.Empty);
            }
            else
            {
                List<Animation> anims = new List<Animation>(m_forges.Length);
                for (int i = 0; i < m_forges.Length; ++i)
                {
                    if (m_forges[i].Visible)
                    {
                        anims.Add(m_forges[i].GetComponent<Animation>());
                    }
                }

                // Sorting by world x makes the staggered result animation sweep across the slots
                // from left to right.
                anims.Sort((_x, _y) => _x.transform.position.x.CompareTo(_y.transform.position.x));

                m_itemTween.SetAnimationList(anims.ToArray(), k_itemForgeResult);
                m_itemTween.Delay = 0.05f;
                m_itemTween.IgnoreParent = true;
                m_itemTween.enabled = false;
            }
          
            m_animation.Play(clip);

            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            while (m_animation.IsPlaying(clip))
            {
                yield return wait;
            }

            // Restores the delay saved at the start, so later tweens keep their own timing.
            m_itemTween.Delay = tmpDelay;
        }

        /// <summary>
        /// Builds one soft currency entry with amount 0, marked as affordable, for use as the
        /// tutorial cost.
        /// </summary>
        private static List<UIPopupResourcesContent.ResourceConfiguration> CreateZeroCostConfiguration()
        {
            List<UIPopupResourcesContent.ResourceConfiguration> dummyResourceCost = new List<UIPopupResourcesContent.ResourceConfiguration>();
            dummyResourceCost.Add(new UIPopupResourcesContent.ResourceConfiguration { HasEnoughResources = true, Resource = new AcierProtocol.Resource { amount = 0, type = EResourceType.SoftCurrency } });
            return dummyResourceCost;
        }
    }
}
