// Stands in for the native licence service com.acid.plugins.licensecheck.LicenseCheck (reached through LicenseCheckIOS): it always refuses, and its unsigned answer goes to the server, which refuses it too.
using System.Collections.Generic;
using MiniJSON;

namespace com.acid.plugins.licensecheck
{
	public class LicenseCheck
	{
		public static void _CheckLicense(string gameObjectName)
		{
			com.unity3d.player.UnityPlayer.UnitySendMessage(gameObjectName, "OnNativeLicenseCheckResponse", Json.Serialize(new Dictionary<string, object>
			{
				{ "signedData", "NOT_LICENSED" },
				{ "signature", string.Empty }
			}));
		}
	}
}
