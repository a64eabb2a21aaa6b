/*
 * Holds one NPC's per-tree state. Init(NpcCharacter) records the character and then runs the
 * parameterless Init. That Init resets the base tree state and builds a fresh runtime-data object
 * for each action group, handing each one this instance as its owner.
 */
using static Assets.Scripts.Mission.AI.Actions.ChaseActions;
using static Assets.Scripts.Mission.AI.Actions.FleeActions;
using static Assets.Scripts.Mission.AI.Actions.PatrolActions;
using static Assets.Scripts.Mission.AI.Actions.RangedCombatActions;
using static Assets.Scripts.Mission.AI.Actions.ReactOnTargetActions;
using static Assets.Scripts.Mission.AI.Actions.SidetrackedActions;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.AI.NpcBehavior
{
    public class NpcRuntimeData : TreeRuntimeData
    {
        public void Init( NpcCharacter _npcCharacter )
        {
            // Assigned before Init() so the character is already set when the sub-data
            // constructors receive this instance. Calling the parameterless Init on its own keeps
            // the previous character.
            NpcCharacter = _npcCharacter;
            Init();
        }

        public override void Init()
        {
            // The base state is reset first, then every sub-data object is replaced, so a re-Init
            // discards whatever the previous objects held.
            base.Init();

            Chase = new Actions.ChaseActions.RuntimeData( this );
            RangedCombat = new Actions.RangedCombatActions.RuntimeData( this );
            ReactOnTarget = new Actions.ReactOnTargetActions.RuntimeData( this );
            Sidetracked = new Actions.SidetrackedActions.RuntimeData( this );
            Patrol = new Actions.PatrolActions.RuntimeData( this );
            // Courtesan, Mission and TargetKnowledge all use the generic base runtime data rather
            // than an action-specific type.
            Courtesan = new NpcBehaviorComponent.BaseRuntimeData( this );
            Mission = new NpcBehaviorComponent.BaseRuntimeData( this );
            Flee = new Actions.FleeActions.RuntimeData( this );
            TargetKnowledge = new NpcBehaviorComponent.BaseRuntimeData( this );
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public NpcCharacter NpcCharacter { get; private set; }

        public Actions.ChaseActions.RuntimeData Chase { get; private set; }

        public Actions.RangedCombatActions.RuntimeData RangedCombat { get; private set; }

        public Actions.ReactOnTargetActions.RuntimeData ReactOnTarget { get; private set; }

        public Actions.SidetrackedActions.RuntimeData Sidetracked { get; private set; }

        public Actions.PatrolActions.RuntimeData Patrol { get; private set; }

        public NpcBehaviorComponent.BaseRuntimeData Courtesan { get; private set; }

        public NpcBehaviorComponent.BaseRuntimeData Mission { get; private set; }

        public Actions.FleeActions.RuntimeData Flee { get; private set; }

        public NpcBehaviorComponent.BaseRuntimeData TargetKnowledge { get; private set; }
    }
}
