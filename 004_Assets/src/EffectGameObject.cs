/*
 * Shows or hides a single GameObject as an effect, and keeps this effect registered with
 * EffectManager while it is on. Off hides the object and then deregisters and destroys the effect.
 */
using SolraDor.Utils;
using UnityEngine;

public class EffectGameObject : EffectBase
{
	public GameObject GO;
	
	private bool m_enabled;
	public void Start()
	{
		UpdateGameObject();
	}
	
	private void UpdateGameObject()
	{
		if (GO != null)
		{
			GO.SetActive(m_enabled);
		}
		
		if (m_enabled)
		{
			EffectManager.Instance.RegisterEffect(this);
		}
	}
	
	
	public override void On()
	{
		EffectManager.Instance.RegisterEffect(this);
		
		m_enabled = true;
		UpdateGameObject();
	}
	
	public override void Off()
	{
		m_enabled = false;
		UpdateGameObject();
		
		DeregisterAndDestroy();
	}
	
	/// <summary>
	/// Re-applies the current on/off state when the object becomes visible.
	/// </summary>
	public void OnBecameVisible()
	{
		UpdateGameObject();
	}
	
	public override void Trigger()
	{
		EffectManager.Instance.RegisterEffect(this);
	}
}
