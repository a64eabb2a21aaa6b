/*
 * Reports whether an account service is available and linked, reading the linked user id from
 * PlayerPrefs. Unless OverrideIsUplayAvailable is set, availability is always false and linking
 * compares the stored id with the current profile's hash.
 */
using Assets.Scripts.UI.State;
using UnityEngine;
using SolraDor.Utils;

namespace Assets.Scripts.VallaraPlayground
{
	public class VallaraPlaygroundManager
	{
		public static bool OverrideIsUplayAvailable { get; set; }

		public static bool IsEnabledForTesting { get; set; }

		public static bool IsLinkedToProfileForTesting { get; set; }

		public static bool IsUplayAvailable
		{
			get
			{
				// With the override on, both checks return the testing flags instead of real
				// state.
				if (OverrideIsUplayAvailable)
				{
					return IsEnabledForTesting;
				}
				return false;
			}
		}

		public static bool IsProfileLinkedToUplay
		{
			get
			{
				if (OverrideIsUplayAvailable)
				{
					return IsLinkedToProfileForTesting;
				}
				AcierProtocol.UserProfile profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
				string linkedGameUserId = LinkedGameUserId;
				// A missing profile gives a null hash.
				string userIdHash = profile?.userIdHash;
				return linkedGameUserId != null && linkedGameUserId == userIdHash;
			}
		}

		public static string LinkedGameUserId
		{
			get
			{
				// Getter and setter share this PlayerPrefs key, so a stored id persists across
				// sessions.
				return PlayerPrefs.GetString("LinkedUplayGameUserId", string.Empty);
			}
			set
			{
				PlayerPrefs.SetString("LinkedUplayGameUserId", value);
			}
		}
	}
}
