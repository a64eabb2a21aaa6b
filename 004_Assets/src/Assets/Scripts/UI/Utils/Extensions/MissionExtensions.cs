using System;
using System.Text.RegularExpressions;
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.UI.Localization;
using Database;

using SolraDor.Utils;
using UnityEngine;


namespace Assets.Scripts.UI.Utils.Extensions
{
    using Mission = AcierProtocol.Mission;
    
    /// <summary>
    /// Extension helpers that localize runtime Mission text and match location sets.
    /// </summary>
    public static class MissionExtensions
    {
        private static readonly StringId s_GeneratedMissionName = new StringId(2225);
        /// <summary>
        /// Strips "{n}" and "{n}/{n}" placeholders, with an optional leading " " or " - " on the
        /// pair form and an optional "(s)" right after. For example, "Kill {0} / {1} guards"
        /// becomes "Kill guards". "Reach {2}" becomes "Reach " with the space kept.
        /// </summary>
        public static readonly Regex s_placeholderRemoverRegex = new Regex(@"(?:(?:(?: | - )?\{[0-9]+\} ?[\/] ?\{[0-9]+\})|(?:\{[0-9]+\}))(?:\(s\))?", RegexOptions.CultureInvariant);
        
        /// <summary>
        /// 미션의 이름을 가져옴
        /// </summary>
        /// <param name="_mission">미션 내용</param>
        /// <param name="_def">지역 내용</param>
        /// <returns></returns>
        public static string LocaMissionName(this Mission _mission, RegionDefinition _def)
        {
            // Generated missions all share one fixed name string. Other missions use their
            // objective language key.
            StringId idPart = _mission.type == ERuntimeMissionType.Generated ? s_GeneratedMissionName : new StringId(_mission.objectiveLangKey.neutral);
            return LocalizationManager.Instance.Get(idPart, _mission.GetStringMapperForMissions(_def));
        }

        /// <summary>
        /// type별 미션 내용을 가져옴
        /// </summary>
        /// <param name="_mission">미션 내용</param>
        /// <param name="_def">지역 내용</param>
        /// <returns></returns>
        public static string LocaObjectiveLang(this Mission _mission, RegionDefinition _def)
        {
            // Generated missions localize the objective key. Others parse objectiveType with a
            // mapper that is null for them.
            if (_mission.type == ERuntimeMissionType.Generated)
            {
                return LocalizationManager.Instance.Get(_mission.objectiveLangKey.neutral,
                    _mission.GetStringMapperForMissions(_def));
            }

            return LocalizationHelper.ParseStringToLocaKey(_mission.objectiveType, _mission.GetStringMapperForMissions(_def));
        }

        /// <summary>
        /// 미션의 description을 가져옴
        /// </summary>
        /// <param name="_mission">미션 내용</param>
        /// <param name="_def">지역 내용</param>
        /// <returns></returns>
        public static string LocaMissionDescription(this Mission _mission, RegionDefinition _def, bool _removePlaceHolders = false)
        {
            string str = LocalizationManager.Instance.Get(_mission.missionDescription.neutral, _mission.GetStringMapperForMissions(_def));
            // Placeholder removal is opt-in, and a null lookup result is returned as is.
            if (str != null && _removePlaceHolders)
            {
                str = s_placeholderRemoverRegex.Replace(str, String.Empty);
            }
            return str;
        }
        
        /// <summary>
        /// 미션의 내용(어쌔신 등장,암살등등...)을 가져옴
        /// </summary>
        /// <param name="_mission">미션 내용</param>
        /// <param name="_def">지역 내용</param>
        /// <returns></returns>
        public static string LocaMissionFlavorText(this Mission _mission, RegionDefinition _def)
        {
            return LocalizationManager.Instance.Get(_mission.missionFlavorTextLoca.neutral, _mission.GetStringMapperForMissions(_def));
        }

        /// <summary>
        /// 생성된 미션일 경우 지역에 맞는 StringMapper를 반환
        /// </summary>
        /// <param name="_mission">미션 내용</param>
        /// <param name="_def">지역 내용</param>
        /// <returns></returns>
        public static StringMapper GetStringMapperForMissions(this Mission _mission, RegionDefinition _def)
        {
            // The region definition matters only for generated missions. Every other type gets a
            // null mapper, and _def is ignored.
            if (_mission.type == ERuntimeMissionType.Generated)
            {
                return LocalizationHelper.GetStringMapperForGeneratedMissions(_def);
            }

            return null;
        }
        
        /// <summary>
        /// 미션 정보 반환
        /// </summary>
        /// <param name="_mission">미션 정보 내용</param>
        /// <returns></returns>
        public static RegionDefinition GetRegionDefinition(this Mission _mission)
        {
            // Unlike the MissionRootData version, globe definitions are not excluded here, so the
            // first Region, Age and Mood match wins whatever its Globe flag.
            var regionDefinitions = Main.Instance.GameDB.GetItems<RegionDefinition>();
            for (int i = 0; i < regionDefinitions.Count; i++)
            {
                RegionDefinition regionDefinition = regionDefinitions[i].Value as RegionDefinition;
                if (regionDefinition.Region == _mission.locationSet.region &&
                    regionDefinition.Age    == _mission.locationSet.era &&
                    regionDefinition.Mood   == _mission.locationSet.mood)
                {
                    return regionDefinition;
                }
            }
            return null;
        }

        /// <summary>
        /// 시대, 지역, 분위기가 일치하는 위치 정보를 찾아 반환
        /// </summary>
        /// <param name="_locations">모든 지역에 대한 정보</param>
        /// <param name="_era">시대</param>
        /// <param name="_region">지역</param>
        /// <param name="_mood">기분</param>
        /// <returns></returns>
        public static LocationSet Find(this LocationSet[] _locations, EEra _era, ERegion _region, EMood _mood)
        {
            // Returns the first set matching era, region and mood, or null when none does. A null
            // array throws.
            for (int i = 0; i < _locations.Length; i++)
            {
                LocationSet loc = _locations[i];
                if (loc.era == _era && loc.region == _region && loc.mood == _mood)
                {
                    return loc;
                }
            }
            return null;
        }

        /// <summary>
        /// Find 함수 오버로딩. 같은 동작하지만 매개변수가 다름
        /// </summary>
        /// <param name="_locations">위치 정보</param>
        /// <param name="_locationSet">위치 정보</param>
        /// <returns></returns>
        public static LocationSet Find(this LocationSet[] _locations, LocationSet _locationSet)
        {
            // A null _locationSet throws here.
            return Find(_locations, _locationSet.era, _locationSet.region, _locationSet.mood);
        }
    }
}
