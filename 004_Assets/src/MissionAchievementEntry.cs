using SolraDor;
using SharedBaseLib.Core;
using Assets.Scripts.UI;
using Assets.Scripts.UI.LoadoutScreen;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Network.Missions.Mission.Data;

/// Mission node that reports its activation to the mission result.
public class MissionAchievementEntry : MissionBase<MissionAchievementEntryData>
{
    public MissionAchievementEntry()
    {
    }

    /// <summary>
    /// base.OnActivate is never called, so activation only notifies the mission result.
    /// </summary>
    public override void OnActivate()
    {
        LogicMain.MissionResult.OnMissionNodeActivated(this);
    }
}
