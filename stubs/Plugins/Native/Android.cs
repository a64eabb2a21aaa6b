// Stands in for the Android classes the game asks about the device's UI mode: a phone, not a TV.
namespace android.content
{
	public class Context
	{
		public static string UI_MODE_SERVICE = "uimode";
	}
}

namespace android.content.res
{
	public class Configuration
	{
		public static int UI_MODE_TYPE_NORMAL = 1;
		public static int UI_MODE_TYPE_TELEVISION = 4;
	}
}

namespace android.app
{
	public class Activity
	{
		public object getSystemService(string name)
		{
			return name == android.content.Context.UI_MODE_SERVICE ? new UiModeManager() : null;
		}
	}

	public class UiModeManager
	{
		public int getCurrentModeType()
		{
			return android.content.res.Configuration.UI_MODE_TYPE_NORMAL;
		}
	}
}
