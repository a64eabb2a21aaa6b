/*
 * Presents a single header title label whose text is set through the write-only Title property.
 */
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Misc
{
	public class UIHeaderTitleViewPresenter : UIViewPresenterBase
	{
		#region Unity Members

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_titleText;

		#endregion

		public string Title { set { m_titleText.text = value; } }
	}
}
