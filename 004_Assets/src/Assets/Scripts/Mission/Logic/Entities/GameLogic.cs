/*
 * Entity without a game object that carries mission-wide state. Its components are the game
 * definition, stats, logic interface, state machines, mission result and entity tracking. The
 * abstract Definition and EntityStats of the base resolve to the game definition and game stats
 * components.
 */
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class GameLogic : Entity, IDefinitionCarrier, IEntityTrackingCarrier, IGameDefinitionCarrier, IGameStatsCarrier, IGameLogicStateMachinesCarrier, IMissionResultCarrier
    {
        public GameLogic()
        {
            // Each component is built with this entity as its constructor argument. The order of
            // these adds is the list order until registration sorts by Priority.
            GameDefinition = AddComponent<GameDefinition>();
            GameStats = AddComponent<GameStats>();
            LogicInterface = AddComponent<LogicInterface>();
            GameLogicStateMachines = AddComponent<GameLogicStateMachines>();
            MissionResult = AddComponent<MissionResult>();
            EntityTracking = AddComponent<EntityTracking>();
        }

        public override EntityTypes.EType Type
        {
            get { return EntityTypes.EType.GameLogic; }
        }

        public override EntityStats EntityStats
        {
            get { return GameStats; }
        }

        public GameStats GameStats { get; private set; }

        public override Definition Definition
        {
            get { return GameDefinition; }
        }

        public GameDefinition GameDefinition { get; private set; }
        public LogicInterface LogicInterface { get; private set; }
        /// <summary>
        /// The general state-machines view returns the same GameLogicStateMachines component.
        /// </summary>
        public Components.StateMachines StateMachines
        {
            get { return GameLogicStateMachines; }
        }

        public GameLogicStateMachines GameLogicStateMachines { get; private set; }
        public MissionResult MissionResult { get; private set; }
        public EntityTracking EntityTracking { get; private set; }
    }
}
