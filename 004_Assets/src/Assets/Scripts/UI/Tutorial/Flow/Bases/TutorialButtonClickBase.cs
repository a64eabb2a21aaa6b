/*
 * Click tutorial step bound to a serialized UIButton. Setup takes the highlight widget from that
 * button, activation shows the widget, and the button's onClick is hooked to the base OnClick
 * handler.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.ScreenManager;
using SharedBaseLib.Core;
using UnityEngine;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Tutorial.Flow.Bases
{
    public abstract class TutorialButtonClickBase : TutorialClickBase
    {
        [SerializeField]
        protected UIButton m_button;

        public override void Activate()
        {
            base.Activate();
            if (m_buttonWidget != null)
            {
                m_buttonWidget.gameObject.SetActive(true);
            }
        }

        protected override void OnSetupInternal()
        {
            // Resolves the widget before base setup runs, so the base setup can work with it.
            // m_button must be assigned whenever m_buttonWidget is not.
            if (m_buttonWidget == null)
            {
                m_buttonWidget = m_button.GetComponent<UIWidget>();
            }
            base.OnSetupInternal();
        }

        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();
            m_buttonWidget = null;
        }

        protected override void AddButtonToEventDelegate(UIWidget[] _widgets)
        {
            // Subscribes m_button only; when there is no button, nothing is subscribed.
            if (m_button != null)
            {
                EventDelegate.Add(m_button.onClick, OnClick);
            }
        }

        protected override void RemoveButtonFromEventDelegate()
        {
            if (m_button != null)
            {
                EventDelegate.Remove(m_button.onClick, OnClick);
            }
        }
    }
}
