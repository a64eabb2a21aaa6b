/*
 * Core entity contract: an id, a type, a validity flag and the logic components attached to it,
 * with events raised on registration, initialization and unregistration. Components can be looked
 * up by type and sorted, a separate list holds the updateable ones, and IsReadyForUpdate tells
 * callers whether the entity may be updated yet.
 */
using System.Collections.ObjectModel;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;

namespace Assets.Scripts.Mission.Logic
{
	public interface IEntity : IDefinitionCarrier, IEntityStatsCarrier
	{
		event Entity.EntityRegistrationDelegate OnEntityRegistered;

		event Entity.EntityRegistrationDelegate OnEntityInitialized;

		event Entity.EntityRegistrationDelegate OnEntityUnregistered;

		bool IsValid { get; }

		EntityId Id { get; }

		EType Type { get; }

		ReadOnlyCollection<IComponent> LogicComponents { get; }

		ReadOnlyCollection<IUpdateableComponent> UpdateableLogicComponents { get; }

		/// <summary>
		/// IsActive is settable here, while IUpdateable declares it read-only.
		/// </summary>
		bool IsActive { get; set; }

		/// <summary>
		/// The constraint limits lookups to IComponent types, so only logic components can be
		/// searched for.
		/// </summary>
		T FindComponent<T>() where T : IComponent;

		void SortComponents();

		void OnRegistered();

		void OnUnregistered();

		bool IsReadyForUpdate { get; }
	}
}
