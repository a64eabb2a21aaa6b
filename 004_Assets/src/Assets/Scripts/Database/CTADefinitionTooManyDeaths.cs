/*
 * Fires a call-to-action when the player has died too often in recent missions and the cModule4
 * slot does not hold one of the configured ModuleTypes. One rule counts deaths over the last
 * TotalWithoutDoctor missions against DeathsWithoutDoctor, and it applies only when no doctor use
 * appears in the last TotalWithDoctor missions. The other rule counts deaths over the last
 * TotalWithDoctor missions against DeathsWithDoctor. The counting helpers return -1 when the
 * history is shorter than the window.
 */
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Screens.Popup.CallToActionPopup;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using AssetBundleData;
using SharedBaseLib.Serialization;
using System;
using SolraDor.Utils;
using System.Collections.ObjectModel;
using UnityEngine;
using Assets.Scripts.UI.Utils.Extensions.Shop;

namespace Assets.Scripts.Database
{
    public class CTADefinitionTooManyDeaths : CTADefinitionBase
    {
        public CTADefinitionTooManyDeaths(AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
            // Starts as an empty array, so the membership test works even when the data supplies
            // no module types.
            ModuleTypes = new EModuleType[0];
        }

        public int DeathsWithoutDoctor
        {
            get;
            protected set;
        }

        public int TotalWithoutDoctor
        {
            get;
            protected set;
        }

        public int DeathsWithDoctor
        {
            get;
            protected set;
        }

        public int TotalWithDoctor
        {
            get;
            protected set;
        }

        public EModuleType[] ModuleTypes
        {
            get;
            protected set;
        }


        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            DeathsWithoutDoctor = _s.SerializeInt("DeathsWithoutDoctor", DeathsWithoutDoctor);
            TotalWithoutDoctor = _s.SerializeInt("TotalWithoutDoctor", TotalWithoutDoctor);

            DeathsWithDoctor = _s.SerializeInt("DeathsWithDoctor", DeathsWithDoctor);
            TotalWithDoctor = _s.SerializeInt("TotalWithDoctor", TotalWithDoctor);

            // The serializer returns the enum array untyped, so it is cast back to EModuleType[].
            ModuleTypes = (EModuleType[])_s.SerializeEnumArray("ModuleTypes", typeof(EModuleType), ModuleTypes);
        }

        protected override EResult CheckTrigger()
        {
            ReadOnlyCollection<LocalStorage.ICTAMissionData> missionHistory = SolraDor.Utils.Singleton<LocalStorage>.Instance.CTAMissionDataGet();

            int missionsWithoutDoctorDeaths = CountDeaths(missionHistory, TotalWithoutDoctor);
            int missionsWithDoctorDeaths = CountDeaths(missionHistory, TotalWithDoctor);
            // Doctor use is counted over the TotalWithDoctor window, even though it is used to
            // gate the without-doctor rule.
            int missionsWithDoctorMedics = CountDoctor(missionHistory, TotalWithDoctor);

            // A -1 from a short history makes the doctor-use test (<= 0) pass but the death tests
            // fail for positive thresholds. Example: TotalWithoutDoctor 5 and DeathsWithoutDoctor
            // 3, with deaths 1,0,1,1,0 in the last 5 missions and no doctor use, fires this
            // branch.
            if ((missionsWithoutDoctorDeaths >= DeathsWithoutDoctor && missionsWithDoctorMedics <= 0) || missionsWithDoctorDeaths >= DeathsWithDoctor)
            {
                // Check if necessary modules are equipped

                Assassin currentAssassin = Singleton<Assets.Scripts.UI.State.StateManager>.Instance.ProfileManager.CurrentAssassin;

                if (currentAssassin == null)
                {
                    // With no assassin selected there is no slot to inspect, so no popup is shown.
                    return EResult.Proceed;
                }

                // Reads the item in the cModule4 slot; its module type decides the result.
                InventoryElement doctorModule = currentAssassin.GetElementForSlot(EInventorySlot.cModule4);

                // Not equipped
                if (doctorModule == null)
                {
                    // An empty slot counts as missing the module, so the popup fires.
                    return EResult.Fullfilled;
                }

                // An equipped module whose type is listed in ModuleTypes suppresses the popup; any
                // other type lets it fire.
                if (ModuleTypes.Contains(doctorModule.moduleData.moduleType))
                {
                    // One of the required modules is equipped
                    return EResult.Proceed;
                }

                // Fullfilled when not currently equipped
                return EResult.Fullfilled;
            }

            return EResult.Proceed;
        }

        private static int CountDeaths(ReadOnlyCollection<LocalStorage.ICTAMissionData> _missionData, int _totalMissions)
        {
            if (_missionData.Count < _totalMissions)
            {
                // -1 marks a history that is too short, so a full window is needed before deaths
                // can reach a positive threshold.
                return -1;
            }

            int deaths = 0;

            for (int i = Mathf.Max(_missionData.Count - _totalMissions, 0); i < _missionData.Count; ++i)
            {
                // Died is an integer that is added up, so one mission can add more than one death.
                deaths += _missionData[i].Died;
            }

            return deaths;
        }

        private static int CountDoctor(ReadOnlyCollection<LocalStorage.ICTAMissionData> _missionData, int _totalMissions)
        {
            if (_missionData.Count < _totalMissions)
            {
                return -1;
            }

            int useDoctor = 0;

            // Example: Count 10 and window 4 check indices 6 to 9, and each mission with doctor
            // use adds 1.
            for (int i = Mathf.Max(_missionData.Count - _totalMissions, 0); i < _missionData.Count; ++i)
            {
                if (_missionData[i].UsedDoctor)
                {
                    ++useDoctor;
                }
            }

            return useDoctor;
        }
    }
}
