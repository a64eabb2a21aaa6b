/*
 * Plays sounds in response to animator events. SoundStart plays the asset carried in the event
 * payload. SoundVoiceAttack picks the player or enemy attack voice from the entity type. Attach
 * and Detach register and unregister with AnimatorDataController, and OnDestroy detaches as well.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Database;
using SolraDor.Utils;
using UnityEngine;

[RequireComponent(typeof(AnimatorDataController))]
public class AnimatorSoundStart : MonoBehaviour, IAnimatorEventListener
{
	private AnimatorDataController m_animatorDataController;

	/// <summary>
	/// The lazy lookup lets Attach work when another component calls it, whatever the order in
	/// which the components initialize.
	/// </summary>
	private AnimatorDataController AnimatorDataController
	{
		get
		{
			if (m_animatorDataController == null)
			{
				m_animatorDataController = GetComponent<AnimatorDataController>();
			}

			return m_animatorDataController;
		}
	}
	public void Attach()
	{
		AnimatorDataController.RegisterEventListener(this);
	}

	public void Detach()
	{
		AnimatorDataController.UnregisterEventListener(this);
	}

	private void OnDestroy()
	{
		Detach();
	}

	public bool OnAnimatorEvent(AnimatorEvent _e)
	{
		switch (_e.Type)
		{
			case AnimatorEventType.SoundStart:
				if (_e.Payload != null)
				{
					// The payload must be an AudioControllerAsset; any other type throws
					// InvalidCastException.
					AudioControllerAsset asset = (AudioControllerAsset)_e.Payload;
					if (GameID.IsValid(asset.GameId))
					{
						// Each event creates a new handle, which is loaded and then played on this
						// object's AudioSource.
						IAudioHandle handle = AudioManager.Instance.CreateHandle(asset.GameId, ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadCurrent);
						handle.Load();
						handle.Play(false, GetComponent<AudioSource>(), 0f);
					}
				}
				break;
			case AnimatorEventType.SoundVoiceAttack:
				EntityWrapperComponent wrapper = GetComponent<EntityWrapperComponent>();
				if (wrapper != null)
				{
					bool isPlayer = wrapper.Entity.Type == EntityTypes.EType.PlayerCharacter;
					IAudioHandle handle = AudioManager.Instance.CreateHandle((isPlayer ? Singleton<AudioGameIds>.Instance.ac_vo_player_attack : Singleton<AudioGameIds>.Instance.ac_vo_enemy_attack),
						ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadCurrent);
					handle.Load();
					handle.Play(false, GetComponent<AudioSource>(), 0f);
				}
				break;
		}
		
		// Returns false for every event type.
		return false;
	}
}
