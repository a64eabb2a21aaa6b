/*
 * Base for news evaluators, each computing one boolean flag that says whether its area has
 * something new. Init subscribes to profile updates and tutorial category completion, and both
 * route into the subclass's Update, which assigns Value. The Value setter raises OnValueChanged
 * only when the flag actually changes and the evaluator's type is unlocked. Destroy removes both
 * subscriptions, and skips the tutorial one when UiMain or its tutorial manager is gone.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.Ingame.Implementation;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Notifications
{
    public abstract class UINewsEvaluatorBase : INewsEvaluator 
    {
        private const string c_defaultIconName = "aUI_icon_new";

        /// <summary>
        /// Receives the new flag value each time Value changes.
        /// </summary>
        public delegate void HandleValueChange(bool _value);

        #region members

        /// <summary>
        /// Starts false, so an evaluator that never sets Value reports no news.
        /// </summary>
        private bool m_value;

        #endregion

        #region INewsEvaluator Implementation

        public abstract ENewsType Type { get; }

        protected UINewsEvaluatorBase()
        {
        }

        public event HandleValueChange OnValueChanged;

        public virtual void Init()
        {
            StateManager.Instance.ProfileManager.OnProfileUpdate.Add(OnProfileUpdated);
            Singleton<UiMain>.Instance.TutorialManager.OnCategoryFinished += OnTutorialCategoryFinished;
        }

        public virtual void Destroy()
        {
            StateManager.Instance.ProfileManager.OnProfileUpdate.Remove(OnProfileUpdated);
            // Guards against teardown after UiMain or its tutorial manager has already gone away.
            if (Singleton<UiMain>.IsAvailable && Singleton<UiMain>.Instance.TutorialManager != null)
            {
                Singleton<UiMain>.Instance.TutorialManager.OnCategoryFinished -= OnTutorialCategoryFinished;
            }
        }

        public abstract void Update();

        #endregion

        #region callback

        /// <summary>
        /// The profile update arguments are ignored and the whole flag is recomputed; subclasses
        /// may override this.
        /// </summary>
        protected virtual void OnProfileUpdated(params object[] _params)
        {
            Update();
        }

        private void OnTutorialCategoryFinished(ETutorialCategory _obj)
        {
            Update();
        }

        #endregion

        #region methods

        #region accessors

        public virtual string DisplayIcon
        {
            get { return c_defaultIconName; }
        }

        public bool Value
        {
            get { return m_value; }
            protected set
            {
                // While the type is locked, any assignment is dropped. For example, with no Mail
                // entitlement, setting true leaves m_value false and notifies no one. Once the
                // entitlement exists, the next Update's assignment goes through and fires the
                // event.
                if (m_value != value && IsNewsTypeUnlocked())
                {
                    m_value = value;
                    if (OnValueChanged != null)
                    {
                        OnValueChanged(m_value);
                    }
                }
            }
        }

        #endregion

        #region internal

        /// <summary>
        /// Types without a case here, such as Shop or Modules, always count as unlocked at this
        /// level.
        /// </summary>
        protected bool IsNewsTypeUnlocked()
        {
            switch (Type)
            {
                case ENewsType.Inventory:
                    return UIButtonHeaderUtil.IsButtonHeaderTypeUnlocked(Behaviours.Buttons.UIButtonHeader.EHeaderType.Assassin);
                case ENewsType.SkillPointsCurrent:
                    return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.SkillTreeEntitlementGUID);
                case ENewsType.Mail:
                    return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.SocialCategoryTabMailGUID);
                case ENewsType.Friends:
                    return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.SocialCategoryTabFriendsGUID);
                case ENewsType.Achievements:
                    return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.SocialCategoryTabAchievementsGUID);
                case ENewsType.Forge:
                    return StateManager.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.FusionEntitlementGUID);
                default:
                    return true;
            }
        }

        #endregion
        #endregion
    }
}
