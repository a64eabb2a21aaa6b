/*
 * Fills the support screen with one tab per support queue when support is enabled. When it is not,
 * it shows an offline header and a label holding a clickable link. Handlers on the parent screen's
 * activate and exit events build and clear this content, so each activation starts from an empty
 * table. The back button and the back key both return to the screen recorded as previous.
 */
using SolraDor.Utils;
using System.Collections.Generic;
using Assets.Scripts.Native;
using Assets.Scripts.Network.Support;
using Assets.Scripts.UI.ScreenManager;
using static Assets.Scripts.UI.State.TemplateManager;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.SupportScreen
{
    public class SupportScreenView : UIScreenChild
    {
        [SerializeField] [CheckAssigned]
        private UIButton                     m_backButton;

        [SerializeField][CheckAssigned]
        private UIRect                     m_alignTarget;

        [SerializeField][CheckAssigned]
        private UITable                     m_vBox;

        [SerializeField][CheckAssigned]
        private GameObject                     m_tabPrefab;

        [SerializeField] [CheckAssigned]
        private UIExtendedLabel m_supportDisabledLabel;

        [SerializeField] [CheckAssigned]
        private UIEventTrigger m_supportLabelTrigger;
        
        [SerializeField] [CheckAssigned]
        private GameObject m_supportOfflineHeader;
        
        protected override void OnScreenInit()
        {
            // These are registered once at init and removed in OnScreenDestroy, while the content
            // itself is rebuilt on every activation.
            EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Add(m_screen.onExit, OnScreenExit);
        }

        protected override void OnScreenDestroy()
        {
            if (m_screen != null)
            {
                EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
                EventDelegate.Remove(m_screen.onExit, OnScreenExit);
            }
        }

        private void OnScreenActivate()
        {
            if (Main.Instance.SupportEnabled)
            {
                m_supportDisabledLabel.gameObject.SetActive(false);
                m_supportOfflineHeader.SetActive(false);
                // Walks every ESupportQueue value except Refound, so a new enum value yields a new
                // tab here.
                var values = System.Enum.GetValues( typeof(ESupportQueue) );
                foreach (var value in values)
                {
                    var queue = (ESupportQueue) value;
                    if (queue == ESupportQueue.Refound)
                    {
                        continue;
                    }
                    CreateSupportTabView(queue);
                }
                
                // The table lays out all new children once, after every tab exists.
                m_vBox.repositionNow = true;
            }
            else
            {
                m_supportOfflineHeader.SetActive(true);
                m_supportDisabledLabel.gameObject.SetActive(true);
                // This is added on each activation and removed in OnScreenExit under the same
                // SupportEnabled check.
                EventDelegate.Add(m_supportLabelTrigger.onClick, OnClickedLink);
            }
        }

        private void OnScreenExit()
        {
            // Destroys the tabs built on activation, so the next activation does not add a second
            // set.
            m_vBox.transform.ClearChildren();

            if (!Main.Instance.SupportEnabled)
            {
                EventDelegate.Remove(m_supportLabelTrigger.onClick, OnClickedLink);
            }
        }

        private void OnEnable()
        {
            // The back button is wired only while this component is enabled.
            EventDelegate.Add(m_backButton.onClick, OnBackButtonClicked);
        }

        private void OnDisable()
        {
            EventDelegate.Remove(m_backButton.onClick, OnBackButtonClicked);
        }
        
        private void OnClickedLink()
        {
            // Finds the link under the last touch or click position on the label and passes it to
            // Application.OpenURL.
            var url =  m_supportDisabledLabel.GetUrlAtPosition(UICamera.lastWorldPosition);
            Application.OpenURL(url);
        }

        private void OnBackButtonClicked()
        {
            // Pops the current screen, then pushes the screen whose id is stored in
            // m_previousScreen.
            Singleton<UIScreenManager>.Instance.PopScreen(null);
            Singleton<UIScreenManager>.Instance.PushScreen(Singleton<UIScreenManager>.Instance.GetScreen(m_screen.m_previousScreen), null);
        }

        private void CreateSupportTabView(ESupportQueue _queueType)
        {
            var obj = NGUITools.AddChild(m_vBox.gameObject, m_tabPrefab);
            var widget = obj.GetComponent<UIWidget>();
            // Anchors the tab's left and right edges to the align target, so all tabs share its
            // width.
            UIUtil.UpdateLeftAndRightAnchorsForTarget(widget, m_alignTarget);
            
            var tab = obj.GetComponent<SupportTabView>();
            // Setting Queue makes the tab fill its labels right away.
            tab.Queue = _queueType;
        }

        public override void OnBackKey()
        {
            OnBackButtonClicked();
        }
    }
}
