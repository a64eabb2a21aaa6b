/*
 * Callback that receives an entity and the index it held when it was removed from a list.
 */
namespace Assets.Scripts.Mission.Logic
{
	public interface IEntityRemovedFromListHandler
	{
		void OnEntityRemovedFromList(IEntity _entity, int _idx);
	}
}
