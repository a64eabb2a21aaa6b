/*
 * Predicate over entities that also reports its filter type.
 */
namespace Assets.Scripts.Mission.Logic
{
	public interface IEntityFilter
	{
		bool Filter(IEntity _entity);

		EEntityFilterType Type { get; }
	}
}
