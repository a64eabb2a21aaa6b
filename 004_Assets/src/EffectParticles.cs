/*
 * Plays one, some or all of a list of particle systems according to SystemMode and registers
 * itself with EffectManager. Once started, Update checks whether the systems it played are still
 * alive and deregisters and destroys the effect when they are not.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectParticles : EffectBase
{
	public enum SelectionMode
	{
		None,
		All,
		Random,
		InOrder
	}
	
	public SelectionMode SystemMode = SelectionMode.All;
	
	public List<ParticleSystem> TheSystems;
	
	/// <summary>
	/// Index of the last system played in Random or InOrder mode. Off and Update look only at this
	/// system.
	/// </summary>
	protected int  m_lastSystem;
	private   bool m_wasStarted;
		
	public bool detachOnStart = false;

	public EffectParticles() : base() { }
	
	public void Start()
	{
		if (detachOnStart)
		{
            // Detaching lets the particles stay in world space after the former parent moves or is
            // destroyed.
            transform.parent = null;
		}
		
		int systemCount = TheSystems.Count;
		for (int i = 0; i < systemCount; ++i)
		{
			// A single play-on-awake system is enough to treat the effect as started.
			if (TheSystems[i].playOnAwake)
			{
				m_wasStarted = true;
			}
		}
		
		
		if (m_wasStarted)
		{
			EffectManager.Instance.RegisterEffect(this);
		}
	}
	
	
	public override void On()
	{
		switch(SystemMode)
		{
		case SelectionMode.None:
			break;
		case SelectionMode.All:
			int systemCount = TheSystems.Count;
			for (int i = 0; i < systemCount; ++i)
			{
				TheSystems[i].Play();
			}
			break;
		case SelectionMode.Random:
			m_lastSystem = Random.Range(0, TheSystems.Count);
			TheSystems[m_lastSystem].Play();
			break;
		case SelectionMode.InOrder:
			// InOrder advances before playing. With 3 systems and m_lastSystem 0, calls play
			// indexes 1, 2, 0, and so on.
			m_lastSystem = (m_lastSystem + 1) % TheSystems.Count;
			TheSystems[m_lastSystem].Play();
			break;
		};
		
		m_wasStarted = true;
		
		EffectManager.Instance.RegisterEffect(this);
	}
		
	public override void Off()
	{
		switch(SystemMode) 
		{
		case SelectionMode.None:
			break;
		case SelectionMode.All:
			int systemCount = TheSystems.Count;
			for (int i = 0; i < systemCount; ++i)
			{
				TheSystems[i].Stop();
			}
			break;
		case SelectionMode.Random:
		case SelectionMode.InOrder:
			TheSystems[m_lastSystem].Stop();
			break;
		};
	}
	
	public override void Trigger()
	{
		switch(SystemMode)
		{
		case SelectionMode.None:
			break;
		case SelectionMode.All:
			int systemCount = TheSystems.Count;
			for (int i = 0; i < systemCount; ++i)
			{
				TheSystems[i].Play();
			}
			break;
		case SelectionMode.Random:
			m_lastSystem = Random.Range(0, TheSystems.Count);
			TheSystems[m_lastSystem].Play();
			break;
		case SelectionMode.InOrder:
			m_lastSystem = (m_lastSystem + 1) % TheSystems.Count;
			TheSystems[m_lastSystem].Play();
			break;
		};
		
		m_wasStarted = true;
		
		EffectManager.Instance.RegisterEffect(this);
	}

	public void Update()
	{
		if (m_wasStarted)
		{
			bool isDead = false;
			
			switch(SystemMode)
			{
			case SelectionMode.None:
				// In None mode nothing plays, so a started effect is removed on its first Update.
				isDead = true;
				break;
			case SelectionMode.All:
				int systemCount = TheSystems.Count;
				int deadCount = 0;
				for (int i =0; i < systemCount; ++i)
				{
					// Despite its name, this counts systems that are still alive. The effect is
					// dead only when none are.
					deadCount += TheSystems[i].IsAlive() ? 1 : 0;
				}
				isDead = (deadCount == 0);
				break;
			case SelectionMode.Random:
			case SelectionMode.InOrder:
				isDead = !TheSystems[m_lastSystem].IsAlive();
				break;
			};
			
			if (isDead)
			{
				DeregisterAndDestroy();
			}
		}
	}
}
