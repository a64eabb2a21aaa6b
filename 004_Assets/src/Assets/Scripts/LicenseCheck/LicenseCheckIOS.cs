using UnityEngine;

namespace Assets.Scripts.LicenseCheck
{
	/// <summary>
	/// The native licence service; it answers through Main.OnNativeLicenseCheckResponse on "__Main".
	/// </summary>
	public class LicenseCheckIOS : LicenseCheckBase
	{
		protected override void RequestLicenseCheck()
		{
			using (AndroidJavaObject licenseCheck = new AndroidJavaObject("com.acid.plugins.licensecheck.LicenseCheck"))
			{
				licenseCheck.Call("_CheckLicense", Main.Instance.gameObject.name);
			}
		}
	}
}
