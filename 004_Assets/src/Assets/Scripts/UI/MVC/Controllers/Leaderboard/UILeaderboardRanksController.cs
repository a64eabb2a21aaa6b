/*
 * Shows one leaderboard list: a header, a refresh timer, the rank entries, and an optional
 * separate row for the current player. UpdateLeaderboard turns each LeaderBoardUser into a
 * UIRankEntryBaseModel. IsPlayerRankShownSeparately decides whether the player's row is pulled out
 * of the list into m_ownRankEntry. The anchor changer then moves the list's bottom edge to match:
 * a short list when the separate row is shown, a long list when it is not.
 */
using System;
using AcierProtocol;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.MVC.Controllers.Rankings;
using Assets.Scripts.UI.MVC.Models.Accordion;
using Assets.Scripts.UI.MVC.Models.Assassin;
using Assets.Scripts.UI.MVC.Models.Rankings;
using Assets.Scripts.UI.Screens.Leaderboard;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

#pragma warning disable 1591

namespace Assets.Scripts.UI.MVC.Controllers.Leaderboard
{
    public class UILeaderboardRanksController : UIControllerBase
    {
        [CheckAssigned, SerializeField] private UIRankHeaderController m_headerController;
        [CheckAssigned, SerializeField] private UIRankBottomController m_bottomTimerController;
        [CheckAssigned, SerializeField] private UIRankEntriesWrapperController m_entriesWrapperController;
        /// <summary>
        /// A row outside the scrolling list, used only when the current player's position does not
        /// follow on from the entry above it.
        /// </summary>
        [SerializeField, CheckAssigned] private UIRankEntryController m_ownRankEntry;
        [SerializeField, CheckAssigned] private UIAnchorChangeTargetController m_anchorChangerController;

        public override void Show()
        {
            base.Show();
            gameObject.SetActive(true);
        }

        public override void Hide()
        {
            base.Hide();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Must run before UpdateLeaderboard so the entries wrapper is ready to receive entries.
        /// </summary>
        public void Initialize()
        {
            m_entriesWrapperController.Initialize();
        }

        public void DestroyController()
        {
            m_entriesWrapperController.DestroyController();
        }

        public void UpdateLeaderboard(UIRankHeaderBaseModel _data, UIAccordionCategoryLeaderboardModel _modelData)
        {
            m_headerController.UpdateRankHeader(_data);
            m_bottomTimerController.UpdateRefreshed(_data.NextUpdateTimeStamp);

            // When this is true, exactly one slot is left out of entries. That slot is the last
            // user, who IsPlayerRankShownSeparately has checked to be the current user.
            var isPlayerRankShownSeparately = IsPlayerRankShownSeparately(_modelData);

            UIRankEntryBaseModel ownedRankEntryModel = null;
            // For example, 11 users with the last one shown separately gives an array of 10
            // entries. The index j fills only the kept slots.
            var entriesLength = isPlayerRankShownSeparately ? _modelData.Users.Length - 1 : _modelData.Users.Length;
            var entries = new UIRankEntryBaseModel[entriesLength];
            int j = 0;
            for (int k = 0; k < _modelData.Users.Length; k++)
            {
                LeaderBoardUser user = _modelData.Users[k];
                // The relation icon prefers the player icon over the friend icon. Only the current
                // user's row gets LeaderboardOwnPlayerColor; every other row is white.
                var model = new UIRankEntryBaseModel
                {
                    User = user,
                    HeroicRank = user.rank,
                    Name = user.userName,
                    Position = user.position,
                    RelationIconName = user.currentUser ? "aUI_icon_assassin" : user.friend ? "aUI_icon_friend" : string.Empty,
                    Score = user.score,
                    Color = user.currentUser ? UIDataMapper.UITextColors.LeaderboardOwnPlayerColor : Color.white,
                };

                // The player's model is kept aside rather than placed in the list, so the loop's
                // index j falls one behind k from here on.
                if (isPlayerRankShownSeparately && user.currentUser)
                {
                    ownedRankEntryModel = model;
                    continue;
                }

                entries[j] = model;
                j++;
            }
            m_entriesWrapperController.UpdateRankEntries(entries);

            // Showing or hiding the own-rank row and choosing the anchor go together, so that the
            // list never overlaps the extra row.
            if (ownedRankEntryModel != null)
            {
                m_ownRankEntry.Show();
                m_ownRankEntry.UpdateRankController(ownedRankEntryModel);
                m_anchorChangerController.SetShortAnchorTarget();
            }
            else
            {
                m_ownRankEntry.Hide();
                m_anchorChangerController.SetLongAnchorTarget();
            }
        }

        /// <summary>
        /// Returns true only for a list that is not a friends list, has at least two users, and
        /// ends with the current user, whose position is not the next one after the entry above and
        /// not the same as it.
        /// </summary>
        private bool IsPlayerRankShownSeparately(UIAccordionCategoryLeaderboardModel _modelData)
        {
            var isPlayerSeenClicked = false;
            var isFriendList = _modelData.Type == ELeaderboardType.GlobalFriends || _modelData.Type == ELeaderboardType.EventsFriends;
            if (isFriendList == false && _modelData.Users.Length >= 2)
            {
                var lastModels = _modelData.Users[_modelData.Users.Length - 1];
                var containsOwnPlayer = lastModels.currentUser;
                if (containsOwnPlayer)
                {
                    var secondLastModels = _modelData.Users[_modelData.Users.Length - 2];

                    // Positions 10 and then 57 give a separate row. Positions 10 and 11
                    // (consecutive), or 10 and 10 (tied), keep the player inside the list.
                    var consecutive = secondLastModels.position + 1 == lastModels.position;
                    var samePosition = secondLastModels.position == lastModels.position;
                    if (consecutive == false && samePosition == false)
                    {
                        isPlayerSeenClicked = true;
                    }
                }
            }
            return isPlayerSeenClicked;
        }
    }
}
