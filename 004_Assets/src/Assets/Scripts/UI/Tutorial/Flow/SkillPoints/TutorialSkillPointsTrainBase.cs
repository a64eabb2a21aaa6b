/*
 * Shared base for the skill points training steps on the skill tree screen, built on a
 * button-plus-confirmation tutorial with a Skills popup. During setup it raises an optional scroll
 * area to the depth of the highlighted button panel, or of the button widget when there is no
 * panel. Deactivate restores the saved depth.
 */
using AcierProtocol;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens.Popup;
using Assets.Scripts.UI.Screens.SkillTreeScreen;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using UnityEngine;
using SolraDor.Utils;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.Tutorial.Flow.SkillPoints
{
    public abstract class TutorialSkillPointsTrainBase : TutorialButtonAndConfirmationBase
    {
        [SerializeField]
        private UIWidget m_skillScrollArea;
        /// <summary>
        /// Depth the scroll area had before setup. It only holds a real value after OnSetupInternal
        /// has run with a scroll area assigned.
        /// </summary>
        private int m_scrollPanelOldDepth;

        protected override void OnSetupInternal()
        {
            base.OnSetupInternal();

            if (m_skillScrollArea != null)
            {
                m_scrollPanelOldDepth = m_skillScrollArea.depth;
                // Example: a button panel at depth 40 and a scroll area at 10 give the scroll area
                // depth 40 until deactivation, when 10 is restored.
                m_skillScrollArea.depth = (m_buttonPanel != null) ? m_buttonPanel.depth : m_buttonWidget.depth;
            }
        }

        public override void Deactivate()
        {
            if(!IsActive)
                return;

            base.Deactivate();

            if (m_skillScrollArea != null)
            {
                m_skillScrollArea.depth = m_scrollPanelOldDepth;
            }
        }

        protected override void OnClickInternal()
        {
            ClearEffects();
        }

        /// <summary>
        /// Empty override, so this step adds no reaction when a modal screen is popped.
        /// </summary>
        protected override void OnModalScreenPoppedInternal()
        {
        }

        protected override UIPopup.EContentType GetPopupType()
        {
            return UIPopup.EContentType.Skills;
        }
        
        public override bool ConditionAllowShow()
        {
            return TutorialHelper.ConditionAllowShowGuideSkillPoints(this);
        }

        public override ETutorialCategory Category
        {
            get
            {
                return ETutorialCategory.TutCatMs25SkillPoints;
            }
        }

        public override EScreenID GetScreenId()
        {
            return EScreenID.AssassinSkillTree;
        }
    }
}
