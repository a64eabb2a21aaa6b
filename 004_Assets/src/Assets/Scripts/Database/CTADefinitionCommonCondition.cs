/*
 * Variant that ignores all shared gates and fires nothing itself. It returns Abort while fewer
 * than MinMissions missions have passed since the mission count stored for the last CTA, and
 * Proceed otherwise.
 */
using AssetBundleData;
using Database;
using SolraDor.Utils;

namespace Assets.Scripts.Database
{
    /// <summary>
    /// CTA Addition that checks for player conditions via number of missions
    /// </summary>
    public class CTADefinitionCommonCondition : CTADefinitionBase
    {
        public CTADefinitionCommonCondition(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo)
        {
        }

        public override void Serialize(SharedBaseLib.Serialization.DataSerializerBase _s)
        {
            base.Serialize(_s);
        }

        /// <summary>
        /// Skips entitlement, mystery-box and per-type cooldown checks, and never stores its own
        /// counter.
        /// </summary>
        public override EResult CheckTriggerBase()
        {
            return CheckTrigger();
        }

        protected override EResult CheckTrigger()
        {
            var ls = SolraDor.Utils.Singleton<LocalStorage>.Instance;

            var missionCountGlobal = ls.CTACounterGet(LocalStorage.CTACounterMission, 0);
            var missionCountLast = ls.CTACounterGet(LocalStorage.CTACounterMissionLastCTA, 0);

            // Example: global 12, last 9, MinMissions 5 gives 3 < 5, so Abort; at global 14 it
            // returns Proceed.
            if (missionCountGlobal - missionCountLast < MinMissions)
            {
                return EResult.Abort;
            }

            return  EResult.Proceed;
        }
    }

}
