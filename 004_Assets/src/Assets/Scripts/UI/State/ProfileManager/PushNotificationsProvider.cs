using AcierProtocol;

using UnityEngine;

namespace Assets.Scripts.UI.State.ProfileManager
{
	/// <summary>
	/// Push and local notifications: this host has no notification service, so nothing is registered or shown.
	/// </summary>
	public static class PushNotificationsProvider
	{
		public static void Init()
		{
		}

		public static void ScheduleLocalNotificationWithInterval(long _interval, string _title, string _alertBody, string _alertKey, EPushNotificationGroup _group)
		{
			Debug.Log("Local notification not available: " + _alertKey);
		}

		public static void ScheduleNotificationsForNewlyActivatedModule(string _assassinId, ModuleData _module)
		{
			Debug.Log("Module expiry notification not available: " + _assassinId);
		}
	}
}
