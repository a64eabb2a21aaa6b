/*
 * Chooses which entity an action targets and resolves it on demand. GetTarget maps each ETarget
 * value to a source: the target knowledge's entity, the common knowledge victim, or the closest
 * enemy in range of the character's patrol victim component. MiscActions uses it for turning.
 */
using System.Reflection;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components;
using Assets.Scripts.Mission.AI.NpcBehavior;
using Assets.Scripts.Mission.Logic.Entities;

namespace Assets.Scripts.Mission.AI.Actions.Parameters
{
    public class TargetParameters : ParameterContainer
    {
        public enum ETarget
        {
            StatTarget,
            ConditionTarget,
            EscorteeClosestEnemy
        }

        public TargetParameters()
        {
            this.Target = ETarget.StatTarget;
            this.ParameterDefinitions = new[]
            {
                this.GetType().GetProperty("Target")
            };
        }

        public ETarget Target { get; set; }

        /// <summary>
        /// Resolved on each call, so the result follows the knowledge at that moment; null when the
        /// chosen source has no entity.
        /// </summary>
        public GameEntity GetTarget(NpcTreeHolder _npcBehavior, NpcCharacter _character)
        {
            switch (this.Target)
            {
                case ETarget.StatTarget:
                    return _npcBehavior.NpcDelegateHolder.Knowledge.TargetKnowledge.TargetEntity;
                case ETarget.ConditionTarget:
                    return _npcBehavior.NpcDelegateHolder.Knowledge.CommonKnowledge.GetVictim();
                case ETarget.EscorteeClosestEnemy:
                    // When no enemy is in range the player entity is used instead.
                    GameEntity victim = _character.Patrol.VictimComponent.GetClosestEnemyInRange();
                    if (victim == null)
                    {
                        victim = LogicMain.PlayerEntity;
                    }
                    return victim;
            }
            // Reached only for values outside the three named cases.
            return null;
        }
    }
}
