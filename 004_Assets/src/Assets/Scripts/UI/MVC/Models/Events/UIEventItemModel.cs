/*
 * Shows one weekly event challenge as a claimable list item. UpdateData looks up the challenge by
 * EventChallengeId in the player profile and caches it. It also picks either a localized prefix or
 * a localized suffix to decorate the description. The overridden properties then read progress,
 * status and texts from that cached challenge. Two reward slots are filled from its loot and its
 * event score. OnClaimItem sends a blocking network claim and reports the outcome through a
 * callback. EventChallengeId must be set and UpdateData called before the properties give real
 * values.
 */
using SolraDor.Utils;
using System;
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Controllers.Misc;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.MVC.Models.Events
{
    public class UIEventItemModel : UIEventBaseModel
    {
        /// <summary>
        /// Set by UpdateData. It stays null until then, or when the profile has no such challenge;
        /// the null-checked members then report 0, false or empty.
        /// </summary>
        private EventsProgress.ChallengeEvent m_eventChallenge;

        /// <summary>
        /// After UpdateData at most one of these two is non-empty, because a single coin toss
        /// chooses between suffix and prefix.
        /// </summary>
        private string m_sufixDec;
        private string m_prefixDec;

        public UIEventItemModel() {}
        /// <summary>
        /// Localization ids for the suffix pool. Entries are cast to StringId and resolved by
        /// GeneratedDescPrefix.
        /// </summary>
        private static readonly int[] s_descriptionSufix = {9785, 9975, 9978, 9979, 9980};
        private static readonly int[] s_descriptionPrefix = {9976, 9977, 9981, 9982, 9983, 9984};

        public string EventChallengeId { get; set; }

        /// <summary>
        /// The challenge count is truncated to int for the progress display.
        /// </summary>
        public override int CurrentValue => m_eventChallenge != null ? (int)m_eventChallenge.GetChallengeCount() : 0;

        public override int MaxValue => m_eventChallenge != null ? (int)m_eventChallenge.GetFormatedTimesToCompleteVaule() :  0;

        public override bool IsClaimed => m_eventChallenge != null && m_eventChallenge.status == EEventChallengeStatus.Challenge_Claimed;

        public override bool IsClaimable => m_eventChallenge != null && m_eventChallenge.status == EEventChallengeStatus.Challenge_Finished;

        public override bool CanClaimItem => true;

        public override string HeaderText => m_eventChallenge.GetChallengeHeaderText();

        public override string HeaderDescription
        {
            get
            {
                string description = m_eventChallenge != null ? m_eventChallenge.GetChallengeDescriptionText() : string.Empty;
                // The prefix or suffix is added only while themes are enabled; otherwise the plain
                // description is returned.
                if (Singleton<StateManager>.Instance.ThemesManager.IsThemeEnabled)
                {
                    description = m_prefixDec + description + m_sufixDec;
                }
                return description;
            }
        }

        public override void UpdateData()
        {
            m_eventChallenge = Singleton<StateManager>.Instance.ProfileManager.Profile.GetEventsProgressChallenge(EventChallengeId);

            // Seeded from a hash of the id, so repeated UpdateData calls for the same id repeat
            // the same choices rather than changing the text each refresh.
            var gen = new Random(EventChallengeId.GetBbHashCode());
            // Next(2) yields 0 or 1. A 0 fills only the suffix; a 1 fills only the prefix followed
            // by a space, for example "prefix description".
            int prefixOrSufix = gen.Next(2);

            m_sufixDec = prefixOrSufix == 0 ? GeneratedDescPrefix(gen, s_descriptionSufix) : string.Empty;
            m_prefixDec = prefixOrSufix > 0 ? GeneratedDescPrefix(gen, s_descriptionPrefix) + " " : string.Empty;
        }

        /// <summary>
        /// Slot 0 holds the loot reward and slot 1 the event score, as InitializeRewardItem and
        /// GetEventScoreItemIndex expect.
        /// </summary>
        public override int RewardItemCount() => 2;

        public override void InitializeRewardItem(int _rewardIndex, UIRewardItemController _item)
        {
            if (m_eventChallenge != null)
            {
                // Any index other than 0 is treated as the score reward.
                if (_rewardIndex == 0) //normal reward
                {
                    _item.Initialize(m_eventChallenge.rewardLoot);
                }
                else //event score reward
                {
                    _item.Initialize(ECustomItemType.EventScore, m_eventChallenge.rewardScore);
                }
            }
        }

        public override bool ShouldPlayClaimAnimationForReward(int _rewardIndex)
        {
            // Only the score slot (index 1) skips the claim animation.
            return _rewardIndex != 1;
        }

        public override void OnClaimItem(Action<bool, bool, bool> _onItemClaimed)
        {
            // The first delegate issues the claim using the adaptor's callback; the last delegate
            // receives the result once the request completes.
            UINetworkAdaptor.BlockedNetworkRequest((_asyncCallback) =>
                {
                    Singleton<StateManager>.Instance.ProfileManager.ClaimWeeklyEventReward(EventChallengeId, _asyncCallback, null);
                },
                null, (_result) =>
                {
                    // Both flags stay false when the claim fails.
                    bool challengeRewardInInventory = false;
                    bool mainReward = false;
                    if (!_result.IsError())
                    {
                        // A non-error result is cast to the typed response to read the inventory
                        // flags.
                        ClaimWeeklyEventRewardResponse response = ((AsyncDataResult<ClaimWeeklyEventRewardResponse>)_result).Result();
                        challengeRewardInInventory = response.challengeRewardInInventory;
                        mainReward = response.mainEventRewardInInventory;
                    }

                    // The arguments are, in order: success, challenge reward placed in inventory,
                    // main event reward placed in inventory.
                    _onItemClaimed?.Invoke(!_result.IsError(), challengeRewardInInventory, mainReward);
                });
        }

        public int GetEventScoreItemIndex() => 1;

        private string GeneratedDescPrefix(Random _randomGen, int[] _descriptionAddons)
        {
            // Next(length) returns 0 to length-1. For the five-entry suffix pool that is 0 to 4,
            // so the index is always in range.
            int descIndex = _randomGen.Next(_descriptionAddons.Length);
            return LocalizationManager.Instance.Get((StringId)_descriptionAddons[descIndex], null);
        }
    }
}
