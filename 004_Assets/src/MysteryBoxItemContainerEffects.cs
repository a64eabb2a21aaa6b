/*
 * Plays two particle effects on an item container: an extra-item burst as is, and an impact burst
 * whose start color is looked up in the game database by item quality before it plays.
 */
using static AcierProtocol.Quality;
using Database;
using SolraDor.Utils;
using UnityEngine;

public class MysteryBoxItemContainerEffects : MonoBehaviour
{
	public ParticleSystem ExtraItem;

	public ParticleSystem ImpactEffect;

	private void PlayExtraItemEffect()
	{
		ExtraItem.Play();
	}

	private void PlayImpactEffect(EQuality _Quality)
	{
		switch (_Quality)
		{
		case EQuality.Mundane:
			ImpactEffect.startColor = Main.SafeGameDb.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_mundaneColor).Color0;
			break;
		case EQuality.Common:
			ImpactEffect.startColor = Main.SafeGameDb.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_commonColor).Color0;
			break;
		case EQuality.Uncommon:
			ImpactEffect.startColor = Main.SafeGameDb.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_uncommonColor).Color0;
			break;
		case EQuality.Rare:
			ImpactEffect.startColor = Main.SafeGameDb.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_rareColor).Color0;
			break;
		case EQuality.Perfect:
			ImpactEffect.startColor = Main.SafeGameDb.GetItem<ColorDef>(Singleton<GlobalGameIDs>.Instance.m_perfectColor).Color0;
			break;
		}
		// Plays even for a quality without a case, which keeps the previous start color.
		ImpactEffect.Play();
	}
}
