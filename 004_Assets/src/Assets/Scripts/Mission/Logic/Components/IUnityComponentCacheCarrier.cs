/*
 * Contract for anything that exposes a UnityComponentCache; it extends no other interface.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
	public interface IUnityComponentCacheCarrier
	{
		UnityComponentCache UnityComponentCache { get; }
	}
}
