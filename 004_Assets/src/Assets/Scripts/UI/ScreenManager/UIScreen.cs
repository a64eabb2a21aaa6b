/*
 * Drives one screen's lifecycle. Awake gathers its tweened child components and disables its
 * tweeners, Start calls Enter, and the screen manager then moves it through Activate, focus
 * changes, DeActivate and Exit. Each step first runs the matching public EventDelegate list and
 * then a protected virtual hook that subclasses override. DeActivate delays the
 * onScreenDeActivated event through a coroutine until child components in the OnScreenDeActivate
 * phase report they are done. Init publishes the screen in the static CurrentUIScreen while onInit
 * runs, so child listeners can find their owner.
 */
using Assets.Scripts.Tracking;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.UI.Behaviours;
using Assets.Scripts.UI.CameraManager;
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.ScreenManager
{
    [AddComponentMenu("UI/Screen")]
    public class UIScreen : MonoBehaviour
    {
        #region Members

        /// <summary>
        /// Hidden by Exit, and set active again by OnScreenDisabled when this component is
        /// disabled.
        /// </summary>
        [SerializeField]
        private GameObject m_activatedObject;
        
        [SerializeField]
        private BBTargetedTween m_in;

        [SerializeField]
        private BBTargetedTween m_out;

        [SerializeField]
        private bool m_modal;

        [SerializeField]
        private bool m_showTutorial = true;

        [SerializeField]
        private bool m_showBackButton = true;
        /// <summary>
        /// The setter pushes the change to the scene back button at once, so
        /// UIScreenManager.Instance.SceneData and its BackButton must already be assigned.
        /// </summary>
        public bool ShowBackButton
        {
            get { return m_showBackButton; }
            set
            {
                m_showBackButton = value;
                UIScreenManager.Instance.SceneData.BackButton.UpdateBackButtonVisibility();
            }
        }

        [SerializeField]
        private bool m_showAssassinInfoBox;

        [SerializeField]
        private CameraMenuManager.EType m_cameraPosition;

        [SerializeField]
        private EScreenID m_id;

        /// <summary>
        /// Set by Enter from OpenScreenTrack. Exit passes it to CloseScreenTrack and then resets it
        /// to Invalid.
        /// </summary>
        private Utils.Id<TrackPoint> m_trackId = Utils.Id<TrackPoint>.Invalid;

        /// <summary>
        /// Non-null only while Init runs the onInit listeners; UIScreenChild.ScreenInit reads it
        /// then to learn its owning screen.
        /// </summary>
        public static UIScreen CurrentUIScreen = null;

        /// <summary>
        /// Filled once in Awake. GetComponentsInChildren skips inactive children by default, and
        /// components added later are not picked up.
        /// </summary>
        private UITweenedScreenComponent[] m_elements;

        /// <summary>
        /// Awake overwrites the serialized m_showBackButton from this value: Invalid hides the back
        /// button, and any other value shows it.
        /// </summary>
        public EScreenID m_previousScreen;

        #region MEMBER ACCESSORS


        #region Tween Delegates/Events

        public List<EventDelegate> onInit = new List<EventDelegate>();
        public List<EventDelegate> onDestroy = new List<EventDelegate>();
        public List<EventDelegate> onEnter = new List<EventDelegate>();
        public List<EventDelegate> onSetup = new List<EventDelegate>();
        public List<EventDelegate> onExit = new List<EventDelegate>();
        public List<EventDelegate> onPrepareActivate = new List<EventDelegate>();
        public List<EventDelegate> onActivate = new List<EventDelegate>();
        public List<EventDelegate> onDeActivate = new List<EventDelegate>();
        public List<EventDelegate> onGainFocus = new List<EventDelegate>();
        public List<EventDelegate> onLooseFocus = new List<EventDelegate>();
        public List<EventDelegate> onScreenDeActivated = new List<EventDelegate>();

        #endregion // Tween Delegates/Events

        public bool IsActivated { get; private set; }

        public bool IsEntered { get; private set; }

        public CameraMenuManager.EType CameraPosition
        {
            get { return m_cameraPosition; }
            set { m_cameraPosition = value; }
        }

        public BBTargetedTween InTweener
        {
            get { return m_in; }
        }

        public BBTargetedTween OutTweener
        {
            get { return m_out; }
        }

        public bool ShowTutorial
        {
            get { return m_showTutorial; }
        }

        public string Name
        {
            // The enum member's name, which is used as the screen name in tracking calls.
            get { return m_id.ToString(); }
        }

        public bool Modal
        {
            get { return m_modal; }
            protected set { m_modal = value; }
        }

        public virtual bool Active
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public EScreenID ScreenId
        {
            get { return m_id; }
        }

        #endregion

        #endregion

        #region Operations


        #region MonoBehaviour

        private void Awake()
        {
            m_elements = GetComponentsInChildren<UITweenedScreenComponent>();
            m_showBackButton = (m_previousScreen != EScreenID.Invalid);
            OnScreenAwoken();
        }

        protected virtual void OnScreenAwoken()
        {
            if (InTweener)
                InTweener.enabled = false;

            if (OutTweener)
                OutTweener.enabled = false;

            gameObject.AddComponentIfNotExist<UICameraUser>();
        }

        void Start()
        {
            // If the screen manager is not initialized yet, Enter does nothing and IsEntered stays
            // false.
            Enter();
        }

        private void OnDisable()
        {
            OnScreenDisabled();
        }

        protected virtual void OnScreenDisabled()
        {
            if (m_activatedObject)
                m_activatedObject.SetActive(true);
        }

        public virtual bool CanDeactivate()
        {
            return true;
        }

        #endregion // MonoBehaviour

        public virtual void Init()
        {
            // CurrentUIScreen is cleared again after the listeners run, so it only identifies this
            // screen during the call.
            CurrentUIScreen = this;
            EventDelegate.Execute(onInit);
            CurrentUIScreen = null;
        }

        public void Enter()
        {
            if (UIScreenManager.Instance.IsInitialized)
            {

                if (UIScreenManager.Instance.SceneData != null && UIScreenManager.Instance.SceneData.BackButton != null)
                {
                    UIScreenManager.Instance.SceneData.BackButton.UpdateBackButtonVisibility();
                }

                m_trackId = TrackingManager.OpenScreenTrack(Name, true);

                // Order matters here: onEnter listeners run before the subclass's DoEnter, and
                // onSetup listeners run after it, so onSetup sees whatever DoEnter prepared.
                EventDelegate.Execute(onEnter);
                DoEnter();
                EventDelegate.Execute(onSetup);

                IsEntered = true;

                UpdateAssassinContainer();
            }
        }

        public void Exit()
        {
            if (m_activatedObject)
            {
                m_activatedObject.SetActive(false);
            }

            TrackingManager.CloseScreenTrack(m_trackId, Name, true);
            m_trackId = Utils.Id<TrackPoint>.Invalid;

            EventDelegate.Execute(onExit);
            DoExit();
            IsEntered = false;
        }

        public void UpdateAssassinContainer()
        {
            // Modal screens leave the container as it is, so it keeps the state set by the screen
            // underneath.
            if (!m_modal && UIScreenManager.Instance.SceneData != null)
            {
                if (m_showAssassinInfoBox)
                {
                    UIScreenManager.Instance.SceneData.AssassinContainer.Show();
                }
                else
                {
                    UIScreenManager.Instance.SceneData.AssassinContainer.Hide();
                }
            }
        }

        public void PrepareActivate()
        {
            EventDelegate.Execute(onPrepareActivate);
        }

        public void Activate()
        {
            // The camera moves only when this screen names a position other than None and the
            // environment bridge is initialized with a camera manager. Otherwise the camera keeps
            // its current position.
            if(m_cameraPosition != CameraMenuManager.EType.None && BehaviourSingleton<EnvironmentBridgeMain>.IsInitialized 
                && null != BehaviourSingleton<EnvironmentBridgeMain>.Instance.CameraMenuManager ) 
            {
                BehaviourSingleton<EnvironmentBridgeMain>.Instance.CameraMenuManager.Current = m_cameraPosition;
            }
             
            

            // IsActivated is set before the listeners run, so they already see the screen as
            // active.
            IsActivated = true;
            EventDelegate.Execute(onActivate);
            DoActivate();
        }

        public void DeActivate()
        {
            // IsActivated is cleared before the listeners and DoDeActivate run, so they already
            // see the screen as inactive.
            IsActivated = false;
            EventDelegate.Execute(onDeActivate);
            DoDeActivate();
            if (gameObject.activeInHierarchy)
                StartCoroutine(co_DeActivateScreen());
            else
                EventDelegate.Execute(onScreenDeActivated); //We need to take into account if the screen is disabled. We can't start a coroutine in a disabled
        }                                                   // screen, so we just skip the 'waiting' part.

        public void GainFocus()
        {
            EventDelegate.Execute(onGainFocus);
            DoGainFocus();
        }

        public void LooseFocus(UIScreen _old, UIScreen _new)
        {
            EventDelegate.Execute(onLooseFocus);
            DoLooseFocus();
        }

        public GameObject GetActivatedObject()
        {
            return m_activatedObject;
        }

        /// <summary>
        /// Listeners in onDestroy run before the lists are cleared, and OnDestroyScreen runs last
        /// for subclass cleanup.
        /// </summary>
        private void OnDestroy()
        {
            IsEntered = false;
            EventDelegate.Execute(onDestroy);
            ClearListeners();
            OnDestroyScreen();
        }

        /// <summary>
        /// Delays onScreenDeActivated, one end-of-frame at a time, until every OnScreenDeActivate
        /// element reports it can deactivate. With no such element, the event fires in the same
        /// frame StartCoroutine is called.
        /// </summary>
        private IEnumerator co_DeActivateScreen()
        {
            var waitForFrame = new WaitForEndOfFrame();
            while (true)
            {
                for (int i = 0; i < m_elements.Length; ++i)
                {
                    // Elements are checked in array order, and each one is waited on until it can
                    // deactivate; an element not in the OnScreenDeActivate phase is passed without
                    // waiting. For example, with one such element that becomes ready after two
                    // frames, the event fires after two end-of-frame waits. An element already
                    // passed is not checked again, and the outer loop runs only once because of
                    // the break.
                    while ((m_elements[i].Phase == UITweenedScreenComponent.ETriggerPhase.OnScreenDeActivate) && !m_elements[i].CanDeactivate)
                    {
                        yield return waitForFrame;
                    }
                }
                break;
            }

            EventDelegate.Execute(onScreenDeActivated);
        }

        #region Protected Helpers

        /// <summary>
        /// Empties the lifecycle listener lists named below, after onDestroy has run.
        /// </summary>
        private void ClearListeners()
        {
            onDestroy.Clear();
            onInit.Clear();
            onEnter.Clear();
            onExit.Clear();
            onActivate.Clear();
            onDeActivate.Clear();
            onGainFocus.Clear();
            onLooseFocus.Clear();
            onScreenDeActivated.Clear();
        }

        /// <summary>
        /// Empty hooks that subclasses override. Each runs after its matching listener list, except
        /// OnDestroyScreen, which runs after the lists are cleared.
        /// </summary>
        protected virtual void DoEnter(){}
        protected virtual void DoExit(){}
        protected virtual void DoActivate(){}
        protected virtual void DoDeActivate(){}
        protected virtual void DoGainFocus(){}
        protected virtual void DoLooseFocus(){}
        protected virtual void OnDestroyScreen(){}

        #endregion // Protected Helpers

        #endregion //Operations
    }
}
