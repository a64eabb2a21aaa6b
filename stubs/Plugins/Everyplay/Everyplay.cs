// Stands in for the Everyplay video-capture SDK: no capture here, so recording is never supported or running.
public static class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public delegate void RecordingStartedDelegate();
	public delegate void RecordingStoppedDelegate();
	public delegate void WasClosedDelegate();

	public static event ReadyForRecordingDelegate ReadyForRecording;
	public static event RecordingStartedDelegate RecordingStarted;
	public static event RecordingStoppedDelegate RecordingStopped;
	public static event WasClosedDelegate WasClosed;

	public static bool IsSupported()
	{
		return false;
	}

	public static bool IsRecordingSupported()
	{
		return false;
	}

	public static bool IsRecording()
	{
		return false;
	}

	public static bool IsPaused()
	{
		return false;
	}

	/// <summary>
	/// Starts nothing and raises no event, unlike the SDK.
	/// </summary>
	public static void StartRecording()
	{
	}

	public static void StopRecording()
	{
	}

	public static void ShowSharingModal()
	{
	}

	public static void SetMetadata(string key, object val)
	{
	}

	public static void SetDisableSingleCoreDevices(bool state)
	{
	}

	public static void SetLowMemoryDevice(bool state)
	{
	}
}
