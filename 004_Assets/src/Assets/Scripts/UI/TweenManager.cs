using SolraDor.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI.ScreenManager;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI
{
    /// @ingroup UI
    public class TweenManager : MonoBehaviour
    {
        //======================================================================================================================
        // PUBLIC PROPERTIES
        //======================================================================================================================
        #region Public properties

        /// <summary>
        /// List of tweened components that manage screen transition to on screen position
        /// </summary>
        [SerializeField]
        public List<UITweenedScreenComponent> m_tweenedComponents = new List<UITweenedScreenComponent> ();

        /// <summary>
        /// List of manager screen elements (ex top bar, bottom bar, tips...)
        /// </summary>
        public List<GameObject> ScreenElements;

        #endregion

        //======================================================================================================================
        // SERIALIZED PROPERTIES
        //======================================================================================================================
        #region Serialized properties

        /// <summary>
        /// Duration for every tween 
        /// animation (if set to 0, will use the prefab's default value)
        /// </summary>
        [SerializeField]
        private float m_overWritePositionTime;

        /// <summary>
        /// Delay at which to start all the animation
        /// </summary>
        [SerializeField]
        private float m_startTweenDelay;

        #endregion

        //======================================================================================================================
        // INTERNAL PROPERTIES
        //======================================================================================================================
        #region === Internal properties section ===

        /// <summary>
        /// Reference for all the other tweens ( position, duration, animationCurve )
        /// </summary>
        private UITweener m_refTween;

        /// <summary>
        /// Event handler to handle external events for opening / closing screen
        /// </summary>
        private readonly TweenManagerEventHandler m_eventHandler = new TweenManagerEventHandler ();

        #endregion

        //======================================================================================================================
        // ACCESSORS SECTION
        //======================================================================================================================
        #region === Accessors ===


        public UITweener RefTweener
        {
            // Lazily looks up the reference tween once and caches it. A null result is not cached,
            // so every access retries the lookup until the main UI root and its TweenPosition
            // exist.
            get { return (m_refTween = m_refTween ?? GetReferenceTween()); }
        }

        #endregion   
        
        //======================================================================================================================
        // Unity Calls
        //======================================================================================================================
        #region Unity Calls

        private void Start ()
        {
            // Setting up our tweeners is done in the start function because
            // there can be dynamically instantiated items that still need to be attached
            // in the OnEnable method; and then things get a little messy since
            // OnEnable is called before the Start function
            CollectAndSetupTweenedComponents (true);
        }

        /// <summary>
        /// Drops references to the tweened components and screen elements and clears the listeners,
        /// so nothing registered here outlives the screen.
        /// </summary>
        private void OnDestroy ()
        {
            if (ScreenElements != null)
            {
                ScreenElements.Clear ();
            }

            if (m_tweenedComponents != null)
            {
                m_tweenedComponents.Clear ();
            }

            m_refTween = null;

            // Clear our local events
            m_eventHandler.ClearAllEvents ();
        }

        #endregion

        //======================================================================================================================
        // PUBLIC CALLS
        //======================================================================================================================
        #region Public calls

        public void CollectAndSetupTweenedComponents (bool _updatePosition)
        {
            // No tweeners found; so this means that there is no tweenmanager functionality necessary here
            // since there have been no tweeners found
            if (RefTweener == null)
            {
                // Without a reference tween nothing is set up at all: no screen parent is
                // assigned, nothing is registered with the event handler, and no tween values are
                // copied.
                return;
            }

            // May be null. In that case components are still registered and set up, just without a
            // screen parent.
            UIScreen screen = GetComponent<UIScreen> ();
            if (ScreenElements != null)
            {
                for ( int index = 0; index < ScreenElements.Count; ++index )
                {
                    var item = ScreenElements[ index ];

                    // We dont cache the screenElements because they are per screen
                    // so we need to start fresh everytime we activate
                    if (item == null)
                    {
                        // Unity's overloaded null check also skips elements whose objects have
                        // been destroyed.
                        continue;
                    }
        
                    UITweenedScreenComponent currentTweenedScreen = item.GetComponent<UITweenedScreenComponent> ();
                    if (currentTweenedScreen != null)
                    {
                        if (screen != null)
                        {
                            currentTweenedScreen.SetScreenParent (screen);
                        }

                        // This "splits" the tweeners out into their event triggers
                        m_eventHandler.AddToTweenComponentsByTrigger (currentTweenedScreen);

                        // This performs the same function that is now in the AddTweenedComponent function
                        SetupTweenedScreenComponent (currentTweenedScreen, _updatePosition);
                    }
                }
            }

            // This loop has no null check on the list itself; it relies on the field initializer
            // or serialized data.
            for ( int index = 0; index < m_tweenedComponents.Count; ++index )
            {
                var item = m_tweenedComponents[ index ];
                if (item != null)
                {
                    if (screen != null)
                    {
                        item.SetScreenParent (screen);
                    }

                    // This "splits" the tweeners out into their event triggers
                    m_eventHandler.AddToTweenComponentsByTrigger (item);

                    // This performs the same function that is now in the AddTweenedComponent function
                    SetupTweenedScreenComponent (item, _updatePosition);
                }
            }
        }

        /// <summary>
        /// Adds a component at runtime and sets it up straight away with a recomputed start
        /// position. A component already present in ScreenElements or in the list is ignored, so
        /// repeated calls do not set it up twice.
        /// </summary>
        public void AddTweenedComponent (UITweenedScreenComponent _tweenedComponent)
        {
            // I am pretty sure that he idea in this call is that they want to "override" the items found? since
            // the TweenedComponents get copied before SetupTweenedScreenComponent is called (where the ref gets created)
            // we need to check to handle any overwrites
            if (ScreenElements != null)
            {
                for ( int index = 0; index < ScreenElements.Count; ++index )
                {
                    var item = ScreenElements[ index ];

                    // We dont cache the screenElements because they are per screen
                    // so we need to start fresh everytime we activate
                    if (item == null)
                    {
                        continue;
                    }
        
                    UITweenedScreenComponent currentTweenedScreen = item.GetComponent<UITweenedScreenComponent> ();
                    if (currentTweenedScreen != null)
                    {
                        // Matching is by component reference, not by game object.
                        if (currentTweenedScreen == _tweenedComponent)
                        {
                            // We would have already found this component assigned in the setup call so we can return now
                            return;
                        }
                    }
                }
            }

            // The Contains check keeps the list free of duplicates.
            if (m_tweenedComponents.Contains (_tweenedComponent) == false)
            {
                m_tweenedComponents.Add (_tweenedComponent);

                // This performs the same function that is now in the AddTweenedComponentCall
                SetupTweenedScreenComponent (_tweenedComponent, true);
            }
        }

        public void AddEventListener (TweenManagerEventHandler.EventType _type, UITweenedScreenComponent.ETriggerPhase _phase, EventDelegate.Callback _callback)
        {
            m_eventHandler.AddEventListener (_type, _phase, _callback);
        }

        public void RemoveEventListener (TweenManagerEventHandler.EventType _type, UITweenedScreenComponent.ETriggerPhase _phase, EventDelegate.Callback _callback)
        {
            m_eventHandler.RemoveEventListener (_type, _phase, _callback);
        }

        /**
         * Returns true if any animation associated with the screen phase is playing
         */
        public bool IsPlaying (UITweenedScreenComponent.ETriggerPhase _phase)
        {
            return m_eventHandler.IsPlaying (_phase);
        }

        #endregion

        //======================================================================================================================
        // INTERNAL METHODS
        //======================================================================================================================

        #region === Internal Methods section ===

        private TweenPosition GetReferenceTween ()
        {
            // This tween manager should be attached on the screen... placed under a uiroot component, which has a tweenposition component
            // we need the UIRoot component that would be the main on created in gui_loading (mainuiroot)
            UIRoot refRoot = Singleton<UIScreenManager>.Instance.SceneData.MainUIRoot;
            // The reference tween is the TweenPosition on the main UI root. Any later code that
            // reads RefTweener must handle null.
            if (refRoot != null)
            {
                return refRoot.GetComponent<TweenPosition> ();
            }

            return null;
        }

        /// <summary>
        /// Picks or builds the tweener for one component, copies the reference timing onto it and
        /// stores the result on the component. The stored tweener may be null when the object has
        /// no UITweener.
        /// </summary>
        private UITweener SetupTweenedScreenComponent (UITweenedScreenComponent _tweenedScreenComponent, bool _updatePosition)
        {
            UITweener tweener = null;

            // Make sure the screen component is enabled
            _tweenedScreenComponent.enabled = true;

            // For specific phase's get our tween component and setup positions
            // manually; otherwise we link in our "manual starter tweeners"
            if (_tweenedScreenComponent.Phase == UITweenedScreenComponent.ETriggerPhase.OnScreenActivate || _tweenedScreenComponent.Phase == UITweenedScreenComponent.ETriggerPhase.OnScreenEnter || _tweenedScreenComponent.Phase == UITweenedScreenComponent.ETriggerPhase.ManuallyStart)
            {
                // Only the activate, enter and manual-start phases get a tween built from the
                // transition mode. Other phases reuse whatever UITweener is already on the object.
                switch (_tweenedScreenComponent.TranititionMode)
                {
                    case UITweenedScreenComponent.ETransitionMode.Position:
                        tweener = SetupPositionTween (_tweenedScreenComponent, _updatePosition);
                        break;
                    case UITweenedScreenComponent.ETransitionMode.Alpha:
                        tweener = SetupAlphaTween (_tweenedScreenComponent);
                        break;
                    case UITweenedScreenComponent.ETransitionMode.Scale:
                        tweener = SetupScaleTween (_tweenedScreenComponent);
                        break;
                    case UITweenedScreenComponent.ETransitionMode.Special:
                    default:
                        // Special and unknown modes also fall back to the existing UITweener,
                        // which is left as authored apart from its timing.
                        tweener = _tweenedScreenComponent.GetComponent<UITweener> ();
                        break;
                }
            }
            else
            {
                tweener = _tweenedScreenComponent.GetComponent<UITweener> ();
            }

            // If we have our tweener; create a local holder for the settings and then copy the values from
            // our reference tweener
            if (tweener != null)
            {
                // In order for all the transition to play on the same animation curve, we should ensure the duration, delay and other
                // parameters are the same for all tweens. We copy them from the reference tween and override the delay.
                if (RefTweener != null)
                {
                    // Timing is copied before the duration override below. Swapping the two steps
                    // would let the reference duration replace the override.
                    CopyReferenceTweenValues (RefTweener, tweener, _tweenedScreenComponent.PlaceinLine);
                }

                // NOTE: This is where we use the internal setting to overwrite the time the tweened positions move to avoid having children with "differing"
                //		speeds from the reference tweener
                if (m_overWritePositionTime > 0)
                {
                    // Zero or a negative value keeps the duration copied from the reference.
                    tweener.duration = m_overWritePositionTime;
                }
            }

            return _tweenedScreenComponent.Tweener = tweener;
        }

        private void CopyReferenceTweenValues (UITweener _refTween, UITweener _tweener, int _placeInLine)
        {
            // Components are staggered 0.1 s apart only when the reference itself has a positive
            // delay. Otherwise every component starts together, whatever its place in line.
            float placeToDelay = _refTween.delay > 0 ? 0.1f : 0.0f;

            _tweener.animationCurve = _refTween.animationCurve;
            _tweener.duration = _refTween.duration;
            // Example: start delay 0.2, reference delay 0.3, place 3 gives 0.2 + 0.3 + 0.1 * 3 =
            // 0.8 s.
            _tweener.delay = m_startTweenDelay + _refTween.delay + ( placeToDelay * _placeInLine );
            _tweener.ignoreTimeScale = _refTween.ignoreTimeScale;
        }

        private UITweener SetupPositionTween (UITweenedScreenComponent _tweenedComponent, bool _updatePosition)
        {
            var tween = _tweenedComponent.GetComponent<TweenPosition> ();
            // An existing position tween keeps its from/to values unless a position update is
            // requested.
            if (tween == null ||
                _updatePosition == true)
            {
                if (tween == null)
                {
                    tween = _tweenedComponent.gameObject.AddComponent<TweenPosition> ();
                    // Disabled because NGUI tweens start playing when enabled. The tween should
                    // only play when triggered.
                    tween.enabled = false;
                }

                UIWidget refWidget = NGUITools.FindInParents<UIWidget> (_tweenedComponent.gameObject);
                // The widget is refreshed so that its size and pivot are current before they are
                // measured.
                refWidget.Update ();

                var cam = Singleton<UIScreenManager>.Instance.SceneData.MainUICamera;
                // NGUI returns the camera view sides in the order left, top, right, bottom,
                // expressed in the widget's space. Index 0 is left and index 2 is right.
                var corners = NGUITools.GetSides (cam, refWidget.transform);

                int finalPosition = 0;

                switch (_tweenedComponent.StartingSide)
                {
                    // This calculation is from the end result we want to accomplish. We want the component to end up on "from"
                    // miss the screen at the "to" location.  So we need the width of the widget + the local position(since it can be parented to other objectss)
                    // + the corner.
                    case UITweenedScreenComponent.EStartingSide.Left:
                        // width * (1 - pivot.x) is the distance from the pivot to the right edge,
                        // so the widget starts with its right edge on the screen's left side.
                        // Example: width 200, centre pivot, local x 50, left side -480 gives
                        // ceil(50 - 480 - 100) = -530.
                        float pivotOffset = refWidget.width * Mathf.Abs (refWidget.pivotOffset.x - 1);
                        finalPosition = (int)(Mathf.Ceil (refWidget.transform.localPosition.x + corners[ 0 ].x - pivotOffset));
                        break;
                    case UITweenedScreenComponent.EStartingSide.Right:
                        // width * pivot.x is the distance from the pivot to the left edge, so the
                        // widget starts with its left edge on the screen's right side.
                        float pivotOffset2 = refWidget.width * refWidget.pivotOffset.x;
                        finalPosition = (int)(Mathf.Ceil (refWidget.transform.localPosition.x + corners[ 2 ].x + pivotOffset2));
                        break;
                    // Any other starting side leaves the start x at 0.
                    default:
                        break;
                }

                Vector3 localpos = tween.transform.localPosition;
                tween.from = new Vector3 (finalPosition, localpos.y, localpos.z);
                // The end point is the current laid-out position. This must run while the object
                // is still in place; running it after the tween has moved the object would capture
                // the off-screen start instead.
                tween.SetEndToCurrentValue ();
            }

            return tween;
        }

        private UITweener SetupAlphaTween (UITweenedScreenComponent _tweenedComponent)
        {
            // from and to are reset on every setup, so any authored alpha range is replaced by a
            // fade from transparent to opaque.
            TweenAlpha tween = _tweenedComponent.GetComponent<TweenAlpha> ();
            if (tween == null)
            {
                tween = _tweenedComponent.gameObject.AddComponent<TweenAlpha> ();
                tween.enabled = false;
            }
            tween.from = 0.0f;
            tween.to = 1.0f;

            return tween;
        }

        private UITweener SetupScaleTween (UITweenedScreenComponent _tweenedComponent)
        {
            TweenScale tween = _tweenedComponent.GetComponent<TweenScale> ();
            if (tween == null)
            {
                tween = _tweenedComponent.gameObject.AddComponent<TweenScale> ();
                tween.enabled = false;
            }
            // The component always grows from nothing to unit scale, whatever scale it was
            // authored with.
            tween.from = Vector3.zero;
            tween.to = Vector3.one;

            return tween;
        }

        #endregion
    }
}
