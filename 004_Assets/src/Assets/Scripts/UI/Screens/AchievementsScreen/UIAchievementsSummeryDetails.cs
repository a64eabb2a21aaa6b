/*
 * Fills the achievements summary panel: the most recent unlocked achievement, the headline, a
 * total progress bar and a grid of subcategory progress cells. Awake builds a row-by-column matrix
 * of cells from the children of each alignment box. UpdateSummery fills the cells in order,
 * skipping empty subcategories and hiding unused cells and rows. It then triggers a resize whose
 * one-shot callback repositions the table, after which OnReposition resets the scroll view. The
 * platform achievements button is also wired here, and its icon is refreshed on sign-in.
 */
namespace Assets.Scripts.UI.Screens.AchievementsScreen
{
    using UnityEngine;
    using Scripts.Achievements;
    using Engine;
    using Assets.Scripts.UI.Behaviours;
    using Assets.Scripts.UI.Behaviours.Buttons;
    using Assets.Scripts.UI.Localization;
    using Assets.Scripts.UI.NGUIExtensions;
    using Assets.Scripts.UI.ScreenManager;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Utils;
    using Assets.Scripts.UI.Utils.Extensions;

    public class UIAchievementsSummeryDetails : MonoBehaviour
    {
        #region -- Inspector fields --

        [SerializeField]
        private UIExtendedLabel m_headLine = null;
        [SerializeField]
        private UIAchievementsProgressDetails m_totalProgressDetails = null;
        [SerializeField]
        private UIResizeBox m_resizeBox = null;
        [SerializeField]
        private UIAlignmentBox[] m_subCategoryAlignmentBox = null;
        [SerializeField]
        private GameObject m_lastUnlockedChildContainer = null;
        [SerializeField]
        private UIAchievementsItemDetails m_lastUnlockedChild = null;
        [SerializeField]
        private UIShareOnSocialMediaBehaviour m_shareOnSocialMedia = null;
        [SerializeField]
        private UIScrollView m_categoryScrollView = null;
        [SerializeField]
        private UITable m_categoryInfoTable = null;
        [SerializeField]
        private UIExtendedButton m_googlePlayButton = null;
        #endregion

        #region -- Member fields --

        /// <summary>
        /// Sprite name for the button icon set after sign-in.
        /// </summary>
        private const string k_gPlaySpriteName = "aUI_icon_googleplay";
        /// <summary>
        /// Cells per grid row, taken in Awake from the child count of the last alignment box; the
        /// layout math treats every row as having this many cells.
        /// </summary>
        private int m_subCategoriesPerRow = 0;
        /// <summary>
        /// Progress cells indexed [row][column], one row per alignment box.
        /// </summary>
        private UIAchievementsProgressDetails[][] m_subCategoryProgressDetails = null;
        #endregion

        //
        // methods
        //
        #region -- Public methods --

        public UIAchievementsSummeryDetails()
        {
        }

        public void UpdateSummery(AchievementCategoryData _categoryData)
        {
            AchievementsManager databaseFacade = StateManager.Instance.AchievementsManager;

            // A pending claimable achievement is preferred; only when none exists does the last
            // claimed one appear.
            bool bLastUnLockedItemIsClaimable = true;

            AcierProtocol.Achievement lastUnlockedAchievement = _categoryData.LastClaimableAchievement;
            if (lastUnlockedAchievement == null)
            {
                bLastUnLockedItemIsClaimable = false;
                lastUnlockedAchievement = _categoryData.LastClaimedAchievement;
            }

            if (lastUnlockedAchievement != null)
            {
                this.m_lastUnlockedChildContainer.SetActive(true);
                AcierProtocol.AchievementMapping.Definition itemDefinition = databaseFacade.GetAchievementMappingDefinition(lastUnlockedAchievement.definitionId);

                // The third argument, the animation flag in the item list, is set only for a
                // claimable item; the second argument is always its opposite.
                this.m_lastUnlockedChild.UpdateChild(itemDefinition, !bLastUnLockedItemIsClaimable, bLastUnLockedItemIsClaimable, 0);
            }
            else
            {
                this.m_lastUnlockedChildContainer.SetActive(false);
            }
            
            if (string.IsNullOrEmpty(_categoryData.CategoryId) == false)
            {
                Database.AchievementCategoryDefinition achievementdefinition = databaseFacade.GetAchievementCategoryDefinition(_categoryData.CategoryId);
                this.m_headLine.LocalizationKey = (Localization.StringId) achievementdefinition.NameLocaKey.Key;
                
            }
            else
            {
                // An empty id shows the general achievements headline instead of a category name.
                this.m_headLine.LocalizationKey = LocalizationConstants.LOC_ACHIEVEMENTS_HEADLINE;
            }

            this.m_totalProgressDetails.UpdateChild(_categoryData);

            // Only the first rows × perRow subcategories are looked at; e.g. 2 rows of 3 gives 6,
            // so the 7th and later are ignored even when earlier ones were skipped as empty.
            int numCategorysToDisplay = this.m_subCategoriesPerRow * this.m_subCategoryAlignmentBox.Length;
            int subCategoryCount = _categoryData.SubCategories.Count;
            int counter = 0;
            for (int i = 0; i < subCategoryCount; i++)
            {
                if (i > numCategorysToDisplay - 1)
                {
                    break;
                }
                
                AchievementCategoryData subCategoryData = _categoryData.SubCategories[i];
                
                // Empty subcategories take no cell, so the following ones move up.
                if (subCategoryData.TotalCount <= 0)
                    continue;

                // Cell position comes from the count of cells filled so far; e.g. with 3 per row,
                // counter 4 is row 1, column 1.
                int alignmentBoxIndex = counter/this.m_subCategoriesPerRow;
                int alignmentBoxChildIndex = counter%this.m_subCategoriesPerRow;

                // A row is switched on when its first cell is filled.
                if (alignmentBoxChildIndex == 0)
                {
                    this.m_subCategoryAlignmentBox[alignmentBoxIndex].gameObject.SetActive(true);
                }

                UIAchievementsProgressDetails subItemProgressDetail = this.m_subCategoryProgressDetails[alignmentBoxIndex][alignmentBoxChildIndex];
                subItemProgressDetail.UpdateChild(subCategoryData);
                subItemProgressDetail.gameObject.SetActive(true);
                counter++;
            }
            
            // deactivate category rows which are not used
            int currentRow = counter/this.m_subCategoriesPerRow;
            int currentCol = counter%this.m_subCategoriesPerRow;

            // Counter now points at the first free cell. Example with 3 per row and 4 filled: row
            // 1 columns 1 and 2 are hidden, that row stays on, and rows from 2 on are hidden. With
            // 3 filled, all of row 1's cells are hidden and rows from 1 on are hidden.
            if (currentRow < this.m_subCategoryProgressDetails.Length)
            {
                for (int i = currentCol; i < this.m_subCategoryProgressDetails[currentRow].Length; i++)
                {
                    this.m_subCategoryProgressDetails[currentRow][i].gameObject.SetActive(false);
                }
            }

            // A partly filled row stays visible, so hiding starts from the next row.
            if (currentCol > 0)
            {
                currentRow ++;
            }

            for (int i = currentRow; i < this.m_subCategoryAlignmentBox.Length; i++)
            {
                this.m_subCategoryAlignmentBox[i].gameObject.SetActive(false);
            }

            // One-shot: after the resize finishes, the table is asked to reposition, and
            // OnReposition is hooked to run once that is done.
            EventDelegate.Add(this.m_resizeBox.OnResized, () =>
                {
                    this.m_categoryInfoTable.repositionNow = true;
                    this.m_categoryInfoTable.onReposition += OnReposition;
                }, true);
            this.m_resizeBox.ResizeNow = true;
        }
        #endregion

        #region -- Private and Protected Methods --


        private void OnEnable()
        {
            EventDelegate.Add(this.m_googlePlayButton.onClick, OnGooglePlayButtonKlicked);
            ClientAchievementsManager.ClientAchievementSignInCallback += this.GoogleSignInUpdate;
        }

        private void OnDisable()
        {
            EventDelegate.Remove(this.m_googlePlayButton.onClick, OnGooglePlayButtonKlicked);
            ClientAchievementsManager.ClientAchievementSignInCallback -= this.GoogleSignInUpdate;
        }

        /// <summary>
        /// Run from the sign-in callback: sets the button icon to the named sprite from the Animus
        /// atlas.
        /// </summary>
        private void GoogleSignInUpdate()
        {
            m_googlePlayButton.GetComponent<UIButtonLabelHandler>().SetIcon(UIScreenManager.Instance.GetAtlasByType(UIScreenManager.EAtlasType.Animus), UIAchievementsSummeryDetails.k_gPlaySpriteName);
        }

        void Awake()
        {

            // Claims from the last-unlocked item are forwarded to the share behaviour.
            this.m_lastUnlockedChild.OnItemClaimed += OnItemClaimed;
            // intitialize subcategory matrix
            this.m_subCategoryProgressDetails = new UIAchievementsProgressDetails[this.m_subCategoryAlignmentBox.Length][];

            // Children without a UIAchievementsProgressDetails component give null cells.
            for (int alignmentBoxIndex = 0; alignmentBoxIndex < this.m_subCategoryAlignmentBox.Length; alignmentBoxIndex++)
            {
                UIAlignmentBox alignmentBox = this.m_subCategoryAlignmentBox[alignmentBoxIndex];
                this.m_subCategoriesPerRow = alignmentBox.Children.Count;
                this.m_subCategoryProgressDetails[alignmentBoxIndex] = new UIAchievementsProgressDetails[this.m_subCategoriesPerRow];

                for (int index = 0; index < alignmentBox.Children.Count; index++)
                {
                    this.m_subCategoryProgressDetails[alignmentBoxIndex][index] = alignmentBox.Children[index].GetComponent<UIAchievementsProgressDetails>();
                }
            }

            this.m_googlePlayButton.gameObject.SetActive(true);
            EventDelegate.Add(this.m_googlePlayButton.onClick, OnGooglePlayButtonKlicked);
        }

        private void OnItemClaimed(AcierProtocol.AchievementMapping.Definition _definition)
        {
            this.m_shareOnSocialMedia.OnAchievementClaimed(_definition);
        }

        void OnDestroy()
        {
            if (this.m_lastUnlockedChild != null)
            {
                this.m_lastUnlockedChild.OnItemClaimed -= OnItemClaimed;
            }

            this.m_subCategoryProgressDetails = new UIAchievementsProgressDetails[this.m_subCategoryAlignmentBox.Length][];
            for (int i = 0; i < this.m_subCategoryProgressDetails.Length; i++)
            {
                this.m_subCategoryProgressDetails[i].ClearIfNotEmpty();
            }

            this.m_subCategoryProgressDetails.ClearIfNotEmpty();
            this.m_subCategoryProgressDetails = null;
            EventDelegate.Remove(this.m_googlePlayButton.onClick, OnGooglePlayButtonKlicked);
            ClientAchievementsManager.ClientAchievementSignInCallback -= this.GoogleSignInUpdate;
        }

        /// <summary>
        /// Unsubscribes first, so it runs once per UpdateSummery. The scroll position is left alone
        /// while the last unlocked item waits for its claim animation.
        /// </summary>
        private void OnReposition()
        {
            this.m_categoryInfoTable.onReposition -= OnReposition;
            if (this.m_lastUnlockedChild.IsWaitingForClaimAnimation == false)
            {
                this.m_categoryScrollView.ResetPosition();
            }
        }

        private void OnGooglePlayButtonKlicked()
        {
            InControl.InputManager.ClearInputState();
            ClientAchievementsManager.ShowAchievements();
        }
        #endregion
    }
}
