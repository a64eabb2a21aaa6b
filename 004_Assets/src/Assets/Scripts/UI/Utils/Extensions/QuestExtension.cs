/*
 * Extension methods on one rank's quest chain: the first quest not yet finished, whether any
 * validated quest's reward can be claimed now, and how many milliseconds remain until the rank's
 * quests expire by server time.
 */
using System;
using Assets;
using AcierProtocol;
using Assets.Scripts;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class QuestExtension
    {
        /// <summary>
        /// GetLatestActive from List
        /// </summary>
        /// <param name="_rankQuest"></param>
        /// <returns></returns>
        public static ProgressionQuests.RankQuests.Quest GetLatestActiveQuest(this ProgressionQuests.RankQuests _rankQuest)
        {
            // Walks questChain in order and returns the first quest whose status is not finished.
            // Returns null when all are finished or the chain is empty.
            foreach (ProgressionQuests.RankQuests.Quest q in _rankQuest.questChain)
            {
                if (q.status != EQuestStatus.EQS_FINISHED)
                {
                    return q;
                }
            }

            return null;
        }

        public static bool HasClaimableQuest(this ProgressionQuests.RankQuests _rankQuest)
        {
            foreach (ProgressionQuests.RankQuests.Quest q in _rankQuest.questChain)
            {
                // Only validated quests count as claimable.
                if (q.status != EQuestStatus.EQS_VALIDATED)
                {
                    continue;
                }

                // A reward with no elements needs no inventory space, so it can be claimed at
                // once.
                if (q.reward.elements.elements.Length == 0)
                {
                    return true;
                }

                // Only the first reward element is checked for inventory space.
                if (InventoryExtensions.HasInventorySpaceForItem(q.reward.elements.elements[0]))
                {
                    return true;
                }
            }

            return false;
        }

        public static long ComputeRemainingMilliSeconds(this ProgressionQuests.RankQuests _rankQuest)
        {
            //expirationDate
            DateTime dtExpiration = ServerTimeManager.ToUtcTime((long)_rankQuest.expiresAtTimeStamp);
            // Both sides of the difference are UTC values, with now taken from the server time
            // manager.
            DateTime dtNow = StateManager.Instance.ServerTimeManager.UtcNow;
            long result = (long)(dtExpiration - dtNow).TotalMilliseconds;
            // Clamped so a rank that has already expired reports 0 instead of a negative count.
            long millisec = Math.Max(result, 0);

            return millisec;
        }
    }
}
