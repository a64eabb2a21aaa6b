/*
 * Drives one tutorial step that sits as a child of a UI screen. On screen init it registers with
 * the tutorial manager, but only if the manager knows its category. When activated it switches to
 * its target screen and hooks every FullscreenBlocker under its root so that taps raise a shared
 * static event. It runs subclass setup once that screen is set up. Highlight effects are spawned
 * hidden, turned on after an unscaled delay, and shown only while the current screen matches the
 * flow's screen; this is rechecked on each screen push or pop. Deactivate and OnDestroy remove the
 * subscriptions, destroy the effects and drop the blockers.
 */
using System;
using System.Collections.Generic;
using AcierProtocol;
using SharedBaseLib.Core;
using SolraDor;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Tutorial
{
    /// <summary>
    /// Subclasses supply the show condition, category and id, and may override GetScreenId,
    /// OnSetupInternal and the highlight layer and sorting order.
    /// </summary>
    public abstract class TutorialFlowBase : UIScreenChild, ITutorialFlowable
    {
        public abstract bool ConditionAllowShow();

        public abstract ETutorialCategory Category { get; }
        public abstract STutorialFlowId Index { get; }

        /// <summary>
        /// An effect is visible only when its delay has elapsed (DelayedActivated) and
        /// m_showEffects is true.
        /// </summary>
        private class EffectEntry
        {
            public GameObject Effect { get; set; }

            public bool DelayedActivated { get; set; }
        }

        // global event
        public delegate void BlockerTappedDelegate();
        /// <summary>
        /// Static, so a subscriber hears blocker taps from every flow instance.
        /// </summary>
        public static event BlockerTappedDelegate BlockerTapped;

        private static void OnBlockerTapped()
        {
            // Copying to a local before the null check keeps a handler that unsubscribes between
            // the check and the call from causing a null invoke.
            BlockerTappedDelegate Temp = BlockerTapped;
            if (Temp != null)
                Temp();
        }

        private List<TutorialFlowBase.EffectEntry> m_effects = new List<TutorialFlowBase.EffectEntry>();
        /// <summary>
        /// Stays true until the first push or pop recomputes it.
        /// </summary>
        private bool m_showEffects = true;
        /// <summary>
        /// Set by OnApplicationQuit so OnScreenDestroy skips the manager and screen calls during
        /// quit.
        /// </summary>
        private bool m_isAppQuitting;
        /// <summary>
        /// Nothing shown resets this flag, so OnSetupInternal runs at most once per instance, even
        /// across reactivation.
        /// </summary>
        private bool m_onSetupDone;

        /// <summary>
        /// Filled by CollectBlockers; m_highestBlocker is the one with the largest
        /// FinalDepthIncrement.
        /// </summary>
        protected BBList<FullscreenBlocker> m_blockers = new BBList<FullscreenBlocker>();
        protected FullscreenBlocker m_highestBlocker;
        /// <summary>
        /// Kept so Deactivate and OnDestroy can remove OnBlockerTap from each trigger.
        /// </summary>
        private List<UIEventTrigger> m_triggers = new List<UIEventTrigger>();

        protected override void OnScreenInit()
        {
            if (UiMain.Instance.TutorialManager.GetCategory(Category) != null)
            {
                UiMain.Instance.TutorialManager.RegisterToCategory(this);
            }

            // Starts hidden; Activate shows it.
            gameObject.SetActive(false);
        }

        protected override void OnScreenDestroy()
        {
            if (!m_isAppQuitting)
            {
                if (UiMain.IsAvailable
                    && UiMain.Instance.TutorialManager != null
                    && UiMain.Instance.TutorialManager.GetCategory(Category) != null)
                {
                    UiMain.Instance.TutorialManager.UnRegisterFromCategory(this);
                }

                if (m_screen != null)
                {
                    EventDelegate.Remove(m_screen.onSetup, OnSetup);
                }
            }
        }

        protected virtual void OnApplicationQuit()
        {
            m_isAppQuitting = true;
        }
 
        /// <summary>
        /// CollectBlockers must run before InitializeBlockers, which walks m_blockers to attach the
        /// tap triggers.
        /// </summary>
        public virtual void Activate()
        {
            IsActive = true;
            gameObject.SetActive(true);

            EventDelegate.Add(UIScreenManager.Instance.onScreenPopped, OnScreenPushPop);
            EventDelegate.Add(UIScreenManager.Instance.onScreenPushed, OnScreenPushPop);

            CollectBlockers();
            InitializeBlockers();
            EScreenID screenId = GetScreenId();

            UIScreenManager screenManager = UIScreenManager.Instance;
            // Invalid means the flow has no target screen, so no navigation happens.
            if (screenId != EScreenID.Invalid && screenId != screenManager.CurrentScreenId)
            {
                screenManager.ChangeScreen(screenId, new UITweenHandle(null, null));
            }

            // If the screen is already entered, setup runs now; otherwise it waits for
            // m_screen.onSetup. For example, with Invalid as the flow's id and another screen
            // current, the else branch subscribes.
            if (screenId == screenManager.CurrentScreenId)
            {
                UIScreen screen = screenManager.CurrentScreen;
                if (screen != null && screen.IsEntered)
                {
                    OnSetup();
                }
                else if (m_screen != null)
                {
                    EventDelegate.Add(m_screen.onSetup, OnSetup);
                }
            }
            else if (m_screen != null)
            {
                EventDelegate.Add(m_screen.onSetup, OnSetup);
            }

            // The back button stays hidden while the flow is active; Deactivate restores it.
            ActivateBackButton(false);
        }

        public void ClearEffects()
        {
            if (m_effects == null)
            {
                return;
            }

            // Nulling Effect lets a pending ActivateDelayed see the entry as gone and skip it.
            for (int i = 0; i < m_effects.Count; ++i)
            {
                if (m_effects[i].Effect != null)
                {
                    m_effects[i].Effect.SetActive(false);
                    GameObject.Destroy(m_effects[i].Effect);
                    m_effects[i].Effect = null;
                }
            }
            m_effects.ClearIfNotEmpty();
        }

        public virtual void Deactivate()
        {
            // Makes repeated calls harmless.
            if (!IsActive)
            {
                return;
            }

            IsActive = false;
            if (gameObject != null)
            {
                gameObject.SetActive(false);
            }

            EventDelegate.Remove(UIScreenManager.Instance.onScreenPopped, OnScreenPushPop);
            EventDelegate.Remove(UIScreenManager.Instance.onScreenPushed, OnScreenPushPop);

            ClearEffects();
            for (int i = 0; i < m_triggers.Count; ++i)
            {
                EventDelegate.Remove(m_triggers[i].onPress, OnBlockerTap);
            }
            m_triggers.Clear();
            m_blockers.Clear();
            m_highestBlocker = null;

            ActivateBackButton(true);
        }

        /// <summary>
        /// Does the same cleanup as Deactivate, but with no IsActive guard and without restoring
        /// the back button.
        /// </summary>
        private void OnDestroy()
        {
            OnDestroyBase();

            EventDelegate.Remove(UIScreenManager.Instance.onScreenPopped, OnScreenPushPop);
            EventDelegate.Remove(UIScreenManager.Instance.onScreenPushed, OnScreenPushPop);

            ClearEffects();
            if (m_triggers != null)
            {
                for (int i = 0; i < m_triggers.Count; ++i)
                {
                    EventDelegate.Remove(m_triggers[i].onPress, OnBlockerTap);
                }
                m_triggers.Clear();
            }
            m_blockers.Clear();
            m_highestBlocker = null;
        }

        protected virtual void OnDestroyBase()
        {
        }

        protected void OnSetup()
        {
            // OnSetup removes itself from onSetup first, so a later setup event cannot trigger it
            // again.
            if (!m_onSetupDone)
            {
                if (m_screen != null)
                {
                    EventDelegate.Remove(m_screen.onSetup, OnSetup);
                }

                OnSetupInternal();

                m_onSetupDone = true;
            }
        }

        protected virtual void OnSetupInternal()
        {
        }

        public virtual string Name { get { return typeof(TutorialFlowBase).ToString(); } }
        public bool IsActive { get; protected set; }

        protected void ActivateBackButton(bool _activate)
        {
            if (UIScreenManager.Instance.SceneData != null
                && UIScreenManager.Instance.SceneData.BackButton != null)
            {
                UIScreenManager.Instance.SceneData.BackButton.gameObject.SetActive(_activate);
            }
        }

        protected void CancelTutorial()
        {
            UiMain.Instance.TutorialManager.FinishTutorial();
        }

        protected void UnblockOptionsButton(FullscreenBlocker _blocker)
        {
            UIWidget optionsButton = UIScreenManager.Instance.SceneData != null ? UIScreenManager.Instance.SceneData.OptionsButton : null;
            if (UIScreenManager.Instance.SceneData != null && optionsButton != null)
                UnblockWidget(optionsButton, _blocker);
        }

        protected void UnblockWidget(UIWidget _widget, FullscreenBlocker _blocker, UIWidget[] _excludedWidgets = null)
        {
            // Passing _excludedWidgets replaces the child search, so only those widgets pass
            // through the blocker. Otherwise every UIWidget under _widget, including inactive
            // ones, does.
            UIWidget[] nonBlockedWidgets = _excludedWidgets != null ? _excludedWidgets : _widget.GetComponentsInChildren<UIWidget>(true); // slowish
            _blocker.AddNonBlocked(nonBlockedWidgets);
        }

        protected void UnblockWidget(UIToggle _widget, FullscreenBlocker _blocker)
        {
            UIWidget[] nonBlockedWidgets = _widget.gameObject.GetComponentsInChildren<UIWidget>(true); // slowish
            _blocker.AddNonBlocked(nonBlockedWidgets);
        }

        private void OnScreenPushPop()
        {
            // With the default Invalid id, effects show only while the current screen id is also
            // Invalid.
            m_showEffects = UIScreenManager.Instance.CurrentScreenId == GetScreenId();
            UpdateEffectsVisibility();
        }

        private void UpdateEffectsVisibility()
        {
            for (int i = 0; i < m_effects.Count; ++i)
            {
                // Assumes every Effect is non-null; ClearEffects empties the list after destroying
                // the effects.
                m_effects[i].Effect.SetActive(m_showEffects && m_effects[i].DelayedActivated);
            }
        }

        private EffectEntry AddEffect(GameObject _effect)
        {
            EffectEntry entry = new EffectEntry();
            entry.Effect = _effect;
            entry.DelayedActivated = false;
            m_effects.Add(entry);
            return entry;
        }

        protected GameObject CreateButtonHighlight(GameObject _parent, Vector3 _offset)
        {
            // The effect is tracked and appears 1.5 seconds of unscaled time later, subject to
            // m_showEffects.
            GameObject effect = CreateButtonHighlightPlain(_parent, _offset, GetHightlightLayer(), GetHightlightSortingOrder());
            EffectEntry entry = AddEffect(effect);
            StartCoroutine(ActivateDelayed(entry, 1.5f));
            return effect;
        }

        /// <summary>
        /// Loads the prefab on every call. The layer and sorting order are applied only when
        /// positive, so the -1 defaults keep the prefab's own values. The result is untracked and
        /// returned inactive; callers handle its visibility.
        /// </summary>
        public static GameObject CreateButtonHighlightPlain(GameObject _parent, Vector3 _offset, int _highlightLayer, int _highlightSortingOrder)
        {
            UnityEngine.Object resource = UnityEngine.Resources.Load("UI/Misc/ButtonHighlight");
            GameObject effect = GameObject.Instantiate(resource) as GameObject;

            if (_highlightLayer > 0)
            {
                NGUITools.SetLayer(effect, _highlightLayer);
            }

            if (_highlightSortingOrder > 0)
            {
                ChangeRenderQueue[] tmpRenderQueues = effect.GetComponentsInChildren<ChangeRenderQueue>(true);
                if (tmpRenderQueues != null)
                {
                    for (int i = 0; i < tmpRenderQueues.Length; i++)
                    {
                        tmpRenderQueues[i].sortingOrder = _highlightSortingOrder;
                    }
                }
            }

            effect.transform.parent = _parent.transform;
            Vector3 widgetCenter = Vector3.zero;
            UIWidget widget = _parent.GetComponent<UIWidget>();
            if (widget != null)
            {
                widgetCenter = UIUtil.GetWidgetCenter(widget);
            }
            // The effect is centered on the parent's widget when there is one. For example, a
            // center of (0,10,0) with an offset of (5,0,0) gives (5,10,0); without a widget the
            // offset alone is used.
            effect.transform.localPosition = widgetCenter + _offset;
            effect.SetActive(false);
            return effect;
        }

        public virtual EScreenID GetScreenId()
        {
            return EScreenID.Invalid;
        }

        private System.Collections.IEnumerator ActivateDelayed(EffectEntry _entry, float _delaySeconds)
        {
            // Unscaled time keeps the delay running while the game's time scale is zero.
            yield return StartCoroutine(Timer.WaitForSecondsUnscaled(_delaySeconds));
            // A null Effect means ClearEffects already destroyed it.
            if (_entry != null && _entry.Effect != null)
            {
                _entry.DelayedActivated = true;
                UpdateEffectsVisibility();
            }
        }

        protected void CollectBlockers()
        {
            // Searches from the root object, inactive children included, so blockers outside this
            // flow's own hierarchy are hooked too.
            GameObject root = gameObject.GetRootGameObject();
            FullscreenBlocker[] blockers = root.GetComponentsInChildren<FullscreenBlocker>(true);
            for (int i = 0; i < blockers.Length; ++i)
            {
                // The list is appended to without being cleared, so a second call before
                // Deactivate adds the same blockers again.
                m_blockers.Add(blockers[i]);
                // The strict comparison keeps the first of equal blockers. Depth increments of 2,
                // 5, 5 pick the first 5.
                if (m_highestBlocker == null || blockers[i].FinalDepthIncrement > m_highestBlocker.FinalDepthIncrement)
                {
                    m_highestBlocker = blockers[i];
                }
            }
        }

        protected void InitializeBlockers()
        {
            for (int i = 0; i < m_blockers.Count; ++i)
            {
                // An existing trigger is reused; each one gets OnBlockerTap and is recorded for
                // later removal.
                UIEventTrigger trigger = m_blockers[i].gameObject.AddComponentIfNotExist<UIEventTrigger>();
                EventDelegate.Add(trigger.onPress, OnBlockerTap);
                m_triggers.Add(trigger);
            }
        }

        public void OnBlockerTap()
        {
            OnBlockerTapped();
        }

        public void ActivateMenuBarBlockers(bool _active)
        {
            if (UIScreenManager.Instance.SceneData != null)
            {
                // Turns the menu bar blockers on or off; does nothing when SceneData is absent.
                UIScreenManager.Instance.SceneData.UIMenuBars.EnableBarBlockers(_active);
            }
        }

        /// <summary>
        /// A non-positive result leaves the prefab's layer unchanged in CreateButtonHighlightPlain.
        /// </summary>
        protected virtual int GetHightlightLayer()
        {
            return -1;
        }

        protected virtual int GetHightlightSortingOrder()
        {
            return -1;
        }
    }
}
