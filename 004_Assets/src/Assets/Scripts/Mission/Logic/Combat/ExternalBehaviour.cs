/*
 * Holds a participant while something other than combat animation drives it, for example when a
 * CharacterCondition forbids the hit reaction. It performs no actions, turns off parry and
 * look-at, and returns to Idle as soon as the base animation layer runs a combat task.
 */
namespace Assets.Scripts.Mission.Logic.Combat
{
    using Animation;
    using Assets.Scripts.Engine;
    using Mission;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.StateMachines;
    using Assets.Scripts.Mission.UI.LogicInterface;

    public class ExternalBehaviour : CombatBehaviour
    {
        public ExternalBehaviour(CombatParticipant participant)
            : base(participant)
        {
        }

        public override ECombatBehaviourType BehaviourType
        {
            get { return ECombatBehaviourType.External; }
        }

        public override void Start(params object[] _params)
        {
            base.Start(_params);
            this.Participant.EnableParry = false;
            this.Participant.LookAtDisable();
        }

        public override bool Act()
        {
            return false;
        }

        /// <summary>
        /// Accepts a hit when the base layer has no task, a combat task or a cancellable one, when
        /// the character is dead or about to die, or when its CharacterCondition is in any state
        /// other than Normal. It refuses only a living, normally conditioned character busy with a
        /// non-cancellable, non-combat task.
        /// </summary>
        public override bool React(CombatParticipant _source, params object[] _params)
        {
            AnimationTaskBase task = this.AnimationController.TaskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base);
            if (task == null || task.TaskType == AnimationTaskType.Combat || task.CanCancel()) {
                return true;
            }
            if (CharacterHelper.GetDeadOrAboutToDie(this.Participant.Character)) {
                return true;
            }

            Character character = this.Participant.Character;
            CharacterCondition charCond = Engine.Helpers.Cast<ICharacterConditionCarrier>(character.StateMachines).CharacterCondition;
            return charCond.CurrentStateType != EStateType.CharacterCondition_Normal;
        }

        public override void Update()
        {
            base.Update();

            // Upon starting to play combat animations, transition back to some 
            // other default participant behaviour.
            if (this.AnimationController.TaskManager.GetCurrentTaskType(AnimationTaskManager.ELayer.Base) == AnimationTaskType.Combat) {
                this.Participant.SwitchBehaviour(ECombatBehaviourType.Idle);
            }
        }
    }
}
