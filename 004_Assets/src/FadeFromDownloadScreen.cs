/*
 * Plays an alpha tween each time the download screen reports it closed, taking 1.5 seconds when
 * asked to fade and about 10 ms otherwise. It unsubscribes in OnDestroy so the static event does
 * not keep this component.
 */
using Assets.Scripts.Database;
using Assets.Scripts.UI;
using Assets.Scripts.UI.State;
using SharedBaseLib;
using UnityEngine;
using SolraDor;
using SolraDor.Utils;

/// <summary>
/// fade from black to screen
/// </summary>
public class FadeFromDownloadScreen : MonoBehaviour
{
	[SerializeField]
	private TweenAlpha m_fade = null;

	private void Start()
	{
		UIDownloadScreenDetails.DownloadScreenClosedEvent += StartFade;
	}

	private void OnDestroy()
	{
		UIDownloadScreenDetails.DownloadScreenClosedEvent -= StartFade;
	}

	private void StartFade(bool fade)
	{
		if (fade)
		{
			m_fade.duration = 1.5f;
		}
		else
		{
			m_fade.duration = 0.010f;
		}

		// Rewinds first so every event replays the fade from its start value.
		m_fade.ResetToBeginning();
		m_fade.PlayForward();
	}

	public void TurnOFffSelf()
	{
		gameObject.SetActive(false);
	}
}
