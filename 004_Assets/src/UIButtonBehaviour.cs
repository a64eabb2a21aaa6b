/*
 * Abstract button base that gives every animation and timing hook an empty default. On Construct,
 * it starts the appear animation coroutine with a one-second delay before running the base
 * construction.
 */
using Assets.Scripts.UI.Ingame;
using System.Collections;
using UnityEngine;

public abstract class UIButtonBehaviour : UIControlBehaviour, ISpriteButtonBehaviour, ISpriteControlBehaviour
{
	public virtual void AnimateActivate()
	{
	}

	public virtual void AnimateActivityStart()
	{
	}

	public virtual void AnimateBlocked()
	{
	}

	public virtual void AnimateDeactivate()
	{
	}

	public virtual void AnimateInstantActivation()
	{
	}

	public virtual void AnimateLoad()
	{
	}

	public virtual void AnimatePrepare()
	{
	}

	public virtual void AnimateReset()
	{
	}

	public virtual void AnimateUnload()
	{
	}

	public virtual void AnimateUnprepare(bool _isEnabled)
	{
	}

	public virtual void StartCooldown(float _duration)
	{
	}

	public virtual void StartActivity(float _duration)
	{
	}

	/// <summary>
	/// The default coroutine ends at once, so nothing appears to animate unless a subclass
	/// overrides it.
	/// </summary>
	protected virtual IEnumerator AppearAnimation(float _delay)
	{
		yield break;
	}

	public override void Construct()
	{
		StartCoroutine(AppearAnimation(1f));
		base.Construct();
	}
}
