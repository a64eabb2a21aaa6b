/*
 * Coordinates the inventory screen by hooking the screen's lifecycle events. On activation it
 * builds a fresh UIInventoryScreenData and hands it to the equipment, forge and inventory
 * handlers; on deactivation it unhooks them and clears them. When the shared data changes state, a
 * transition clip is chosen from the old and new states and played in a coroutine while the full
 * blocker is on. A selection in one handler clears the selection in the others. The static
 * StartingState decides whether the screen opens on the inventory or the forge, and exiting sets
 * it back to Inventory.
 */
using SolraDor.Utils;
using Development = Assets.Scripts.UI.Utils.Development;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Screens.AssassinInventoryScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.ScreenManager.SceenPlaceholder;
using Assets.Scripts.UI.State;
using UnityEngine;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using Assets.UI;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Tutorial;
using Database;

namespace Assets.Scripts.UI.Screens.InventoryScreen
{
    using Animation = UnityEngine.Animation;
    public class UIInventoryScreen : UIScreenChild
    {
        #region Fields / Properties

        #region Definitions
        /// <summary>
        /// Clip names in m_mainAnimaton. The opening clips are chosen by ScreenOpenTrack, and the
        /// transition clips by GetClipName.
        /// </summary>
        private const string k_openScreen = "ScreenOpen";
        private const string k_detailsToForge = "DetailsToForge";
        private const string k_detailsToInventory = "DetailsToInventory";
        private const string k_forgeToDetails = "ForgeToDetails";
        private const string k_forgeToInventory = "ForgeToInventory";
        private const string k_inventoryToDetails = "InventoryToDetails";
        private const string k_inventoryToForge = "InventoryToForge";
        private const string k_openToForge = "ScreenOpenToForge";
        #endregion

        #region Assigned in Editor
        [SerializeField]
        [Development.CheckAssigned]
        private UIEquipmentHandler m_equipmentHandler;

        [SerializeField]
        [Development.CheckAssigned]
        private Animation m_mainAnimaton;

        [SerializeField]
        [Development.CheckAssigned]
        private UIInventoryHandler m_inventoryHandler;

        [SerializeField]
        [Development.CheckAssigned]
        private UIForgeHandler m_forgeHandler;

        [SerializeField]
        [Development.CheckAssigned]
        private UIAssassinStats m_statsHandler;

        [SerializeField]
        [Development.CheckAssigned]
        private UIInventoryBlocker m_blocker;

        [SerializeField]
        [Development.CheckAssigned]
        private UIPanel[] m_hidePanels;

        [SerializeField]
        [Development.CheckAssigned]
        private GameObject m_filterButton;
        #endregion

        #region private fields
        /// <summary>
        /// Fetched once in OnScreenInit. It is turned on while a transition clip plays and reset in
        /// ClearScreen.
        /// </summary>
        private UIInventoryBlocker.BlockerHandle m_fullBlockerHandle;

        /// <summary>
        /// State shared by all three handlers. It exists only from OnScreenActivate until
        /// OnScreenDeActivate sets it back to null.
        /// </summary>
        private UIInventoryScreenData m_data;
        #endregion

        #region Public Properties
        /// <summary>
        /// Because this is static, a value set before the screen opens carries into SetupScreen and
        /// ScreenOpenTrack. OnScreenExit sets it back to Inventory.
        /// </summary>
        public static UIInventoryScreenData.EScreenState StartingState = UIInventoryScreenData.EScreenState.Inventory;

        public UIInventoryHandler InventoryHandler
        {
            get { return m_inventoryHandler; }
        }

        public UIEquipmentHandler EquipmentHandler
        {
            get { return m_equipmentHandler; }
        }

        public UIForgeHandler ForgeHandler
        {
            get { return m_forgeHandler; }
        }

        private string ScreenOpenTrack
        {
            // The forge opening clip is used only when the screen starts in Forge; every other
            // state uses the regular one.
            get { return StartingState == UIInventoryScreenData.EScreenState.Forge ? k_openToForge : k_openScreen; }
        }
        #endregion
        #endregion

        #region Private Methods
        /// <summary>
        /// These lifecycle handlers stay registered until OnScreenDestroy removes the same five.
        /// </summary>
        protected override void OnScreenInit()
        {

            m_fullBlockerHandle = m_blocker.GetBlocker(UIInventoryBlocker.EBlocker.Full);

            UIPlaceholder placeholder = Singleton<UIScreenManager>.Instance.SceneData.Placeholders.GetPlaceholder(UIPlaceholders.EPlaceholderType.Inventory);

            EventDelegate.Add(m_screen.onPrepareActivate, OnScreenPrepareActivate);
            EventDelegate.Add(m_screen.onEnter, OnScreenEnter);
            EventDelegate.Add(m_screen.onExit, OnScreenExit);
            EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Add(m_screen.onDeActivate, OnScreenDeActivate);
        }

        protected override void OnScreenDestroy()
        {
            EventDelegate.Remove(m_screen.onPrepareActivate, OnScreenPrepareActivate);
            EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeActivate);
            EventDelegate.Remove(m_screen.onEnter, OnScreenEnter);
            EventDelegate.Remove(m_screen.onExit, OnScreenExit);
        }
        #region Track Callbacks
        /// <summary>
        /// Hides the panels and samples the opening clip at time 0, so the first visible frame
        /// shows its starting pose.
        /// </summary>
        private void OnScreenPrepareActivate()
        {
            Hide(true);
            m_mainAnimaton.SampleAnimation(0.0f, ScreenOpenTrack);
        }

        private void OnScreenActivate()
        {
            // Resizes the filter button's collider to the bounds of its widget, so the clickable
            // area matches the button's drawn size.
            m_filterButton.GetComponent<BoxCollider>().size = m_filterButton.GetComponent<UIWidget>().CalculateBounds().size;
            Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.ShowSwitchAssassins = true;
            Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.CanCreateAssassins = false;
            Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.CanSwitchRank = false;
            SetupScreen();
        }

        /// <summary>
        /// Reveals the panels before starting the opening clip.
        /// </summary>
        private void OnScreenEnter()
        {
            Hide(false);
            StartAnimation(ScreenOpenTrack);

            Singleton<UIScreenManager>.Instance.SceneData.DimmingBehaviour.SetDimming(true);
        }

        private void OnScreenExit()
        {
            // Always samples the regular opening clip at time 0, even when the screen opened on
            // the forge variant.
            m_mainAnimaton.SampleAnimation(0.0f, k_openScreen);
            Singleton<UIScreenManager>.Instance.SceneData.DimmingBehaviour.SetDimming(false);
            StartingState = UIInventoryScreenData.EScreenState.Inventory;
        }

        private void OnScreenDeActivate()
        {
            // Clears the handlers, then stops the animation and every coroutine, so a running
            // transition cannot finish after the data is gone. ClearScreen resets the full
            // blocker.
            ClearScreen();
            m_mainAnimaton.Stop();
            StopAllCoroutines();
        }
        #endregion
         
        /// <summary>
        /// Builds new shared data on every activation. The starting state is assigned before this
        /// class subscribes to OnStateChanged, so OnScreenStateChange is not called for it and no
        /// transition clip plays.
        /// </summary>
        private void SetupScreen()
        {
            m_data = new UIInventoryScreenData();
            m_data.State = StartingState;

            m_equipmentHandler.Initialize(m_data);
            m_forgeHandler.Initialize(m_data);
            m_inventoryHandler.Initialize(m_data);

            m_equipmentHandler.OnInfoPopUpChange += OnEquipmentInfoPopUpChange;
            m_inventoryHandler.OnSelectedItemsChange += InventoryHandlerOnSelectedItemsChange;
            m_forgeHandler.OnSelectedItemsChange += ForgeHandlerOnSelectedItemsChange;

            // Stats handle themselves
            m_data.OnStateChanged += OnScreenStateChange;
        }

        /// <summary>
        /// Undoes each subscription made by SetupScreen and clears all four handlers, including
        /// stats. It dereferences m_data, so SetupScreen must have run first.
        /// </summary>
        private void ClearScreen()
        {
            m_mainAnimaton.SampleAnimation(0.0f, string.Empty);
            m_mainAnimaton.SampleAnimation(0.0f, k_openScreen);

            m_fullBlockerHandle.Reset();

            m_data.OnStateChanged -= OnScreenStateChange;
            m_data = null;

            m_equipmentHandler.OnInfoPopUpChange -= OnEquipmentInfoPopUpChange;
            m_inventoryHandler.OnSelectedItemsChange -= InventoryHandlerOnSelectedItemsChange;
            m_forgeHandler.OnSelectedItemsChange -= ForgeHandlerOnSelectedItemsChange;


            m_equipmentHandler.Clear();
            m_inventoryHandler.Clear();
            m_forgeHandler.Clear();
            m_statsHandler.Clear();
        }


        #region Callbacks
        private void OnScreenStateChange(UIInventoryScreenData.StateChangeData _stateChange)
        {
            // Stops any transition that is still running, so a new state change cuts off the
            // previous clip.
            StopAllCoroutines();

            switch (_stateChange.NewState)
            {
                case UIInventoryScreenData.EScreenState.Inventory:
                    break;
                case UIInventoryScreenData.EScreenState.Details:
                    // Only entering Details (re)initializes the stats handler with the shared
                    // data.
                    m_statsHandler.Initialize(m_data);
                    break;
                case UIInventoryScreenData.EScreenState.Forge:
                    break;
            }

            // For example, going from Forge to Details plays ForgeToDetails, while a change with
            // no matching pair gets an empty name and plays no clip.
            var clip = GetClipName(_stateChange.OldState, _stateChange.NewState);

            if (!string.IsNullOrEmpty(clip))
            {
                StartAnimation(clip);
            }
        }

        /// <summary>
        /// Any change of inventory selection, including a change to null, clears the equipment and
        /// forge selections.
        /// </summary>
        private void InventoryHandlerOnSelectedItemsChange(UIInventoryItemView _item)
        {
            m_equipmentHandler.RemoveSelection();
            m_forgeHandler.RemoveSelection();
        }

        /// <summary>
        /// Only a non-null forge selection clears the inventory selection.
        /// </summary>
        private void ForgeHandlerOnSelectedItemsChange(UIForgeItemHandler _item)
        {
            if (_item != null)
            {
                m_inventoryHandler.RemoveSelection();
            }
        }

        private void OnEquipmentInfoPopUpChange(bool _show)
        {
            // Only opening the pop-up clears the inventory selection; closing it leaves the
            // selection as it is.
            if (_show)
            {
                m_inventoryHandler.RemoveSelection(true);
            }
        }

        private void StartAnimation(string _clip)
        {
            StartCoroutine(co_PlayStateChange(_clip));
        }

        /// <summary>
        /// Waits one frame, turns the full blocker on, plays the clip and checks it once per frame
        /// until it stops. It then turns the blocker off and samples the clip at time 1 to settle
        /// the final pose.
        /// </summary>
        private IEnumerator co_PlayStateChange(string _clip)
        {
            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            yield return wait; // Needed, because if the screen is beeing opened, the enter callbacks are not listened so far

            m_fullBlockerHandle.On(false);

            m_mainAnimaton.Play(_clip);

            // The loop ends once the clip is no longer playing, whether it reached its end or was
            // stopped.
            while (m_mainAnimaton.IsPlaying(_clip))
            {
                yield return wait;
            }

            m_fullBlockerHandle.Off(false);

            m_mainAnimaton.SampleAnimation(1.0f, _clip);
        }
        #endregion

        /// <summary>
        /// Changes only the alpha, so hidden panels stay active.
        /// </summary>
        private void Hide(bool _hide)
        {
            for (int i = 0; i < m_hidePanels.Length; i++)
            {
                m_hidePanels[i].alpha = _hide ? 0.0f : 1.0f;
            }
        }

        /// <summary>
        /// The inner switch covers only the other two states. The same state on both sides, or any
        /// pair not listed, falls through to an empty string, which OnScreenStateChange treats as
        /// "no clip".
        /// </summary>
        private static string GetClipName(UIInventoryScreenData.EScreenState _old, UIInventoryScreenData.EScreenState _new)
        {
            switch (_new)
            {
                case UIInventoryScreenData.EScreenState.Inventory:
                    switch (_old)
                    {
                        case UIInventoryScreenData.EScreenState.Details:
                            return k_detailsToInventory;

                        case UIInventoryScreenData.EScreenState.Forge:
                            return k_forgeToInventory;
                    }
                    break;
                case UIInventoryScreenData.EScreenState.Details:
                    switch (_old)
                    {
                        case UIInventoryScreenData.EScreenState.Inventory:
                            return k_inventoryToDetails;

                        case UIInventoryScreenData.EScreenState.Forge:
                            return k_forgeToDetails;
                    }
                    break;
                case UIInventoryScreenData.EScreenState.Forge:
                    switch (_old)
                    {
                        case UIInventoryScreenData.EScreenState.Inventory:
                            return k_inventoryToForge;
                        case UIInventoryScreenData.EScreenState.Details:
                            return k_detailsToForge;
                    }
                    break;
            }

            return string.Empty;
        }
        #endregion
    }
}
