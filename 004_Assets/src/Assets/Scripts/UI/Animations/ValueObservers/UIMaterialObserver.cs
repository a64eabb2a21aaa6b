/*
 * Shows the externally assigned Renderer while enabled and hides it on disable. Every frame it
 * pushes the serialized 0–1 colour channels into the renderer's material, so values animated on
 * these fields take effect live.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Animations.ValueObservers
{
    public sealed class UIMaterialObserver : IAnimationObserver
    {
        [Range(0.0f, 1f)]
        [SerializeField]
        private float m_r;

        [Range(0.0f, 1f)]
        [SerializeField]
        private float m_b;

        [Range(0.0f, 1f)]
        [SerializeField]
        private float m_g;

        [Range(0.0f, 1f)]
        [SerializeField]
        private float m_a;

        public MeshRenderer Renderer { private get; set; }

        void OnEnable()
        {
            if (Renderer != null)
            {
                Renderer.enabled = true;
            }
        }

        void OnDisable()
        {
            if (Renderer != null)
            {
                Renderer.enabled = false;
            }
        }

        void Update()
        {
            if (Renderer != null)
            {
                // Reading Renderer.material gives this renderer its own material instance, so
                // other renderers sharing the material are unaffected.
                Renderer.material.color = new Color(m_r, m_g, m_b, m_a);
            }
        }
    }
}
