/*
 * Shows a shop product tag: a localized label, an icon and a background sprite. Show and Hide
 * toggle this component's own GameObject, while changes to the label or icon flag the alignment
 * box for relayout.
 */
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Shop
{
	public class UIShopProductLabelView : UIViewPresenterBase
	{
		#region Unity Members
		
		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_label;
		
		[SerializeField]
		[CheckAssigned]
		private UISprite m_icon;
		
		[SerializeField]
		[CheckAssigned]
		private UISprite m_background;
		
		[SerializeField]
		[CheckAssigned]
		private UIAlignmentBox m_alignmentBox;

		#endregion

		public override void Show()
		{
			base.Show();
			// Activates this component's GameObject, not ViewRoot, after the base call, which is
			// empty in UIViewPresenterBase.
			gameObject.SetActive(true);
		}

		public override void Hide()
		{
			base.Hide();
			gameObject.SetActive(false);
		}

		public StringId ProductLocaKey
		{
			set
			{
				// Text comes from the localization key, not a literal string. Its width may
				// change, so the alignment box is flagged.
				m_label.SetLocalizationKey(value);
				m_alignmentBox.RepositionNow = true;
			}
		}
		
		public string Icon
		{
			set
			{
				m_icon.spriteName = value;
				m_icon.MakePixelPerfect();
				m_alignmentBox.RepositionNow = true;
			}
		}
		
		public string Background
		{
			set
			{
				// Only the sprite name changes here; the background is not part of the aligned
				// group, so no reposition is requested.
				m_background.spriteName = value;
			}
		}
	}
}
