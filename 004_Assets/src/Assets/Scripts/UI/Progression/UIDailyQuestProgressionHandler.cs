/*
 * Detects daily quest progress gains by comparing the current profile's rank quests with an
 * earlier snapshot, and shows one notification popup for each quest that advanced. Entering the
 * Animus subscribes to profile updates and entering a mission unsubscribes. Returning from a
 * mission also compares against the snapshot taken before it. A per-rank cache holds the progress
 * already announced so the same value does not pop twice, and a rank's cache entry is dropped when
 * that rank's expiry timestamp changes.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Progression
{
    public class UIDailyQuestProgressionHandler
    {
        private class LastProgressionStatus
        {
            public int RankIdx;
            public ulong ExpiresAtTimeStamp;
            public int[] QuestProgress;
        }

        /// <summary>
        /// Indexed like progressionQuests.rankQuests. A slot is null until its rank is first
        /// checked and is replaced when its expiry changes.
        /// </summary>
        private readonly List<LastProgressionStatus> m_lastCheckedChanges = new List<LastProgressionStatus>();

        public void OnEnterMission()
        {
            Singleton<StateManager>.Instance.ProfileManager.OnProfileUpdate -= OnProfileUpdate;
        }

        public void OnEnterAnimusFromStartUp()
        {
            Singleton<StateManager>.Instance.ProfileManager.OnProfileUpdate += OnProfileUpdate;
        }

        public void OnEnterAnimusAfterMission()
        {
            Singleton<StateManager>.Instance.ProfileManager.OnProfileUpdate += OnProfileUpdate;
            CheckForChangedEvents(Singleton<StateManager>.Instance.ProfileManager.LastProfileDataBeforeMission);
        }

        /// <summary>
        /// Profile updates are only acted on in the Animus, and are compared against
        /// PreviousProfileData.
        /// </summary>
        private void OnProfileUpdate(params object[] _params)
        {
            if (Main.Instance.SceneLoader.InAnimus)
            {
                CheckForChangedEvents(Singleton<StateManager>.Instance.ProfileManager.PreviousProfileData);
            }
        }

        private void CheckForChangedEvents(State.ProfileManager.LastProfileData _lastData)
        {
            State.ProfileManager.ProfileManager profileManager = Singleton<StateManager>.Instance.ProfileManager;
            // With no snapshot, or no quest data on either side, there is nothing to compare.
            if (_lastData == null || profileManager.Profile.progressionQuests == null || _lastData.ProgressionQuests == null)
            {
                return;
            }
            // Without the daily quest entitlement no popups are produced, though the cache is left
            // untouched.
            if (!Singleton<StateManager>.Instance.ProfileManager.EntitlementManager.HasEntitlement(StaticEntitlementIds.DailyQuestsEntitlementGUID))
            {
                return;
            }
            ProgressionQuests progressionQuests = profileManager.Profile.progressionQuests;
            for (int i = 0; i < progressionQuests.rankQuests.Length; i++)
            {
                ProgressionQuests.RankQuests rankQuests = progressionQuests.rankQuests[i];
                // Grows the cache by one slot so index i is valid. The new null slot is filled
                // just below.
                if (m_lastCheckedChanges.Count <= i)
                {
                    m_lastCheckedChanges.Add(null);
                }
                else
                {
                    // A different expiry timestamp means a new quest set for this rank, so the
                    // previously announced progress no longer applies.
                    if (m_lastCheckedChanges[i] != null && m_lastCheckedChanges[i].ExpiresAtTimeStamp != rankQuests.expiresAtTimeStamp)
                    {
                        m_lastCheckedChanges[i] = null;
                    }
                }
                if (m_lastCheckedChanges[i] == null)
                {
                    m_lastCheckedChanges[i] = new LastProgressionStatus
                    {
                        RankIdx = rankQuests.rankIdx,
                        ExpiresAtTimeStamp = rankQuests.expiresAtTimeStamp,
                        QuestProgress = new int[rankQuests.questChain.Length]
                    };
                }
                // When the snapshot has fewer ranks, lastRankQuests is null and every quest is
                // measured against zero progress.
                ProgressionQuests.RankQuests lastRankQuests = (i >= _lastData.ProgressionQuests.rankQuests.Length) ? null : _lastData.ProgressionQuests.rankQuests[i];
                // The snapshot's rank belongs to a different quest set, so its progress cannot be
                // compared and the rank is skipped.
                if (lastRankQuests != null && lastRankQuests.expiresAtTimeStamp != rankQuests.expiresAtTimeStamp)
                {
                    continue;
                }
                for (int j = 0; j < rankQuests.questChain.Length; j++)
                {
                    ProgressionQuests.RankQuests.Quest quest = rankQuests.questChain[j];
                    uint lastProgress = ((lastRankQuests == null) ? 0u : lastRankQuests.questChain[j].progress);
                    // Example: snapshot progress 2, current progress 3 and cache 0 shows a popup
                    // and stores 3. A later update that again has snapshot 2 and current 3 is
                    // suppressed because the cache already holds 3.
                    if (quest.progress > lastProgress && (m_lastCheckedChanges[i].QuestProgress[j] == 0 || m_lastCheckedChanges[i].QuestProgress[j] != quest.progress))
                    {
                        // The key joins the rank index and the quest position, e.g. rank 2 and
                        // quest 1 give "2_1".
                        string popupKey = rankQuests.rankIdx + "_" + j;
                        UINotificationPopup notificationPopup = SolraDor.Utils.Singleton<UiMain>.Instance.GetSubSystemByType<UINotificationPopup>();
                        notificationPopup.CreateQuestNotificatioPopup(popupKey, quest, lastProgress);
                        m_lastCheckedChanges[i].QuestProgress[j] = (int)quest.progress;
                    }
                }
            }
        }
    }
}
