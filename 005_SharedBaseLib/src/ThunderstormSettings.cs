using UnityEngine;

public class ThunderstormSettings : PostprocessingSettings
{
	/// <summary>
	/// Defaults to zero, which keeps the thunder keyword off until a colour is set.
	/// </summary>
	[SerializeField]public Color thunderColor;
	[SerializeField]public float thunderAdd = 0.75f;
	[SerializeField]public float thunderExp = 1.5f;
}
