/*
 * Base logic entity that owns a list of logic components and a second list holding the subset that
 * implement IUpdateableComponent. Both are exposed as read-only views. Components are added in
 * constructors through AddComponent, which rejects a second component of the same runtime type and
 * marks the order dirty. OnRegistered sorts by Priority and registers components in that order;
 * OnActivate and OnUnregistered walk the list backwards. OnActivate then marks the entity ready
 * for update and raises the initialized notification both locally and through the entity manager.
 */
using System;
using System.Collections.ObjectModel;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using SharedBaseLib.Core;
using SharedBaseLib.System.Extensions;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public abstract class Entity : IDefinitionCarrier, IEntityStatsCarrier, IEntity
    {
        public delegate void EntityRegistrationDelegate(IEntity sender);

        /// <summary>
        /// The registered and unregistered events are raised only through the internal invokers
        /// below; the initialized event is raised from OnActivate.
        /// </summary>
        public event EntityRegistrationDelegate OnEntityRegistered;
        public event EntityRegistrationDelegate OnEntityInitialized;
        public event EntityRegistrationDelegate OnEntityUnregistered;

        public abstract EntityTypes.EType Type { get; }

        public ReadOnlyCollection<IComponent> LogicComponents
        {
            get { return m_componentsAccess; }
        }

        public ReadOnlyCollection<IUpdateableComponent> UpdateableLogicComponents
        {
            get { return m_updateableComponentsAccess; }
        }

        /// <summary>
        /// These wrappers are built once over the live lists, so they show later additions and
        /// re-sorting without copying.
        /// </summary>
        private readonly ReadOnlyCollection<IComponent> m_componentsAccess;
        private readonly ReadOnlyCollection<IUpdateableComponent> m_updateableComponentsAccess;
        private readonly BBList<IComponent> m_components = new BBList<IComponent>();
        private readonly BBList<IUpdateableComponent> m_updateableComponents = new BBList<IUpdateableComponent>();
        /// <summary>
        /// Set on every successful add and cleared by SortComponents, so several adds cost one
        /// sort.
        /// </summary>
        private bool m_dirtyComponentSorting = false;

        public bool IsValid
        {
            get { return m_id.IsValid; }
        }

        private bool m_isActive = true;
        /// <summary>
        /// The id starts invalid, so IsValid stays false until an Id is assigned.
        /// </summary>
        private EntityId m_id = EntityId.InvalidId;

        public EntityId Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        protected Entity()
        {
            m_componentsAccess = new ReadOnlyCollection<IComponent>(m_components);
            m_updateableComponentsAccess = new ReadOnlyCollection<IUpdateableComponent>(m_updateableComponents);
        }

        public virtual void OnRegistered()
        {
            // Registration resets the entity to active but not yet updatable; IsReadyForUpdate
            // becomes true only in OnActivate.
            IsActive = true;
            IsReadyForUpdate = false;

            // Sorting first means components register in ascending Priority, even if they were
            // added in another order.
            SortComponents();

            for (int i = 0; i < LogicComponents.Count; ++i)
            {
                // With detailed profiling on, each component's registration is timed under its
                // class name. Stop must pair with the Start above.
                if (Main.ProfilingDetailed)
                {
                    string cName = LogicComponents[i].GetType().Name;
                    SolraDor.Debug.Profiling.Start(cName, float.MaxValue);
                }
                
                LogicComponents[i].OnRegistered();

                if (Main.ProfilingDetailed)
                {
                    SolraDor.Debug.Profiling.Stop();
                }
            }
        }

        public virtual void OnUnregistered()
        {
            // Components unregister in reverse of their registration order, so a lower-priority
            // component is still registered while higher ones tear down.
            for (int i = LogicComponents.Count - 1; i >= 0; --i)
            {
                LogicComponents[i].OnUnregistered();
            }
        }

        public void OnActivate()
        {
            // Activation also runs from the highest Priority down. Only after every component is
            // active does the entity become updatable and announce initialization.
            for (int i = LogicComponents.Count - 1; i >= 0; --i)
            {
                LogicComponents[i].OnActivate();
            }
            IsReadyForUpdate = true;
            InvokeOnEntityInitialized();
            LogicMain.EntityManager.InvokeOnEntityInitialized(this);
        }

        public bool IsActive
        {
            get { return m_isActive; }
            set { m_isActive = value; }
        }

        public bool IsReadyForUpdate { get; private set; }

        public T FindComponent<T>() where T : IComponent
        {
            // Matches by `is`, so subclasses and interfaces of T count too. It returns the first
            // match in the current list order, or null when none matches.
            return (T)m_components.FirstOrDefault(c => c is T);
        }

        public void SortComponents()
        {
            if (!m_dirtyComponentSorting)
            {
                return;
            }

            m_dirtyComponentSorting = false;
            // Both lists use the same ascending Priority comparison, so updateable components keep
            // the same relative order as in the full list.
            m_components.Sort((l, r) => l.Priority.CompareTo(r.Priority));
            m_updateableComponents.Sort((l, r) => l.Priority.CompareTo(r.Priority));
        }

        protected T AddComponent<T>(T _component) where T : class, IComponent
        {
            // Duplicates are detected by exact runtime type, so a base class and its subclass can
            // both be added. On a duplicate, the already stored component is returned and the
            // passed one is not stored.
            var component = (T)m_components.FirstOrDefault(c => c.GetType() == _component.GetType());
            if (Engine.Helpers.Verify(component == null))
            {
                component = _component;
                m_components.Add(component);
                var updateableComponent = component as IUpdateableComponent;
                if (updateableComponent != null)
                {
                    m_updateableComponents.Add(updateableComponent);
                }
                // Any add invalidates the order; the next SortComponents call re-sorts both lists.
                m_dirtyComponentSorting = true;
            }
            return component;
        }

        protected T AddComponent<T>() where T : class, IComponent
        {
            // The component is created through reflection, passing this entity as the only
            // constructor argument. T therefore needs a public constructor that accepts the
            // entity.
            var component = (T)Activator.CreateInstance(typeof (T), new object[] {this});
            AddComponent(component);
            return component;
        }

        internal void InvokeOnEntityRegistered()
        {
            var handler = OnEntityRegistered;
            if (handler != null)
            {
                handler(this);
            }
        }

        private void InvokeOnEntityInitialized()
        {
            var handler = OnEntityInitialized;
            if (handler != null)
            {
                handler(this);
            }
        }

        internal void InvokeOnEntityUnregistered()
        {
            var handler = OnEntityUnregistered;
            if (handler != null)
            {
                handler(this);
            }
        }

        /// <summary>
        /// Subclasses supply the definition and stats, usually by returning one of their own
        /// components.
        /// </summary>
        public abstract Definition Definition { get; }
        public abstract EntityStats EntityStats { get; }
    }
}
