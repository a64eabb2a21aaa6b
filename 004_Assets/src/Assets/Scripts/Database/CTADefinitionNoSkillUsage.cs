/*
 * Fires a call-to-action when the player's most recent missions in the locally stored history
 * include no skill use. The length of the window depends on a local counter. If the player has
 * never used skills outside the tutorial, MissionsSkillsNeverUsed sets the window; otherwise
 * MissionsSkillsUsedBefore does. UsedSkills scans only the newest entries of the history.
 */
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using AssetBundleData;
using SharedBaseLib.Serialization;
using SolraDor.Utils;
using UnityEngine;
using System.Collections.ObjectModel;

namespace Assets.Scripts.Database
{
    public class CTADefinitionNoSkillUsage : CTADefinitionBase
    {
        public CTADefinitionNoSkillUsage(AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
        }

        public int MissionsSkillsNeverUsed
        {
            get;
            protected set;
        }

        public int MissionsSkillsUsedBefore
        {
            get;
            protected set;
        }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            MissionsSkillsNeverUsed = _s.SerializeInt("MissionsSkillsNeverUsed", MissionsSkillsNeverUsed);
            MissionsSkillsUsedBefore = _s.SerializeInt("MissionsSkillsUsedBefore", MissionsSkillsUsedBefore);
        }

        protected override EResult CheckTrigger()
        {
            int missionsToCheck;

            LocalStorage storage = SolraDor.Utils.Singleton<LocalStorage>.Instance;

            // A counter of zero or less means no skill use outside the tutorial has been recorded.
            if (storage.CTACounterGet(LocalStorage.CTACounterUsedSkillsOutOfTutorial) <= 0)
            {
                missionsToCheck = MissionsSkillsNeverUsed;
            }
            else
            {
                missionsToCheck = MissionsSkillsUsedBefore;
            }

            ReadOnlyCollection<LocalStorage.ICTAMissionData> missionHistory = SolraDor.Utils.Singleton<LocalStorage>.Instance.CTAMissionDataGet();

            // The window must be completely filled before the popup can fire; for example, a
            // window of 5 with only 3 recorded missions returns Proceed.
            if (missionHistory.Count < missionsToCheck || UsedSkills(missionHistory, missionsToCheck))
            {
                return EResult.Proceed;
            }

            return EResult.Fullfilled;
        }

        private static bool UsedSkills(ReadOnlyCollection<LocalStorage.ICTAMissionData> _missionData, int _totalMissions)
        {
            // The scan starts at Count minus the window length, clamped at 0. For example, Count 8
            // and window 5 check indices 3 to 7. A window of 0 scans nothing, so the trigger
            // fires.
            for (int i = Mathf.Max(_missionData.Count - _totalMissions, 0); i < _missionData.Count; ++i)
            {
                if (_missionData[i].UsedSkill)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
