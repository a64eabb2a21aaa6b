/*
 * Shows a friend's assassins as a row of portrait tabs, sorted by item power, with the selected
 * one's name, class and item power in labels. UpdateData fills the tabs and resets the selection
 * to the first tab, and OnClick changes the selection. Both enable the component so Update runs a
 * size and highlight tween, lays the tabs out left to right, and disables the component once every
 * tab has settled. Each tab's Clock carries its tween state from frame to frame.
 * OnClickPreviewAssassin fetches the selected assassin through a blocking network request and
 * opens the preview screen.
 */
#region

using System;
using AcierProtocol;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using SolraDor.Utils;

#endregion

namespace Assets.Scripts.UI.SocialScreen
{

	public class FriendAssassinDetails : MonoBehaviour
	{
		#region Editor

		/// <summary>
		/// Tabs in display order; after UpdateData only the first m_activeTabs hold an assassin.
		/// </summary>
		[SerializeField] private FriendAssassinTab[] m_tabs             = new FriendAssassinTab[0];
		[SerializeField] private float               m_tweenDuration    = 1f;
		/// <summary>
		/// Tab size when fully shrunk, while m_tweenSizeMax is the size when fully selected, so
		/// with the defaults tween sizes stay between 176 and 218.
		/// </summary>
		[SerializeField] private int                 m_tweenSizeMin     = 176;
		[SerializeField] private int                 m_tweenSizeMax     = 218;
		[SerializeField] private UIExtendedLabel     m_headerLabel      = null;
		[SerializeField] private UIExtendedLabel     m_assassinNameLabel     = null;
		[SerializeField] private UIExtendedLabel     m_assassinClassLabel    = null; 
		[SerializeField] private UILabel             m_assassinItemPowerLabel = null; 
		#endregion Editor

		/// <summary>
		/// Index into m_tabs of the selected tab; it is only meaningful while below m_activeTabs.
		/// </summary>
		private int           m_selection    = -1;
		/// <summary>
		/// Number of tabs filled by the last UpdateData; Update, OnClick and the collider pass walk
		/// only this many.
		/// </summary>
		private int           m_activeTabs   = 0;
		private FriendProfile m_friendProfile = null;

		#region Public

		public void UpdateData(FriendProfile _friend)
		{
			// With no assassins the panel is hidden and the stored profile is dropped.
			if (_friend.friendAssassin == null || _friend.friendAssassin.Length == 0)
			{
				gameObject.SetActive(false);
				m_friendProfile = null;
				return;
			} //EO if
 
			m_friendProfile = _friend;

			gameObject.SetActive(true);
			// Sorts the friend's array in place with the highest item power first, so tab 0 holds
			// the strongest assassin.
			Array.Sort(_friend.friendAssassin, SortAssassinsByItemPower);

			int i;

			// Fills one tab per assassin until either the tabs or the assassins run out, so i ends
			// at the smaller count; with 5 tabs and 3 assassins, tabs 0 to 2 are filled and
			// m_activeTabs becomes 3.
			for (i = 0; i < m_tabs.Length; i++)
			{
				if (i >= _friend.friendAssassin.Length)
					break;

				FriendAssassinTab tab = m_tabs[i];
				tab.gameObject.SetActive(true);
				tab.Assassin             = _friend.friendAssassin[i];
				// Clock 1 is the settled selected state and 2 the settled unselected state, so tab
				// 0 starts fully grown and the rest start fully shrunk.
				tab.Clock                = (i == 0) ? 1f : 2f;

				UIPortraitUtil.UpdatePortraitByColorDef(tab.Assassin, tab.Portrait);
			}

			m_activeTabs = i;

			// Tabs beyond the assassin count are hidden and their assassin cleared.
			for (; i < m_tabs.Length; i++)
			{
				m_tabs[i].gameObject.SetActive(false);
				m_tabs[i].Assassin = null;
			}

			// Picks the other header when the friend owns more assassins than there are tabs to
			// show them.
			m_headerLabel.SetLocalizationKey(_friend.numAssassins > m_tabs.Length ? StringId.FRIENDDETAIL_FRIEND_ASSASSINS : StringId.FRIENDDETAIL_ASSASSINS);

			m_selection = 0;
			// Enabling makes Update run at least once so the new tabs get their sizes and
			// positions; with every clock already settled it finishes in that one frame.
			enabled = true;
			UpdateAssassinDetails();
		}
		#endregion Public

		#region Private

		private int SortAssassinsByItemPower(FriendAssassin _a, FriendAssassin _b)
		{
			// The reversed comparison gives descending order: item powers 500 and 800 sort as 800,
			// 500.
			return _b.itemPower.CompareTo(_a.itemPower);
		}
		#endregion Private

		#region Events

        public void OnClickPreviewAssassin()
        {
		    // The assassin is read now, so the request targets the tab that was selected at click
		    // time.
		    FriendAssassinTab tab = m_tabs[m_selection];
            FriendAssassin friendAssassin = tab.Assassin;

            AsyncCallback asyncCallback = (IAsyncResult _response) =>
            {
                // On an error the callback returns without opening the preview.
                if (_response.IsError())
                    return;

                Assets.Scripts.Network.AsyncDataResult<GetForeignAssassinResponse> result = (Assets.Scripts.Network.AsyncDataResult<GetForeignAssassinResponse>)_response;
                GetForeignAssassinResponse response = result.Result();

                Singleton<UI.ScreenManager.UIScreenManager>.Instance.SceneData.AssassinAndEquipmentPreview.OpenPreview( m_friendProfile.userName, m_friendProfile.maxRankIdx, -1, response.assassin);
            };

            UINetworkAdaptor.DataStoreRequest baseRequest =
                (AsyncCallback _asyncResult) =>
                {
                    Singleton<StateManager>.Instance.ProfileManager.GetForeignAssassinByAssassinId(
                        m_friendProfile.userIdHash,
                        friendAssassin.id,
                        _asyncResult);
                };

            // Runs baseRequest through the blocking adaptor, which passes the response to
            // asyncCallback.
            UINetworkAdaptor.BlockedNetworkRequest(baseRequest, null, asyncCallback);
        }
        public void OnClick()
		{
			int newSelection = m_selection;

			// Only filled tabs are matched against the trigger that fired, so a trigger outside
			// them leaves the selection unchanged.
			for (int i = 0; i < m_activeTabs; i++)
			{
				if (UIEventTrigger.current == m_tabs[i].UIEventTrigger)
				{
					newSelection = i;
				}
			}

			if (m_selection != newSelection)
			{
				enabled      = true;
				m_selection = newSelection;
				UpdateAssassinDetails();
			}

		} //EO OnClick

		/// <summary>
		/// Copies the selected tab's assassin name, formatted item power and class into the detail
		/// labels; m_selection must point at a filled tab.
		/// </summary>
		private void UpdateAssassinDetails()
		{
			//update class and name
			FriendAssassin friendAssassin = m_tabs[m_selection].Assassin;
			long itemPower = friendAssassin.itemPower;

			m_assassinNameLabel.text = AssassinExtensions.ComputeAssassinName(friendAssassin.assassinName);
			m_assassinItemPowerLabel.text = Localization.LocalizationManager.Instance.GetInteger(itemPower);

			FriendUtil.SetAssassinClassLabel(m_assassinClassLabel, friendAssassin.classTypeId, friendAssassin.extendedClassTypeId);
		}

		#endregion Events

		#region Unity Events

		private void Awake()
		{
			for (int i = 0; i < m_tabs.Length; i++)
			{
				FriendAssassinTab tab = m_tabs[i];
				tab.Widget.ResizeCollider();
				tab.gameObject.SetActive(false);
				tab.Clock            = (i == 0) ? 1f : 2f;
				EventDelegate.Add(tab.UIEventTrigger.onClick, OnClick);
			}

			m_selection  = 0;
			m_activeTabs = 0;
			// Update stays off until UpdateData or OnClick enables it.
			enabled   = false;
		}
		private void Update()
		{
			float   wright = 0f;
			bool done  = true;

			for (int i = 0; i < m_activeTabs; i++)
			{
				FriendAssassinTab tab    = m_tabs[i];
				bool          active = m_selection == i;

				// When a tab changes state mid-tween, the clock is reflected around 1 so the tween
				// reverses from where it is instead of restarting; for example 0.4 becomes 1.6.
				if (!active && tab.Clock < 1f)
				{
					tab.Clock = 2f - tab.Clock;
				}

				if (active && tab.Clock > 1f)
				{
					tab.Clock = 2f - tab.Clock;
				}

				// Advances by the share of m_tweenDuration that passed this frame, then clamps to
				// 0..1 for the selected tab and 1..2 for the others.
				tab.Clock += (Time.deltaTime / m_tweenDuration);

				tab.Clock = (active) ? Mathf.Clamp(tab.Clock, 0f, 1f) : Mathf.Clamp(tab.Clock, 1f, 2f);

				// A tab counts as settled at clock 1 when selected and at clock 2 otherwise.
				done &= (active) ? tab.Clock >= 1f : tab.Clock >= 2f;

				float x = tab.Clock;

				// The selected tab eases out with 1 - (1 - c)^3, so c = 0.5 gives 0.875 and a size
				// of 176 + 0.875 * 42 = 212.75; unselected tabs use (2 - c)^3, going from 1 at c =
				// 1 to 0 at c = 2.
				if (active)
				{
					x = 1f - x;
					x = 1f - (x * x * x);
				}
				else
				{
					x = 2f - x;
					x = x * x * x;
				}

				float size = Mathf.Lerp(m_tweenSizeMin, m_tweenSizeMax, x);
				// wright is the running x offset, so each tab starts where the previous one ends.
				tab.Widget.SetRect(wright, 0f, size, size);
				Color color = tab.Highlight.color;
				// Highlight alpha follows the same eased value, fully opaque when the tab is fully
				// selected.
				color.a = x;

				tab.Highlight.color = color;
				wright           += size;

			} //EO for i

			// Colliders are rebuilt only once the sizes stop changing, and then Update is switched
			// off.
			if (done) //resize colliders for scrolling.
			{
				for (int i = 0; i < m_activeTabs; i++)
				{
					m_tabs[i].Widget.ResizeCollider();
				}

				enabled = false;
			}  //EO if done

		}

		#endregion Unity Events
	}
}
