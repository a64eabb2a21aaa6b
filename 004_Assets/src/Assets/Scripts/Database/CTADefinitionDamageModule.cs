/*
 * Fires when enough of the most recent stored missions were flagged as low damage and the current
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
    public class CTADefinitionDamageModule : CTADefinitionBase
    {
        public float DamageThreshold { get; set; }
        public int DamageCount { get; set; }
        public int MissionsCount { get; set; }
        public int MissionsTotal { get; set; }

        public CTADefinitionDamageModule(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo)
        {
        }

        public override void Serialize(SharedBaseLib.Serialization.DataSerializerBase _s)
        {
            base.Serialize(_s);

            DamageThreshold = _s.SerializeFloat("DamageThreshold", DamageThreshold);
            DamageCount = _s.SerializeInt("DamageCount", DamageCount);
            MissionsCount = _s.SerializeInt("MissionsCount", MissionsCount);
            MissionsTotal = _s.SerializeInt("MissionsTotal", MissionsTotal);
        }

        protected override EResult CheckTrigger()
        {
            ReadOnlyCollection<LocalStorage.ICTAMissionData> dataList = SolraDor.Utils.Singleton<LocalStorage>.Instance.CTAMissionDataGet();

            int lowDamageMissions = 0;

            // Scans only the last MissionsTotal stored missions, and Mathf.Max keeps the start at
            // 0 when fewer are stored. With 8 entries and MissionsTotal 5, indices 3 to 7 are
            // checked; MissionsTotal 0 checks none.
            for (int i = Mathf.Max(dataList.Count - MissionsTotal, 0); i < dataList.Count; i++)
            {
                LocalStorage.ICTAMissionData data = dataList[i];

                if (data.LowDamage)
                {
                    lowDamageMissions++;
                }
            }

            // With MissionsCount 0 this gate always passes; otherwise at least that many flagged
            // missions are needed.
            if (lowDamageMissions < MissionsCount)
            {
                return EResult.Proceed;
            }

            AcierProtocol.Assassin assassinHeroine = Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.CurrentAssassin;

            // Without a current assassin there is no slot to inspect, so the CTA does not fire.
            if (assassinHeroine == null)
            {
                return EResult.Proceed;
            }

            var modulInventarElement = assassinHeroine.GetElementForSlot(AcierProtocol.EInventorySlot.W_01C);

            // An item already in slot W_01C means nothing is offered.
            if (modulInventarElement != null)
            {
                return EResult.Proceed;
            }

            return EResult.Fullfilled;
        }
    }
}
