using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Flurry analytics base.
/// </summary>
public abstract class FlurryAnalyticsBase
{

    #region Abstract values

    /// <summary>
    /// Initializes Flurry with the given API key.
    /// </summary>
    public abstract void OnInit(string _apiKey);

    /// <summary>
    /// Logs the event.
    /// </summary>
    /// <param name="_eventName">Event name.</param>
    public abstract void LogEvent(string _eventName);

    /// <summary>
    /// Logs the event with parameters.
    /// </summary>
    /// <param name="_eventName">Event name.</param>
    /// <param name="_parameters">Parameters.</param>
    public abstract void LogEventWithParameters(string _eventName, Dictionary<string, string> _parameters);

    /// <summary>
    /// Logs the timed event.
    /// </summary>
    /// <param name="_eventName">Event name.</param>
    public abstract void LogTimedEvent(string _eventName);

    /// <summary>
    /// Logs the timed event with parameters.
    /// </summary>
    /// <param name="_eventName">Event name.</param>
    /// <param name="_parameters">Parameters.</param>
    public abstract void LogTimedEventWithParameters(string _eventName, Dictionary<string, string> _parameters);

    /// <summary>
    /// Ends the timed event with parameters.
    /// </summary>
    /// <param name="_eventName">Event name.</param>
    /// <param name="_parameters">Parameters.</param>
    public abstract void EndTimedEventWithParameters(string _eventName, Dictionary<string, string> _parameters);

    #endregion
}
