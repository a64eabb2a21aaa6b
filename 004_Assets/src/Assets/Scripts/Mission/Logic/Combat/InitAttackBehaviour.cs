/*
 * Opens combat with a plain attack. The participant draws its melee weapon, keeps or finds a
 * target, and runs toward it until within maximum attack distance. It then switches to Attack once
 * the weapon is out, or to Idle if PlayerExitCombatMode is set. React always accepts.
 */
namespace Assets.Scripts.Mission.Logic.Combat
{
    using Animation;
    using Assets.Scripts.Engine;
    using Mission;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using UnityEngine;

    public class InitAttackBehaviour : CombatBehaviour
    {
        public InitAttackBehaviour(CombatParticipant _participant)
            : base(_participant)
        {
        }

        public override ECombatBehaviourType BehaviourType
        {
            get
            {
                return ECombatBehaviourType.InitAttack;
            }
        }

        public override void Start(params object[] _params)
        {
            base.Start(_params);

            // Unsheathing starts here; Update only attacks once IsWeaponUnsheathed reports the
            // weapon drawn.
            this.Participant.TryUnsheathMelee();
            this.Animator.SetCurrentGeneralState(GeneralState.Combat);
        }

        public override void Update()
        {
            // When FindClosestTarget returns true, the next lines read NextTarget, so that call
            // must leave it set. With no target at all, the participant falls back to Idle.
            bool targetExists = this.Participant.NextTarget != null || this.CombatController.FindClosestTarget(this.Participant);
            if (!targetExists) {
                this.Participant.SwitchBehaviour(ECombatBehaviourType.Idle);
                return;
            }

            Vector3 target = this.Participant.NextTarget.Position;
            CharacterHelper.FacePosition(this.Participant, target, 0.1f);
            this.Participant.LookAtPosition(this.Participant.NextTarget.PositionEyes);

            if (!this.Participant.InAttackDistanceMax()) {
                this.Participant.MoveToPosition(this.Participant.DesiredPosition, true);
                this.Run();
            }
            else {
                // The kill token decay clock is reset on every update spent in range.
                CombatHelper.ResetKillTokenDecayClock(this.Participant.Character);

                // Once close/ready enough, simply switch to the attack behaviour, as any other action is overridden by real-time game context, which make more sense than the context at the time when starting the initialization.
                if (this.Participant.IsWeaponUnsheathed()) {
                    if (this.CombatController.PlayerExitCombatMode != ExitCombatMode.Invalid) {
                        this.Participant.SwitchBehaviour(ECombatBehaviourType.Idle);
                    }
                    else {
                        this.Participant.SwitchBehaviour(ECombatBehaviourType.Attack, false);
                    }
                }
                else {
                    // While the weapon is still being drawn, the participant keeps closing in
                    // until within EnemyBestAttackDistance, then stands still with no path and
                    // checks again next update.
                    if (this.Participant.TargetPathDistance > this.CombatController.EnemyBestAttackDistance) {
                        this.Participant.MoveToPosition(this.Participant.DesiredPosition, true);
                        this.Run();
                    }
                    else {
                        this.Animator.SetCurrentMovementState(MovementState.Idle);
                        this.Animator.SetCurrentReactionType(ReactionType.Invalid);
                        this.Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
                        this.Animator.SetCurrentComboAttack(Flag.False);

                        this.Agent.ResetPath();
                    }
                }
            }
        }

        public override bool React(CombatParticipant _source, params object[] _params)
        {
            return true;
        }
    }
}
