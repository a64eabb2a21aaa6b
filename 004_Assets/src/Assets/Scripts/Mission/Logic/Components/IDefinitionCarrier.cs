/*
 * Root contract for anything that exposes its Definition; many carrier interfaces extend it.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IDefinitionCarrier
	{
		Definition Definition { get; }
	}
}
