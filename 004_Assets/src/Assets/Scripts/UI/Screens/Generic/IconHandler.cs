/*
 * Base class for a selectable icon. It keeps a UIToggle, a highlight tween and its own activated
 * flag in step, and reports changes through the Selected and Deselected events. SetActivated is
 * the one place that changes the flag: it ignores repeated values, copies the value into the
 * toggle and fires the matching event with the given source. OnToggleChange acts only while
 * Enabled; it plays the highlight tween and sends the toggle's value through SetActivated with a
 * null source. Disabling the object resets the toggle, and subclasses hook into Setup and
 * TearDown.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Screens.Generic
{
	public abstract class IconHandler : MonoBehaviour
	{
		[SerializeField]
		private GameObject	m_highlight		= null;

		[SerializeField]
		private UITweener	m_highlightAnim	= null;

		[SerializeField]
		private UIToggle	m_toggle		= null;

		private bool		m_activated				= false;

		private bool		m_isImmediateHighlightOn = false;


		public delegate void SenderDelegate(IconHandler _sender, IconHandler _source);
		public event SenderDelegate Deselected;

		public event SenderDelegate Selected;


		public bool Empty
		{
			get
			{
				return Entry == null;
			}
		}


		public bool Enabled { get; set; }


		public object Entry { get; protected set; }


		public void SetActivated(bool _value, IconHandler _source)
		{
			// The early return for an unchanged value stops repeated calls from firing the events
			// again, including any call that comes back through the toggle.
			if (m_activated == _value)
				return;

			m_activated = _value;
			m_toggle.value = m_activated;
			m_isImmediateHighlightOn = _value;

			if (m_activated)
				InvokeSelected(_source);
			else
				InvokeDeselected(_source);
		}


		public void OnToggleChange()
		{
			if (!Enabled)
				return;

			// The tween plays forward only when an entry exists and the toggle is on, and backward
			// in every other case. A forward play first drops the immediate highlight so the tween
			// starts from its beginning.
			bool		valueChanged	= Entry != null && m_toggle.value;
			if (valueChanged)
				IsImmediateHighlightOn = false;

			m_highlightAnim.Play(valueChanged);

			SetActivated(m_toggle.value, null);
		}

		public bool IsImmediateHighlightOn
		{
			get
			{
				return m_isImmediateHighlightOn;
			}
			set
			{
				// Sampling at 1 or 0 puts the highlight at its end or start state at once, without
				// animating.
				m_highlightAnim.Sample(value ? 1.0f : 0.0f, false);
				m_isImmediateHighlightOn = value;
			}
		}

		public void Reset()
		{
			// Only the toggle is cleared here; m_activated keeps its value.
			m_toggle.value = false;
		}


		public void Toggle(IconHandler _listItemHandler)
		{
			SetActivated(!m_activated, _listItemHandler);
		}


		protected virtual void OnClick()
		{
		}


		private void InvokeDeselected(IconHandler _source)
		{
			var	handler = Deselected;
			if (handler != null)
				handler(this, _source);
		}


		private void InvokeSelected(IconHandler _source)
		{
			var	handler	= Selected;
			if (handler != null)
				handler(this, _source);
		}


		protected virtual void Setup()
		{
			m_highlight.SetActive(true);
			m_highlightAnim.ResetToBeginning();
		}


		private void Awake()
		{
			Setup();
		}


		private void OnDisable()
		{
			if (m_toggle != null)
				Reset();
		}


		private void OnDestroy()
		{
			TearDown();
		}


		protected virtual void TearDown()
		{
		}
	}
}
