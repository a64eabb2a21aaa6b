/*
 * Computes the mail news flag from the profile's mail dirty bit and the mail manager's unread
 * count, suppressed early in the tutorial. Init adds a mail-change subscription on top of the base
 * hooks, and every trigger funnels into Update. Until the profile manager and profile exist,
 * Update returns without touching Value, so the previous flag is kept.
 */
using System;
using System.Collections.Generic;

using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Ingame.Implementation;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.MailManager;
using Assets.Scripts.UI.Utils.Extensions;

using SolraDor.Utils;

namespace Assets.Scripts.UI.Notifications
{
    public class UIMailsEvaluator : UINewsEvaluatorBase
    {
        /// <summary>
        /// Sprite name returned by DisplayIcon in place of the base default icon.
        /// </summary>
        private const string c_envelopeIconName = "aUI_icon_newMail";

        #region INewsEvaluator Implementation

        public override string DisplayIcon
        {
            get { return c_envelopeIconName; }
        }

        public override ENewsType Type
        {
            get { return ENewsType.Mail; }
        }

        public override void Init()
        {
            base.Init();
            StateManager.Instance.MailManager.OnMailsChanged += OnMailsUpdated;
        }

        public override void Destroy()
        {
            base.Destroy();
            StateManager.Instance.MailManager.OnMailsChanged -= OnMailsUpdated;
        }

        public override void Update()
        {
            // Both early returns leave Value unchanged rather than clearing it.
            if (StateManager.Instance.IsProfileManagerInitialized == false)
            {
                return;
            }

            if (StateManager.Instance.ProfileManager.Profile == null)
            {
                return;
            }

            UITutorialManager tutoManager = Singleton<UiMain>.Instance.TutorialManager;
            // Mail news is hidden only while the basic tutorial is unfinished and the current
            // category is still before the modules category; finishing the tutorial or reaching
            // that category lets the mail state through.
            if (!tutoManager.IsBasicTutorialFinished && tutoManager.CurrentCategory < tutoManager.GetCategory(ETutorialCategory.TutCatMs26Modules))
            {
                Value = false;
            }
            else
            {
                // Either source is enough: a set Mails dirty bit with zero unread mails, or an
                // unread count of 1 with the bit clear, both give true.
                bool hasNews = StateManager.Instance.ProfileManager.Profile.dirtyFlags.IsBitSet(Convert.ToInt32(EDirtyFlag.Mails));
                hasNews |= StateManager.Instance.MailManager.UnreadMails > 0;
                Value = hasNews;
            }
        }

        #region Callback

        /// <summary>
        /// The header list is ignored; only the fact that mails changed matters.
        /// </summary>
        private void OnMailsUpdated(List<MailHeader> _headers)
        {
            Update();
        }

        #endregion

        #endregion
    }
}
