/*
 * Fades a whole hierarchy in or out over kDuration seconds by writing the alpha of each qualifying
 * material's _FadeColor. Reset rebuilds the material lists, swaps SIMPLE_FADE for FANCY_FADE and
 * hands other renderers to ObjectFade components or hides them. While m_isActive is set, Update
 * moves m_elapsedTime forward or back. HandleFadeFinished then undoes the keyword swap, sets
 * visibility to the fade direction and restores the child fades. Start caches the property id,
 * which all instances share.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimusObjectFade : StaticObjectMeta
{
	/// <summary>
	/// Pairs a child ObjectFade with the description it had before being overridden, so the end of
	/// a fade can put it back.
	/// </summary>
	private struct DependentFadeEntry
	{
		public ObjectFade fade;

		public ObjectFade.Description desc;
	}

	private static int s_FadeColorId = -1;

	/// <summary>
	/// Instanced copies from Renderer.materials, so alpha writes reach this object's renderers and
	/// not the shared assets.
	/// </summary>
	private List<Material> m_fadeMaterials = new List<Material>();

	private List<Renderer> m_fadeRenderers = new List<Renderer>();

	private List<DependentFadeEntry> m_dependentFadeEffects = new List<DependentFadeEntry>();

	private List<ObjectFade> m_tempFadeEffects = new List<ObjectFade>();

	/// <summary>
	/// Renderers hidden for the fade because their materials suit neither fade path; they reappear
	/// only when a fade in finishes.
	/// </summary>
	private List<Renderer> m_disabledRenderers = new List<Renderer>();

	/// <summary>
	/// Rises from 0 to kDuration on fade in and falls from kDuration to 0 on fade out; alpha is
	/// this value divided by kDuration.
	/// </summary>
	private float m_elapsedTime;

	private bool m_isActive;

	private bool m_isFadeIn;

	private const float kDuration = 1.5f;

	public void Start()
	{
		if (s_FadeColorId < 0)
		{
			s_FadeColorId = Shader.PropertyToID("_FadeColor");
		}
		Collect();
	}

	public static bool CanBeFaded(Material _mat)
	{
		// Accepts two named shaders, or any shader whose name holds both "Generated/" and "Fade".
		return _mat.shader.name == "Animus/MeshFade" || _mat.shader.name == "Animus/4Splat" || (_mat.shader.name.Contains("Generated/") && _mat.shader.name.Contains("Fade"));
	}

	public void Collect()
	{
		m_fadeMaterials.Clear();
		m_fadeRenderers.Clear();
		foreach (MeshRenderer meshRenderer in base.gameObject.GetComponentsInChildren<MeshRenderer>())
		{
			// The shader checks read sharedMaterials, but the list stores the instanced copy at
			// the same index, which is the one SetFadingProgress writes.
			Material[] materials = meshRenderer.materials;
			bool hasFadeableMaterial = false;
			for (int j = 0; j < meshRenderer.sharedMaterials.Length; j++)
			{
				if (CanBeFaded(meshRenderer.sharedMaterials[j]))
				{
					hasFadeableMaterial = true;
					m_fadeMaterials.Add(materials[j]);
				}
			}
			if (hasFadeableMaterial)
			{
				m_fadeRenderers.Add(meshRenderer);
			}
		}
	}

	public void Update()
	{
		if (m_isActive)
		{
			if (m_isFadeIn)
			{
				m_elapsedTime += Time.deltaTime;
			}
			else
			{
				m_elapsedTime -= Time.deltaTime;
			}
			// Alpha is written before the end test so the last frame lands on 0 or 1. For example,
			// fading out from 1.5 with 0.5 s frames gives 0.667, then 0.333, then 0, and the fade
			// finishes.
			SetFadingProgress();
			if ((m_isFadeIn && m_elapsedTime >= kDuration) || (!m_isFadeIn && m_elapsedTime <= 0f))
			{
				HandleFadeFinished();
			}
		}
	}

	private void SetFadingProgress()
	{
		float alpha = Mathf.Clamp01(m_elapsedTime / kDuration);
		for (int i = 0; i < m_fadeMaterials.Count; i++)
		{
			Color color = m_fadeMaterials[i].GetColor(s_FadeColorId);
			color.a = alpha;
			m_fadeMaterials[i].SetColor(s_FadeColorId, color);
		}
	}

	private void HandleFadeFinished()
	{
		m_isActive = false;
		for (int i = 0; i < m_fadeMaterials.Count; i++)
		{
			m_fadeMaterials[i].DisableKeyword("FANCY_FADE");
			m_fadeMaterials[i].EnableKeyword("SIMPLE_FADE");
		}
		for (int j = 0; j < m_fadeRenderers.Count; j++)
		{
			m_fadeRenderers[j].enabled = m_isFadeIn;
		}
		for (int k = 0; k < m_disabledRenderers.Count; k++)
		{
			m_disabledRenderers[k].enabled = m_isFadeIn;
		}
		for (int l = 0; l < m_tempFadeEffects.Count; l++)
		{
			Object.Destroy(m_tempFadeEffects[l]);
		}
		for (int m = 0; m < m_dependentFadeEffects.Count; m++)
		{
			ObjectFade fade = m_dependentFadeEffects[m].fade;
			if (fade != null)
			{
				fade.InitFromDescription(m_dependentFadeEffects[m].desc);
			}
		}
	}

	public void Reset(bool _fadeIn, bool _startAnimation)
	{
		Collect();
		m_elapsedTime = ((!_fadeIn) ? kDuration : 0f);
		m_isFadeIn = _fadeIn;
		for (int i = 0; i < m_fadeMaterials.Count; i++)
		{
			m_fadeMaterials[i].EnableKeyword("FANCY_FADE");
			m_fadeMaterials[i].DisableKeyword("SIMPLE_FADE");
		}
		for (int j = 0; j < m_fadeRenderers.Count; j++)
		{
			m_fadeRenderers[j].enabled = true;
		}
		// Runs after m_isFadeIn is set, because the shared description it builds takes its
		// direction from that field.
		CollectAndPrepareDependentFadeEffects();
		for (int k = 0; k < m_dependentFadeEffects.Count; k++)
		{
			ObjectFade fade = m_dependentFadeEffects[k].fade;
			if (fade != null)
			{
				fade.Reset(m_isFadeIn, _startAnimation);
			}
		}
		for (int l = 0; l < m_tempFadeEffects.Count; l++)
		{
			ObjectFade objectFade = m_tempFadeEffects[l];
			if (objectFade != null)
			{
				objectFade.Reset(m_isFadeIn, _startAnimation);
			}
		}
	}

	private void CollectAndPrepareDependentFadeEffects()
	{
		m_dependentFadeEffects.Clear();
		ObjectFade[] childFades = base.gameObject.GetComponentsInChildren<ObjectFade>();
		ObjectFade.Description description = new ObjectFade.Description();
		description.fadeIn = m_isFadeIn;
		description.fadeMode = AcierProtocol.EFadeMode.Fancy_EFadeMode;
		description.fadeDuration = kDuration;
		description.onFadeDoneCallback = null;
		for (int i = 0; i < childFades.Length; i++)
		{
			DependentFadeEntry item = default(DependentFadeEntry);
			item.fade = childFades[i];
			// The description is read here, before InitFromDescription overwrites it.
			item.fade.FadeInProgress = false;
			item.desc = childFades[i].GetDescription();
			m_dependentFadeEffects.Add(item);
			childFades[i].InitFromDescription(description);
		}
		m_disabledRenderers.Clear();
		m_tempFadeEffects.Clear();
		foreach (Renderer renderer in base.gameObject.GetComponentsInChildren<Renderer>())
		{
			if (!(renderer.GetComponent<ObjectFade>() != null))
			{
				bool allFitObjectFade = true;
				bool anyFitAnimusFade = false;
				for (int k = 0; k < renderer.sharedMaterials.Length; k++)
				{
					Material material = renderer.sharedMaterials[k];
					anyFitAnimusFade |= CanBeFaded(material);
					allFitObjectFade &= ObjectFade.CanBeFaded(material);
				}
				// A renderer with no materials counts as all-fit, so it gets a temporary
				// ObjectFade. Renderers with any material this class fades are left untouched.
				if (allFitObjectFade && !anyFitAnimusFade)
				{
					ObjectFade objectFade = renderer.gameObject.AddComponent<ObjectFade>();
					objectFade.InitFromDescription(description);
					m_tempFadeEffects.Add(objectFade);
				}
				else if (!anyFitAnimusFade)
				{
					renderer.enabled = false;
					m_disabledRenderers.Add(renderer);
				}
			}
		}
	}

	[ContextMenu("Fade In")]
	public void FadeIn()
	{
		Reset(true, true);
		m_isActive = true;
	}

	[ContextMenu("To End")]
	public void ToEnd()
	{
		// Shows the fade-out start state without animating: elapsed becomes kDuration, so alpha 1
		// is written. HandleFadeFinished does not run, so FANCY_FADE stays on and the temporary
		// ObjectFades remain.
		Reset(false, false);
		SetFadingProgress();
		m_isActive = false;
	}

	[ContextMenu("Fade Out")]
	public void FadeOut()
	{
		Reset(false, true);
		m_isActive = true;
	}

	[ContextMenu("To Start")]
	public void ToStart()
	{
		Reset(true, false);
		SetFadingProgress();
		m_isActive = false;
	}

	public override void UpdateUniqueID()
	{
		base.UniqueID = GenerateUniqueID(this, "B");
	}
}
