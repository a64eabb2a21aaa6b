/*
 * Thin view over a wrapping list of rank entries. It exposes the wrap content and an anchor
 * target, passes item counts to the wrapper, and resets the wrapper's scroll view to its start
 * position.
 */
using Assets.Scripts.UI.Interaction;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Rankings
{
	public class UIRankEntriesWrapperView : UIViewPresenterBase
	{
		#region Unity Members

		[SerializeField] [CheckAssigned] 
		private UIExtendedWrapContent m_wrapperContainer;

		[SerializeField]
		[CheckAssigned]
		private UIRect m_anchorTarget;
		#endregion

		public UIExtendedWrapContent Wrapper { get { return m_wrapperContainer; } }

		public UIRect AnchorTarget { get { return m_anchorTarget; } }

		public void SetItemCount(int _itemCount)
		{
			// Writes straight to the wrapper's ItemCount; how the wrapper reacts is up to that
			// component.
			Wrapper.ItemCount = _itemCount;
		}

		public void ResetPosition()
		{
			Wrapper.WrapScrollView.ResetPosition();
		}
	}
}
