/*
 * Click tutorial step that finds its target among the given widgets. The first UIButtonProxy found
 * is shown and its onClick is hooked to OnClick, and the hook is removed on teardown and on
 * destroy.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Utils;
using SharedBaseLib.Core;
using UnityEngine;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Tutorial.Flow.Bases
{
    public abstract class TutorialButtonProxyClickBase : TutorialClickBase
    {
        protected UIButtonProxy m_buttonProxy;

        /// <summary>
        /// _widgets must hold at least one UIButtonProxy; otherwise m_buttonProxy ends up null and
        /// the SetActive call throws NullReferenceException. Any proxies after the first match are
        /// ignored.
        /// </summary>
        protected override void AddButtonToEventDelegate(UIWidget[] _widgets)
        {
            for (int i = 0; i < _widgets.Length; i++)
            {
                UIWidget widget = _widgets[i];
                m_buttonProxy = widget as UIButtonProxy;
                if (m_buttonProxy != null)
                {
                    break;
                }
            }

            m_buttonProxy.gameObject.SetActive(true);

            EventDelegate.Add(m_buttonProxy.onClick, OnClick);
        }

        protected override void RemoveButtonFromEventDelegate()
        {
            if (m_buttonProxy != null)
            {
                EventDelegate.Remove(m_buttonProxy.onClick, OnClick);
            }
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();
            if (m_buttonProxy != null)
            {
                EventDelegate.Remove(m_buttonProxy.onClick, OnClick);
            }
            // Cleared after unsubscribing, so a later RemoveButtonFromEventDelegate skips the
            // removal.
            m_buttonProxy = null;
        }
    }
}
