/*
 * Shows the player's score and rank in two aligned columns inside a main alignment box.
 * AlignDetails repositions both columns and repositions the main box only after both have reported
 * back. OnPlayerNoRank replaces the rank with a dash.
 */
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Rankings
{
	public class UIRankShortDetailsView : UIViewPresenterBase
	{
		#region Unity Members

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_scoreValue;

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_playerRank;

		[SerializeField]
		[CheckAssigned]
		private UIAlignmentBox m_mainAlignmentBox;

		[SerializeField]
		[CheckAssigned]
		private UIAlignmentBox m_titleColumn;

		[SerializeField]
		[CheckAssigned]
		private UIAlignmentBox m_valueColumn;
		#endregion

		/// <summary>
		/// Number of column repositions still pending in the current AlignDetails round.
		/// </summary>
		private int m_waitForAlignmentCounter;

		public long ScoreValue
		{
			set
			{
				m_scoreValue.SetNumber(value);
			}
		}

		public int PlayerRank
		{
			set
			{
				m_playerRank.SetNumber(value);
			}
		}

		public void AlignDetails()
		{
			// Both increments and both one-shot registrations happen before either Reposition
			// call. If the first column fires its callback synchronously, the counter then drops
			// from 2 to 1, not 0, so the main box waits for the second column. Each callback
			// removes itself after firing, because the final argument marks it one-shot.
			m_waitForAlignmentCounter = 0;
			m_waitForAlignmentCounter++;
			EventDelegate.Add(m_titleColumn.OnReposition, OnAlignColumns, true);
			m_waitForAlignmentCounter++;
			EventDelegate.Add(m_valueColumn.OnReposition, OnAlignColumns, true);
			m_titleColumn.Reposition();
			m_valueColumn.Reposition();
		}

		private void OnAlignColumns()
		{
			m_waitForAlignmentCounter--;
			// The check is <= 0 rather than == 0, so an extra callback arriving later still
			// triggers a reposition instead of being skipped.
			if (m_waitForAlignmentCounter <= 0)
			{
				m_mainAlignmentBox.Reposition();
			}
		}

		public void OnPlayerNoRank()
		{
			m_playerRank.text = "-";
		}
	}
}
