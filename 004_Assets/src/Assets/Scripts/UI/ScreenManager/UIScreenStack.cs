/*
 * Manages a stack of UI screens with focus, activation and tweened transitions. Pushing a screen
 * takes focus from the old top and activates the new one in a coroutine hosted on Main, after one
 * frame of preparation when the screen has prepare listeners. A screen leaving through PopScreen
 * or ChangeScreen is tracked by a private gate keeper that waits for both its deactivation and its
 * out tween, and only then calls Exit and hides it. ChangeScreen replaces the whole stack and
 * pushes the new screen only after the old top reports its deactivation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SolraDor.Utils;
using Assets.Scripts.UI.Helpers;

namespace Assets.Scripts.UI.ScreenManager
{
    public class UIScreenStack
    {
        /// <summary>
        /// Receives the top screen id before the change, or Invalid when the stack is empty, and
        /// the requested id.
        /// </summary>
        public delegate void OnScreenChangeDelegate(EScreenID _from, EScreenID _to);
        public event OnScreenChangeDelegate OnScreenChange;

        public readonly List<EventDelegate> onScreenChanged = new List<EventDelegate>();
        public readonly List<EventDelegate> onScreenPopped = new List<EventDelegate>();
        public readonly List<EventDelegate> onScreenPushed = new List<EventDelegate>();

        readonly Stack<UIScreen> m_screenStack = new Stack<UIScreen>(6);
        readonly ScreenGateKeeper m_gateKeeper = new ScreenGateKeeper();

        /// <summary>
        /// Pending prepare-and-activate coroutine; a new push stops it, so only the latest pushed
        /// screen is activated by it.
        /// </summary>
        private Coroutine m_PrepareRoutine;

        public bool IsScreenStacksModal { get; set; }

        public int Depth
        {
            get { return m_screenStack.Count; }
        }

        public UIScreen CurrentScreen
        {
            get { return m_screenStack.Count > 0 ? m_screenStack.Peek() : null; }
        }

        /// <summary>
        /// The screen last removed from the top by PopScreen or ChangeScreen.
        /// </summary>
        public UIScreen PreviousScreen { get; private set; }

        /// <summary>
        /// Id of the last removed screen that is not an options screen.
        /// </summary>
        public EScreenID LastValidScreenId { get; private set; }

        public void PushScreen(UIScreen _screen,  UITweener _tween)
        {
            // The current top is the screen being covered, so that screen is the one that loses
            // focus.
            UIScreen currentScreen = CurrentScreen;
            if (currentScreen != null)
                currentScreen.LooseFocus(currentScreen, _screen);

            // So the screen wasn't close yet, lets cancel that
            if (_screen == m_gateKeeper.Screen)
            {
                // Detaches the tween finished callback from the leaving screen's OutTweener and
                // resets the gate keeper, so the pending exit is no longer tracked.
                if (PreviousScreen != null && PreviousScreen.OutTweener != null)
                    EventDelegate.Remove(PreviousScreen.OutTweener.onFinished, OnScreenTweenFinished);

                m_gateKeeper.Clear();
            }

            if (_tween == null)
                _tween = _screen.InTweener;

            m_screenStack.Push(_screen);

            if (m_PrepareRoutine != null)
            {
                Main.Instance.StopCoroutine(m_PrepareRoutine);
            }

            // Starting a coroutine runs it up to its first yield at once, so without prepare
            // listeners the screen is activated before PushScreen returns.
            m_PrepareRoutine = Main.Instance.StartCoroutine(Co_PrepareAndActivate(_screen, _tween));
        }

        IEnumerator Co_PrepareAndActivate(UIScreen _screen, UITweener _tween)
        {
            // We need to call prepare AFTER pushing the screen but before the transition
            // to allow the content to be initialized prior to the tweening of the panel

            if (_screen.onPrepareActivate.Count > 0)
            {
                _screen.PrepareActivate();

                // Wait until the screen has done its preparation
                var wait = new WaitForEndOfFrame();
                yield return wait;
            }

            m_PrepareRoutine = null;
            ActivateScreen(_screen, _tween);
        }

        /// <summary>
        /// Requires a non-empty stack, since Stack.Pop throws otherwise. The popped screen loses
        /// focus to the new top, which gains it. The gate keeper is reset to track the popped
        /// screen until its deactivation and its out tween are both done; with no tween, that stage
        /// is marked done at once.
        /// </summary>
        public UIScreen PopScreen(UITweener _tween = null)
        {
            PreviousScreen = m_screenStack.Pop();
    
            if (PreviousScreen != null)
            {
                PreviousScreen.LooseFocus(PreviousScreen, CurrentScreen);
                UpdateLastValidScreenId();
    
                if (_tween == null)
                    _tween = PreviousScreen.OutTweener;
            }
    
            UIScreen nextScreen = m_screenStack.Count > 0 ? m_screenStack.Peek() : null;
            if (nextScreen != null)
            {
                nextScreen.GainFocus();
            }
    
            m_gateKeeper.Clear();
            m_gateKeeper.Screen = PreviousScreen;
    
            if (PreviousScreen != null)
            {
                // Added before DeActivate so that a deactivation signalled synchronously is still
                // caught; the listener is one-shot.
                EventDelegate.Add(PreviousScreen.onScreenDeActivated, OnScreenDeactivated, true);
                PreviousScreen.DeActivate();
            }
    
            if (_tween != null)
            {
                _tween.RewindAndPlay(OnScreenTweenFinished, true);
            }
            else
            {
                m_gateKeeper.Set(ScreenGateKeeper.EStages.OutTweenFinished);
            }
    
            // Covers the case where both stages already finished during this call.
            ManageEndScreenState();
    
            EventDelegate.Execute(onScreenPopped);
    
            return PreviousScreen;
        }

        /// <summary>
        /// Returns false and does nothing when the top entry is null or already has the requested
        /// id. Otherwise the change event fires first, and missing tweens default to the target's
        /// InTweener and the current top's OutTweener.
        /// </summary>
        public bool ChangeScreen(EScreenID _screenID, UITweenHandle _tween)
        {
            if (m_screenStack.Count > 0)
            {
                if (m_screenStack.Peek() == null ||
                    m_screenStack.Peek().ScreenId == _screenID)
                    return false;
            }

            if (OnScreenChange != null)
                OnScreenChange(m_screenStack.Count > 0 ? m_screenStack.Peek().ScreenId : EScreenID.Invalid, _screenID);

            var screen = Singleton<UIScreenManager>.Instance.GetScreen(_screenID);
            var intween = _tween.InTween ?? screen.InTweener;

            var outTween = _tween.OutTween ?? (m_screenStack.Count > 0 ? m_screenStack.Peek().OutTweener : null);
            return ChangeScreen(screen, intween, outTween);
        }

        /// <summary>
        /// A screen still partway through leaving is exited and hidden at once; the remaining
        /// screens are dropped without Exit, and onScreenChanged listeners are cleared.
        /// </summary>
        public void PurgeStack()
        {
            if (!m_gateKeeper.Finished && m_gateKeeper.Screen != null)
            {
                m_gateKeeper.Screen.Exit();
                m_gateKeeper.Screen.Active = false;
            }

            m_screenStack.Clear();
            onScreenChanged.Clear();

            m_gateKeeper.Clear();

            PreviousScreen = null;
        }

        void UpdateLastValidScreenId()
        {
            if(PreviousScreen != null && !OptionsScreenHelper.IsOptionsScreen(PreviousScreen.ScreenId))
                LastValidScreenId = PreviousScreen.ScreenId;
        }

        /// <summary>
        /// Exits every remaining screen at once, with no tween and no deactivation.
        /// </summary>
        void ClearStack()
        {
            while (m_screenStack.Count > 0)
            {
                UIScreen screen = m_screenStack.Pop();
                screen.Exit();
            }
        }

        /// <summary>
        /// Removes the top screen and exits everything under it. The new screen is pushed from a
        /// one-shot listener on the old top's deactivation, added after the gate keeper's listener
        /// so the gate is marked first; with no old top it is pushed directly. Always returns true.
        /// </summary>
        bool ChangeScreen(UIScreen _screen, UITweener _in, UITweener _out)
        {
            PreviousScreen = m_screenStack.Count > 0 ? m_screenStack.Pop() : null;

            UpdateLastValidScreenId();

            ClearStack();

            if (PreviousScreen != null)
            {
                m_gateKeeper.Clear();
                m_gateKeeper.Screen = PreviousScreen;

                EventDelegate.Add(PreviousScreen.onScreenDeActivated, OnScreenDeactivated, true);
                EventDelegate.Add(PreviousScreen.onScreenDeActivated, () =>
                {
                    PushScreen(_screen, _in);
                }, true);

                _out = _out ?? PreviousScreen.OutTweener;
                // An out tween on an inactive object is skipped and its stage is marked done;
                // otherwise the tween is reset to its start once it finishes.
                if (_out != null && _out.gameObject.activeInHierarchy)
                {
                    EventDelegate.Add(_out.onFinished, () =>
                    {
                        _out.ResetToBeginning();
                    }, true);
                    _out.RewindAndPlay(OnScreenTweenFinished, true);
                }
                else
                {
                    m_gateKeeper.Set(ScreenGateKeeper.EStages.OutTweenFinished);
                }
                PreviousScreen.DeActivate();
            }
            else
            {
                PushScreen(_screen, _in);
            }
            return true;
        }

        void ActivateScreen(UIScreen _screen, UITweener _tween = null)
        {
            _screen.GainFocus();
            _screen.Active = true;
            _screen.Activate();
            EventDelegate.Execute(onScreenChanged);

            // Uses Unity's object truth test, so a destroyed tweener counts as none and Enter runs
            // at once instead of after the tween.
            if (_tween)
            {
                _tween.RewindAndPlay(_screen.Enter, true);
            }
            else
            {
                _screen.Enter();
            }

            EventDelegate.Execute(onScreenPushed);
        }

        /// <summary>
        /// Runs after either stage completes; only the call that finds both flags set exits and
        /// hides the tracked screen.
        /// </summary>
        void ManageEndScreenState()
        {
            if (!m_gateKeeper.Finished)
                return;

            if (m_gateKeeper.Screen != null)
            {
                m_gateKeeper.Screen.Exit();
                m_gateKeeper.Screen.Active = false;
            }
        }

        void OnScreenTweenFinished()
        {
            m_gateKeeper.Set(ScreenGateKeeper.EStages.OutTweenFinished);
            ManageEndScreenState();
        }

        void OnScreenDeactivated()
        {
            m_gateKeeper.Set(ScreenGateKeeper.EStages.ScreenDeactivated);
            ManageEndScreenState();
        }

        /// <summary>
        /// Tracks one leaving screen and one flag per stage; Finished is true once every flag is
        /// set.
        /// </summary>
        private class ScreenGateKeeper
        {
            public enum EStages
            {
                ScreenDeactivated,
                OutTweenFinished
            }

            public ScreenGateKeeper()
            {
                Clear();
            }

            /// <summary>
            /// Sized by the number of stage names, so adding a stage adds a flag that Finished also
            /// waits for.
            /// </summary>
            readonly bool[] m_flags = new bool[Enum.GetNames(typeof(UIScreenStack.ScreenGateKeeper.EStages)).Length];

            public UIScreen Screen { get; set; }

            public bool Finished
            {
                get
                {
                    for (int i = 0; i < m_flags.Length; i++)
                    {
                        if (m_flags[i] == false)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }

            public void Clear()
            {
                Screen = null;
                for (int i = 0; i < m_flags.Length; i++)
                {
                    m_flags[i] = false;
                }
            }

            public void Set(EStages _stage)
            {
                m_flags[(int)_stage] = true;
            }
        }
    }
}
