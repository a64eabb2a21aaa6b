// Stands in for the game's Java plug-in com.acid.plugins.nativetools.NativeTools (reached through AndroidJavaObject): a device with no advertising id, carrier or store account.
using System.Globalization;
using System.IO;
using UnityEngine;

namespace com.acid.plugins.nativetools
{
	public class NativeTools
	{
		/// <summary>
		/// The host's folders are the app's storage, so storage is granted.
		/// </summary>
		public bool _HaveStoragePermission()
		{
			return true;
		}

		public bool _ShouldShowRequestStoragePermissionRationale()
		{
			return false;
		}

		public void _RequestStoragePermission()
		{
			com.unity3d.player.UnityPlayer.UnitySendMessage("__Main", "OnNativeStoragePermissionResponse", "granted");
		}

		public void _OpenAppInDeviceSettings()
		{
		}

		public static void _ShowPrivacyPolicyOnAndroidTv(string url)
		{
		}

		public static int _GetVirtualKeyboardHeight()
		{
			return 0;
		}

		public static int _DaysFromInstallation()
		{
			return 0;
		}

		public static string _GetAdvertisingID()
		{
			return string.Empty;
		}

		/// <summary>
		/// Ad tracking is refused.
		/// </summary>
		public static bool _IsLimitAdTrackingEnabled()
		{
			return true;
		}

		public static string _GetBundleIdentifier()
		{
			return string.Empty;
		}

		public static string _GetBundleVersion()
		{
			return Application.version;
		}

		public static string _GetDataCarrierName()
		{
			return string.Empty;
		}

		/// <summary>
		/// The host's language in Java's form, e.g. "en_US"; empty for the invariant culture.
		/// </summary>
		public static string _GetDeviceLanguage()
		{
			return CultureInfo.CurrentUICulture.Name.Replace('-', '_');
		}

		public static string _GetNetworkType()
		{
			return string.Empty;
		}

		public static string _GetUserCountry()
		{
			return string.Empty;
		}

		public static void _CopyToClipboard(string text)
		{
		}

		public static long _GetAvailableSpace()
		{
			return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Application.persistentDataPath))).AvailableFreeSpace;
		}

		public static void _DisplayAlertMessage(string title, string message)
		{
			Debug.Log(title + ": " + message);
		}
	}
}
