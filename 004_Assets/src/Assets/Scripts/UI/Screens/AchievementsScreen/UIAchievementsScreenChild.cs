using Assets.Scripts.Achievements;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Development;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.AchievementsScreen
{
    /// <summary>
    /// Achievements screen: hands the achievements' category data to the summary and the list on
    /// activation, and again while active whenever the player's achievements change (a claim).
    /// </summary>
    public class UIAchievementsScreenChild : UIScreenChild
    {
        [CheckAssigned]
        [SerializeField]
        private UIAchievementsSummeryDetails m_summeryDetails;

        [CheckAssigned]
        [SerializeField]
        private UIAchievementsItemsDetails m_itemsDetails;

        protected override void OnScreenInit()
        {
            EventDelegate.Add(m_screen.onActivate, OnScreenActivate);
            EventDelegate.Add(m_screen.onDeActivate, OnScreenDeactivate);
        }

        protected override void OnScreenDestroy()
        {
            if (m_screen)
            {
                EventDelegate.Remove(m_screen.onActivate, OnScreenActivate);
                EventDelegate.Remove(m_screen.onDeActivate, OnScreenDeactivate);
            }
        }

        private void OnScreenActivate()
        {
            Singleton<StateManager>.Instance.AchievementsManager.AchievementDataUpdated += OnAchievementDataUpdated;
            UpdateDetails(true);
        }

        private void OnScreenDeactivate()
        {
            Singleton<StateManager>.Instance.AchievementsManager.AchievementDataUpdated -= OnAchievementDataUpdated;
        }

        /// <summary>
        /// After a claim the list keeps its scroll position.
        /// </summary>
        private void OnAchievementDataUpdated()
        {
            UpdateDetails(false);
        }

        private void UpdateDetails(bool _reposition)
        {
            AchievementCategoryData categoryData = Singleton<StateManager>.Instance.AchievementsManager.AchievementCategoryData;
            m_summeryDetails.UpdateSummery(categoryData);
            m_itemsDetails.UpdateAchievementList(categoryData, _reposition);
        }
    }
}
