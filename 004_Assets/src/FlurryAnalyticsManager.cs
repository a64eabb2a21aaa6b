using System.Collections.Generic;
using Assets.Scripts.Tracking;
using SolraDor.Utils.Extensions;
using UnityEngine;

/// <summary>
/// Flurry analytics manager.
/// </summary>
public class FlurryAnalyticsManager : MonoBehaviour
{

    /// <summary>
    /// The list of all Ids which need to be logged as an event. 
    /// If anyone want to add an Event which need to be logged then append the enum in this list.
    /// </summary>
    public enum LogEventIds
    {
        // ReSharper disable InconsistentNaming
        START_SESSION,
		/// <summary>
		/// Every id needs a matching case in GetEventName, or its events go out without a name.
		/// </summary>
		END_SESSION,
		IAP,
        // ReSharper restore InconsistentNaming
    }

    /// <summary>
    /// Set your API key.
    /// </summary>
    public static string ApiKey { get; set; }

    /// <summary>
    /// The backend behind every static Log call. While it is null, all logging here does nothing.
    /// </summary>
    private static FlurryAnalyticsBase m_flurryAnalytics = null;

    /// <summary>
    /// Gets the name of the event by converting the enum to string.
    /// </summary>
    /// <returns>The event name.</returns>
    /// <param name="_eventId">Event identifier.</param>
    private static string GetEventName(LogEventIds _eventId)
    {
        // Names carry a numbered prefix matching the id order. An unmapped id logs an error and
        // yields null, which the Android backend skips.
        switch(_eventId)
        {
            case LogEventIds.START_SESSION:
                return "01_START_SESSION";
            case LogEventIds.END_SESSION:
                return "02_END_SESSION";
			case LogEventIds.IAP:
				return "03_IAP";
		}
        Debug.LogError("Event name for event Id " + _eventId + " is not yet set!");
        return null;
    }

    #region BEHAVIOURS

    /// <summary>
    /// Initialize FlurryManager in the main thread
    /// </summary>
    /// <param name="_apiKey">_api key.</param>
    /// <param name="_root">GameObject the manager is attached to.</param>
    /// <returns>The manager component.</returns>
    public static FlurryAnalyticsManager Initialize(string _apiKey, GameObject _root)
    {
        // Calling this again only overwrites ApiKey on an already present manager.
        ApiKey = _apiKey;
        return _root.AddComponentIfNotExist<FlurryAnalyticsManager>();
    }

    /// <summary>
    /// Keeps this instance alive across scene loads.
    /// We need to keep alive this class because it need to process IAP or Tracking event
    /// </summary>
    private void Start()
    {
        // Survives scene loads so the pause and quit hooks keep firing for the whole app run.
        DontDestroyOnLoad(this);
    }

    #region Events

    /// <summary>
    /// Logs flurry event with a key value pair list of parameters.
    /// </summary>
    /// <param name="_eventId">Event identifier.</param>
    /// <param name="_parameters">Parameters.</param>
    public static void LogEventWithParameters(LogEventIds _eventId, Dictionary<string, string> _parameters)
    {
        if (m_flurryAnalytics != null)
            m_flurryAnalytics.LogEventWithParameters(GetEventName(_eventId), _parameters);
    }

    /// <summary>
    /// Logs the timed event.
    /// </summary>
    /// <param name="_eventId">Event identifier.</param>
    public static void LogTimedEventBegin(LogEventIds _eventId)
    {
        if (m_flurryAnalytics != null)
            m_flurryAnalytics.LogTimedEvent(GetEventName(_eventId));
    }

    /// <summary>
    /// Logs the timed event end.
    /// </summary>
    /// <param name="_eventId">Event identifier.</param>
    public static void LogTimedEventEnd(LogEventIds _eventId)
    {
        // Null parameters make the Android backend end the event with the plain EndTimedEvent
        // call.
        LogTimedEventWithParametersEnd(_eventId, null);
    }

    /// <summary>
    /// Logs the timed event with parameters begin.
    /// </summary>
    /// <param name="_eventId">Event identifier.</param>
    /// <param name="_parameters">Parameters.</param>
    public static void LogTimedEventWithParametersBegin(LogEventIds _eventId, Dictionary<string, string> _parameters)
    {
        if (m_flurryAnalytics != null)
            m_flurryAnalytics.LogTimedEventWithParameters(GetEventName(_eventId), _parameters);
    }

    /// <summary>
    /// Logs the timed event with parameters end.
    /// </summary>
    /// <param name="_eventId">Event identifier.</param>
    /// <param name="_parameters">Parameters.</param>
    public static void LogTimedEventWithParametersEnd(LogEventIds _eventId, Dictionary<string, string> _parameters)
    {
        if (m_flurryAnalytics != null)
            m_flurryAnalytics.EndTimedEventWithParameters(GetEventName(_eventId), _parameters);
    }

    /// <summary>
    /// Logs the start session.
    /// </summary>
    private static void LogStartSession()
    {
        Dictionary<string, string> trackingEvent = new Dictionary<string, string>();
        // The dictionary is new, so Add cannot hit a duplicate key. UserCountry is passed as
        // currently set.
        trackingEvent.Add("User_Country", DeviceManager.UserCountry);

        LogEventWithParameters(LogEventIds.START_SESSION, trackingEvent);
    }

    #endregion

    #endregion

    #region PRIVATE

    #region Unity Behaviours

    /// <summary>
    /// Pausing ends a session and resuming starts one, so each foreground period is one START/END
    /// pair.
    /// </summary>
    private void OnApplicationPause(bool _pauseStatus)
    {
        if (m_flurryAnalytics != null)
        {
            // Check is game going to pause or resume
            if (_pauseStatus)
                LogEventWithParameters(LogEventIds.END_SESSION, null);
            else
                LogStartSession();
        }
    }

    private void OnApplicationQuit()
    {
        if (m_flurryAnalytics != null)
        {
            LogEventWithParameters(LogEventIds.END_SESSION, null);
        }
    }

    private void OnDestroy()
    {
        // Detaches the backend, so static log calls after destruction do nothing.
        m_flurryAnalytics = null;
    }


    #endregion

    #endregion
}
