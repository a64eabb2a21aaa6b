/*
 * Modal loading overlay with a heading and subheading, shown through an alpha tween and a load-in
 * animation. LoadingOverlayConfiguration carries the two texts, and Configure applies them.
 * Activating the screen puts the tween and animation back at their start; entering plays the tween
 * to its end and starts the animation.
 */
namespace Assets.Scripts.UI.ScreenManager
{
    using Assets.Scripts.UI.Localization;
    using Assets.Scripts.UI.NGUIExtensions.Tweens;
    using Assets.Scripts.UI.Utils.Extensions;
    using UnityEngine;

    public class LoadingOverlayConfiguration
    {
        private static LoadingOverlayConfiguration m_default;
        public static LoadingOverlayConfiguration Default
        {
            get
            {
                // Built on first access and reused afterwards, so the localized texts are looked
                // up once.
                return m_default ?? (m_default = new LoadingOverlayConfiguration
                {
                    Heading = LocalizationManager.Instance.Get(StringId.COMMON_PLEASEWAIT),
                    SubHeading = LocalizationManager.Instance.Get(StringId.COMMON_LOADING)
                });
            }
        }

        public string Heading;
        public string SubHeading;
    }

    public class UILoadingOverlay : UIScreen
    {
        [SerializeField]
        private UIExtendedLabel m_heading;
        [SerializeField]
        private UIExtendedLabel m_subHeading;
        [SerializeField]
        private BBTweenAlpha m_mainTweenAlpha;
        [SerializeField]
        private Animation m_animator;

        private static readonly string s_loadInAnimation = "LoadingOverlayIn";

        public override void Init()
        {
            base.Init();

            OnScreenAwoken();

            // Marked modal; UIFlowHandler.Update also waits while a modal screen is current.
            Modal = true;

            // Puts the animation and alpha tween at their starting point so the overlay is not
            // shown mid-animation before it is entered.
            m_animator.SampleAnimation(0f, string.Empty);
            m_mainTweenAlpha.SetTweenToBeginning();
        }

        public override bool Active
        {
            get
            {
                return base.Active;
            }
            set
            {
                // The tween is reset on every change to Active, whether the screen is shown or
                // hidden.
                m_mainTweenAlpha.SetTweenToBeginning();
                base.Active = value;
            }
        }

        [ContextMenu("Execute")]
        public void Restart()
        {
            gameObject.SetActive(true);
            DoEnter();
        }

        private bool IsAnimationStillPlaying()
        {
            // Counts a state as playing only while its normalized time is strictly between 0 and
            // 1, so a state that has not started or has finished is ignored.
            foreach (AnimationState animState in m_animator)
            {
                if (animState.normalizedTime > 0 && animState.normalizedTime < 1)
                {
                    return true;
                }
            }

            return false;
        }

        protected override void DoActivate()
        {
            base.DoActivate();
            m_mainTweenAlpha.SetTweenToBeginning();
            m_animator.SampleAnimation(0f, string.Empty);
        }

        protected override void DoEnter()
        {
            // Shows the overlay and starts the load-in animation.
            base.DoEnter();
            m_mainTweenAlpha.SetTweenToEnd();
            m_animator.Play(s_loadInAnimation);
        }
       
        private void Update()
        {
            m_animator.UpdateAnimationSpeed(1f);
        }

        public void Configure(LoadingOverlayConfiguration _config)
        {
            m_heading.text = _config.Heading;
            m_subHeading.text = _config.SubHeading;
        }
    }
}
