/*
 * Contract for an object tied to an entity, to that entity's game entity view and to a Unity
 * GameObject.
 */
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IInstanceCarrier
	{
		IEntity Entity { get; }

		IGameEntity GameEntity { get; }

		GameObject GameObject { get; }
	}
}
