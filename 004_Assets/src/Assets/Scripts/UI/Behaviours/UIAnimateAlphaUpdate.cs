using UnityEngine;

namespace Assets.Scripts.UI.Behaviours
{
    using Animation = UnityEngine.Animation;
    /// <summary>
    /// Copies AnimatedAlpha, which the animation drives, onto the UIRect. This happens every frame
    /// in edit mode and at runtime while the animation plays.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(UIRect))]
    public class UIAnimateAlphaUpdate : MonoBehaviour
    {
        [SerializeField]
        private Animation m_animation;

        [Range(0, 1)]
        public float AnimatedAlpha = 1;
        private bool m_hasAnimationStarted;
        private UIRect m_rectToAnimate;

        private UIRect RectToAnimate
        {
            get
            {
                if (m_rectToAnimate == null)
                {
                    m_rectToAnimate = GetComponent<UIRect>();
                }

                return m_rectToAnimate;
            }
        }

        private void OnEnable()
        {
            // Each enable waits for a fresh play before writing alpha again.
            m_hasAnimationStarted = false;
        }

        private void Update()
        {
            if (!Application.isPlaying || m_animation.isPlaying || m_hasAnimationStarted)
            {
                if (!m_hasAnimationStarted)
                {
                    //Workaround to make OnScreenMessages work
                    //The OnScreenMessage component is in charge to start the animation after a delay
                    //but the Awake and OnEnable functions are executed even if the comonent is disabled
                    //which leads to an early start of the animation
                    m_animation.Sample();
                }

                // After the animation stops, one more frame still writes its final alpha, and then
                // writing stops.
                m_hasAnimationStarted = m_animation.isPlaying;
                RectToAnimate.alpha = AnimatedAlpha;
            }
        }
    }
}
