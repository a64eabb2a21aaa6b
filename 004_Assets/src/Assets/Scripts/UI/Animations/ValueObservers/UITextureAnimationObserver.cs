/*
 * Activates the referenced texture offset animation and starts its effect when enabled, and
 * deactivates that animation's GameObject when disabled.
 */
using Assets.Scripts.UI.Utils.Development;
using Assets.UI.Debriefing;
using UnityEngine;

namespace Assets.Scripts.UI.Animations.ValueObservers
{
    public class UITextureAnimationObserver : IAnimationObserver
    {
        [SerializeField]
        [CheckAssigned]
        private TextureOffsetAnimation m_animation;

        void Awake()
        {
        }

        void OnEnable()
        {
            m_animation.gameObject.SetActive(true);
            m_animation.ActivateEffect();
        }

        void OnDisable()
        {
            m_animation.gameObject.SetActive(false);
        }
    }
}
