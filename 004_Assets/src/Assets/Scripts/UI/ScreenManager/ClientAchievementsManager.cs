using System;

namespace Assets.Scripts.UI.ScreenManager
{
	/// <summary>
	/// The platform's games service (sign-in and achievements): unavailable on this host, so the player is never
	/// signed in and the sign-in and sign-out callbacks never fire.
	/// </summary>
	public class ClientAchievementsManager
	{
		public static event Action ClientAchievementSignInCallback;
		public static event Action ClientAchievementSignOutCallback;

		/// <summary>
		/// _gameObjectName: where the native service would answer (OnNativeGGPServicesCallback).
		/// </summary>
		public ClientAchievementsManager(string _gameObjectName)
		{
		}

		public static bool IsGooglePlayAvailable()
		{
			return false;
		}

		public static bool IsSignedIn()
		{
			return false;
		}

		public static void SignIn()
		{
		}

		public static void SignOut()
		{
		}

		public static void ShowAchievements()
		{
		}

		public static void ResetAllAchievements()
		{
		}

		public void OnNativeGGPServicesCallback(string _jsonMessage)
		{
		}
	}
}
