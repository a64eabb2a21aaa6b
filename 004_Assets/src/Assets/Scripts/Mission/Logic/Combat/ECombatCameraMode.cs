/*
 * Camera modes used in combat: none, the regular combat view, or a kill view.
 */
namespace Assets.Scripts.Mission.Logic.Combat
{
	public enum ECombatCameraMode
	{
		None = 0,
		Combat = 1,
		Kill = 2
	}
}
