using SolraDor.Utils;
using UnityEngine;

/// <summary>
/// Base of the effect scripts on effect prefabs: switched on, off or triggered by the effect
/// system, registered with the EffectManager while live.
/// </summary>
public abstract class EffectBase : MonoBehaviour
{
	protected EffectParameter m_Parameters;

	public abstract void On();

	public abstract void Off();

	public abstract void Trigger();

	/// <summary>
	/// Receives the parameters of the effect package element that spawned the prefab.
	/// </summary>
	public virtual void Parameters(EffectParameter _parameters)
	{
		m_Parameters = _parameters;
	}

	/// <summary>
	/// Destroys the effect's object; it leaves the manager's live set when destroyed (end of frame).
	/// </summary>
	public void DeregisterAndDestroy()
	{
		Object.Destroy(gameObject);
	}

	public virtual void OnDestroy()
	{
		if (Singleton<EffectManager>.IsAvailable)
		{
			EffectManager.Instance.DeregisterEffect(this);
		}
	}
}
