/*
 * Keeps AnimatorSoundStart's listener registration tied to this component's enabled state, and
 * refreshes AnimatorDataController states on each OnAnimatorMove.
 */
using UnityEngine;

[RequireComponent(typeof(AnimatorDataController), typeof(AnimatorSoundStart))]
public class AnimatorSoundStartStateUpdater : MonoBehaviour
{
	private AnimatorDataController m_animatorDataController;
	private AnimatorSoundStart m_animatorSoundStart;

	/// <summary>
	/// Unity runs Awake before OnEnable, so both references exist when Attach is called.
	/// </summary>
	private void Awake()
	{
		m_animatorDataController = GetComponent<AnimatorDataController>();
		m_animatorSoundStart = GetComponent<AnimatorSoundStart>();
	}

	private void OnEnable()
	{
		m_animatorSoundStart.Attach();
	}

	private void OnDisable()
	{
		m_animatorSoundStart.Detach();
	}

	public void OnAnimatorMove()
	{
		if (enabled)
		{
			m_animatorDataController.UpdateStates();
		}
	}
}
