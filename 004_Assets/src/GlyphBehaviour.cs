/*
 * Shows or hides a glyph by toggling its Animator and every Renderer under GlyphGameObject. It
 * also plays the particle system on a child named "AppearEffect" when that child exists.
 */
using SolraDor.Utils.Extensions;

using UnityEngine;

public class GlyphBehaviour : HighlightBehaviour
{
	public GameObject GlyphGameObject;
	public Animator animator;

	override public void Activate()
	{
		SetVisibility(true);
	}

	override public void Deactivate()
	{
		SetVisibility(false);
	}

	override public void PlayAppearEffect()
	{
		GameObject glyphAppear = this.gameObject.FindChildByName("AppearEffect");
		if (glyphAppear!=null)
		{
			ParticleSystem particle = glyphAppear.GetComponent<ParticleSystem>();
			// Passing true also plays any child particle systems.
			particle.Play(true);
		}
				
	}

	private void SetVisibility(bool isVisible)
	{
		animator.enabled = isVisible;
		
		//glyph
		Renderer[] renderers = GlyphGameObject.GetComponentsInChildren<Renderer>();
		
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].enabled = isVisible;
		}
	}
}
