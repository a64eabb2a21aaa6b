/*
 * Flight paths a projectile can follow, from linear and parabolic to sticky and deployed kinds.
 */
namespace Assets.Scripts.Mission.Logic
{
	public enum EProjectileFlightType
	{
		Linear = 0,
		Parabolic = 1,
		StickyBombFront = 2,
		StickyBombBack = 3,
		Deploy = 4,
		DeployTrigger = 5
	}
}
