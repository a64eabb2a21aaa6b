/*
 * Runs the game-level state machine for GameLogic, which has a single Game_Running state. Each
 * update of that state refreshes selection. Outside combat, the same update also clears the
 * recent-kill counter once 50 turns have passed since the last recorded enemy kill. InitGameMain
 * must run before any instance is used so the static state table exists, and registration tells
 * Environment.PigeonSpawner that the mission has loaded.
 */
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Logic.StateMachines
{
    public class GameMain : StateMachineBase<GameLogic, GameMain>
    {
        public GameMain(GameLogic _entity) : base(_entity)
        {
        }

        public static void InitGameMain()
        {
            InitStateMachineBase();
            AddState(EStateType.Game_Running, null, null, OnUpdateRunning);
        }

        public override EStateType InitialState
        {
            get { return EStateType.Game_Running; }
        }

        public override EStateMachineType Type
        {
            get { return EStateMachineType.GameMain; }
        }

        public override void OnRegistered()
        {
            base.OnRegistered();

            Environment.PigeonSpawner.OnMissionLoaded();
        }

        private static void OnUpdateRunning(IStateMachine<GameLogic> stateMachine, IPayload payload, IState<GameLogic> currentState)
        {
            Singleton<Selection.SelectionManager>.Instance.UpdateSelection();

            if (!CombatController.IsActive)
            {
                int lastKilledEntityTurn = stateMachine.Entity.GameStats.Get_int(EStatType.Game_RecentlyKilledEnemyTurn);
                // Example: last kill recorded on turn 100 and current turn 150 gives 50, so the
                // count resets to 0; on turn 149 the difference is 49 and the count is kept.
                if (LogicMain.CurrentTurn - lastKilledEntityTurn >= 50)
                {
                    stateMachine.Entity.GameStats.Set_int(EStatType.Game_RecentlyKilledEnemyCount, 0);
                }
            }
        }
    }
}
