/*
 * Drives a chest glow effect. SetEffectColor picks a tint and the visible layers from the item
 * quality, and Play or PlayCoins starts the particle burst and turns on Animate. Update then tints
 * a shared material by a fade curve and scrolls its texture while Animate stays on, so
 * SetEffectColor must run before Play for the burst to get the quality tint.
 */
using AcierProtocol;
using static AcierProtocol.Quality;
using Database;
using SolraDor.Utils;
using UnityEngine;

public class ChestLight : MonoBehaviour
{
	public GameObject[] EffectLayers;

	public float Speeds;

	public Material Materials;

	public ParticleSystem BurstEffect;

	private float Progress;

	public AnimationCurve Fade;

	public Color EffectColor;

	private float StartTime;

	private bool Animate;

	/// <summary>
	/// Tints come from the game database per quality; only Rare and Perfect show layer 3 and only
	/// Perfect shows layer 4, so EffectLayers needs at least five entries. Other qualities change
	/// nothing.
	/// </summary>
	public void SetEffectColor(EQuality _Quality)
	{
		switch (_Quality)
		{
		case EQuality.Mundane:
			EffectColor = Main.SafeGameDb.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_mundaneColor).Color0;
			EffectLayers[4].SetActive(value: false);
			EffectLayers[3].SetActive(value: false);
			break;
		case EQuality.Common:
			EffectColor = Main.SafeGameDb.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_commonColor).Color0;
			EffectLayers[4].SetActive(value: false);
			EffectLayers[3].SetActive(value: false);
			break;
		case EQuality.Uncommon:
			EffectColor = Main.SafeGameDb.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_uncommonColor).Color0;
			EffectLayers[4].SetActive(value: false);
			EffectLayers[3].SetActive(value: false);
			break;
		case EQuality.Rare:
			EffectColor = Main.SafeGameDb.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_rareColor).Color0;
			EffectLayers[4].SetActive(value: false);
			EffectLayers[3].SetActive(value: true);
			break;
		case EQuality.Perfect:
			EffectColor = Main.SafeGameDb.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_perfectColor).Color0;
			EffectLayers[4].SetActive(value: true);
			EffectLayers[3].SetActive(value: true);
			break;
		}
	}

	public void PlayCoins()
	{
		Animate = true;
		StartTime = Time.time;
		BurstEffect.Play();
		// The fixed color is set after the burst starts, so it reaches only Update's material
		// tint, not the burst renderer.
		EffectColor = new Color(0.964f, 0.901f, 0.432f, 0.584f);
	}

	public void Play()
	{
		Animate = true;
		StartTime = Time.time;
		BurstEffect.Play();
		// Accessing Renderer.material gives this renderer its own material instance before
		// tinting.
		BurstEffect.gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_TintColor", EffectColor);
	}

	private void Update()
	{
		if (Animate)
		{
			if (Time.time - StartTime > Fade.length)
			{
				// The frame that clears Animate still applies one last tint and scroll below.
				Animate = false;
			}
			// Color times float scales all four channels, so alpha fades with the curve too.
			float fade = Fade.Evaluate(Time.time - StartTime);
			Materials.SetColor("_TintColor", EffectColor * fade);
			// Progress is never reset, so the scroll resumes from its last offset on each play.
			Progress += Speeds * Time.deltaTime;
			Materials.SetTextureOffset("_MainTex", new Vector2(Progress, 0f));
		}
	}
}
