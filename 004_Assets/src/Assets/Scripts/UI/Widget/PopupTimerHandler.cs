/*
 * Counts a popup timer down from a given duration, showing the rounded seconds left and a
 * shrinking circular fill each frame, then runs the stored listeners once when it reaches zero.
 * Init stores the listeners and starts the countdown coroutine. Stop cancels every coroutine on
 * this component, so listeners of a stopped countdown never run.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.UI.Interfaces;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Widget
{
	public class PopupTimerHandler : MonoBehaviour
	{
		[SerializeField]
		private UISprite m_circleFill;

		[SerializeField]
		private UIExtendedLabel m_timerValueLabel;

		private float m_timerValue;

		private List<EventDelegate> m_timerListener;

		private void Awake()
		{
		}

		public void Stop()
		{
			StopAllCoroutines();
		}

		public void Init(float _duration, List<EventDelegate> _timerListener)
		{
			m_timerValue = _duration;
			m_timerListener = _timerListener;
			StartCoroutine(CountDownRoutine(m_timerValue));
		}

		private IEnumerator CountDownRoutine(float _duration)
		{
			float currentValue = _duration;
			while (true)
			{
				// Time.deltaTime is scaled by timeScale, so dividing by it counts roughly real
				// seconds; e.g. timeScale 0.5 and deltaTime 0.008 subtract 0.016.
				currentValue -= Time.deltaTime / ((Time.timeScale > 0f) ? Time.timeScale : 1f);
				m_timerValueLabel.text = Mathf.Round(currentValue).ToString();
				// The fill is the fraction of time left, e.g. 3 of 5 seconds gives 0.6.
				m_circleFill.fillAmount = currentValue / _duration;
				if (currentValue > 0f)
				{
					yield return null;
					continue;
				}
				break;
			}
			EventDelegate.Execute(m_timerListener);
		}
	}
}
