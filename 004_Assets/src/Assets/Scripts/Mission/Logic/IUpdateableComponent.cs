/*
 * Logic component that is also updateable; it re-declares IsActive with a setter by using new.
 */
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic
{
	public interface IUpdateableComponent : IUpdateable, IComponent
	{
		new bool IsActive { get; set; }
	}
}
