/*
 * Drives the details side of the assassin selection screen. It shows the creation handler for a
 * placeholder slot, or the details and options panels for a real assassin. Activating the screen
 * first resets to the hidden state, then subscribes to selection changes on the display held in
 * the singleton scene data. Deactivating, disabling and init all run DisableScreen, which
 * unsubscribes and hides everything. A selection change refreshes the panels and can replay the
 * tween manager's tweens.
 */
namespace Assets.Scripts.UI.Screens.AssassinSelectionScreen
{
    using System;
    using System.Collections.Generic;
    using static AcierProtocol.Assassin;
    using UnityEngine;

    using Assets.Scripts.UI.Behaviours;
    using Assets.Scripts.UI.ScreenManager;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Utils;
    using Extensions= Assets.Scripts.UI.Utils.Extensions;
    
    using SolraDor.Utils;
    
    
    public class AssassinSelectionDetails : UIScreenChild
    {
        [SerializeField]
        private GameObject ActivateSkillWheelBtn;

        [SerializeField]
        private GameObject m_assassinDetails;

        [SerializeField]
        private GameObject m_assassinsOptions;

        [SerializeField]
        private AssassinCreationHandler AssassinCreation;
        
        [SerializeField]
        private TweenManager m_tweenManager;

        private int m_nextFreeSlotIndex;

        /// <summary>
        /// Hooks the owning screen's activate and deactivate events so that setup and teardown
        /// follow the screen's lifecycle.
        /// </summary>
        protected override void OnScreenInit()
        {
            EventDelegate.Add(m_screen.onActivate, this.OnScreenActivate);
            EventDelegate.Add(m_screen.onDeActivate, this.OnScreenDeactivate);

            // Starts hidden; nothing shows until the activate event runs SetupScreen.
            this.DisableScreen();
        }
        
        protected override void OnScreenDestroy()
        {
            // Skips unhooking when the screen reference is already null.
            if (m_screen != null)
            {
                EventDelegate.Remove(m_screen.onActivate, this.OnScreenActivate);
                EventDelegate.Remove(m_screen.onDeActivate, this.OnScreenDeactivate);
            }
        }

        public void OnEnable()
        {
            // On enable, the shared display may create and switch assassins but may not switch
            // rank.
            AssassinSelectionDetails.EnableScreen();
        }
        
        private static void EnableScreen()
        {
            var currentContainer = Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer;
            currentContainer.Display.CanCreateAssassins = true;
            currentContainer.Display.ShowSwitchAssassins = true;
            currentContainer.Display.CanSwitchRank = false;
        }
        
        public void OnDisable()
        {
            this.DisableScreen();
        }
        
        private void DisableScreen()
        {
            // Unsubscribing first means a later SetupScreen adds the selection handler only once.
            this.DisableEventHandlers();

            if (this.AssassinCreation != null)
            {
                // Turns the creation handler off and hides it. It passes NextFreeSlotIndex, which
                // reads m_nextFreeSlotIndex.
                this.AssassinCreation.EnableHandler(false, this.NextFreeSlotIndex);
                this.AssassinCreation.HideHandler(true);
            }

            this.m_assassinDetails.SetActive(false);
            this.m_assassinsOptions.SetActive(false);
        }

        public int NextFreeSlotIndex
        {
            get
            {
                return this.m_nextFreeSlotIndex;
            }
        }
        
        private void SetupScreen()
        {
            // Panels are brought in line with the current selection before changes start arriving
            // through the handler.
            this.UpdatePanels();
            this.EnableEventHandlers();
        }
        
        private void UpdatePanels()
        {
            var currentAssassin = Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.Current;

            // With no current assassin, the panels keep whatever state they already had.
            if (currentAssassin == null)
            {
                return;
            }

            // The placeholder flag picks one of two layouts. For a placeholder, the creation
            // handler is enabled at the display's index and the details and options are hidden.
            // For a real assassin, the reverse applies.
            this.AssassinCreation.EnableHandler(currentAssassin.IsPlaceHolder, Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.Index);
            this.AssassinCreation.HideHandler(!currentAssassin.IsPlaceHolder);
            this.m_assassinDetails.SetActive(!currentAssassin.IsPlaceHolder);
            this.m_assassinsOptions.SetActive(!currentAssassin.IsPlaceHolder);
        }

        private void EnableEventHandlers()
        {
            Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.OnSelectionChanged += this.OnSelectionChange;
        }

        private void DisableEventHandlers()
        {
            // Any link in the scene data chain may be null, for example during teardown. In that
            // case there is nothing to unsubscribe from.
            if (Singleton<UIScreenManager>.Instance.SceneData == null || Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer == null || Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display == null)
            {
                return;
            }

            Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.OnSelectionChanged -= this.OnSelectionChange;
        }

        private void OnSelectionChange(UIAssassinRankDisplay.EDirection _direction)
        {
            this.UpdatePanels();
            // When there is no next entry, only the panel refresh happens.
            if (Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.Next == null)
            {
                return;
            }

            // Example: moving Left while the display's Next entry is a placeholder sets this to
            // true. Moving Right, or a non-placeholder Next, leaves the tweens alone.
            bool playBackwardAtEnd = (Singleton<UIScreenManager>.Instance.SceneData.AssassinContainer.Display.Next.IsPlaceHolder && _direction == UIAssassinRankDisplay.EDirection.Left);
            if(playBackwardAtEnd)
            {
                // Each non-null component with a tweener is rewound and played forward from the
                // start. Null entries and null tweeners are skipped.
                for (int i = 0; i < this.m_tweenManager.m_tweenedComponents.Count; i++)
                {
                    UITweenedScreenComponent screenComp = this.m_tweenManager.m_tweenedComponents[i];
                    if (screenComp == null)
                    {
                        continue;
                    }

                    UITweener tweener = screenComp.Tweener;
                    if (tweener == null)
                    {
                        continue;
                    }

                    tweener.ResetToBeginning();
                    tweener.PlayForward();
                }
            }
        }

        private void OnScreenActivate()
        {
            // Running teardown before setup keeps repeated activations from stacking handlers or
            // leaving stale panels visible.
            this.DisableScreen();
            this.SetupScreen();
        }

        private void OnScreenDeactivate()
        {
            this.DisableScreen();
            // Also stops any coroutines running on this component when the screen goes away.
            this.StopAllCoroutines();
        }
    }
}
