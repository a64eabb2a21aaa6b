/*
 * Drives a button's glow sprites from its UIExtendedButton. The sprites show unless the button is
 * Disabled or Pressed, and they take the GlowColor of the ButtonConfiguration that matches the
 * button's Type. Handlers are subscribed only while enabled, and OnEnable applies the current
 * state at once.
 */
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours.Buttons
{
	[RequireComponent(typeof(UIExtendedButton))]
	public class UIButtonGlow : MonoBehaviour
	{
		[SerializeField] private UISprite[] m_glowSprites;

		private UIExtendedButton m_button;

		private void Awake()
		{
			// A missing serialized array becomes empty, so the loops below need no null checks.
			if(m_glowSprites == null)
			{
				m_glowSprites = new UISprite[0];
			}

			m_button = GetComponent<UIExtendedButton>();

			for(var i = 0; i < m_glowSprites.Length; i++)
			{
				m_glowSprites[i].enabled = true;
			}
		}

		private void OnEnable()
		{
			EventDelegate.Add(m_button.onStateChange, OnStateChange);
			EventDelegate.Add(m_button.onVisualsUpdated, OnVisualsUpdated);
			EventDelegate.Add(m_button.onTypeChange, OnTypeChange);
			OnStateChange();
		}

		private void OnDisable()
		{
			EventDelegate.Remove(m_button.onStateChange, OnStateChange);
			EventDelegate.Remove(m_button.onVisualsUpdated, OnVisualsUpdated);
			EventDelegate.Remove(m_button.onTypeChange, OnTypeChange);
		}

		private void OnTypeChange()
		{
			UpdateColors();
		}

		private void OnVisualsUpdated()
		{
			for(var i = 0; i < m_glowSprites.Length; i++)
			{
				// Invalidated before recoloring so the sprites pick up the button's new visuals.
				m_glowSprites[i].Invalidate(true);
			}

			UpdateColors();
		}

		private void OnStateChange()
		{
			for(var i = 0; i < m_glowSprites.Length; i++)
			{
				m_glowSprites[i].enabled = (m_button.state != UIButtonColor.State.Disabled) && !(m_button.state == UIButtonColor.State.Pressed);
			}
			UpdateColors();
		}

		private void UpdateColors()
		{
			ButtonConfiguration configuration;
			// When no configuration exists for the button type, the sprites keep their current
			// color.
			if (Utils.UIDataMapper.ButtonConfigurations.TryGetValue((int) m_button.Type, out configuration))
			{
				for(var i = 0; i < m_glowSprites.Length; i++)
				{
					m_glowSprites[i].color = configuration.GlowColor;
					m_glowSprites[i].Invalidate(true);
				}
			}
		}
	}
}
