/*
 * Renders a ranking header: a title, a score type name and a score icon that share one alignment
 * box. Any change to the name or the icon flags that box for relayout, and SetColor tints all
 * three widgets.
 */
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Rankings
{
	public class UIRankHeaderView : UIViewPresenterBase
	{
		#region Unity Members

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_title;

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_scoreTypeName;
		
		[SerializeField]
		[CheckAssigned]
		private UISprite m_scoreIcon;

		[SerializeField]
		[CheckAssigned]
		private UIAlignmentBox m_scoreAlignmentBox;

		#endregion

		public void SetTitle(string _name)
		{
			m_title.text = _name;
		}

		/// <summary>
		/// The new text can change the label's width, so the shared alignment box is flagged
		/// afterwards.
		/// </summary>
		public void SetScoreTypeName(string _typeName)
		{
			m_scoreTypeName.text = _typeName;
			m_scoreAlignmentBox.RepositionNow = true;
		}

		/// <summary>
		/// MakePixelPerfect resizes the sprite to its native size, which can change its width; that
		/// is why realignment is requested afterwards.
		/// </summary>
		public void SetScoreIcon(string _spriteName)
		{
			m_scoreIcon.spriteName = _spriteName;
			m_scoreIcon.MakePixelPerfect();
			m_scoreAlignmentBox.RepositionNow = true;
		}

		public void SetColor(Color _selectedTextColor)
		{
			m_title.color = _selectedTextColor;
			m_scoreTypeName.color = _selectedTextColor;
			m_scoreIcon.color = _selectedTextColor;
		}
	}
}
