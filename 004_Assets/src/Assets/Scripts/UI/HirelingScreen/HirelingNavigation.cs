/*
 * Handles selection, mission start and preview on the hireling screen once HirelingData has built
 * its tabs. RemoteInitializeWhenDataIsReady takes HirelingData's tab list, hooks a click handler
 * on each tab and highlights tab 0. Clicking a different tab moves the scale and highlight
 * animation to it and records it as the last selected hireling; clicking the selected tab again
 * starts the current mission. The preview button, shown for any hireling that is not CONTRACT,
 * fetches the foreign assassin, opens the preview and pushes the result back through
 * HirelingData.UpdateHirelingData.
 */
using SolraDor.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using AcierProtocol;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils.Extensions;
using Assets.Scripts.UI.Network;

namespace Assets.Scripts.UI.HirelingScreen
{
    public class HirelingNavigation : MonoBehaviour
    {
        [SerializeField] private UIScrollBar m_scrollBar;
        [SerializeField] private UIButton m_openPreviewButton;
        [SerializeField] private HirelingData m_hirelingData;

        /// <summary>
        /// Same list instance as HirelingData's tab list, so clearing it in OnDestroy also empties
        /// HirelingData's list.
        /// </summary>
        private List<HirelingTab> m_tabList;
        /// <summary>
        /// Highlighted tab; clicking it again starts the mission.
        /// </summary>
        private HirelingTab m_currentTab;

        #region CREATOR

        /// <summary>
        /// Called by the HirelingData script once its tabs are created and filled.
        /// </summary>
        public void RemoteInitializeWhenDataIsReady(List<HirelingTab> _hirelingTabListfromDataScript)
        {
            // Stores the reference, not a copy.
            m_tabList = _hirelingTabListfromDataScript;

            for (var i = 0; i < _hirelingTabListfromDataScript.Count; i++)
            {
                // Reuses the UIButton created by HirelingTab.UpdateData when present, so a click
                // runs both HirelingData's handler and this one.
                EventDelegate.Add(
                    _hirelingTabListfromDataScript[i].gameObject.AddComponentIfNotExist<UIButton>().onClick,
                    OnClickedTab);
            }

            // Grows tab 0 from scale 1 to 1.1 and fades its highlight in, like
            // HirelingTab.StartSelections(true).
            m_tabList[0].Scale.from = Vector3.one;
            m_tabList[0].Scale.to = new Vector3(1.1f, 1.1f, 1.1f);
            m_tabList[0].Scale.ResetToBeginning();
            m_tabList[0].Scale.PlayForward();
            m_tabList[0].Highlight.PlayForward();

            // The data scripts selects the first tab automatically, so we need to take in in account only for the preview button.
            m_currentTab = m_tabList[0];
            // The first tab's id is recorded as last selected before any click.
            Singleton<StateManager>.Instance.ProfileManager.LastSelectedHirelingId = (UIAssasinId)m_tabList[0].HirelingID;

            if (m_currentTab != null)
            {
                HirelingAssassin assassinData = m_currentTab.HirelingData.HirelingAssassinData;
                
                // Preview is offered for every relation type except CONTRACT.
                m_openPreviewButton.gameObject.SetActive(assassinData.hirelingType != HirelingAssassin.EHirelingType.CONTRACT);
            }

            if (m_scrollBar != null)
            {
                m_scrollBar.value = 0f;
            }
        }

        /// <summary>
        /// Captures the hireling data at click time and fetches its assassin through a blocking
        /// network request; on error the callback returns without changes, on success it opens the
        /// preview and refreshes HirelingData with the fetched assassin.
        /// </summary>
        public void OnClickOpenPreview()
        {
            if (m_currentTab != null)
            {
                var hirelingData = m_currentTab.HirelingData.HirelingAssassinData;
                UIAssasinId currentAssassinId = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassinId;

                AsyncCallback callBack = _response =>
                {
                    if (_response.IsError()) return;
                    var result = ((AsyncDataResult<GetForeignAssassinResponse>) _response).Result();

                    Singleton<UIScreenManager>.Instance.SceneData.AssassinAndEquipmentPreview.OpenPreview(hirelingData.userName,
                        hirelingData.rankIdx, -1, result.assassin);

                    UpdateScreenWithNewAssassind(hirelingData.hirelingId, result.assassin);
                };

                UINetworkAdaptor.BlockedNetworkRequest(_asyncResult =>
                {
                    // Sends the hireling id together with the current assassin id converted to
                    // string through UIStringType.
                    Singleton<StateManager>.Instance.ProfileManager.GetForeignAssassinByHirelingId(hirelingData.hirelingId, (string)(UIStringType)currentAssassinId, _asyncResult);
                }, null, callBack);
            }
        }

        /// <summary>
        /// HirelingData re-sorts and may move the selection, so the tab list and current tab are
        /// read back from it afterwards.
        /// </summary>
        private void UpdateScreenWithNewAssassind(string _hirelingId, Assassin _hirelingAssassin)
        {
            m_hirelingData.UpdateHirelingData(_hirelingId, _hirelingAssassin);
            m_tabList = m_hirelingData.TabsList;
            m_currentTab = m_hirelingData.CurrentSelectedTab;

            //update the availability to the preview button
            if (m_currentTab != null)
            {
                HirelingAssassin assassinData = m_currentTab.HirelingData.HirelingAssassinData;
                m_openPreviewButton.gameObject.SetActive(assassinData.hirelingType != HirelingAssassin.EHirelingType.CONTRACT);
            }
        }
        #endregion


        #region UNITY_EVENTS
        private void Awake()
        {
            // Hidden until RemoteInitializeWhenDataIsReady decides its visibility.
            m_openPreviewButton.gameObject.SetActive(false);
        }
        /// <summary>
        /// Unhooks this handler from tabs that still exist before clearing the shared list.
        /// </summary>
        private void OnDestroy()
        {
            if (m_tabList != null)
            {
                for (var i = 0; i < m_tabList.Count; i++)
                {
                    HirelingTab tab = m_tabList[i];
                    if (tab != null && tab.gameObject != null)
                    {
                        UIButton uiButton = tab.GetComponent<UIButton>();
                        if (uiButton != null) EventDelegate.Remove(uiButton.onClick, OnClickedTab);
                    }
                }
                m_tabList.Clear();
            }
            m_currentTab = null;
        }
        #endregion

        #region CALLBACKS
        /// <summary>
        /// A click on the tab whose HirelingID matches the current one starts the selected mission
        /// with its tutorial popup; a click on another tab shrinks the old one from 1.1 to 1,
        /// reverses its highlight, grows the new one from 1 to 1.1 and makes it current. A button
        /// without a HirelingTab does nothing.
        /// </summary>
        private void OnClickedTab()
        {
            HirelingTab current = UIButton.current.GetComponent<HirelingTab>();

            if (current != null && m_currentTab != null && current.HirelingID == m_currentTab.HirelingID)
            {
                UIMissionHelper.StartCurrentSelectedMissionWithTutorialPopup();
            }
            else if (current != null)
            {
                if (m_currentTab != null)
                {
                    m_currentTab.Scale.to = Vector3.one;
                    m_currentTab.Scale.from = new Vector3(1.1f, 1.1f, 1.1f);
                    m_currentTab.Scale.ResetToBeginning();
                    m_currentTab.Scale.PlayForward();
                    m_currentTab.Highlight.PlayReverse();
                }
                Singleton<StateManager>.Instance.ProfileManager.LastSelectedHirelingId = (UIAssasinId)current.HirelingID;
                current.Scale.from = Vector3.one;
                current.Scale.to = new Vector3(1.1f, 1.1f, 1.1f);
                current.Scale.ResetToBeginning();
                current.Scale.PlayForward();
                current.Highlight.PlayForward();
                m_currentTab = current;

                var avatarScriptableObject = m_currentTab.HirelingData.HirelingAssassinData;
                m_openPreviewButton.gameObject.SetActive(avatarScriptableObject.hirelingType != HirelingAssassin.EHirelingType.CONTRACT);
            }
        }
        #endregion
    }
}
