/*
 * Shows one achievement category's name, percentage text and fill bar from an
 * AchievementCategoryData; the summary panel uses it for the total and for each subcategory cell.
 */
using Assets.Scripts.Achievements;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.AchievementsScreen
{
    public class UIAchievementsProgressDetails : MonoBehaviour
    {
        #region -- Event Handling Methods --

        public UIAchievementsProgressDetails()
        {
        }

        [SerializeField]
        private UIExtendedLabel m_label = null;
        [SerializeField]
        private UIExtendedLabel m_progressValue = null;
        [SerializeField]
        private UISprite m_progressImage = null;

        /// <summary>
        /// The name is only set for a non-empty CategoryId; otherwise the label keeps its previous
        /// key. The same Progress value feeds both the formatted percentage and the sprite fill,
        /// whose range is 0 to 1.
        /// </summary>
        public void UpdateChild(AchievementCategoryData _currentCategorySelectedData)
        {
            if(string.IsNullOrEmpty(_currentCategorySelectedData.CategoryId) == false)
            {
                Database.AchievementCategoryDefinition achievementdefinition = StateManager.Instance.AchievementsManager.GetAchievementCategoryDefinition(_currentCategorySelectedData.CategoryId);
                this.m_label.LocalizationKey = (Localization.StringId) achievementdefinition.NameLocaKey.Key;
            }

            this.m_progressValue.text = UIUtil.FormatPercentValue((_currentCategorySelectedData.Progress)).ToString();
            this.m_progressImage.fillAmount = _currentCategorySelectedData.Progress;
        }
        #endregion

        //
        // methods
        //
        #region -- Private Methods --


        private void Awake()
        {
        }
        #endregion
    }
}
