using System.Reflection;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.Screens.Popup
{
	/// <summary>
	/// Text ids of the popups, by their loca key names; GetId finds one by its name.
	/// </summary>
	public static class Loca
	{
		public static readonly StringId FACEBOOK_POPUP_LOGINPROFILE_FB = new StringId(21001);
		public static readonly StringId FACEBOOK_POPUP_LOGINPROFILE_WEIBO = new StringId(21002);
		public static readonly StringId COMMON_POPUP_ACCOUNTLOADER_LOGINPROFILE_UPLAY = new StringId(21003);
		public static readonly StringId FACEBOOK_POPUP_PROFILEINFO = new StringId(21004);
		public static readonly StringId COMMON_POPUP_ACCOUNTLOADER_OVERWRITEQUESTION = new StringId(21005);
		public static readonly StringId FACEBOOK_POPUP_CONFIRMLOGINPROFILE = new StringId(21006);
		public static readonly StringId COMMON_SOCIAL_MEDIA_SHARE_MESSAGE_FB = new StringId(21007);
		public static readonly StringId COMMON_SOCIAL_MEDIA_SHARE_MESSAGE_WEIBO = new StringId(21008);
		public static readonly StringId BA_M_SKILL_TIME_HOT = new StringId(21009);

		/// <summary>
		/// StringId.Invalid for a name that is not listed here.
		/// </summary>
		public static StringId GetId(string _name)
		{
			FieldInfo field = typeof(Loca).GetField(_name, BindingFlags.Public | BindingFlags.Static);
			return field != null ? (StringId)field.GetValue(null) : StringId.Invalid;
		}
	}
}
