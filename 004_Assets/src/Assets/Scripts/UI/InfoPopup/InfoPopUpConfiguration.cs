/*
 * Holds the plain settings that UIInfoPopup.Configure reads to fill a popup's heading, colors,
 * close button, content data and action buttons.
 */
using Assets.Scripts.UI.ScreenManager;
using UnityEngine;

namespace Assets.Scripts.UI.InfoPopup
{
	public sealed class InfoPopUpConfiguration
	{
		public delegate void CloseButtonPressHandler();

		public string Heading;
		public Color QualityColor;
		public Color FrameColor;
		public Color QualityTextColor;
		public bool ShowCloseButton;
		public InfoPopUpContentData Data;
		public PopUpButtonConfiguration[] Buttons;
		public CloseButtonPressHandler OnCloseButtonClicked;
	}
}
