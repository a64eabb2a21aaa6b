/*
 * Extends NGUI's UIButton with colors chosen by button type, an optional hold delay before a click
 * fires, a timed disabled period, and the option to keep taking clicks while disabled. The colors
 * come from UIDataMapper.ButtonConfigurations, keyed by the Type value, and are applied on init
 * and on each type change. SetState drives the timing: entering Pressed with a nonzero ClickDelay
 * starts the delayed-click coroutine, and otherwise a positive DisabledDelay starts the
 * disabled-period coroutine. In every remaining case, all coroutines are stopped, which cancels a
 * pending delayed click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Utils;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI
{
	public class UIExtendedButton : UIButton
	{
		public delegate void HandleDelayUpdate (float _total, float _normalized);
		
		public event HandleDelayUpdate OnDelayUpdate;

		[SerializeField]
		private bool m_allowDisabledClick;

		[SerializeField]
		private bool m_enableRescaleCollision = true;

		[SerializeField]
		private EButtonTypes m_type;

		[SerializeField] 
		private float m_clickDelay;

		[SerializeField] 
		private float m_disabledDelay;
		
		private UIRescaleCollision m_rescaleCollision;

		public List<EventDelegate> onStateChange = new List<EventDelegate>();

		public List<EventDelegate> onVisualsUpdated = new List<EventDelegate>();

		public List<EventDelegate> onTypeChange = new List<EventDelegate>();

		public List<EventDelegate> onBeforeClick = new List<EventDelegate>();
		
		public bool AllowDisabledClick
		{
			get
			{
				return m_allowDisabledClick;
			}
			set
			{
				m_allowDisabledClick = value;
				// Keeping the collider on while disabled is what lets a disabled button still
				// receive clicks.
				var c = gameObject.GetComponent<Collider>();
				if (c != null)
				{
					c.enabled = m_allowDisabledClick || state != State.Disabled;
				}
			}
		}

		public float ClickDelay
		{
			get
			{
				return m_clickDelay;
			}
			set
			{
				// Negative values become 0, which makes InstantTrigger true.
				m_clickDelay = Mathf.Max(value, 0.0f);
			}
		}
		public float DisabledDelay
		{
			get
			{
				return m_disabledDelay;
			}
			set
			{
				if (Math.Abs(m_disabledDelay - value)<0.0001f)return;
				m_disabledDelay = value;
				// A positive delay puts the button in the Disabled state and turns it off; zero or
				// less returns it to Normal and turns it on.
				SetState(m_disabledDelay <= 0 ? State.Normal : State.Disabled, true);
				isEnabled = m_disabledDelay<=0;
			}
		}

		public bool InstantTrigger
		{
			get
			{
				// This is an exact comparison, so any positive ClickDelay makes presses wait for
				// the coroutine.
				return ClickDelay.Equals(0f);
			}
		}

		public EButtonTypes Type
		{
			get
			{
				return m_type;
			}
			set
			{
				if (m_type != value)
				{
					m_type = value;
					EventDelegate.Execute(onTypeChange);
					// Colors are reapplied straight to the widgets without firing
					// onVisualsUpdated.
					UpdateVisuals(false, true);
				}
			}
		}

		public override void SetState (State _state, bool _immediate)
		{
			var prevState = state;
			base.SetState (_state, _immediate);
			if (_state != prevState)
			{
				EventDelegate.Execute (onStateChange);
			}
			// Releasing before the delay ends changes the state again. When DisabledDelay is zero
			// that reaches StopAllCoroutines, so the pending click never fires.
			if (_state == State.Pressed && enabled && !InstantTrigger)
			{
				StartCoroutine (co_triggerDelay ());
			}
			else if (m_disabledDelay>0f && isEnabled && gameObject.activeInHierarchy)
			{
				StartCoroutine (co_triggerDisabledDelay ());
			}
			else
			{
				StopAllCoroutines ();
			}
		}

		protected override void OnInit ()
		{
			base.OnInit ();
			HandleRescaleCollisionEnabled (m_enableRescaleCollision);
			UpdateSettings(true);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			// Resetting the delay on disable returns a temporarily disabled button to Normal.
			DisabledDelay = 0;
		}

		private void Awake()
		{
			if (!mInitDone)
			{
				OnInit();
			}
		}

		private void HandleRescaleCollisionEnabled(bool _enable)
		{
			if (m_enableRescaleCollision)
			{
				m_rescaleCollision = gameObject.AddComponentIfNotExist<UIRescaleCollision> ();
			}
			else
			{
				m_rescaleCollision = gameObject.GetComponent<UIRescaleCollision>();
				if (m_rescaleCollision != null)
				{
					m_rescaleCollision.enabled = false;
				}
			}
		}

		protected override void  OnClick()
		{
			// onBeforeClick always runs first. With disabled clicks allowed, onClick delegates run
			// directly with UIButton.current set, even in the Disabled state. A delayed button
			// does nothing here, because co_triggerDelay clicks later.
			EventDelegate.Execute(onBeforeClick);
			if (m_allowDisabledClick)
			{
				UIButton.current = this;
				EventDelegate.Execute (onClick);
				UIButton.current = null;
			}
			else if (InstantTrigger)
			{
				base.OnClick();
			}
		}

		public void UpdateVisuals(bool _trigger=true, bool _setColor=false)
		{
			UpdateSettings(_setColor);
			if (_trigger)
			{
				EventDelegate.Execute(onVisualsUpdated);
			}
		}

		public override bool isEnabled 
		{
			get
			{
				// With disabled clicks allowed the collider stays on, so being enabled is judged
				// from the state instead.
				return m_allowDisabledClick ? state != State.Disabled : base.isEnabled;
			}
			set 
			{
				if (m_allowDisabledClick)
				{
					var c = gameObject.GetComponent<Collider>();
					if (c != null)
					{
						c.enabled = true;
					}
					SetState(value ? State.Normal : State.Disabled, true);
				}
				else if (base.isEnabled != value)
				{
					base.isEnabled = value;
				}
			}
		}

		private void UpdateSettings(bool _setColor=false)
		{
			ButtonConfiguration config;
			// If no configuration exists for the type, the current colors are left as they are.
			if (UIDataMapper.ButtonConfigurations.TryGetValue((int)Type, out config))
			{
				SetNormalColor(config.DefaultColor, _setColor);
				hover = config.HoverColor;
				pressed = config.PressedColor;
				disabledColor = config.DisabledColor;
				duration = config.TransitionDuration;
			}
		}

		private void SetNormalColor(Color _color, bool _setColor=false)
		{
			var w = GetComponent<UIWidget>();
			if (w!=null && _setColor)
			{
				w.color = _color;
			} 
			// Updating the default and starting colors makes later state transitions return to the
			// new color. The widgets themselves change only when _setColor is true.
			mDefaultColor = _color;
			mStartingColor = _color;
			if (tweenTarget != null)
			{
				var tww = tweenTarget.GetComponent<UIWidget>();
				if (tww != null && _setColor)
				{
					tww.color = _color;
				}
			}
		}

		private IEnumerator co_triggerDelay ()
		{
			float start = Singleton<Timer>.Instance.realTime;
			float elapsed = 0f;
			var wait = new WaitForEndOfFrame();
			// The loop waits one frame per step. The normalized value reaches 1 or slightly more
			// on the last step; for a 0.5 s delay that is when about half a second has elapsed.
			while (elapsed < m_clickDelay)
			{
				yield return wait;
				elapsed = Singleton<Timer>.Instance.realTime - start;
				if (OnDelayUpdate != null)
				{
					OnDelayUpdate(elapsed, elapsed/m_clickDelay);
				}
			}
			// After the click, returning to Normal leaves the pressed state even if the press is
			// still held.
			base.OnClick ();
			SetState (State.Normal, true);
		}

		private IEnumerator co_triggerDisabledDelay()
		{
			// The button is turned off for DisabledDelay seconds and then turned on again.
			isEnabled = false;
			float start = Singleton<Timer>.Instance.realTime;
			float elapsed = 0f;
			var wait = new WaitForEndOfFrame();
			while (elapsed < m_disabledDelay)
			{
				yield return wait;
				elapsed = Singleton<Timer>.Instance.realTime - start;
			}
			isEnabled = true;
		}
	}
}
