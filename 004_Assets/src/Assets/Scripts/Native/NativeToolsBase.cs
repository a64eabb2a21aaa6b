/*
 * Default, platform-neutral implementation of the native helpers, which platform subclasses
 * override. Query methods return neutral values: 0, empty strings, false, true for the permission
 * and URL checks, and UInt64.MaxValue for free space. The key-value methods validate their
 * arguments, then store each value as a text file named after its key in a keychain folder under
 * NetworkDataStore.s_NetworkCacheDir.
 */
using System;
using System.IO;
using UnityEngine;

using Assets.Scripts.Network;

namespace Assets.Scripts.Native
{
	public class NativeToolsBase
	{
		public virtual int GetKeyboardHeight()
		{
			return 0;
		}

		public virtual int DaysFromInstallation()
		{
			return 0;
		}

		public virtual string AdvertisingID()
		{
			return( string.Empty );
		}

		public virtual string BundleIdentifier()
		{
			return( string.Empty );
		}

		public virtual string BundleVersion()
		{
			return( string.Empty );
		}

		public virtual string CarrierName()
		{
			return( string.Empty );
		}

		public virtual string GetPreferredLanguage()
		{
			return( string.Empty );
		}

		public virtual string RadioAccessTechnology()
		{
			return( string.Empty );
		}

		public virtual string StoreCountry()
		{
			return( string.Empty );
		}
		
		public virtual void CopyToClipboard( string _strToCopy )
		{
			// Empty base implementation
		}

		public virtual bool IsLimitAdTrackingEnabled()
		{
			return( false );
		}

		public virtual string GetAppReceipt()
		{
			return string.Empty;
		}

		public virtual bool IsTVDevice()
		{
			return false;
		}

		#region Storage Permission
		public virtual bool HaveStoragePermission()
		{
			return true;
		}

		public virtual bool ShouldShowRequestStoragePermissionRationale()
		{
			return true;
		}

		public virtual void RequestStoragePermission()
		{
			// Empty base implementation
		}

		public virtual void OpenAppInDeviceSettings()
		{
			// Empty base implementation
		}
		#endregion

		public virtual bool CanOpenUrl(string _url)
		{
			return true;
		}

		public virtual UInt64 GetFreeDiskspace()
		{
			// Returns the largest possible value, so a comparison against a required size passes
			// when no platform figure exists.
			return( UInt64.MaxValue );
		}

		/// <summary>
		/// A null or empty key returns null, the same result as a key with no stored file.
		/// </summary>
		public virtual string GetStringFromKeyChain(string _key)
		{
			if (string.IsNullOrEmpty(_key))
			{
				return null;
			}

			return GetStringFallback(_key);
		}

		/// <summary>
		/// Returns false without touching the disk for an empty key or value; otherwise it writes
		/// the file and returns true.
		/// </summary>
		public virtual bool SetStringInKeyChain(string _key, string _value)
		{
			if (string.IsNullOrEmpty(_key) || string.IsNullOrEmpty(_value))
			{
				return false;
			}

			return SetStringFallback( _key, _value );
		}

		public virtual bool DeleteStringFromKeyChain(string _key)
		{
			if (string.IsNullOrEmpty(_key))
			{
				return false;
			}

			return DeleteStringFallback ( _key );
		}

		public virtual void ShowAlertView( string _title, string _message )
		{
			BBAlertViewMgr.ShowAlertView(_title, _message, true);
		}

		public virtual void ShowPrivacyPolicy( string _url )
		{
			Application.OpenURL( _url );
		}

		#region Private Methods

		/// <summary>
		/// Returns the file content without the line terminator that SetStringFallback writes
		/// after the value.
		/// </summary>
		private string GetStringFallback(string _key)
		{
			string strAppPath = NetworkDataStore.s_NetworkCacheDir + "keychain/";
			if(File.Exists( strAppPath + _key + ".json"))
			{
				StreamReader sr = new StreamReader(strAppPath + _key + ".json");
				string content = sr.ReadToEnd();
				sr.Close();
				if (content.EndsWith(Environment.NewLine))
				{
					content = content.Substring(0, content.Length - Environment.NewLine.Length);
				}
				return content;
			}

			return null;
		}

		private bool SetStringFallback(string _key, string _value)
		{
			// The cache directory is created before its keychain subfolder;
			// Directory.CreateDirectory also creates missing parents, so the second check alone
			// would reach the same state.
			string strBasePath = NetworkDataStore.s_NetworkCacheDir;

			if(!Directory.Exists(strBasePath))
			{
				Directory.CreateDirectory(strBasePath);
			}

			strBasePath = NetworkDataStore.s_NetworkCacheDir + "keychain/";

			if(!Directory.Exists(strBasePath))
			{
				Directory.CreateDirectory(strBasePath);
			}

			// Overwrites any existing file for the key, and WriteLine adds a trailing
			// Environment.NewLine after the value.
			StreamWriter sw = new StreamWriter(strBasePath + _key + ".json");
			sw.WriteLine(_value);
			sw.Flush();
			sw.Close();

			return true;
		}

		/// <summary>
		/// Returns false when no file exists for the key, and true after deleting it.
		/// </summary>
		private bool DeleteStringFallback(string _key)
		{
			string strAppPath = NetworkDataStore.s_NetworkCacheDir + "keychain/";
			if(File.Exists( strAppPath + _key + ".json"))
			{
				File.Delete(strAppPath + _key + ".json");
				return true;
			}
			return false;
		}

		#endregion
	}
}
