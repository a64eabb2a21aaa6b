using AssetBundleData;
using Assets.Scripts.UI.ScreenManager;
using Database;
using SharedBaseLib.Serialization;
using SolraDor.Utils;

//It will be presented once, when the user has not clicked the Video-button over x hrs


namespace Assets.Scripts.Database
{
    public class CTADefinitionAdColony : CTADefinitionBase
    {
        public CTADefinitionAdColony(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo)
        {
        }

        /// <summary>
        /// Amount of hours to wait after last time the player has clicked on the AdColony-Button or CTA
        /// </summary>
        public int WaitHours { get; set; }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            WaitHours = _s.SerializeInt("WaitHours", WaitHours);
        }

        /// <summary>
        /// Returns Fullfilled only when a video is ready and WaitHours have passed since the last
        /// AdColony counter stamp; otherwise it returns Proceed.
        /// </summary>
        protected override EResult CheckTrigger()
        {
            var ls = SolraDor.Utils.Singleton<LocalStorage>.Instance;

            if (!AdColonyManager.IsVideoAvailable)
            {
                return EResult.Proceed;
            }

            // Hours are converted to seconds, so WaitHours = 24 gives 86400.
            if (!ls.CTACounterCheckTimeDiff(LocalStorage.CTACounterLastAdColony, WaitHours*3600))
            {
                return EResult.Proceed;
            }

            return EResult.Fullfilled;
        }

        /// <summary>
        /// The video is started only when the manager is available. The base redirect runs either
        /// way, so the configured screen still opens.
        /// </summary>
        public override void RedirectToScreen()
        {
            if (AdColonyManager.IsAvailable)
            {
                AdColonyManager.Instance.ShowAdColonyVideoWithCallback(AdColonyManager.ERewardType.MysteryBox, true, false);
            }
            //Also redirect to base
            base.RedirectToScreen();
        }
    }

}
