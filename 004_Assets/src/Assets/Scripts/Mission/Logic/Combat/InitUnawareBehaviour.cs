/*
 * Keeps an unaware participant standing idle in combat, with reaction and attack cleared and no
 * path, until its current target stops attacking it.
 */
namespace Assets.Scripts.Mission.Logic.Combat
{
    using Animation;
    using Assets.Scripts.Engine;

    public class InitUnawareBehaviour : CombatBehaviour
    {
        public InitUnawareBehaviour(CombatParticipant _participant)
            : base(_participant)
        {
        }

        public override ECombatBehaviourType BehaviourType
        {
            get
            {
                return ECombatBehaviourType.InitUnaware;
            }
        }

        public override void Start(params object[] _params)
        {
            base.Start(_params);

            this.Animator.SetCurrentGeneralState(GeneralState.Combat);
            this.Animator.SetCurrentMovementState(MovementState.Idle);
            this.Animator.SetCurrentReactionType(ReactionType.Invalid);
            this.Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
            this.Animator.SetCurrentComboAttack(Flag.False);

            this.Agent.ResetPath();
        }

        public override void Update()
        {
            this.ExitBehaviorWhenNotBeingAttacked();
        }

        private void ExitBehaviorWhenNotBeingAttacked()
        {
            CombatParticipant target = this.Participant.CurrentTarget;
            // Switches to Idle when the current target is missing or dead, targets someone else,
            // or is itself in Idle or GetHit; in every other case the participant stays unaware.
            if (target == null || target.IsDead ||
                target.CurrentTarget != this.Participant ||
                target.ActiveBehaviour.BehaviourType == ECombatBehaviourType.Idle ||
                target.ActiveBehaviour.BehaviourType == ECombatBehaviourType.GetHit) {
                this.Participant.SwitchBehaviour(ECombatBehaviourType.Idle);
                return;
            }
        }
    }
}
