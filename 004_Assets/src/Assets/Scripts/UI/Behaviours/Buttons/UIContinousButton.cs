/*
 * Turns button input into integer deltas raised through OnValueChange. A click sends 1, and
 * holding the button sends repeated deltas that grow the longer it is held. It works through a
 * UIButtonProxy or, if Awake finds none, a UIExtendedButton, and the proxy wins in every branch.
 * Entering the pressed state starts co_update, and leaving it stops all coroutines on this
 * behaviour. Stop sets a flag that ends the loop and ignores clicks until OnEnable or a new press
 * clears it.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours.Buttons
{
	public class UIContinousButton : MonoBehaviour
	{
		#region Types

		public delegate void OnValueChangeHandler(int _delta);

		private class Threshold
		{
			public int Amount;
			public int Step;
		}

		#endregion

		#region Private Fields

		/// <summary>
		/// Seconds between repeated deltas while held.
		/// </summary>
		private const float m_updateFrequencey = 0.1f;
		/// <summary>
		/// Repeat ticks numbered below this send CLICK_INCREMENT before the thresholds apply.
		/// </summary>
		private const int STEP_THRESHOLD = 24;
		private const int CLICK_INCREMENT = 1;

		/// <summary>
		/// Ordered by ascending Amount. GetStepSize takes the first entry whose Amount exceeds the
		/// running total, and falls back to the last entry's step of 10.
		/// </summary>
		private static readonly List<Threshold> s_thresholds = new List<Threshold>
		{
			new Threshold { Amount = 20, Step = 1 },
			new Threshold { Amount = 40, Step = 2 },
			new Threshold { Amount = 70, Step = 3 },
			new Threshold { Amount = 150, Step = 4 },
			new Threshold { Amount = 500, Step = 10 }
		};

		private UIButtonProxy m_proxy;
		private UIExtendedButton m_button;

		private bool m_stopped;

		#endregion

		#region Public Methods

		/// <summary>
		/// The setter forwards to the proxy if one exists, otherwise to the button. The getter
		/// returns false when neither was found.
		/// </summary>
		public bool isEnabled
		{
			get
			{
				if (m_proxy != null)
				{
					return m_proxy.isEnabled;
				}
				if (m_button != null)
				{
					return m_button.isEnabled;
				}
				return false;
			}
			set
			{
				if (m_proxy != null)
				{
					m_proxy.isEnabled = value;
				}
				else if (m_button != null)
				{
					m_button.isEnabled = value;
				}
			}
		}

		public event OnValueChangeHandler OnValueChange;

		public void Stop()
		{
			m_stopped = true;
		}

		#endregion

		#region Unity Callbacks

		private void Awake()
		{
			m_proxy = GetComponent<UIButtonProxy>();
			if (m_proxy == null)
			{
				m_button = GetComponent<UIExtendedButton>();
			}
		}
		void OnEnable()
		{
			if (m_proxy != null)
			{
				EventDelegate.Add(m_proxy.onStateChange, OnStateChange);
				EventDelegate.Add(m_proxy.onClick, OnButtonClick);
			}
			else if (m_button != null)
			{
				EventDelegate.Add(m_button.onStateChange, OnStateChange);
				EventDelegate.Add(m_button.onClick, OnButtonClick);
			}

			m_stopped = false;
		}

		void OnDisable()
		{
			if (m_proxy != null)
			{
				EventDelegate.Remove(m_proxy.onStateChange, OnStateChange);
				EventDelegate.Remove(m_proxy.onClick, OnButtonClick);
			}
			else if (m_button != null)
			{
				EventDelegate.Remove(m_button.onStateChange, OnStateChange);
				EventDelegate.Remove(m_button.onClick, OnButtonClick);
			}
		}

		#endregion

		#region Event Handling

		private void OnButtonClick()
		{
			if (m_stopped == false)
			{
				Trigger(CLICK_INCREMENT);
			}
		}

		private void OnStateChange()
		{
			UIButtonColor.State state = m_proxy != null ? m_proxy.ButtonState : m_button.state;
			if (state == UIButtonColor.State.Pressed)
			{
				StartCoroutine(co_update());
			}
			else
			{
				// StopAllCoroutines ends the running co_update loop.
				StopAllCoroutines();
			}
		}

		#endregion

		#region Routines

		/// <summary>
		/// Worked trace: ticks 1 to 23 send 1 each, so the total reaches 23 after about 2.3 s. Tick
		/// 24 sees 23, which is not below 20 but is below 40, so it sends 2. Steps then become 3
		/// from a total of 40, 4 from 70, and 10 from 150 onward.
		/// </summary>
		private IEnumerator co_update()
		{
			WaitForSeconds interval = new WaitForSeconds(m_updateFrequencey);

			int total = 0;
			int stepCounter = 1;

			// Clearing the flag here means a new press resumes repeating even after Stop was
			// called.
			m_stopped = false;

			while (m_stopped == false)
			{
				// Waits before each delta, so the first repeat arrives one interval after the
				// press.
				yield return interval;

				int step = GetStepSize(total, stepCounter);

				total += step;
				stepCounter++;

				Trigger(step);
			}
		}

		#endregion

		#region Private Methods

		private int GetStepSize(int _total, int _steps)
		{
			if (_steps < STEP_THRESHOLD)
			{
				return CLICK_INCREMENT;
			}

			for (int i = 0; i < s_thresholds.Count; i++)
			{
				if (_total < s_thresholds[i].Amount)
				{
					return s_thresholds[i].Step;
				}
			}

			return s_thresholds[s_thresholds.Count - 1].Step;
		}

		private void Trigger(int _value)
		{
			if (OnValueChange != null)
			{
				OnValueChange(_value);
			}
		}

		#endregion
	}
}
