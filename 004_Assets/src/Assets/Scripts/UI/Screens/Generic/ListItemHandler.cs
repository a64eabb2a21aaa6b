/*
 * One row of a list that pairs an IconHandler with an ItemInfoHandler and keeps its own selected
 * flag, which it reports upward through Selected and Deselected. While enabled, it listens to the
 * icon's events and to clicks on the info panel. A click on the info panel toggles the icon; the
 * icon's event comes back into SetIsSelected, which raises this row's event for the list.
 * Listeners are added in OnEnable and removed in OnDisable, so a disabled row reacts to neither.
 * Enabled shows or hides the whole game object.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Screens.Generic
{
	public class ListItemHandler : MonoBehaviour
	{
		public delegate void SenderDelegate(ListItemHandler _source, IconHandler _sender);

		public event SenderDelegate Selected;
		public event SenderDelegate Deselected;

		private void InvokeSelected(IconHandler _sender)
		{
			var handler = Selected;
			if (handler != null)
				handler(this, _sender);
		}

		private void InvokeDeselected(IconHandler _sender)
		{
			var handler = Deselected;
			if (handler != null)
				handler(this, _sender);
		}


		[SerializeField]
		protected IconHandler	m_iconHandler		= null;

		[SerializeField]
		protected ItemInfoHandler m_infoHandler	= null;


		[SerializeField]	
		protected UISprite		m_levelBackground	= null;


		private bool			m_isSelected		= false;


		public object Item { get; protected set; }


		public IconHandler Icon
		{
			get
			{
				return m_iconHandler;
			}
		}


		public bool Enabled
		{
			get
			{
				return gameObject.activeSelf;
			}
			set
			{
				gameObject.SetActive(value);
			}
		}


		public bool GetIsSelected()
		{
			return m_isSelected;
		}


		/// <summary>
		/// An unchanged value returns early. When _instant is set and an icon is given, only that
		/// icon's highlight snaps and no event is raised. Otherwise the Selected or Deselected
		/// event fires, with the icon as the sender.
		/// </summary>
		public void SetIsSelected(bool _value, IconHandler _sender, IconHandler _source, bool _instant)
		{
			if (_value == m_isSelected)
				return;

			m_isSelected = _value;

			if (_value)
			{
				if (_instant && _sender != null)
					_sender.IsImmediateHighlightOn = true;
				else
					InvokeSelected(_sender);
			}
			else if (_instant && _sender != null)
				_sender.IsImmediateHighlightOn = false;
			else
				InvokeDeselected(_sender);
		}


		private void Awake()
		{
		}

		private void OnEnable()
		{
			EnableEventListeners();
		}

		private void OnDisable()
		{
			DisableEventListeners();
		}

		private void EnableEventListeners()
		{
			m_infoHandler.Click				+= OnContainerClick;
			m_iconHandler.Selected			+= OnSelected;
			m_iconHandler.Deselected		+= OnDeselected;
			// Enabling the icon here lets its OnToggleChange act; DisableEventListeners leaves
			// this setting as it is.
			m_iconHandler.Enabled			= true;
		}

		private void OnContainerClick(ItemInfoHandler _sender)
		{
			// The icon is passed as its own source, so the Selected or Deselected event it fires
			// names that icon as the source.
			m_iconHandler.Toggle(m_iconHandler);

		}

		private void DisableEventListeners()
		{
				
			m_infoHandler.Click			-= OnContainerClick;
			m_iconHandler.Selected		-= OnSelected;
			m_iconHandler.Deselected	-= OnDeselected;
		}


		protected virtual void OnSelected(IconHandler _sender, IconHandler _source)
		{
			SetIsSelected(true, _sender, _source, false);

		}

		private void OnDeselected(IconHandler _sender, IconHandler _source)
		{
			SetIsSelected(false, _sender, _source, false);
		}


		/// <summary>
		/// Unlike SetIsSelected(false, ...), this clears the flag without raising Deselected.
		/// </summary>
		public void Reset()
		{
			m_isSelected	= false;
			m_iconHandler.Reset();
		}
	}
}
