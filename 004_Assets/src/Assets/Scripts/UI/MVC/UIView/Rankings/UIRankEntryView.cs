/*
 * Displays one row of a ranking list: rank, player name, score and an optional relation icon. All
 * four widgets share one colour set by SetColor. Show and Hide toggle the ViewRoot object instead
 * of the base class's empty implementations.
 */
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Rankings
{
	public class UIRankEntryView : UIViewPresenterBase
	{
		#region Unity Members

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_rank;
		
		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_playerName;

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_score;

		[SerializeField]
		[CheckAssigned]
		private UISprite m_relationIcon;
		#endregion
		
		public void SetPosition(long _rank)
		{
			m_rank.text = LocalizationManager.Instance.GetInteger(_rank);
		}
		
		public void SetPlayerName(string _name)
		{
			m_playerName.text = _name;
		}
		
		public void SetScore(long _rank)
		{
			m_score.text = LocalizationManager.Instance.GetInteger(_rank);
		}

		/// <summary>
		/// A null or empty name hides the icon. Otherwise the sprite is assigned and sized to its
		/// native pixels. Update is called in both cases so the sprite refreshes right away.
		/// </summary>
		public void SetRelationIcon(string _icon)
		{
			bool iconSet = !string.IsNullOrEmpty(_icon);
			m_relationIcon.gameObject.SetActive(iconSet);
			if (iconSet)
			{
				m_relationIcon.spriteName = _icon;
				m_relationIcon.MakePixelPerfect();
			}
			m_relationIcon.Update();
		}

		public void SetColor(Color _color)
		{
			m_rank.color = _color;
			m_playerName.color = _color;
			m_score.color = _color;
			m_relationIcon.color = _color;
		}

		public override void Show()
		{
			// Relies on ViewRoot, which the base class resolves in Awake, so calling this before
			// Awake runs may find no root.
			ViewRoot.gameObject.SetActive(true);
		}

		public override void Hide()
		{
			ViewRoot.gameObject.SetActive(false);
		}
	}
}
