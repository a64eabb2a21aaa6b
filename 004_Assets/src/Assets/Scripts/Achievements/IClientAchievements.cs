/*
 * Contract for an achievements and leaderboards client: setup with an optional object name,
 * sign-in, display, reset, progress and score updates, and a JSON string callback.
 */
using UnityEngine;

namespace Assets.Scripts.Achievements
{
	public interface IClientAchievements
	{
		void Init ( string _gameObjectName = "" );
		bool IsSignedIn ();
		void SignIn ();
		void SignOut ();

		void ShowAchievements ();
		void ShowLeaderBoards ();
		void ResetAllAchievements ();
		void UpdateAchievementProgressPoints ( string _thirdPartyAchievementId, double _currentProgress );
		void UpdateLeaderboardProgressScore ( string _leaderboardId, long _score );
		void OnNativeGGPServicesCallback ( string _jsonMessage );
	}

}
