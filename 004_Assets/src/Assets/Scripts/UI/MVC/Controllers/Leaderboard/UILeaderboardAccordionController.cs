/*
 * Turns a leaderboard response into the accordion's tree of categories and hands that tree to the
 * accordion root controller. Initialize first sends a placeholder tree through PreInitialize,
 * which has two empty headers with five empty children each. UpdateLeaderboard later builds the
 * real tree from the response: an events header with friends and all lists, and a globals header
 * with a friends list plus one child per heroic rank found in UIDataMapper. The built tree is kept
 * in m_rootModel, sorted, and passed to the accordion's Initialize.
 */
using System;
using AcierProtocol;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Controllers.Accordion;
using Assets.Scripts.UI.MVC.Models.Accordion;
using Assets.Scripts.UI.MVC.Models.Assassin;
using Assets.Scripts.UI.MVC.Models.Events;
using Assets.Scripts.UI.MVC.UIView.Misc;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.Screens.Leaderboard;
using Assets.Scripts.UI.MVC.Models.Misc;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using SolraDor.Utils;
using UnityEngine;

#pragma warning disable 1591

namespace Assets.Scripts.UI.MVC.Controllers.Leaderboard
{
    public class UILeaderboardAccordionController : UIControllerBase
    {
        [SerializeField, CheckAssigned] private UIAccordionRootController m_accordionRootController;
        
        /// <summary>
        /// Holds the last tree built from a response. It is replaced on every UpdateLeaderboard
        /// call and is only read there.
        /// </summary>
        private UIAccordionCategoryBaseModel m_rootModel;

        public void Initialize()
        {
            // Builds the placeholder tree so the accordion can lay itself out before any response
            // arrives.
            PreCreateModelTree();
        }

        public void UpdateLeaderboard(GetLeaderBoardsResponse _leaderBoardsResponse)
        {
            // The tree must be sorted before the accordion is initialized with it, because the
            // accordion receives the model already in sibling order.
            m_rootModel = CreateModelTree(_leaderBoardsResponse);
            m_rootModel.Sort();
            m_accordionRootController.Initialize(m_rootModel);
        }

        private static UIAccordionCategoryBaseModel CreateModelTree(GetLeaderBoardsResponse _leaderBoardsResponse)
        {
            var categoryModel = new UIAccordionCategoryBaseModel();

            // Events are added before globals, so the insertion order is fixed. The SortId values
            // set inside each Add method are what tell the siblings apart when the tree is sorted.
            AddEventsModelTree(_leaderBoardsResponse.latestEventLeaderBoardResult, ref categoryModel);

            AddGlobalModelTree(_leaderBoardsResponse.globalLeaderBoardResult, ref categoryModel);

            return categoryModel;
        }

        private static void AddEventsModelTree(EventLeaderBoardResult _eventLeaderBoardResult, ref UIAccordionCategoryBaseModel _rootModel)
        {
            // A null event result still produces the events header, but the header is locked and
            // gets no children. For example, a response with no running event shows a locked
            // events entry that has nothing inside it.
            var hasNoEventData = _eventLeaderBoardResult == null;

            var eventsHeaderModel = new UIAccordionCategoryLeaderboardModel()
            {
                Type = ELeaderboardType.EventsHeader,
                SortId = 1,
                NameIconName = "aUI_icon_event",
                IsLocked = hasNoEventData,
                NameId = StringId.HEADER_EVENTS,
            };
            _rootModel.Add(eventsHeaderModel);

            // Friends uses SortId -1 and All uses SortId 0, so the two children stay distinct
            // under Sort. The All entry sets no icon name.
            if (hasNoEventData == false)
            {
                var friendsModel = new UIAccordionCategoryLeaderboardModel()
                {
                    Type = ELeaderboardType.EventsFriends,
                    SortId = -1,
                    NameIconName = "aUI_icon_friend",
                    NameId = StringId.FRIENDS,
                    Users = _eventLeaderBoardResult.friendsleaderBoards,
                };
                eventsHeaderModel.Add(friendsModel);

                var eventsAll = new UIAccordionCategoryLeaderboardModel()
                {
                    Type = ELeaderboardType.EventsAll,
                    SortId = 0,
                    NameId = StringId.ALL,
                    Users = _eventLeaderBoardResult.eventsleaderBoards,
                };
                eventsHeaderModel.Add(eventsAll);
            }
        }

        private static void AddGlobalModelTree(GlobalLeaderBoardResult _globalLeaderBoardResult, ref UIAccordionCategoryBaseModel _rootModel)
        {
            var worldHeaderModel = new UIAccordionCategoryLeaderboardModel()
            {
                Type = ELeaderboardType.GlobalsHeader,
                SortId = 0,
                NameIconName = "aUI_icon_world",
                NameId = StringId.HEADER_GLOBALS
            };
            _rootModel.Add(worldHeaderModel);

            var friendsModel = new UIAccordionCategoryLeaderboardModel()
            {
                Type = ELeaderboardType.GlobalFriends,
                SortId = -1,
                NameIconName = "aUI_icon_friend",
                NameId = StringId.FRIENDS,
                Users = _globalLeaderBoardResult.friendsleaderBoards,
            };
            worldHeaderModel.Add(friendsModel);

            // Each rank leaderboard becomes a child only if its rank has a HeroicRankDescription
            // in UIDataMapper. A rank with no description is skipped without any message.
            for (int i = 0; i < _globalLeaderBoardResult.rankLeaderBoards.Length; i++)
            {
                GlobalLeaderBoardResult.RankLeaderBoard leaderBoard = _globalLeaderBoardResult.rankLeaderBoards[i];
                HeroicRankDescription heroicRankDescription;
                if (Singleton<UIDataMapper>.Instance.HeroicRankDescription.TryGetValue(leaderBoard.rank, out heroicRankDescription))
                {
                    // Uses the current-player check to give the rank row the player icon and the
                    // player colour. When the player is absent, the icon name is an empty string.
                    var containsPlayer = leaderBoard.leaderBoardUsers.ContainsCurrentPlayer();

                    // The SortId is the rank value itself. Rank rows are therefore ordered by rank
                    // among the globals children, next to the friends entry at -1.
                    UIAccordionCategoryLeaderboardModel rankModel = new UIAccordionCategoryLeaderboardModel()
                    {
                        Type = ELeaderboardType.GlobalHeroicRank,
                        NameId = heroicRankDescription.NameId,
                        NameIconName = (containsPlayer ? "aUI_icon_assassin" : string.Empty),
                        SortId = leaderBoard.rank,
                        Users = leaderBoard.leaderBoardUsers,
                        ShowPlayerColor = containsPlayer
                    };
                    worldHeaderModel.Add(rankModel);
                }
            }
        }

        /// <summary>
        /// Builds a skeleton of the same shape as the real tree, with no data in it, and hands it
        /// to PreInitialize. The globals model is added first and the events model second.
        /// </summary>
        private void PreCreateModelTree()
        {
            var rootModel = new UIAccordionCategoryBaseModel();
            var globalsModel = new UIAccordionCategoryLeaderboardModel();
            var eventsModel = new UIAccordionCategoryLeaderboardModel();
            // Both headers get this many empty children, whatever number of ranks the real
            // response later holds.
            var globalHeroicRankAmount = 5;
            for (int i = 0; i < globalHeroicRankAmount; i++)
            {
                globalsModel.Add(new UIAccordionCategoryLeaderboardModel());
                eventsModel.Add(new UIAccordionCategoryLeaderboardModel());
            }

            rootModel.Add(globalsModel);
            rootModel.Add(eventsModel);
            m_accordionRootController.PreInitialize(rootModel);
        }
    }
}
