// Stands in for the AdColony ad SDK: no ads here, so no zone has a video and nothing is shown, unless a test has called SetVideoAvailable.
public static class AdColony
{
	private static string[] s_zones = new string[0];
	private static string s_rewardName;
	private static int s_rewardAmount;

	/// <summary>
	/// For tests only: from now on the configured zones have a video, whose view rewards that amount of that currency
	/// (a null name: no video again); the SDK reports the change of availability.
	/// </summary>
	public static void SetVideoAvailable(string _rewardName, int _rewardAmount)
	{
		s_rewardName = _rewardName;
		s_rewardAmount = _rewardAmount;
		foreach (string zone in s_zones)
			if (OnAdAvailabilityChange != null)
				OnAdAvailabilityChange(_rewardName != null, zone);
	}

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
		s_zones = zone_ids;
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
		return s_rewardName != null && System.Array.IndexOf(s_zones, zone_id) >= 0;
	}

	public static bool ShowVideoAd(string zone_id)
	{
		return false;
	}

	/// <summary>The video plays out at once: started, finished, and the reward for its view.</summary>
	public static bool ShowV4VC(bool popup_result, string zone_id)
	{
		if (!IsV4VCAvailable(zone_id))
			return false;
		if (OnVideoStarted != null)
			OnVideoStarted();
		if (OnVideoFinished != null)
			OnVideoFinished(true);
		if (OnV4VCResult != null)
			OnV4VCResult(true, s_rewardName, s_rewardAmount);
		return true;
	}

	public static void OfferV4VC(bool popup_result, string zone_id)
	{
	}
}
