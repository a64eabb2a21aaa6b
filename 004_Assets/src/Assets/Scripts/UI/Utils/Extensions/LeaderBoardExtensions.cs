/*
 * Turns a leaderboard response into what the leaderboard screen shows: the current player's own
 * entry and an array of top-player models, chosen by header type. For the global board, the
 * player's entry is searched only in the rank board whose rank equals the profile's maxRankIdx.
 * Global top players are the first user of each rank board, matched against the template's heroic
 * rank mapping. For the event board, entries come straight from eventsleaderBoards. The global
 * path reads the profile and template manager from the StateManager singleton, so these must be
 * loaded before calling.
 */
using SolraDor.Utils;
using System;
using AcierProtocol;
using Assets.Scripts.UI.MVC.Models.Assassin;
using Assets.Scripts.UI.Screens.Leaderboard;
using Assets.Scripts.UI.State;
using UnityEngine;



namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class LeaderBoardExtensions
    {

        /// <summary>
        /// 리더보드 목록 중 현재 플레이어가 포함되어 있는지 검사만 함
        /// </summary>
        /// <param name= "_leaderBoardUsers">chck leaderBoard</param> 
        /// <returns></returns>
        public static bool ContainsCurrentPlayer(this LeaderBoardUser[] _leaderBoardUsers)
        {
            // Linear scan that stops at the first entry flagged currentUser; an empty array gives
            // false.
            for (int j = 0; j < _leaderBoardUsers.Length; j++)
            {
                if (_leaderBoardUsers[j].currentUser)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// get LeaderBoardUser(player) by ELeaderboardType(GlobalsHeader,EventsHeader,DefaultHeader)
        /// </summary>
        /// <param name="_leaderboardResult"></param>
        /// <param name="_type"></param>
        /// <returns></returns>
        public static LeaderBoardUser GetCurrentPlayerLeaderboardUserByType(this GetLeaderBoardsResponse _leaderboardResult, ELeaderboardType _type)
        {
            LeaderBoardUser[] leaderBoardUsers = null;
            // Only the global and event headers have a user list; DefaultHeader and any other
            // value leave leaderBoardUsers null, so the method returns null.
            switch (_type)
            {
                case ELeaderboardType.GlobalsHeader:
                    // Only the rank board matching the player's maxRankIdx is searched, so an
                    // entry listed under another rank is not found here.
                    leaderBoardUsers = _leaderboardResult.globalLeaderBoardResult.GetLeaderboardForCurrentUser();
                    break;
                case ELeaderboardType.EventsHeader:
                    // A missing event result means "no event board" and leads to a null return
                    // rather than an exception.
                    if (_leaderboardResult.latestEventLeaderBoardResult != null)
                    {
                        leaderBoardUsers = _leaderboardResult.latestEventLeaderBoardResult.eventsleaderBoards;
                    }
                    break;
                default:
                    break;
            }

            // Still null when no rank board has the player's rank or the event list is null.
            if (leaderBoardUsers != null)
            {
                for (int i = 0; i < leaderBoardUsers.Length; i++)
                {
                    // The first entry flagged currentUser is returned; later duplicates are
                    // ignored.
                    if (leaderBoardUsers[i].currentUser)
                    {
                        return leaderBoardUsers[i];
                    }
                    
                }
            }
            
            return null;
        }
        
        /// <summary>
        /// 각 타입에 맞게 TopPlayer나 Global Leaderboard top players을 구함
        /// </summary>
        /// <param name="_leaderboardResult"></param>
        /// <param name="_type"></param>
        /// <returns></returns>
        public static UIAssassinBaseModel[] CreateTopPlayerModels(this GetLeaderBoardsResponse _leaderboardResult, ELeaderboardType _type)
        {
            // The two branches return differently sized arrays: global gives one model per heroic
            // rank mapping entry, events give a fixed five slots.
            switch (_type)
            {
                case ELeaderboardType.GlobalsHeader:
                    return _leaderboardResult.globalLeaderBoardResult.CreateGlobalLeaderboardTopPlayerModels();
                case ELeaderboardType.EventsHeader:
                    if (_leaderboardResult.latestEventLeaderBoardResult != null)
                    {
                        return _leaderboardResult.latestEventLeaderBoardResult.CreateEventLeaderboardTopPlayerModels();
                    }
                    break;
                default:
                    break;
            }

            // Reached for DefaultHeader, or for EventsHeader when there is no event result.
            return null;
        }

        /// <summary>
        /// 이벤트 리더보드 결과를 UIAssassinBaseModel 배열로 만듬
        /// </summary>
        /// <param name="_eventLeaderBoardResult">이벤트 리더보드 결과</param>
        /// <returns></returns>
        private static UIAssassinBaseModel[] CreateEventLeaderboardTopPlayerModels(this EventLeaderBoardResult _eventLeaderBoardResult)
        {
            // The array always has five slots; with fewer users the trailing slots stay null, e.g.
            // three users give [m0, m1, m2, null, null], so consumers must skip null entries.
            int maxCount = 5;
            UIAssassinBaseModel[] eventLeaderboardTopPlayerModels = new UIAssassinBaseModel[maxCount];
            LeaderBoardUser[] leaderBoardUsers = _eventLeaderBoardResult.eventsleaderBoards;
            if (leaderBoardUsers == null)
            {
                // A null user list returns five null slots, not null.
                return eventLeaderboardTopPlayerModels;
            }

            for (int i = 0; i < maxCount; i++)
            {
                if (leaderBoardUsers.Length <= i)
                {
                    break;
                }
                
                LeaderBoardUser leaderBoardUser = leaderBoardUsers[i];
                UIAssassinLeaderboardUserDetailsModel model = null;
                // Generated entries get the derived model type so the view can tell them apart;
                // both types share the fields set below.
                if (leaderBoardUser.generatedLeaderBoardAssassin != null)
                {
                    model = new UIAssassinLeaderboardGeneratedUserDetailsModel();
                }
                else
                {
                    model = new UIAssassinLeaderboardUserDetailsModel();
                }
                
                // SortId is the list position, so display order follows the order of
                // eventsleaderBoards; HeroicRank here holds the user's own rank value.
                model.SortId = i;
                model.HeroicRank = leaderBoardUser.rank;
                model.LeaderBoardUser = leaderBoardUser;
                model.Score = leaderBoardUser.score;
                eventLeaderboardTopPlayerModels[i] = model;
            }
            
            return eventLeaderboardTopPlayerModels;
        }

        /// <summary>
        /// global 리더보드 결과를 UIAssassinBaseModel 배열로 만들
        /// </summary>
        /// <param name="_globalLeaderBoardResult">글로벌 리더보드 결과</param>
        /// <returns></returns>
        private static UIAssassinBaseModel[] CreateGlobalLeaderboardTopPlayerModels(this GlobalLeaderBoardResult _globalLeaderBoardResult)
        {
            // Reads the template manager from StateManager, which must already be loaded.
            HeroicRankMapping.Entry[] heroicRankMapping = Singleton<StateManager>.Instance.TemplateManager.HeroicRankMapping;
            UIAssassinBaseModel[] globalLeaderboardTopPlayersModels = new UIAssassinBaseModel[heroicRankMapping.Length];
            for (int i = 0; i < heroicRankMapping.Length; i++)
            {
                int rankId = heroicRankMapping[i].rankIdx;
                // Can be null when no rank board has this rank or it is empty; a model is still
                // created with a null LeaderBoardUser, so every mapped rank gets a slot.
                LeaderBoardUser user = _globalLeaderBoardResult.GetTopPlayerByHeroicRank(rankId);
                UIAssassinLeaderboardUserDetailsModel model = null;

                if (user != null && user.generatedLeaderBoardAssassin != null)
                {
                    model = new UIAssassinLeaderboardGeneratedUserDetailsModel();
                }
                else
                {
                    model = new UIAssassinLeaderboardUserDetailsModel();
                }

                // SortId and HeroicRank both take the rank index; the sort below orders by it.
                model.SortId = rankId;
                model.HeroicRank = rankId;
                model.LeaderBoardUser = user;
                globalLeaderboardTopPlayersModels[i] = model;
            }
            // Sorts by SortId descending: mapping ranks 0, 1, 2 end up ordered 2, 1, 0, highest
            // rank index first. Array.Sort is not stable, so equal rankIdx values come out in no
            // fixed order.
            Array.Sort(globalLeaderboardTopPlayersModels, (_model1, _model2) => _model2.SortId.CompareTo(_model1.SortId));
            return globalLeaderboardTopPlayersModels;
        }
        

        /// <summary>
        /// 히로어 랭크로 최고 player을 받아옴
        /// </summary>
        /// <param name="_globalLeaderBoardResult">전역 리더보드 결과</param>
        /// <param name="_heroicRank">히로어 랭크</param>
        /// <returns></returns>
        private static LeaderBoardUser GetTopPlayerByHeroicRank(this GlobalLeaderBoardResult _globalLeaderBoardResult, int _heroicRank)
        {
            LeaderBoardUser topPlayer = null;
            // The loop does not stop at a match: if several rank boards share the rank, the last
            // non-empty one wins.
            for (int i = 0, cnt = _globalLeaderBoardResult.rankLeaderBoards.Length; i < cnt; ++i)
            {
                GlobalLeaderBoardResult.RankLeaderBoard rankLeaderBoard = _globalLeaderBoardResult.rankLeaderBoards[i];
                if (_heroicRank == rankLeaderBoard.rank && rankLeaderBoard.leaderBoardUsers.Length > 0)
                {
                    // Index 0 of the rank board is taken as its top player.
                    topPlayer = rankLeaderBoard.leaderBoardUsers[0];
                }
            }
            return topPlayer;
        }

        /// <summary>
        /// 본인 랭킹에 포함되는 리더보드 리스트를 반환
        /// </summary>
        /// <param name="_globalLeaderBoardResult">global 리더보드 결과</param>
        /// <returns>본인 랭크에 포함된 리더보드 리스트 </returns>
        private static LeaderBoardUser[] GetLeaderboardForCurrentUser(this GlobalLeaderBoardResult _globalLeaderBoardResult)
        {
            // Read from the profile on every call, so a rank change is picked up on the next
            // lookup.
            int maxRankIdx = Singleton<StateManager>.Instance.ProfileManager.Profile.maxRankIdx;
            for (int i = 0, cnt = _globalLeaderBoardResult.rankLeaderBoards.Length; i < cnt; ++i)
            {
                GlobalLeaderBoardResult.RankLeaderBoard rankLeaderBoard = _globalLeaderBoardResult.rankLeaderBoards[i];
                // The first board with this rank is returned even if its user array is empty; null
                // when no board matches.
                if (maxRankIdx == rankLeaderBoard.rank)
                {
                    return rankLeaderBoard.leaderBoardUsers;
                }
            }
            return null;
        }
    }
}
