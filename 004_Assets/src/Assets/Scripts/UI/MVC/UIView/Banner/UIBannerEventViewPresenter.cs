/*
 * Event banner view. Write-only properties set the texts and colors of the name, description,
 * timer and timer title. Show and Hide toggle only the main container's GameObject. CanTap
 * switches the tap collider. A pressed tween can be reset or played in either direction. NGUI
 * press and drag-start messages are forwarded to the banner controller.
 */
using Assets.Scripts.UI.MVC.Controllers.Banner;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Banner
{
    public class UIBannerEventViewPresenter : UIViewPresenterBase
    {
        [CheckAssigned]  [SerializeField] private UIWidget                     m_mainContainer;
        [CheckAssigned]  [SerializeField] private UIExtendedLabel             m_eventname;
        [CheckAssigned]  [SerializeField]  private UIExtendedLabel             m_description;
        [CheckAssigned]  [SerializeField]  private UIExtendedLabel             m_timer;
        [CheckAssigned]  [SerializeField] private UIExtendedLabel             m_timerTitle;
        [CheckAssigned]  [SerializeField] private UITexture                   m_backgroundTexture;
        [CheckAssigned]  [SerializeField] private UIEventBannerTexture        m_imageTexture;
        [CheckAssigned]  [SerializeField] private BoxCollider                 m_tapCollider;
        [CheckAssigned]  [SerializeField] private BBTargetedTween              m_pressedTween;
        [CheckAssigned]  [SerializeField] private UIBannerEventController     m_controller;

        public override void Show()
        {
            // Only the main container is activated; this component's own GameObject is left as it
            // is.
            m_mainContainer.gameObject.SetActive(true);
        }

        public override void Hide()
        {
            m_mainContainer.gameObject.SetActive(false);
        }

        public string EventName
        {
            set { m_eventname.text = value; }
        }

        public Color EventNameColor
        {
            set { m_eventname.color = value; }
        }

        public string Description
        {
            set { m_description.text = value; }
        }

        public Color DescriptionColor
        {
            set { m_description.color = value; }
        }

        public string Timer
        {
            set { m_timer.text = value; }
        }

        public Color TimerColor
        {
            set { m_timer.color = value; }
        }

        public string TimerTitle
        {
            set {m_timerTitle.text = value; }
        }

        public Color TimerTitleColor
        {
            set { m_timerTitle.color = value; }
        }

        public bool CanTap
        {
            get { return m_tapCollider.enabled; }
            // Turning the collider off stops NGUI from hitting the banner, so the OnPress and
            // OnDragStart forwarding below stops firing.
            set { m_tapCollider.enabled = value; }
        }

        public UITexture BackgroundTexture
        {
            get { return m_backgroundTexture; }
        }

        public UIEventBannerTexture ImageItemTexture
        {
            get { return m_imageTexture; }
        }

        public void StartTweenPlayForward()
        {
            // Plays the pressed feedback tween toward its pressed state.
            m_pressedTween.StartTweenPlayForward();
        }

        public void SetTweenToBeginning()
        {
            // Snaps the pressed tween back to its start with no animation.
            m_pressedTween.SetTweenToBeginning();
        }

        public void StartTweenPlayReverse()
        {
            m_pressedTween.StartTweenPlayReverse();
        }

        protected override void OnAwakeUnity()
        {
            base.OnAwakeUnity();
        }

        // ReSharper disable once UnusedMember.Local - Because, its attached via prefab.
        private void OnPress(bool _pressed)
        {
            // NGUI sends true when the press begins and false when it is released.
            m_controller.OnPress(_pressed);
        }

        private void OnDragStart()
        {
            // Drag starts are also passed to the controller, along with the press events.
            m_controller.OnDragStart();
        }
    }
}
