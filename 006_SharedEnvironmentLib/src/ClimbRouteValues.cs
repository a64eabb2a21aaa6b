/// <summary>
/// Shared climb hand spacing of 0.6, a mutable static that any caller can change.
/// </summary>
public static class ClimbRouteValues
{
	public static float HandSpacing = 0.6f;
}
