/*
 * Static facade over a platform helper: most of its properties and methods forward to the
 * NativeToolsBase held in Instance, which is an Android-specific subclass when running on Android.
 * A few members add logic of their own. GetUserIdMd5Sum hashes the profile id or the advertising
 * ID into a hex digest, and GetPreferredLanguage maps the device locale string onto ELanguages.
 * SendMail builds a mailto URI whose recipient GetSupportEmail picks from that language and the
 * support queue. Two values persist in PlayerPrefs, and IsShipping compares the reported bundle
 * identifier with a fixed constant.
 */
using System;
using System.Text;
using System.Security.Cryptography;

using UnityEngine;

using AcierProtocol;

using Assets.Scripts.Tracking;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.Network.Support;
using SolraDor.Utils;

namespace Assets.Scripts.Native
{
	public static class NativeTools
	{
		/// <summary>
		/// Compared for exact equality in IsShipping; any other bundle identifier, including the
		/// empty string the base class returns, counts as non-shipping.
		/// </summary>
		private const string SHIPPING_BUNDLE_ID = "com.valdemex.assassinscreed.identity";

		/// <summary>
		/// Created lazily on the first read of Instance and reused for the rest of the process.
		/// </summary>
		private static NativeToolsBase m_nativeToolsMgr = null;
		public static NativeToolsBase Instance
		{
			get 
			{
				// Only Android gets an implementation; on any other platform the field stays null
				// and Instance returns null on every read.
				if (m_nativeToolsMgr == null)
				{
					if (Application.platform == RuntimePlatform.Android)
					{
						m_nativeToolsMgr = new NativeToolsAndroid();
					}
				}

				return m_nativeToolsMgr;
			}
		}

		#region Storage Permission
		public static bool ShouldShowRequestStoragePermissionRationale
		{
			get { return Instance.ShouldShowRequestStoragePermissionRationale(); }
		}

		public static bool HaveStoragePermission
		{
			get { return Instance.HaveStoragePermission(); }
		}

		public static void RequestStoragePermission()
		{
			Instance.RequestStoragePermission();
		}

		public static void OpenAppInDeviceSettings()
		{
			Instance.OpenAppInDeviceSettings();
		}

		public static void ShowPrivacyPolicy( string _url )
		{
			Instance.ShowPrivacyPolicy(_url);
		}
		#endregion

		public static int GetKeyboardHeight
		{
			get { return Instance.GetKeyboardHeight(); }
		}

		public static int DaysFromInstallation
		{
			get { return Instance.DaysFromInstallation(); }
		}

		public static bool IsLimitAdTrackingEnabled
		{
			get { return Instance.IsLimitAdTrackingEnabled(); }
		}

		public static string AdvertisingID
		{
			get { return Instance.AdvertisingID(); }
		}

		public static string BundleIdentifier
		{
			get { return Instance.BundleIdentifier(); }
		}

		public static string BundleVersion
		{
			get { return Instance.BundleVersion(); }
		}

		public static string CarrierName
		{
			get { return Instance.CarrierName(); }
		}

		public static string RadioAccessTechnology
		{
			get { return Instance.RadioAccessTechnology(); }
		}

		public static string StoreCountry
		{
			get { return Instance.StoreCountry(); }
		}

		public static string GetAppReceipt
		{
			get { return Instance.GetAppReceipt(); }
		}

		public static bool IsTVDevice
		{
			get { return Instance.IsTVDevice(); }
		}

		/// <summary>
		/// Not a hardware identifier: it returns the MD5 hex digest from GetUserIdMd5Sum, so its
		/// value depends on whether a profile is loaded at the moment of the read.
		/// </summary>
		public static string DeviceUniqueId
		{
			get { return GetUserIdMd5Sum(); }
		}

		/// <summary>
		/// Hashes the logged-in profile id when a profile exists and the advertising ID otherwise,
		/// so the result can change once the profile is loaded. Returns an empty string, not a
		/// hash, when the chosen id is null or empty.
		/// </summary>
		public static string GetUserIdMd5Sum()
		{
			string strIdToUse = string.Empty;
			if(Singleton<StateManager>.Instance.ProfileManager.Profile != null)
			{
				strIdToUse = Singleton<StateManager>.Instance.ProfileManager.Profile.id;
			}
			else
			{
				strIdToUse = AdvertisingID;
			}

			if(string.IsNullOrEmpty(strIdToUse))
			{
				return string.Empty;
			}

			// The id is hashed as its UTF-8 bytes; MD5 always yields 16 bytes.
			UTF8Encoding encoder = new UTF8Encoding();
			byte[] idAsByteStream = encoder.GetBytes(strIdToUse);
			MD5CryptoServiceProvider md5Encoder = new MD5CryptoServiceProvider();
			byte[] hashedIdAsByteStream = md5Encoder.ComputeHash(idAsByteStream);

			string hashedId = string.Empty;
			// Each byte becomes two lowercase hex digits: 10 gives "a", padded to "0a", and 255
			// gives "ff", so 16 bytes give 32 characters.
			for(int i=0;i < hashedIdAsByteStream.Length;i++)
			{
				hashedId += Convert.ToString(hashedIdAsByteStream[i], 16).PadLeft(2, '0');
			}

			return hashedId.PadLeft(32, '0');
		}

		/// <summary>
		/// Stored in PlayerPrefs as 1 or 0; an unset key reads as 1, so a fresh install reports
		/// true until SendMail writes false.
		/// </summary>
		public static bool IsFirstCustomerSupportContact
    {
            get { return PlayerPrefs.GetInt("IsFirstCustomerSupportContact", 1) == 1 ? true : false; }
            set { PlayerPrefs.SetInt("IsFirstCustomerSupportContact", value == true ? 1 : 0); }
    }

		/// <summary>
		/// PlayerPrefs integer that reads -1 when the key has never been set.
		/// </summary>
		public static int ServerEnvironment
		{
				get { return PlayerPrefs.GetInt("ServerEnvironment", -1); }
				set { PlayerPrefs.SetInt("ServerEnvironment", value); }
		}

		public static bool IsShipping()
		{
			return BundleIdentifier == SHIPPING_BUNDLE_ID ? true : false;
		}

		public static void CopyToClipboard( string _strToCopy )
		{
			Instance.CopyToClipboard(_strToCopy);
		}

		/// <summary>
		/// Stored through the platform helper; with the base behaviour this is a file under the
		/// network cache, and an empty key or value returns false without storing anything.
		/// </summary>
		public static bool SetStringInKeyChain(string _key, string _value)
		{
			return Instance.SetStringInKeyChain( _key, _value );
		}

		public static string GetStringFromKeyChain(string _key)
		{
			return Instance.GetStringFromKeyChain( _key );
		}

		public static bool DeleteStringFromKeyChain(string _key)
		{
			return Instance.DeleteStringFromKeyChain( _key );
		}

		public static bool CanOpenUrl( string _url )
		{
			return Instance.CanOpenUrl( _url );
		}

		/// <summary>
		/// Matches the platform locale string in two passes. The first checks full language_region
		/// prefixes, the second bare two-letter language prefixes, and anything left falls back to
		/// en_US. For example, "pt_PT" misses every full prefix and maps to pt_BR through "pt".
		/// "de_AT" maps to de_DE, since German has only a two-letter check. "nl_NL" or an empty
		/// string ends as en_US.
		/// </summary>
		public static ELanguages GetPreferredLanguage()
		{
			string preferredLang = Instance.GetPreferredLanguage();
			if (preferredLang.StartsWith("en_US"))
			{
				return ELanguages.en_US;
			}
			if (preferredLang.StartsWith("es_ES"))
			{
				return ELanguages.es_ES;
			}
			if (preferredLang.StartsWith("it_IT"))
			{
				return ELanguages.it_IT;
			}
			if (preferredLang.StartsWith("ja_JP"))
			{
				return ELanguages.ja_JP;
			}
			if (preferredLang.StartsWith("ko_KR"))
			{
				return ELanguages.ko_KR;
			}
			if (preferredLang.StartsWith("pt_BR"))
			{
				return ELanguages.pt_BR;
			}
			if (preferredLang.StartsWith("ru_RU"))
			{
				return ELanguages.ru_RU;
			}
			if (preferredLang.StartsWith("fr_FR"))
			{
				return ELanguages.fr_FR;
			}

			// Second pass: any remaining locale of a supported language maps to that language's
			// single region.
			if (preferredLang.StartsWith("en"))
			{
				return ELanguages.en_US;
			}
			if (preferredLang.StartsWith("de"))
			{
				return ELanguages.de_DE;
			}
			if (preferredLang.StartsWith("es"))
			{
				return ELanguages.es_ES;
			}
			if (preferredLang.StartsWith("it"))
			{
				return ELanguages.it_IT;
			}
			if (preferredLang.StartsWith("ja"))
			{
				return ELanguages.ja_JP;
			}
			if (preferredLang.StartsWith("ko"))
			{
				return ELanguages.ko_KR;
			}
			if (preferredLang.StartsWith("ru"))
			{
				return ELanguages.ru_RU;
			}
			if (preferredLang.StartsWith("fr"))
			{
				return ELanguages.fr_FR;
			}
			if (preferredLang.StartsWith("pt"))
			{
				return ELanguages.pt_BR;
			}

			return ELanguages.en_US;
		}

		/// <summary>
		/// Does nothing when _queue is not a defined ESupportQueue value. Otherwise it builds one
		/// mailto URI from the support address, subject, body and a block of metadata lines, then
		/// hands it to Application.OpenURL. The first call also clears the stored first-contact
		/// flag, so the Fcs line reads true only until PlayerPrefs are reset.
		/// </summary>
		public static void SendMail(ESupportQueue _queue = ESupportQueue.Other, string _subject = null, string _body = null)
		{
			if(Enum.IsDefined(typeof(ESupportQueue), _queue))
			{
                StringBuilder mailtoString = new StringBuilder("mailto:");

				// A null subject or body becomes a single space, which the final replacement turns
				// into %20.
				string sanitizedSubject = _subject ?? " ";
				string sanitizedBody = _body ?? " ";
				
				mailtoString.Append(GetSupportEmail(_queue));
				mailtoString.Append("?subject=X");
				mailtoString.Append(sanitizedSubject);
				mailtoString.Append("&body=");
				mailtoString.Append(sanitizedBody);

				// %0A is an encoded line feed; the three in a row put blank lines between the
				// user's body and the metadata block.
				mailtoString.Append("%0A%0A%0A");
				mailtoString.Append("--- PLEASE DO NOT MODIFY ---%0A");
				mailtoString.Append("--- BEGIN: META INFO ---%0A");
				mailtoString.Append("Build Version : " + Main.Instance.BuildDefinition.BuildName + "%0A");
				mailtoString.Append("Build Number : " + Main.Instance.BuildDefinition.BuildNumber + "%0A");
				mailtoString.Append("Server Version : " + AcierProtocolConstants.protocolVersion + "%0A" );
				// Profile lines are added only once a profile is loaded, while the build, server,
				// device and language lines are always written.
				if(Singleton<StateManager>.Instance.ProfileManager.Profile != null)
				{
					mailtoString.Append("User Id : " + Singleton<StateManager>.Instance.ProfileManager.Profile.id +"%0A");
					mailtoString.Append("User Level : " + Singleton<StateManager>.Instance.ProfileManager.Profile.level + "%0A");
					long userTag = Singleton<StateManager>.Instance.ProfileManager.Profile.GetCounterAmountByType(ECounterType.ECounterType_Tag);
					mailtoString.Append("Tag : " + userTag + "%0A");
				}
				mailtoString.Append("Platform : " + Assets.Scripts.Tracking.DeviceManager.DeviceModel + "%0A" );
				mailtoString.Append("Operating System : " + Assets.Scripts.Tracking.DeviceManager.DeviceOS + "%0A");
				mailtoString.Append("Language : " + Assets.Scripts.Tracking.DeviceManager.DeviceLanguage + "%0A");

				// Set up FCS flag informing support of automatic first contact.
				if(IsFirstCustomerSupportContact)
        {
					// If it's first FCS then add flag and indicate that we won't send any more of these.
				    mailtoString.Append("Fcs : true%0A");
                    IsFirstCustomerSupportContact = false;
                }
				else
                {
                    mailtoString.Append("Fcs : false%0A");
                }

				mailtoString.Append("--- END: META INFO ---%0A");

				// Spaces are percent-encoded only here, after the whole URI is assembled, so
				// spaces in the labels, subject and body all become %20; line breaks in the
				// metadata are already written as %0A.
				Application.OpenURL(mailtoString.ToString().Replace(" ", "%20"));
			}
		}

		/// <summary>
		/// Chooses the support address from the preferred language and the queue. A language with
		/// its own block returns from that block's switch, and every other language falls through
		/// to the default block at the end. An empty string comes back only for a queue value that
		/// no case lists.
		/// </summary>
		private static string GetSupportEmail(ESupportQueue _type)
		{
			ELanguages language = GetPreferredLanguage();
			if (language == ELanguages.en_GB)
			{
				switch(_type)
				{
					case ESupportQueue.Account:
						{
							return (@"account-EMEA-EN@support.example");
						}
					case ESupportQueue.Bug:
						{
							return (@"game-EMEA-EN@support.example");
						}
					case ESupportQueue.Question:
						{
							return (@"feedback-EMEA-EN@support.example");
						}
					case ESupportQueue.Payment:
						{
							return (@"payment-EMEA-EN@support.example");
						}
					case ESupportQueue.Report:
						{
							return (@"player-EMEA-EN@support.example");
						}
					case ESupportQueue.Other:
						{
							return (@"other-EMEA-EN@support.example");
						}
				}
			}

			if (language == ELanguages.de_DE)
			{
				switch(_type)
				{
					case ESupportQueue.Account:
						{
							return (@"account-GER@support.example");
						}
					case ESupportQueue.Bug:
						{
							return (@"game-GER@support.example");
						}
					case ESupportQueue.Question:
						{
							return (@"feedback-GER@support.example");
						}
					case ESupportQueue.Payment:
						{
							return (@"payment-GER@support.example");
						}
					case ESupportQueue.Report:
						{
							return (@"player-GER@support.example");
						}
					case ESupportQueue.Other:
						{
							return (@"other-GER@support.example");
						}
				}
			}

			if (language == ELanguages.es_ES)
			{
				switch(_type)
				{
					case ESupportQueue.Account:
						{
							return (@"account-EMEA-ES@support.example");
						}
					case ESupportQueue.Bug:
						{
							return (@"game-EMEA-ES@support.example");
						}
					case ESupportQueue.Question:
						{
							return (@"feedback-EMEA-ES@support.example");
						}
					case ESupportQueue.Payment:
						{
							return (@"payment-EMEA-ES@support.example");
						}
					case ESupportQueue.Report:
						{
							return (@"player-EMEA-ES@support.example");
						}
					case ESupportQueue.Other:
						{
							return (@"other-EMEA-ES@support.example");
						}
				}
			}

			if (language == ELanguages.it_IT)
			{
				switch(_type)
				{
					case ESupportQueue.Account:
						{
							return (@"account-IT@support.example");
						}
					case ESupportQueue.Bug:
						{
							return (@"game-IT@support.example");
						}
					case ESupportQueue.Question:
						{
							return (@"feedback-IT@support.example");
						}
					case ESupportQueue.Payment:
						{
							return (@"payment-IT@support.example");
						}
					case ESupportQueue.Report:
						{
							return (@"player-IT@support.example");
						}
					case ESupportQueue.Other:
						{
							return (@"other-IT@support.example");
						}
				}
			}

			if (language == ELanguages.ja_JP)
			{
				switch(_type)
				{
					case ESupportQueue.Account:
						{
							return (@"account-JP@support.example");
						}
					case ESupportQueue.Bug:
						{
							return (@"game-JP@support.example");
						}
					case ESupportQueue.Question:
						{
							return (@"feedback-JP@support.example");
						}
					case ESupportQueue.Payment:
						{
							return (@"payment-JP@support.example");
						}
					case ESupportQueue.Report:
						{
							return (@"player-JP@support.example");
						}
					case ESupportQueue.Other:
						{
							return (@"other-JP@support.example");
						}
				}
			}

			if (language == ELanguages.ko_KR)
			{
				switch(_type)
				{
					case ESupportQueue.Account:
						{
							return (@"account-KOR@support.example");
						}
					case ESupportQueue.Bug:
						{
							return (@"game-KOR@support.example");
						}
					case ESupportQueue.Question:
						{
							return (@"feedback-KOR@support.example");
						}
					case ESupportQueue.Payment:
						{
							return (@"payment-KOR@support.example");
						}
					case ESupportQueue.Report:
						{
							return (@"player-KOR@support.example");
						}
					case ESupportQueue.Other:
						{
							return (@"other-KOR@support.example");
						}
				}
			}

			if (language == ELanguages.ru_RU)
			{
				switch(_type)
				{
					case ESupportQueue.Account:
						{
							return (@"account-RUS@support.example");
						}
					case ESupportQueue.Bug:
						{
							return (@"game-RUS@support.example");
						}
					case ESupportQueue.Question:
						{
							return (@"feedback-RUS@support.example");
						}
					case ESupportQueue.Payment:
						{
							return (@"payment-RUS@support.example");
						}
					case ESupportQueue.Report:
						{
							return (@"player-RUS@support.example");
						}
					case ESupportQueue.Other:
						{
							return (@"other-RUS@support.example");
						}
				}
			}

			// Both Chinese variants share one set of addresses.
			if (language == ELanguages.zh_CHT || language == ELanguages.zh_CHS)
			{
				switch(_type)
				{
					case ESupportQueue.Account:
						{
							return (@"account-CHIN-SING@support.example");
						}
					case ESupportQueue.Bug:
						{
							return (@"game-CHIN-SING@support.example");
						}
					case ESupportQueue.Question:
						{
							return (@"feedback-CHIN-SING@support.example");
						}
					case ESupportQueue.Payment:
						{
							return (@"payment-CHIN-SING@support.example");
						}
					case ESupportQueue.Report:
						{
							return (@"player-CHIN-SING@support.example");
						}
					case ESupportQueue.Other:
						{
							return (@"other-CHIN-SING@support.example");
						}
				}
			}

			if (language == ELanguages.fr_FR)
			{
				switch(_type)
				{
					case ESupportQueue.Account:
						{
							return (@"account-FR@support.example");
						}
					case ESupportQueue.Bug:
						{
							return (@"game-FR@support.example");
						}
					case ESupportQueue.Question:
						{
							return (@"feedback-FR@support.example");
						}
					case ESupportQueue.Payment:
						{
							return (@"payment-FR@support.example");
						}
					case ESupportQueue.Report:
						{
							return (@"player-FR@support.example");
						}
					case ESupportQueue.Other:
						{
							return (@"other-FR@support.example");
						}
				}
			}

			if (language == ELanguages.pt_BR)
			{
				switch(_type)
				{
					case ESupportQueue.Account:
						{
							return (@"account-BRA@support.example");
						}
					case ESupportQueue.Bug:
						{
							return (@"game-BRA@support.example");
						}
					case ESupportQueue.Question:
						{
							return (@"feedback-BRA@support.example");
						}
					case ESupportQueue.Payment:
						{
							return (@"payment-BRA@support.example");
						}
					case ESupportQueue.Report:
						{
							return (@"player-BRA@support.example");
						}
					case ESupportQueue.Other:
						{
							return (@"other-BRA@support.example");
						}
				}
			}

			// The US email has several non-US languages included currently
			switch(_type)
			{
				case ESupportQueue.Account:
					{
						return (@"account-NCSA-EN@support.example");
					}
				case ESupportQueue.Bug:
					{
						return (@"game-NCSA-EN@support.example");
					}
				case ESupportQueue.Question:
					{
						return (@"feedback-NCSA-EN@support.example");
					}
				case ESupportQueue.Payment:
					{
						return (@"payment-NCSA-EN@support.example");
					}
				case ESupportQueue.Report:
					{
						return (@"player-NCSA-EN@support.example");
					}
				case ESupportQueue.Other:
					{
						return (@"other-NCSA-EN@support.example");
					}
			}

			// Reached only when _type matches none of the cases in the default block.
			return( string.Empty );
		}

		/// <summary>
		/// Forwards to the platform helper; the base class reports UInt64.MaxValue when no platform
		/// figure exists.
		/// </summary>
		public static ulong GetFreeDiskspace()
		{
			return Instance.GetFreeDiskspace();
		}

		public static void ShowAlertView( string _title, string _message )
		{
			if (IsShipping())
			{
				return;
			}
		}
	}
}
