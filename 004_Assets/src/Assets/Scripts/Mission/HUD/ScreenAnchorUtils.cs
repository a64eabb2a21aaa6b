/*
 * Tests whether a screen anchor shares any set bit with a direction mask.
 */
namespace Assets.Scripts.Mission.HUD
{
	public static class ScreenAnchorUtils
	{
		public static bool HasFlag(this ScreenAnchor _anchor, Direction _direction)
		{
			return ((int)_anchor & (int)_direction) != 0;
		}
	}
}
