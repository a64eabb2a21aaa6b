// Stands in for the AdColony ad SDK: no ads here, so no zone ever has a video and nothing is shown.
public static class AdColony
{
	public delegate void VideoStartedDelegate();
	public delegate void VideoFinishedDelegate(bool ad_shown);
	public delegate void V4VCResultDelegate(bool success, string name, int amount);
	public delegate void AdAvailabilityChangeDelegate(bool available, string zone_id);

	public static VideoStartedDelegate OnVideoStarted;
	public static VideoFinishedDelegate OnVideoFinished;
	public static V4VCResultDelegate OnV4VCResult;
	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;

	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
	}

	public static void SetCustomID(string custom_id)
	{
	}

	public static bool IsVideoAvailable(string zone_id)
	{
		return false;
	}

	public static bool IsV4VCAvailable(string zone_id)
	{
		return false;
	}

	public static bool ShowVideoAd(string zone_id)
	{
		return false;
	}

	public static bool ShowV4VC(bool popup_result, string zone_id)
	{
		return false;
	}

	public static void OfferV4VC(bool popup_result, string zone_id)
	{
	}
}
