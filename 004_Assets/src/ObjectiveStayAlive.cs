/*
 * Fails the objective as soon as a turn update finds the player dead. Otherwise it stays fulfilled
 * from the start, and the constructor hides its description.
 */
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.UI.InfoEvent;
using AcierProtocol;
using Assets.Scripts.Network.Missions.Mission.Data;


/// <summary>
/// Objective: Stay Alive
/// </summary>
public class ObjectiveStayAlive : ObjectiveBase<ObjectiveStayAliveData>
{
	public ObjectiveStayAlive()
	{
		Data.HideDescription = true;
	}
	protected override	bool	InitialVisualSummaryState { get{ return true; } }
    protected override Mission.EObjectiveResult InitialResult
    {
        get { return Mission.EObjectiveResult.Fulfilled; }
    }

    protected override void ShowFailMessage()
    {
        base.ShowFailMessage();
        // Sends a fixed text annotation id after the base fail message.
        LogicMain.LogicInterface.OnSendInfo( EInfoEventType.TextAnnotation, 7747, ETextAnnotationMode.MessageOpen );
    }

    protected override Mission.EProgressState InitialVisualTrackerState
    {
        get { return Mission.EProgressState.InProgress; }
    }

	public override void PrepareRevive()
	{
		// Before the base class prepares the revive, IsActive is set to true only for a failed
		// objective and to false for any other result.
		IsActive = (Result == Mission.EObjectiveResult.Failed);
		base.PrepareRevive();
	}

    public override void TurnUpdateImpl()
	{
		// Checked on each turn update rather than each frame.
		var playerIsDead = LogicMain.PlayerEntity.GetIsDead();
		if( playerIsDead )
		{
		    VisualTrackerState = Mission.EProgressState.Failed;
			Result = Mission.EObjectiveResult.Failed;
			VisualSummaryState = false;
			Complete();
		}
	}

    public override string ToString()
    {
        return "Stay alive.";
    }
}
