/*
 * Plays the on or off dimming animation and copies the animated AnimatedAlphaValue into the shared
 * dimming background each frame. The renderer is shown only while the value is below 0.95, and its
 * _Darken float is updated only while the animation plays.
 */
using Assets.Scripts.UI.EnvironmentBridge;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours
{
	using Animation = UnityEngine.Animation;
	public class UIBackgroundDimmingBehaviour : MonoBehaviour
	{
		private const string k_animationOn = "BackgroundDimmingOn";
		private const string k_animationOff = "BackgroundDimmingOff";

		[SerializeField] private Animation m_animation;
		[SerializeField] private float AnimatedAlphaValue;

		private MeshRenderer m_renderer;

		public void SetDimming(bool _active)
		{
			if (m_renderer != null)
			{
				m_renderer.enabled = true;
				m_renderer.gameObject.SetActive(true);
			}

			string animToPlay = _active ? k_animationOn : k_animationOff;
			m_animation.Play(animToPlay);
		}

		void Update()
		{
			if (m_renderer == null)
			{
				// The renderer is looked up lazily until found; setting the value to 1 keeps the
				// background hidden until the animation lowers it.
				m_renderer = BehaviourSingleton<EnvironmentBridgeMain>.Instance.DimmingBackground.GetComponent<MeshRenderer>();
				AnimatedAlphaValue = 1;
			}

			if (m_renderer != null)
			{
				m_renderer.gameObject.SetActive(AnimatedAlphaValue < 0.95f);
			}

			if (!m_animation.isPlaying)
			{
				return;
			}

			if (m_renderer != null)
			{
				m_renderer.material.SetFloat("_Darken", AnimatedAlphaValue);
			}
		}
	}
}
