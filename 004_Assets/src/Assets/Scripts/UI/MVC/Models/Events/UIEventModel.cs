/*
 * Tab-button model for one event, backed by EventProgressionChallenges. The tab counts as enabled
 * only when that data has progress for the event. When disabled it shows coming-soon texts and an
 * end time of 0. HasEventEnded compares the end time with the server clock.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Models.Misc;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.EventManager.Data;
using Assets.Scripts.UI.Utils.Extensions;

namespace Assets.Scripts.UI.MVC.Models.Events
{
    public class UIEventModel : UITabButtonModel
    {
        public UIEventModel() {}

        public EventProgressionChallenges EventProgressionChallenges { get; set; }

        /// <summary>
        /// Returns 0 when disabled, so callers should check IsEnabled before trusting this value.
        /// </summary>
        public override long EndTimeUTC => IsEnabled ? EventProgressionChallenges.Event.endTimeUTC : 0;

        public override StringId TitleLoca => IsEnabled ? (StringId)EventProgressionChallenges.EventProgressionData.MainHeaderTitleKey : StringId.PVP_COMING_SOON;

        public override StringId SubTitleLoca => IsEnabled ? StringId.Invalid : StringId.DESCRIPTION_COMING_SOON;

        /// <summary>
        /// Each link in the chain is null-checked before HasProgressDataForEvent is called.
        /// </summary>
        public override bool IsEnabled => EventProgressionChallenges != null && EventProgressionChallenges.EventProgressionData != null && EventProgressionChallenges.EventProgressionData.HasProgressDataForEvent();

        public bool HasEventEnded()
        {
            var utcNow = Singleton<StateManager>.Instance.ServerTimeManager.UtcNow;
            var eventEndTime = ServerTimeManager.ToUtcTime(EndTimeUTC);

            // A negative difference means the end time has already passed; exactly zero still
            // counts as not ended.
            double endTimeDiff = (eventEndTime - utcNow).TotalSeconds;
            return endTimeDiff < 0;
        }
    }
}
