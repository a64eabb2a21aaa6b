using System;
using Assets.Scripts.UI.State;
using SolraDor.Utils;

namespace Assets.Scripts.Achievements
{
	/// <summary>
	/// Passes the profile's achievement updates on to the achievement screens and badges.
	/// </summary>
	public class AchievementsManager
	{
		public event Action AchievementDataUpdated;

		public void InitEvents()
		{
			EventDelegate.Add( Singleton<StateManager>.Instance.ProfileManager.onAchievementUpdate, OnAchievementUpdate );
		}

		private void OnAchievementUpdate()
		{
			if ( AchievementDataUpdated != null )
				AchievementDataUpdated();
		}
	}
}
