/*
 * Mirrors a button's delay progress onto a sprite fill. Awake takes the UIExtendedButton on this
 * object, falling back to a UIButtonProxy's Button. The handler is subscribed to OnDelayUpdate
 * only while enabled, and writes the normalized value into m_sprite.fillAmount.
 */
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours.Buttons
{
	public class UIDelayedButtonDisplay : MonoBehaviour
	{
		#region Private Fields

		[SerializeField]
		private UISprite m_sprite;

		private UIExtendedButton m_button;

		#endregion

		#region Unity Callbacks

		private void Awake()
		{
			m_button = GetComponent<UIExtendedButton>();
			if (m_button == null)
			{
				UIButtonProxy proxy = GetComponent<UIButtonProxy>();
				if (proxy != null)
				{
					m_button = proxy.Button;
				}
			}
		}

		private void OnEnable()
		{
			if (m_button != null)
			{
				m_button.OnDelayUpdate += OnDelayUpdate;
			}
		}

		private void OnDisable()
		{
			if (m_button != null)
			{
				m_button.OnDelayUpdate -= OnDelayUpdate;
			}
		}

		#endregion

		#region Event Handling

		private void OnDelayUpdate(float _total, float _normalized)
		{
			m_sprite.fillAmount = _normalized;
		}

		#endregion
	}
}
