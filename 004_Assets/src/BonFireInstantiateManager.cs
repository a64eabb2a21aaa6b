/*
 * Gives each active object carrying BonfireFindClass a PlayAudioTrigger set to loop
 * ac_sfx_env_fire_01_lp from AudioGameIds.
 */
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.Audio;

public class BonFireInstantiateManager : FindAndInstantiateManager<BonfireFindClass, PlayAudioTrigger>
{
    protected override void SetupInstance(PlayAudioTrigger _instance)
    {
        _instance.PlayAudio.Loop = true;
        _instance.PlayAudio.ReloadAudioHandle(Singleton<AudioGameIds>.Instance.ac_sfx_env_fire_01_lp);
    }
}
