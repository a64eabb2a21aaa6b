/*
 * Restarts a particle effect each time this component is enabled and hides it on disable. Awake
 * stops it first, so nothing plays before the first enable. OnEnable moves the particles to the
 * optional marker, toggles their GameObject off and on, then plays them, including children when
 * m_includeChildren is set.
 */
using Assets.Scripts.UI.Animations;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.Animations.ValueObservers
{
    public class UIEffectTriggerObserver : IAnimationObserver
    {
        [SerializeField] [CheckAssigned] 
        private ParticleSystem m_particleSystem;

        [SerializeField] [CheckAssigned] 
        private bool m_includeChildren;

        [SerializeField] [CheckAssigned(NullAllowed = true)]
        private GameObject m_positionMarker;

        void Awake()
        {
            m_particleSystem.Stop(m_includeChildren);
        }

        void OnEnable()
        {
            if (m_positionMarker != null)
            {
                m_particleSystem.transform.position = m_positionMarker.transform.position;
            }
            m_particleSystem.gameObject.SetActive(false);
            m_particleSystem.gameObject.SetActive(true);
            m_particleSystem.Play(m_includeChildren);
        }

        private void OnDisable()
        {
            // This also turns the component off, so reactivating its GameObject alone will not
            // call OnEnable again until enabled is set back to true.
            enabled = false;
            m_particleSystem.gameObject.SetActive(false);
        }
    }
}
