/*
 * Holds one settable captive count for a mission.
 */
namespace Assets.Scripts.Mission
{
	public class MissionInfo
	{
		public int CaptiveCount { get; set; }
	}
}
