/*
 * Mission element that stops the player from moving while it is active. Update sets the block
 * flag, stores the permitted exception from its data and halts the player. OnDeactivate clears
 * both stats.
 */
using Assets.Scripts.Mission.Logic;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Network.Missions.Mission.Data;

public class MissionPreventMovement : MissionBase<MissionPreventMovementData>
{
    private new void Update()
    {
        // Testing the flag first means the writes and StopMoving happen only when the block is
        // found unset, not on every frame.
        if (IsActive && !LogicMain.PlayerEntity.EntityStats.Get_bool(EStatType.Player_MovementPrevented))
        {
            LogicMain.PlayerEntity.EntityStats.Set_bool(EStatType.Player_MovementPrevented, true);
            LogicMain.PlayerEntity.EntityStats.Set_int(EStatType.Player_MovementPreventedException, (int)this.Data.PreventMovementException);
            LogicMain.PlayerEntity.StopMoving();
        }
    }

    public override void OnDeactivate()
    {
        LogicMain.PlayerEntity.EntityStats.Set_bool(EStatType.Player_MovementPrevented, false);
        LogicMain.PlayerEntity.EntityStats.Set_int(EStatType.Player_MovementPreventedException, 0);
        base.OnDeactivate();
    }
}
