/// <summary>
/// Kinds of video zone: None (0), Interstitial (1) and V4VC (2).
/// </summary>
public enum ADCVideoZoneType
{
	None = 0,

	Interstitial = 1,
	V4VC,
};
