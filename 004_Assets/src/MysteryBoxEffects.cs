/*
 * Plays a layered reward effect for an item quality: each higher quality switches on one more
 * layer, tints the shared layers with the quality color from the game database and plays its own
 * sound. Update watches the four particle layers and hides every layer once they have started
 * emitting and then all died. PlayEffect must be called first; before that Update does nothing.
 */
using static AcierProtocol.Quality;
using Assets.Scripts.Audio;
using Database;
using SolraDor.Utils;
using UnityEngine;

public class MysteryBoxEffects : MonoBehaviour
{
	public GameObject MundaneEffect;

	public GameObject CommonEffect;

	public GameObject UncommonEffect;

	public GameObject Rare;

	public GameObject Perfect;

	/// <summary>
	/// Set by each play and never cleared.
	/// </summary>
	private bool WasTriggered;

	/// <summary>
	/// Latch that separates "not started yet" from "finished", so layers are not hidden in the
	/// frames before particles come alive.
	/// </summary>
	private bool ParticlesWereEmitted;

	/// <summary>
	/// All layers are switched off first, so a lower quality played after a higher one shows no
	/// leftover layers.
	/// </summary>
	public void PlayEffect(EQuality _Quality)
	{
		WasTriggered = true;
		ParticlesWereEmitted = false;
		MundaneEffect.SetActive(value: false);
		CommonEffect.SetActive(value: false);
		UncommonEffect.SetActive(value: false);
		Rare.SetActive(value: false);
		Perfect.SetActive(value: false);
		// Stays white only for Mundane; every other case overwrites it with the database color.
		Color white = Color.white;
		switch (_Quality)
		{
		case EQuality.Mundane:
			MundaneEffect.SetActive(value: true);
			// Mundane is the only case that turns on no particle layer, so Update never hides it
			// on its own.
			MundaneEffect.GetComponent<Renderer>().material.SetColor("_TintColor", white);
			AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_mysterybox_reward_blue);
			break;
		case EQuality.Common:
			white = Main.SafeGameDb.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_commonColor).Color0;
			MundaneEffect.SetActive(value: true);
			CommonEffect.SetActive(value: true);
			MundaneEffect.GetComponent<Renderer>().material.SetColor("_TintColor", white);
			// Only Common and Uncommon particle layers get the quality color; Rare and Perfect
			// keep their own start colors in every case.
			CommonEffect.GetComponent<ParticleSystem>().startColor = white;
			AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_mysterybox_reward_grey);
			break;
		case EQuality.Uncommon:
			white = Main.SafeGameDb.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_uncommonColor).Color0;
			// The tint is set before activation and again after it, with the same color both
			// times.
			MundaneEffect.GetComponent<Renderer>().material.SetColor("_TintColor", white);
			MundaneEffect.SetActive(value: true);
			CommonEffect.SetActive(value: true);
			UncommonEffect.SetActive(value: true);
			MundaneEffect.GetComponent<Renderer>().material.SetColor("_TintColor", white);
			CommonEffect.GetComponent<ParticleSystem>().startColor = white;
			UncommonEffect.GetComponent<ParticleSystem>().startColor = white;
			// Each quality plays a different clip from the audio ids.
			AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_mysterybox_reward_green);
			break;
		case EQuality.Rare:
			white = Main.SafeGameDb.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_rareColor).Color0;
			MundaneEffect.GetComponent<Renderer>().material.SetColor("_TintColor", white);
			MundaneEffect.SetActive(value: true);
			CommonEffect.SetActive(value: true);
			UncommonEffect.SetActive(value: true);
			// Rare adds its layer on top of all lower layers rather than replacing them.
			Rare.SetActive(value: true);
			MundaneEffect.GetComponent<Renderer>().material.SetColor("_TintColor", white);
			CommonEffect.GetComponent<ParticleSystem>().startColor = white;
			UncommonEffect.GetComponent<ParticleSystem>().startColor = white;
			AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_mysterybox_reward_purple);
			break;
		case EQuality.Perfect:
			white = Main.SafeGameDb.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_perfectColor).Color0;
			MundaneEffect.GetComponent<Renderer>().material.SetColor("_TintColor", white);
			MundaneEffect.SetActive(value: true);
			CommonEffect.SetActive(value: true);
			UncommonEffect.SetActive(value: true);
			Rare.SetActive(value: true);
			// Perfect turns on all five layers.
			Perfect.SetActive(value: true);
			MundaneEffect.GetComponent<Renderer>().material.SetColor("_TintColor", white);
			CommonEffect.GetComponent<ParticleSystem>().startColor = white;
			UncommonEffect.GetComponent<ParticleSystem>().startColor = white;
			AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_mysterybox_reward_orange);
			// A quality outside these cases leaves every layer off and plays no sound, and Update
			// then never latches emission.
			break;
		}
	}

	private void Update()
	{
		// Latches once any of the four particle systems reports alive. Each play resets the latch,
		// so a mundane play, which turns on no particle layer, is never hidden here.
		if (WasTriggered && !ParticlesWereEmitted && (CommonEffect.GetComponent<ParticleSystem>().IsAlive() || UncommonEffect.GetComponent<ParticleSystem>().IsAlive() || Rare.GetComponent<ParticleSystem>().IsAlive() || Perfect.GetComponent<ParticleSystem>().IsAlive()))
		{
			ParticlesWereEmitted = true;
		}
		// Hides every layer only when all four systems are dead after emitting; MundaneEffect is
		// not checked because it is a tinted renderer. Once this holds, it runs again every frame
		// until the next play.
		if (WasTriggered && ParticlesWereEmitted && !CommonEffect.GetComponent<ParticleSystem>().IsAlive() && !UncommonEffect.GetComponent<ParticleSystem>().IsAlive() && !Rare.GetComponent<ParticleSystem>().IsAlive() && !Perfect.GetComponent<ParticleSystem>().IsAlive())
		{
			MundaneEffect.SetActive(value: false);
			CommonEffect.SetActive(value: false);
			UncommonEffect.SetActive(value: false);
			Rare.SetActive(value: false);
			Perfect.SetActive(value: false);
		}
	}
}
