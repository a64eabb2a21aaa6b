using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.ShopScreen
{
	/// <summary>
	/// A click on this widget scrolls the list it sits in (FocusChildInScrollView) to it.
	/// </summary>
	public class UIFocusOnClick : MonoBehaviour
	{
		public UIFocusChildInScrollView FocusChildInScrollView { get; set; }

		private void OnClick()
		{
			if (FocusChildInScrollView != null)
			{
				FocusChildInScrollView.FocusOn(transform);
			}
		}
	}
}
