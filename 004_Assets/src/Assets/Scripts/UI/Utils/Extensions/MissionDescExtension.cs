/*
 * Produces localized mission text and finds the region definition that matches a mission. LocaName
 * passes region-specific values into the name only when a region is given and the objective is
 * neither Compound nor Precendence. Briefing and debriefing are parsed without a mapper.
 * GetRegionDefinition scans every region definition in the game database.
 */
using AcierProtocol;
using Assets.Scripts.Database;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.UI.Localization;
using Database;

using SolraDor.Utils;
using UnityEngine;



namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class MissionDescExtension
    {

        /// <summary>
        /// 미션 리스트 이름 반환
        /// </summary>
        /// <param name="_missionDesc">리스트 내용</param>
        /// <param name="_def">리스트 내용2</param>
        /// <returns></returns>
        public static string LocaName(this MissionRootData _missionDesc, RegionDefinition _def = null)
        {
            // Without a region definition the name is parsed with no mapper, so region
            // placeholders are not filled.
            if (_def != null)
            {
                // Compound and Precendence objectives get no region mapper even when _def is
                // supplied.
                if (_missionDesc.ObjectiveType != EObjectiveType.Compound
                    && _missionDesc.ObjectiveType != EObjectiveType.Precendence)
                {
                    return LocalizationHelper.ParseStringToLocaKey(_missionDesc.Name,
                        LocalizationHelper.GetStringMapperForGeneratedMissions(_def));
                }
            }

            return LocalizationHelper.ParseStringToLocaKey(_missionDesc.Name);
        }

        /// <summary>
        /// 미션 의뢰 내용을 반환
        /// </summary>
        /// <param name="_missionDesc">의뢰 내용</param>
        /// <returns></returns>
        public static string LocaBriefing(this MissionRootData _missionDesc)
        {
            return LocalizationHelper.ParseStringToLocaKey(_missionDesc.BriefingText);
        }
        
        /// <summary>
        /// 완료 알림을 반환
        /// </summary>
        /// <param name="_missionDesc">완료 알림 내용</param>
        /// <returns></returns>
        public static string LocaDebriefing(this MissionRootData _missionDesc)
        {
            return LocalizationHelper.ParseStringToLocaKey(_missionDesc.DebriefingText);
        }

        /// <summary>
        /// 미션 정보 반환
        /// </summary>
        /// <param name="_missionDesc">미션 정보 내용</param>
        /// <returns></returns>
        public static RegionDefinition GetRegionDefinition(this MissionRootData _missionDesc)
        {
            // Fetches every RegionDefinition entry from the game database on each call; the search
            // is linear.
            var regionDefinitions = Main.Instance.GameDB.GetItems<RegionDefinition>();
           
            for (int i = 0; i < regionDefinitions.Count; i++)
            {
                RegionDefinition regionDefinition = regionDefinitions[i].Value as RegionDefinition;
                // Region, age and mood must all match, and globe definitions are excluded; the
                // first match wins, and null is returned when none matches.
                if (regionDefinition.Region == _missionDesc.Region &&
                    regionDefinition.Age == _missionDesc.Age &&
                    regionDefinition.Mood == _missionDesc.Mood && 
                    !regionDefinition.Globe)
                { 
                    return regionDefinition;
                }
            }
            return null;
        } 
    }
}
