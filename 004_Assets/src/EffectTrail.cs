/*
 * Drives a TrailRenderer as an effect. On registers the effect and enables the trail, Off disables
 * it and deregisters and destroys the effect, and becoming visible re-applies the stored state.
 */
using SolraDor.Utils;
using UnityEngine;

public class EffectTrail : EffectBase
{
	public TrailRenderer TheTrail;
	
	private bool m_enabled;
	
	public EffectTrail() : base() { }
	
	
	public void Start()
	{
		// If the trail lives on another object, a VisibilityBroadcaster is added there and pointed
		// at this object.
		if (TheTrail.gameObject != gameObject)
		{
			VisibilityBroadcaster vb = TheTrail.gameObject.AddComponent<VisibilityBroadcaster>();
			vb.TheTarget = gameObject;
		}
	}
	
	private void UpdateTrail()
	{
		if (TheTrail != null)
		{
			TheTrail.enabled = m_enabled;
		}
	}
	
	public override void On()
	{
		EffectManager.Instance.RegisterEffect(this);

		m_enabled = true;

		UpdateTrail();
	}
	
	public override void Off()
	{
		m_enabled = false;

		UpdateTrail();
		
		DeregisterAndDestroy();
	}
	
	public void OnBecameVisible()
	{
		UpdateTrail();
	}

	public void OnBecameInvisible()
	{		
	}

	public override void Trigger()
	{
		EffectManager.Instance.RegisterEffect(this);
	}
}
