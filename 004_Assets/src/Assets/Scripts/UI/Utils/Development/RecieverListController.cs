using System;
using System.Collections.Generic;
using System.Linq;
using AcierProtocol;
using Assets.Scripts.UI.Interaction;
using Assets.Scripts.UI.State;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Utils.Development
{
	/// <summary>
	/// The list of the player's friends a mail can be sent to, over rows recycled by the wrap
	/// content; tapping a row reports its friend to the listeners.
	/// </summary>
	public class RecieverListController : MonoBehaviour
	{
		[SerializeField]
		private UIExtendedWrapContent m_wrapper;

		private FriendProfile[] m_friends = new FriendProfile[0];
		private readonly Dictionary<Transform, int> m_rowIndices = new Dictionary<Transform, int>();

		public event Action<FriendProfile> OnRecieverSelected;

		public bool Visible
		{
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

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

		/// <summary>
		/// Reads the friend list of the profile again, without the player's own entry (it comes with the list).
		/// </summary>
		public void ScreenActivate()
		{
			UserProfile profile = Singleton<StateManager>.Instance.ProfileManager.Profile;
			m_friends = (profile != null && profile.friends != null) ? profile.friends.friendProfiles.Where(_f => _f.id != profile.id).ToArray() : new FriendProfile[0];
			m_wrapper.ItemCount = m_friends.Length;
		}

		public void ResetWrapScrollView()
		{
			m_wrapper.WrapScrollView.ResetPosition();
		}

		private void OnItemCreated(Transform _row)
		{
			UIButton button = _row.GetComponent<UIButton>();
			if (button != null)
			{
				EventDelegate.Add(button.onClick, () => OnRowTapped(_row));
			}
		}

		private void OnUpdateItem(Transform _row, int _index)
		{
			m_rowIndices[_row] = _index;
			UILabel label = _row.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = m_friends[_index].userName;
			}
		}

		private void OnRowTapped(Transform _row)
		{
			int index;
			if (m_rowIndices.TryGetValue(_row, out index) && index < m_friends.Length && OnRecieverSelected != null)
			{
				OnRecieverSelected(m_friends[index]);
			}
		}
	}
}
