/*
 * Entity filter that accepts only entities implementing IUpdateableEntity, rejecting null, and
 * reports its kind as UpdateableEntities.
 */
namespace Assets.Scripts.Mission.Logic
{
    public class UpdateableEntityFilter : IEntityFilter
    {
        public UpdateableEntityFilter()
        {
        }

        public bool Filter(IEntity _entity)
        {
            return _entity is IUpdateableEntity;
        }

        public EEntityFilterType Type
        {
            get { return EEntityFilterType.UpdateableEntities; }
        }
    }
}
