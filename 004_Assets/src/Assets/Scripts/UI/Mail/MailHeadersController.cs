/*
 * Manages the scrolling mail list. It requests headers from the mail manager and feeds them to a
 * recycling wrap content that reuses row controllers. It tracks which header is selected and
 * raises OnMailSelected when the selection changes. Initialize must run first so the wrapper's
 * item callbacks are wired. Header loads and header removals both arrive in OnHeadersLoaded, which
 * rebuilds the list, restores the previous selection by header id and updates the count label.
 */
#region Using Directives

using SolraDor.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.Interaction;
using Assets.Scripts.UI.Interfaces;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MailManager;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

#endregion

namespace Assets.Scripts.UI.Mail
{
	public class MailHeadersController : MonoBehaviour, IInitialized
	{
		#region Delegates

		public delegate void HandleMailSelected(MailHeader _header);

		public event HandleMailSelected OnMailSelected;

		#endregion

		#region Editor Fields

		[SerializeField]
		private GameObject m_helpText;

		[SerializeField]
		private UIExtendedWrapContent m_wrapper;

		[SerializeField]
		private Transform m_anchorTarget;

		[SerializeField]
		private GameObject m_loadingIndicator;

		[SerializeField]
		private UIExtendedLabel m_mailInventory;

		[SerializeField]
		private MailController m_mailController;

		#endregion

		#region Properties

		public MailHeaderController Current { get { return m_current; } }

		#endregion

		#region Members

		private List<MailHeader> m_headers;
		/// <summary>
		/// Row controller currently showing the selected header, or null when no row holds it.
		/// </summary>
		private MailHeaderController m_current;
		/// <summary>
		/// The selected header, kept separately because rows are recycled and m_current may point
		/// to none of them.
		/// </summary>
		private MailHeader m_currentHeader;
		private int m_selectedIndex;
		/// <summary>
		/// The pending header request; ScreenDeactivate flags it as abandoned and drops it.
		/// </summary>
		private UIRequestToken m_currentRequest;

		#endregion		

		#region Methods

		public void DeselectCurrentHeader()
		{
			if (m_current != null)
			{
				m_current.SetSelected(false);
			}
			m_current = null;
		}

		#endregion

		#region Unity Methods

		public void Initialize()
		{
			m_wrapper.OnItemCreated += OnItemCreated;
			m_wrapper.OnUpdateItem += OnUpdateItem;
			m_wrapper.Init();
		}

		public void Clear()
		{
			m_wrapper.OnItemCreated -= OnItemCreated;
			m_wrapper.OnUpdateItem -= OnUpdateItem;
		}

		public void ScreenDeactivate()
		{
			DeselectCurrentHeader();
			m_current = null;
			if (m_currentRequest != null) m_currentRequest.Abandoned = true;
			m_currentRequest = null;
		}

		public void UpdateData()
		{
			// The loading indicator appears only when no headers are held yet; a refresh of an
			// existing list does not show it.
			bool loading = m_headers == null || m_headers.Count == 0;
			m_loadingIndicator.SetActive(loading);
			m_currentRequest = Singleton<StateManager>.Instance.MailManager.GetMailHeaders(OnHeadersLoaded);
		}

		private void OnUpdateItem(Transform _transform, int _index)
		{
			var controller = _transform.GetComponent<MailHeaderController>();
			// Rows are reused for different indices, so each refill checks whether this row now
			// holds the selected header, and either moves m_current to it or clears m_current.
			var selected = m_currentHeader == m_headers[_index];
			controller.UpdateData(selected, m_headers[_index]);
			if (m_currentHeader == m_headers[_index])
			{
				m_current = controller;
			}
			else if (m_current == controller)
			{
				m_current = null;
			}
		}

		private void OnItemCreated(Transform _transform)
		{
			var controller = _transform.GetComponent<MailHeaderController>();
			// New rows are hooked to OnMailTapped once, at creation, and start unselected.
			EventDelegate.Add(controller.OnMailClick, OnMailTapped);
			var widget = _transform.GetComponent<UIWidget>();
			widget.leftAnchor.target = m_anchorTarget;
			widget.rightAnchor.target = m_anchorTarget;
			controller.SetSelectedInstant(false);
		}

		private void Awake()
		{
		}

		private void OnEnable()
		{
			m_loadingIndicator.SetActive(false);
			m_helpText.SetActive(false);
			m_selectedIndex = 0;
			// A removal hands over the full new header list, so it is handled like a fresh load.
			Singleton<StateManager>.Instance.MailManager.OnHeaderRemoved += OnHeadersLoaded;
		}

		private void OnDisable()
		{
			Singleton<StateManager>.Instance.MailManager.OnHeaderRemoved -= OnHeadersLoaded;
			m_current = null;
			// Clearing the selection here means the next enable starts again from the first mail.
			m_currentHeader = null;
		}

		#endregion

		#region Event Handlers

		private void OnHeadersLoaded(List<MailHeader> _headers)
		{
			m_loadingIndicator.SetActive(false);
			m_headers = _headers;
			UpdateList();
		}

		private void OnMailTapped()
		{
			var result = MailHeaderController.Current;
			// Tapping the row that already holds the selected header (same headerId) does nothing.
			if (m_current != null
			  && m_current.MailHeader != null
			  && result != null
			  && result.MailHeader != null
			  && m_current.MailHeader.headerId == result.MailHeader.headerId)
			{
				return;
			}

			if (m_current != null)
			{
				m_current.SetSelected(false);
			}
			m_current = result;
			// Relies on MailHeaderController.Current, which is set only while the row's click
			// delegates run.
			m_currentHeader = m_current.MailHeader;
			m_current.SetSelected(true);
			Trigger(OnMailSelected, m_currentHeader);
		}

		#endregion

		#region Private Methods

		private void UpdateList()
		{
			bool empty = (m_headers == null || m_headers.Count == 0);
			if (empty)
			{
				m_wrapper.ItemCount = 0;
				// With no headers the wrapper shows no rows and, if the body view is visible,
				// listeners receive a null header so the view falls back to its placeholder.
				m_selectedIndex = 0;
				if (m_mailController.Visible)
				{
					Trigger(OnMailSelected, null);
				}
			}
			else
			{
				// A header no longer in the list gives FindIndex -1, which Math.Max turns into 0.
				// For example, after the selected mail is removed, the first mail becomes
				// selected.
				int idx = m_currentHeader == null
				  ? 0
				  : m_headers.FindIndex(_x => _x.headerId == m_currentHeader.headerId);
				m_selectedIndex = Math.Max(0, idx);

				// The selection only moves and is announced while the mail body view is visible.
				if (m_mailController.Visible)
				{
					m_currentHeader = m_headers[m_selectedIndex];
					Trigger(OnMailSelected, m_currentHeader);
				}
				m_wrapper.ItemCount = m_headers.Count;
			}

			m_wrapper.WrapScrollView.ResetPosition();
			m_helpText.SetActive(empty);

			if (!empty)
			{
				m_wrapper.SetFocusOnChildByIndex(m_selectedIndex);
			}

			// The label shows the header count against the mail limit for the default priority.
			var mapper = new StringMapper
						{
							{ "value", m_headers != null ? m_headers.Count : 0 },
							{ "max_value", MailExtensions.MailLimit(default(EMailPriority)) }
						};

			m_mailInventory.text = LocalizationManager.Instance.Get((StringId)5630, mapper);
		}

		/// <summary>
		/// Invokes the callback only when something is subscribed.
		/// </summary>
		private void Trigger(HandleMailSelected _callback, MailHeader _header)
		{
			if (_callback != null)
			{
				_callback(_header);
			}
		}
		#endregion

		/// <summary>
		/// Linear search for the first header whose neutral subject key matches; returns -1 when
		/// none does. Headers must already be loaded, because m_headers is read without a null
		/// check.
		/// </summary>
		public int GetMailIndexBySubjectLangKey(int _key)
		{
			int mailIndex = -1;

			for (int i = 0; i < m_headers.Count; i++)
			{
				if (m_headers[i].subjectLangKey.neutral == _key)
				{
					mailIndex = i;
					break;
				}
			}

			return mailIndex;
		}

		public void FocusMailHeaderByIndex(int _index)
		{
			m_wrapper.SetFocusOnChildByIndex(_index);
		}

	}
}
