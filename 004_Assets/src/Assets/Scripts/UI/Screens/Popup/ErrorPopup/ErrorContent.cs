/*
 * Popup content for the error-message type that shows the given description text in a single
 * label.
 */
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using AcierProtocol;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.Popup.ErrorPopup
{
	public class ErrorContent : PopUpContentView<ErrorContent.ErrorData>
	{
		public class ErrorData : PopUpContentData
		{
			public string Description;

			public override UIPopup.EContentType Type
			{
				get { return UIPopup.EContentType.ErrorMessage; }
			}
		}

		[SerializeField]
		private UIExtendedLabel m_label;

		/// <summary>
		/// The description is assigned as plain text, with no localization lookup.
		/// </summary>
		protected override void Render(ErrorData _data)
		{
			m_label.text = _data.Description;
		}

		void Awake()
		{
		}
	}
}
