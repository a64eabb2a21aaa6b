using AcierProtocol;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Network.Missions.Mission.Data;
using SolraDor.Utils;

/// <summary>
/// Objective: Become Anonymous. Fulfilled once the player's alert level is back to anonymous.
/// </summary>
public class ObjectiveBecomeAnonymous : ObjectiveBase<ObjectiveBecomeAnonymousData>
{
    protected override bool InitialVisualSummaryState { get { return false; } }

    protected override Mission.EObjectiveResult InitialResult
    {
        get { return Mission.EObjectiveResult.Undefined; }
    }

    protected override Mission.EProgressState InitialVisualTrackerState
    {
        get { return Mission.EProgressState.InProgress; }
    }

    public override void FrameUpdateImpl()
    {
        // Checked every frame while active. If the player is already anonymous when the objective
        // activates, it completes on the first frame.
        if (!IsActive) return;
        if (LogicMain.PlayerEntity == null) return;

        if (Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.LogicInterface.PlayerAlertLevel == EAlertLevel.Anonymous)
        {
            // Tracker, summary and result are all set before Complete(), so they are already final
            // when it runs.
            VisualTrackerState = Mission.EProgressState.Fulfilled;
            VisualSummaryState = true;
            Result = Mission.EObjectiveResult.Fulfilled;
            Complete();
        }
    }

    public override string ToString()
    {
        return "Become anonymous.";
    }
}
