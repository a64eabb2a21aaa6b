/*
 * Fires when enough of the most recent stored missions were flagged as low health and the current
 * assassin has nothing equipped in slot W_01C.
 */
using System.Collections.ObjectModel;
using Assets.Scripts.UI.Utils.Extensions;
using AssetBundleData;
using Database;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Database
{
    public class CTADefinitionDefenseModule : CTADefinitionBase
    {
        public float HealthThreshold { get; set; }
        public int MissionsCount { get; set; }
        public int MissionsTotal { get; set; }

        public CTADefinitionDefenseModule(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo)
        {
        }

        public override void Serialize(SharedBaseLib.Serialization.DataSerializerBase _s)
        {
            base.Serialize(_s);

            HealthThreshold = _s.SerializeFloat("HealthThreshold", HealthThreshold);
            MissionsCount = _s.SerializeInt("MissionsCount", MissionsCount);
            MissionsTotal = _s.SerializeInt("MissionsTotal", MissionsTotal);
        }

        protected override EResult CheckTrigger()
        {
            ReadOnlyCollection<LocalStorage.ICTAMissionData> dataList = SolraDor.Utils.Singleton<LocalStorage>.Instance.CTAMissionDataGet();

            int lowHealthMissions = 0;

            // Window of the last MissionsTotal entries, clamped at index 0. With 3 entries and
            // MissionsTotal 5, all three are counted.
            for (int i = Mathf.Max(dataList.Count - MissionsTotal, 0); i < dataList.Count; i++)
            {
                LocalStorage.ICTAMissionData data = dataList[i];

                if (data.LowHealth)
                {
                    lowHealthMissions++;
                }
            }

            // Fewer flagged missions than MissionsCount keeps the CTA from firing; MissionsCount 0
            // always passes here.
            if (lowHealthMissions < MissionsCount)
            {
                return EResult.Proceed;
            }

            AcierProtocol.Assassin assassinHeroine = Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.CurrentAssassin;

            // No current assassin means no slot to check, so the CTA does not fire.
            if (assassinHeroine == null)
            {
                return EResult.Proceed;
            }

            var modulInventarElement = assassinHeroine.GetElementForSlot(AcierProtocol.EInventorySlot.W_01C);

            // An occupied W_01C slot stops the CTA.
            if (modulInventarElement != null)
            {
                return EResult.Proceed;
            }

            return EResult.Fullfilled;
        }
    }

}
