/*
 * Stats-only contract that exposes ProjectileStats and extends nothing but IEntityStatsCarrier.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IProjectileStatsCarrier : IEntityStatsCarrier
	{
		ProjectileStats ProjectileStats { get; }
	}
}
