/*
 * Abstract base for updateable components that adds only an IsActive flag, which derived classes
 * may override.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
    public abstract class UpdateableComponent : Component, IUpdateable, IUpdateableComponent
    {
        protected UpdateableComponent(IEntity _entity)
            : base(_entity)
        {
        }

        public virtual bool IsActive
        {
            get;
            set;
        }
    }
}
