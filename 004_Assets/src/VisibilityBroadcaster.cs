using UnityEngine;

/// <summary>
/// This is a little helper script to resend OnBecameVisible() and OnBecameInvisible() messages, 
/// in case they end up on the wrong gameObject, which has no renderer.
/// This can happen when using LOD groups. Because they references to other gameObjects with renderers,
/// which then send the OnBecameVisible() messages.
/// This little messenger guy is supposed to be used in the middle of that reference chain.
/// </summary>
public class VisibilityBroadcaster : MonoBehaviour
{
	public GameObject TheTarget;
	
	public void OnBecameVisible()
	{
		// SendMessage requires a receiver by default, so a target without this method logs an
		// error. TheTarget must be assigned.
		TheTarget.SendMessage("OnBecameVisible");
	}
	
	public void OnBecameInvisible()
	{
		TheTarget.SendMessage("OnBecameInvisible");
	}
}
