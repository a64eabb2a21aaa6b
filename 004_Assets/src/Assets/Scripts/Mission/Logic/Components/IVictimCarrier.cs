/*
 * Contract that exposes a victim component through the IVictim interface rather than a concrete
 * type.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IVictimCarrier
	{
		IVictim VictimComponent { get; }
	}
}
