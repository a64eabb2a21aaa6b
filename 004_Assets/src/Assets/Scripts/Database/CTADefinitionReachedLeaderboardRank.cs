/*
 * Fires a call-to-action when the player's place on a progression-challenge event leaderboard has
 * changed and is now within MinRank, at most once per WaitHours. The constructor sets the base
 * flag CheckOnProfileUpdate. CheckTrigger compares the current profile's event progress with the
 * previous profile data. It stores a timestamp only when it fires, which starts the next wait.
 */
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using Assets.Scripts.UI.Screens.ShopScreen;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.Tracking;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using AssetBundleData;
using SharedBaseLib.Serialization;
using SolraDor.Utils;
using AcierProtocol;

namespace Assets.Scripts.Database
{
    public class CTADefinitionReachedLeaderboardRank : CTADefinitionBase
    {
        public CTADefinitionReachedLeaderboardRank(AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
            CheckOnProfileUpdate = true;
        }

        public int WaitHours
        {
            get;
            set;
        }

        public int MinRank
        {
            get;
            set;
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            WaitHours = _s.SerializeInt("WaitHours", WaitHours);
            MinRank = _s.SerializeInt("MinRank", MinRank);
        }

        protected override EResult CheckTrigger()
        {
            LocalStorage storage = SolraDor.Utils.Singleton<LocalStorage>.Instance;

            // Hours are turned into seconds for the time check; for example, WaitHours 24 becomes
            // 86400.
            if (!storage.CTACounterCheckTimeDiff(LocalStorage.CTACounterLastReachedLeaderboardRank, WaitHours * 3600))
            {
                return EResult.Proceed;
            }

            // The manager returned for this event type is cast straight to the
            // progression-challenges manager.
            EventProgressionChallengesManager eventManager = (EventProgressionChallengesManager)Singleton<StateManager>.Instance.EventManager.GetEventManger(EEventType.Event_Progression_Challenges);

            if (!eventManager.HasValidProgressionEvent())
            {
                return EResult.Proceed;
            }

            ProfileManager profileManager = Singleton<StateManager>.Instance.ProfileManager;

            // Without previous event progress there is no earlier position to compare against, so
            // no popup is shown.
            if (profileManager.PreviousProfileData.EventsProgress == null)
            {
                return EResult.Proceed;
            }

            int progressionEventRankPos = profileManager.Profile.eventsProgress.leaderboardPosition;
            int previousProgressionEventRankPos = profileManager.PreviousProfileData.EventsProgress.leaderboardPosition;
            // The score is read from the previous profile data, not from the current profile.
            long progressionEventScore = profileManager.PreviousProfileData.EventsProgress.score;

            // The popup needs a position from 1 to MinRank that differs from the previous one,
            // plus a nonzero score. Example: with MinRank 10, moving from 12 to 8 fires, and
            // staying at 8 does not. Moving from 5 to 7 also fires, because only a change is
            // tested.
            if (progressionEventRankPos <= 0 || progressionEventRankPos > MinRank || progressionEventRankPos == previousProgressionEventRankPos || progressionEventScore == 0)
            {
                return EResult.Proceed;
            }

            // The timestamp is written only on success, so failed checks do not restart the
            // WaitHours wait.
            storage.CTACounterSetTimestamp(LocalStorage.CTACounterLastReachedLeaderboardRank);

            return EResult.Fullfilled;
        }
    }
}
