using AcierProtocol;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.MissionScreen.EarthPins
{
	/// <summary>
	/// The action buttons under the mission lists and details (start, refresh, back): each gets
	/// its text, whether it takes taps and, where it costs something, the currency it shows.
	/// </summary>
	public class UIMissionActionButtonBar : MonoBehaviour
	{
		public enum EButtonType
		{
			Primary,
			Secondary
		}

		[SerializeField]
		private UIExtendedButton m_primaryButton;
		[SerializeField]
		private UIExtendedButton m_secondaryButton;

		public bool IsUpdating { get; set; }

		public UIExtendedButton GetButtonByType(EButtonType _type)
		{
			return _type == EButtonType.Primary ? m_primaryButton : m_secondaryButton;
		}

		public void SetupButton(EButtonType _type, StringId _text, bool _enabled, EResourceType? _resource = null)
		{
			UIExtendedButton button = GetButtonByType(_type);
			button.gameObject.SetActive(true);
			button.SetLabel(_text);
			button.isEnabled = _enabled;
			UIButtonLabelHandler labelHandler = button.GetComponent<UIButtonLabelHandler>();
			if (labelHandler != null)
			{
				labelHandler.ShowResource = _resource.HasValue;
				if (_resource.HasValue)
				{
					labelHandler.ResourceType = _resource.Value;
				}
			}
		}

		public void ChangeButtonVisibility(EButtonType _type, bool _visible)
		{
			GetButtonByType(_type).gameObject.SetActive(_visible);
		}
	}
}
