using UnityEngine;

/// <summary>
/// How the player's character is drawn: with or without its outline (seen through walls), shown or
/// hidden (the camera hides it when it comes too close or a state does not draw it).
/// </summary>
public static class AssassinRendering
{
	private static bool s_outline = true;

	/// <summary>
	/// A new player is spawned: back to the defaults (outline on).
	/// </summary>
	public static void ResetStaticPrivates()
	{
		s_outline = true;
	}

	public static bool HasOutline()
	{
		return s_outline;
	}

	public static void EnableOutline()
	{
		s_outline = true;
	}

	public static void DisableOutline()
	{
		s_outline = false;
	}

	/// <summary>
	/// Switches the renderers of the player's character on or off.
	/// </summary>
	public static void ToggleVisible(bool _visible)
	{
		GameObject player = LogicMain.Player;
		if (player == null)
		{
			return;
		}
		foreach (Renderer renderer in player.GetComponentsInChildren<Renderer>(true))
		{
			renderer.enabled = _visible;
		}
	}
}
