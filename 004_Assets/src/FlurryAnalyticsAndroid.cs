#if (UNITY_ANDROID) && (!UNITY_EDITOR)

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flurry analytics android.
/// </summary>
public class FlurryAnalyticsAndroid : FlurryAnalyticsBase
{
	static AndroidJavaObject s_flurryManager = new AndroidJavaObject("com.acid.plugins.tracking.FlurryManager");

	/// <summary>
	/// Call this method once at the app start.
	/// </summary>
	/// <param name="_apiKey">_api key.</param>
    public override void OnInit(string _apiKey)
	{
		s_flurryManager.CallStatic("Init", _apiKey);
	}

	/// <summary>
	/// Logs the event with simple event name.
	/// </summary>
	/// <param name="_eventName">The event name. </param>
	public override void LogEvent(string _eventName)
	{
		if (!string.IsNullOrEmpty(_eventName))
		{
			s_flurryManager.CallStatic("LogEvent", _eventName);
		}
	}

	public override void LogTimedEvent(string _eventName)
	{
		if (!string.IsNullOrEmpty(_eventName))
		{
			s_flurryManager.CallStatic("LogTimedEvent", _eventName, true);
		}
	}

	public override void LogEventWithParameters(string _eventName, Dictionary<string, string> _parameters)
	{
		if (!string.IsNullOrEmpty(_eventName))
		{
			if (_parameters != null && _parameters.Count > 0)
			{
				s_flurryManager.CallStatic("LogEventWithParameters", _eventName, ConvertDictToMapObject(_parameters));
			}
			else
			{
				s_flurryManager.CallStatic("LogEvent", _eventName);
			}
		}
	}

	public override void LogTimedEventWithParameters(string _eventName, Dictionary<string, string> _parameters)
	{
		if (!string.IsNullOrEmpty(_eventName))
		{
			if (_parameters != null && _parameters.Count > 0)
			{
				s_flurryManager.CallStatic("LogTimedEventWithParameters", _eventName, ConvertDictToMapObject(_parameters), true);
			}
			else
			{
				s_flurryManager.CallStatic("LogTimedEvent", _eventName, true);
			}
		}
    }

    public override void EndTimedEventWithParameters(string _eventName, Dictionary<string, string> _parameters)
	{
		if (!string.IsNullOrEmpty(_eventName))
		{
			if (_parameters != null && _parameters.Count > 0)
			{
				s_flurryManager.CallStatic("EndTimedEventWithParameters",_eventName,ConvertDictToMapObject(_parameters));
			}
			else
			{
				s_flurryManager.CallStatic("EndTimedEvent",_eventName);
			}
		}
	}

	/// <summary>
	/// Created a Java Hashmap in C# code 
	/// </summary>
	/// <returns>The map object.</returns>
	/// <param name="_parameters">Parameters.</param>
	public AndroidJavaObject ConvertDictToMapObject(Dictionary<string, string> _parameters)
	{
		AndroidJavaObject objectMap = new AndroidJavaObject("java.util.HashMap");

		IntPtr putMethodId = AndroidJNIHelper.GetMethodID(objectMap.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");

		object[] args = new object[2];

		foreach (KeyValuePair<string, string> it in _parameters)
		{
			using (AndroidJavaObject entryKey = new AndroidJavaObject("java.lang.String", it.Key), entryValue = new AndroidJavaObject("java.lang.String", it.Value))
			{
				args[0] = entryKey;
				args[1] = entryValue;
				AndroidJNI.CallObjectMethod(objectMap.GetRawObject(), putMethodId, AndroidJNIHelper.CreateJNIArgArray(args));
			}
		}

		return objectMap;
	}

}


#endif
