/*
 * Drives a WeaponTrail as an effect. While on, it keeps the trail enabled every frame. When off,
 * it sets FadeOut rather than disabling the trail, and once the trail reports itself disabled
 * after having started, the effect deregisters and destroys itself.
 */
using SolraDor.Utils;
using UnityEngine;

public class EffectWeaponTrail : EffectBase
{
	public WeaponTrail TheTrail;

	private bool m_enabled;
	private bool m_wasStarted;

	public EffectWeaponTrail() : base() { }

	public void Start()
	{
		if (TheTrail)
		{
			m_wasStarted = TheTrail.enabled;
		}
		
		if (m_wasStarted)
		{
			EffectManager.Instance.RegisterEffect(this);
		}
	}

	void Update()
	{
		if (TheTrail != null)
		{
			if (m_enabled)
			{
				TheTrail.enabled = m_enabled;
			}
			else
			{
				TheTrail.FadeOut = true;
			}
			
			// m_wasStarted stops a trail that was never enabled from being destroyed on its first
			// frame.
			if(!TheTrail.enabled && m_wasStarted)
			{
				DeregisterAndDestroy();
			}
		}
	}

	public override void On()
	{
		m_enabled = true;
		m_wasStarted = true;

		EffectManager.Instance.RegisterEffect(this);
	}

	public override void Off()
	{
		m_enabled = false; 
	}

	public override void Trigger()
	{
		EffectManager.Instance.RegisterEffect(this);
	}
}
