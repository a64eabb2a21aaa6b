/*
 * Base class for a scrolling list that tracks at most one selected ListItemHandler and raises
 * SelectionChange when that changes. OnScreenInit must run before the list is used: it subscribes
 * to the wrap content's item-created and item-updated callbacks and then initializes the wrap
 * content. Each created row is wired to the item's Selected and Deselected events and anchored to
 * this transform with a right margin. An item's Selected event leads to SetSelectedHandler, which
 * resets the old item, marks the new one and notifies listeners. ForceUpdate and ReloadScreen only
 * move the scroll bar and the scroll view.
 */
using System;
using Assets.Scripts.Engine;
using Assets.Scripts.UI.Interaction;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.Generic
{
	using Helpers = Assets.Scripts.Engine.Helpers;
	public abstract class ListHandler : MonoBehaviour
	{
		public delegate void SenderDelegate(ListItemHandler _sender);
		public event SenderDelegate SelectionChange;
		public event Action<Transform, int> ItemUpdate;

		[SerializeField]
		private int m_rightMargin = 70;

		[SerializeField]
		protected UIExtendedWrapContent m_wrapper;

		[SerializeField]
		protected UIScrollBar m_scrollBar;

		protected int TotalSpace;

		/// <summary>
		/// Passing the current handler again does nothing. Passing null clears the selection and
		/// still raises SelectionChange, with null.
		/// </summary>
		protected void SetSelectedHandler(ListItemHandler _sender, IconHandler _source)
		{
			if (_sender == SelectedHandler)
				return;

			if (SelectedHandler != null)
				SelectedHandler.Reset();

			SelectedHandler = _sender;


			if (SelectedHandler != null)
				SelectedHandler.SetIsSelected(true, _sender.Icon, _source, false);

			OnSelectionChange(SelectedHandler);
		}

		public virtual ListItemHandler SelectedHandler { get; protected set; }

		protected virtual void OnSelectionChange(ListItemHandler _sender)
		{
			var	handler = SelectionChange;
			if (handler != null)
				handler(_sender);
		}


		public virtual void OnScreenInit ()
		{
			m_wrapper.OnItemCreated += OnItemCreated;
			m_wrapper.OnUpdateItem	+= OnItemUpdated;
			m_wrapper.Init();
		}

		public virtual void OnScreenActivated()
		{

		}

		protected virtual void OnItemUpdated(Transform _transform, int _index)
		{
			if (ItemUpdate != null)
			{
				ItemUpdate(_transform, _index);
			}
		}

		private void OnItemCreated(Transform _transform)
		{
			var listItemHandler = _transform.GetComponent<ListItemHandler>();
			listItemHandler.Selected	+= OnItemSelected;
			listItemHandler.Deselected	+= OnItemDeselected;

			UIWidget widget = _transform.GetComponent<UIWidget>();
			// Both anchors target the list, so each row spans its width and ends m_rightMargin
			// units (70 by default) short of the right edge.
			widget.leftAnchor.target	= transform;
			widget.rightAnchor.target	= transform;
			widget.rightAnchor.absolute = -m_rightMargin;
		}

		public void DeselectItem()
		{
			// For a wired item, this raises Deselected, which reaches OnItemDeselected and already
			// clears SelectedHandler. The next call then compares null with null and returns. For
			// an item that is not wired, that next call does the clearing.
			RemoveSelection();
			SetSelectedHandler(null, null);
		}

		public void RemoveSelection()
		{
			if (SelectedHandler != null)
				SelectedHandler.SetIsSelected(false, null, null, false);
		}

		private void Awake()
		{
		}

		private void OnItemSelected(ListItemHandler _source, IconHandler _sender)
		{
			SetSelectedHandler(_source, _sender);
		}


		private void OnItemDeselected(ListItemHandler _source, IconHandler _sender)
		{
			// A deselection from any item other than the current one is ignored, so a late event
			// cannot clear a newer selection.
			if (SelectedHandler != _source)
				return;

			SetSelectedHandler(null, null);
		}
		private void OnDestroy()
		{
			if (m_wrapper != null)
			{
				m_wrapper.OnItemCreated -= OnItemCreated;
				m_wrapper.OnUpdateItem	-= OnItemUpdated;
			}
		}

		
		public virtual void ForceUpdate(bool _resetScrollbar)
		{
            if (Helpers.Verify(m_scrollBar != null, "Working on an uninitialized ListHandler!"))
            {
                // The position is read before any change. With _resetScrollbar false it is written
                // back unchanged; with true, the bar goes to 0 and the scroll view's position is
                // reset.
                var position = m_scrollBar.value;

                if (_resetScrollbar)
                {
                    m_scrollBar.value = 0.0f;
                    if (Helpers.Verify(m_wrapper != null && m_wrapper.WrapScrollView != null, "Working on an uninitialized ListHandler.m_wrapper!"))
                        m_wrapper.WrapScrollView.ResetPosition();
                }
                else
                {
                    m_scrollBar.value = position;
                }
            }
		}

		public void ReloadScreen()
		{
			ForceUpdate(true);
		}

		public virtual void OnScreenDestroy()
		{
		}
		
	}
}
