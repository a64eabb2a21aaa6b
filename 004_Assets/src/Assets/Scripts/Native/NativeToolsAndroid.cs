/*
 * Android implementation of NativeToolsBase. Most members forward to a Java plugin object through
 * Unity's JNI bridge, using Call for instance methods and CallStatic for static ones, and return
 * the Java result converted to the C# type. The keychain methods keep the base class's file
 * storage, while GetAppReceipt and CanOpenUrl return constants. IsTVDevice queries the Android UI
 * mode directly instead of going through the plugin.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Native
{
	public class NativeToolsAndroid : NativeToolsBase
	{
		/// <summary>
		/// Static field, so the Java object is constructed once, the first time the class is used,
		/// and shared by every instance.
		/// </summary>
		static private AndroidJavaObject m_nativeToolsObject = new AndroidJavaObject( "com.acid.plugins.nativetools.NativeTools" );

		#region Storage Permission
		public override bool HaveStoragePermission()
		{
			return (m_nativeToolsObject.Call<bool>("_HaveStoragePermission"));
		}

		public override bool ShouldShowRequestStoragePermissionRationale()
		{
			return (m_nativeToolsObject.Call<bool>("_ShouldShowRequestStoragePermissionRationale"));
		}

		public override void RequestStoragePermission()
		{
			m_nativeToolsObject.Call( "_RequestStoragePermission" );
		}

		public override void OpenAppInDeviceSettings()
		{
			m_nativeToolsObject.Call( "_OpenAppInDeviceSettings" );
		}

		#endregion

		/// <summary>
		/// After the Java call returns, InControl's input state is cleared.
		/// </summary>
		public override void ShowPrivacyPolicy( string _url )
		{
			m_nativeToolsObject.CallStatic( "_ShowPrivacyPolicyOnAndroidTv", _url );
			InControl.InputManager.ClearInputState();
		}


		public override int GetKeyboardHeight()
		{
			return( m_nativeToolsObject.CallStatic<Int32>( "_GetVirtualKeyboardHeight" ));
		}

		public override string AdvertisingID()
		{
			return( m_nativeToolsObject.CallStatic<string>( "_GetAdvertisingID" ));
		}

		public override bool IsLimitAdTrackingEnabled()
		{
			return( m_nativeToolsObject.CallStatic<bool>( "_IsLimitAdTrackingEnabled" ));
		}

		public override string BundleIdentifier()
		{
			return( m_nativeToolsObject.CallStatic<string>( "_GetBundleIdentifier" ));
		}

		public override string BundleVersion()
		{
			return( m_nativeToolsObject.CallStatic<string>( "_GetBundleVersion" ));
		}

		public override string CarrierName()
		{
			return( m_nativeToolsObject.CallStatic<string>( "_GetDataCarrierName" ));
		}	

		/// <summary>
		/// The Java int is passed through unchanged; the outer cast to Int32 has no effect.
		/// </summary>
		public override int DaysFromInstallation()
		{	
			return( (Int32)(m_nativeToolsObject.CallStatic<Int32>( "_DaysFromInstallation" )));
		}	
		
		public override string GetPreferredLanguage()
		{
			return( m_nativeToolsObject.CallStatic<string>( "_GetDeviceLanguage" ));
		}

		public override string RadioAccessTechnology()
		{
			return( m_nativeToolsObject.CallStatic<string>( "_GetNetworkType" ));
		}

		public override string StoreCountry()
		{
			return((string)(m_nativeToolsObject.CallStatic<string>("_GetUserCountry")));
		}

		public override string GetAppReceipt()
		{
			return( string.Empty );
		}

		public override void CopyToClipboard(string _strToCopy)
		{
			m_nativeToolsObject.CallStatic("_CopyToClipboard", _strToCopy);
		}

		//Android always return true
		public override bool CanOpenUrl(string _url)
		{
			return true;
		}

		/// <summary>
		/// Reads the Java long and converts it to the ulong that the base signature uses.
		/// </summary>
		public override ulong GetFreeDiskspace()
		{
			return (ulong)m_nativeToolsObject.CallStatic<long>( "_GetAvailableSpace" );
		}

		/// <summary>
		/// Keeps the file-based fallback from NativeToolsBase, stored under the network cache
		/// directory.
		/// </summary>
		public override bool SetStringInKeyChain(string _key, string _value)
		{
			return base.SetStringInKeyChain(_key, _value);
		}

		public override string GetStringFromKeyChain(string _key)
		{
			return base.GetStringFromKeyChain(_key);
		}

		public override bool DeleteStringFromKeyChain(string _key)
		{
			return base.DeleteStringFromKeyChain(_key);
		}

		public override void ShowAlertView( string _title, string _message )
		{
			m_nativeToolsObject.CallStatic("_DisplayAlertMessage", _title , _message);
		}

		/// <summary>
		/// Gets the current activity from UnityPlayer, asks it for the system service named by
		/// Context.UI_MODE_SERVICE, and compares that service's current mode type with
		/// Configuration.UI_MODE_TYPE_TELEVISION. Only an exact match returns true.
		/// </summary>
		public override bool IsTVDevice()
        {
        	var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    		var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			// Check the UI_MODE_TYPE_TELEVISION flag.
			AndroidJavaClass application = new AndroidJavaClass("android.content.Context");
			AndroidJavaObject name = application.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE");

			AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getSystemService", name);
			int uiModeType = context.Call<int>("getCurrentModeType");

			AndroidJavaClass configuration = new AndroidJavaClass("android.content.res.Configuration");
			int uiModeTypeTelevision = configuration.GetStatic<int>("UI_MODE_TYPE_TELEVISION");

			return (uiModeTypeTelevision == uiModeType);
		}
	}
}
