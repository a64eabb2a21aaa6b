using UnityEngine;

/// <summary>
/// The character lighting of a scenario: how strongly the characters' light and their spherical
/// harmonics term apply, and whether the scenario is an Animus one (the player then receives shadows).
/// Plain data; nothing is drawn.
/// </summary>
public class RenderingCharacterLightingSettings : MonoBehaviour
{
	public bool IsAnimus;

	public float LightDimmer = 1.0f;

	public float SphericalHarmonicsTerm = 1.0f;

	public void CopyFrom(RenderingCharacterLightingSettings _other)
	{
		IsAnimus = _other.IsAnimus;
		LightDimmer = _other.LightDimmer;
		SphericalHarmonicsTerm = _other.SphericalHarmonicsTerm;
	}
}
