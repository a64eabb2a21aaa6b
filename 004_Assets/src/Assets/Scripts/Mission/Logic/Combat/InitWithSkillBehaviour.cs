/*
 * Opens combat with a skill. The participant idles while drawing its weapon, runs toward its
 * target until within maximum attack distance, then switches to Idle and triggers QueuedSkillType
 * on the target through its AssassinCharacter skills. Losing the target or the skill type hands
 * over to InitAttack, and a player combat exit hands over to Idle.
 */
namespace Assets.Scripts.Mission.Logic.Combat
{
    using Animation;
    using Assets.Scripts.Engine;
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using Assets.Scripts.Mission.Utilities;
    using UnityEngine;

    public class InitWithSkillBehaviour : CombatBehaviour
    {
        /// <summary>
        /// The turn at Start. The skill can only fire on a later turn, so at least one turn always
        /// passes in this behaviour.
        /// </summary>
        private int m_startTurn;

        public InitWithSkillBehaviour(CombatParticipant _participant)
            : base(_participant)
        {
        }

        /// <summary>
        /// Start resets this to Invalid, so it must be set after Start and before the next Update,
        /// or the participant drops to InitAttack.
        /// </summary>
        public Enum<SkillTypes> QueuedSkillType { get; set; }

        public override ECombatBehaviourType BehaviourType
        {
            get
            {
                return ECombatBehaviourType.InitWithSkill;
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

            this.Participant.TryUnsheathMelee();

            this.Agent.ResetPath();
            this.QueuedSkillType = Enum<SkillTypes>.Invalid;
            this.m_startTurn = LogicMain.CurrentTurn;
        }

        public override void Update()
        {
            if (this.CombatController.PlayerExitCombatMode != ExitCombatMode.Invalid) {
                this.Participant.SwitchBehaviour(ECombatBehaviourType.Idle);
                return;
            }

            bool targetExists = this.Participant.NextTarget != null;
            if (!targetExists || this.QueuedSkillType == Enum<SkillTypes>.Invalid) {
                // If the target was lost, or skill was changed, check if an action can be initialized instead.
                this.Participant.SwitchBehaviour(ECombatBehaviourType.InitAttack);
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
                CombatHelper.ResetKillTokenDecayClock(this.Participant.Character);
                bool hasWeaponForSkill = this.Participant.IsWeaponUnsheathed();
                // The participant's own weapon must be out, and also the target's when
                // CombatHelper.TargetNeedsWeaponForSkill reports that the skill needs it.
                hasWeaponForSkill &= !CombatHelper.TargetNeedsWeaponForSkill(this.QueuedSkillType) || this.Participant.NextTarget.IsWeaponUnsheathed();

                // Once close/ready enough, simply switch to the attack behaviour, as any other action is overridden by real-time game context, which make more sense than the context at the time when starting the initialization.
                if (LogicMain.CurrentTurn > m_startTurn && hasWeaponForSkill) {
                    // The switch to Idle comes before the trigger. The character is cast to
                    // AssassinCharacter, and the payload carries the target character's Id.
                    this.Participant.SwitchBehaviour(ECombatBehaviourType.Idle);
                    AssassinCharacter assassin = Engine.Helpers.Cast<AssassinCharacter>(this.Participant.Character);
                    assassin.Skills.Trigger(this.QueuedSkillType, new EntityIdSkillPayload(this.Participant.NextTarget.Character.Id));
                }
                else {
                    // Not ready yet, so the participant stands idle in range with no path until a
                    // later turn arrives and the weapons are out.
                    this.Animator.SetCurrentMovementState(MovementState.Idle);
                    this.Animator.SetCurrentReactionType(ReactionType.Invalid);
                    this.Animator.SetCurrentAttackMeleeType(AttackMeleeType.Invalid);
                    this.Animator.SetCurrentComboAttack(Flag.False);

                    this.Agent.ResetPath();
                }
            }
        }
    }
}
