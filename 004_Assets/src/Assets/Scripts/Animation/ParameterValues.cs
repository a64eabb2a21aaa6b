/*
 * Captures and reapplies a chosen set of animator parameters for an AnimationController, plus
 * helpers for idle types. In ParameterValues each nullable field doubles as a selection flag: null
 * means that parameter is not part of the set. Read copies current animator values into this
 * instance for exactly the fields set in a template, and Write pushes every non-null field back.
 * Clone copies the whole selection, so a template can drive a snapshot that is later written back.
 */
namespace Assets.Scripts.Animation
{
    public static class IdleTypeExtensions
    {
        /// <summary>
        /// Every idle type reports root motion except CapturedNpcMale.
        /// </summary>
        public static bool HasRootMotion(this IdleType _type)
        {
            var result = true;
            switch (_type)
            {
                case IdleType.CapturedNpcMale:
                    result = false;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Delegates to CharacterData's static lookup for the state hash of this idle type.
        /// </summary>
        public static AnimatorStateMachineStatic.StateHashValue GetStateHashValue(this IdleType _idletType)
        {
            return Mission.Definitions.CharacterData.GetStateHashStatic(_idletType);
        }
    }

    public class ParameterValues
    {
        /// <summary>
        /// A value here is what Write will set; when this instance serves as a template, only
        /// whether each field is null matters.
        /// </summary>
        public ActionType? ActionType = null;
        public ActionTypeUpperBody? ActionTypeUpperBody = null;
        public GeneralState? GeneralState = null;
        public MovementState? MovementState = null;
        public ReactionType? ReactionType = null;
        public IdleType? IdleType = null;
        public AttackMeleeType? AttackMeleeType = null;
        public AttackRangeType? AttackRangeType = null;
        public int? AnimatorNpcId = null;
        public float? TargetDirectionY = null;

        /// <summary>
        /// Only the template's null-ness is consulted, never its values. Fields the template leaves
        /// null are not touched on this instance, so they keep what they held before rather than
        /// being cleared. Passing this instance as its own template refreshes its selected fields.
        /// </summary>
        public void Read(AnimationController _controller, ParameterValues _template)
        {
            if (_template.ActionType != null)
            {
                this.ActionType = _controller.Animator.GetCurrentActionType();
            }
            if (_template.ActionTypeUpperBody != null)
            {
                this.ActionTypeUpperBody = _controller.Animator.GetCurrentActionTypeUpperBody();
            }
            if (_template.GeneralState != null)
            {
                this.GeneralState = _controller.Animator.GetCurrentGeneralState();
            }
            if (_template.MovementState != null)
            {
                this.MovementState = _controller.Animator.GetCurrentMovementState();
            }
            if (_template.ReactionType != null)
            {
                this.ReactionType = _controller.Animator.GetCurrentReactionType();
            }
            if (_template.IdleType != null)
            {
                this.IdleType = _controller.Animator.GetCurrentIdleType();
            }
            if(_template.AttackMeleeType != null)
            {
                this.AttackMeleeType = _controller.Animator.GetCurrentAttackMeleeType();
            }
            if(_template.AttackRangeType != null)
            {
                this.AttackRangeType = _controller.Animator.GetCurrentAttackRangeType();
            }
            if (_template.AnimatorNpcId != null)
            {
                this.AnimatorNpcId = _controller.Animator.GetCurrentNpcId();
            }
            if (_template.TargetDirectionY != null)
            {
                this.TargetDirectionY = _controller.Animator.GetTargetDirectionY();
            }
        }

        /// <summary>
        /// Null fields are skipped, leaving those animator parameters at their current values;
        /// non-null ones are written in the order listed.
        /// </summary>
        public void Write(AnimationController _controller)
        {
            if (this.ActionType != null)
            {
                _controller.Animator.SetCurrentActionType((ActionType)(this.ActionType));
            }
            if (this.ActionTypeUpperBody != null)
            {
                _controller.Animator.SetCurrentActionTypeUpperBody((ActionTypeUpperBody)(this.ActionTypeUpperBody));
            }
            if (this.GeneralState != null)
            {
                _controller.Animator.SetCurrentGeneralState((GeneralState)(this.GeneralState));
            }
            if (this.MovementState != null)
            {
                _controller.Animator.SetCurrentMovementState((MovementState)(this.MovementState));
            }
            if (this.ReactionType != null)
            {
                _controller.Animator.SetCurrentReactionType((ReactionType)(this.ReactionType));
            }
            if (this.IdleType != null)
            {
                _controller.Animator.SetCurrentIdleType(this.IdleType.Value);
            }
            if (this.AttackMeleeType != null)
            {
                _controller.Animator.SetCurrentAttackMeleeType(this.AttackMeleeType.Value);
            }
            if (this.AttackRangeType != null)
            {
                _controller.Animator.SetCurrentAttackRangeType(this.AttackRangeType.Value);
            }
            if (AnimatorNpcId != null)
            {
                _controller.Animator.SetCurrentNpcId(AnimatorNpcId.Value);
            }
            if (TargetDirectionY != null)
            {
                _controller.Animator.SetTargetDirectionY(TargetDirectionY.Value);
            }
        }

        /// <summary>
        /// Every field is a nullable value type, so the clone is fully independent of this
        /// instance.
        /// </summary>
        public ParameterValues Clone()
        {
            return new ParameterValues()
            {
                ActionType = this.ActionType,
                ActionTypeUpperBody = this.ActionTypeUpperBody,
                GeneralState = this.GeneralState,
                MovementState = this.MovementState,
                ReactionType = this.ReactionType,
                IdleType = this.IdleType,
                AttackMeleeType = this.AttackMeleeType,
                AttackRangeType = this.AttackRangeType,
                AnimatorNpcId = AnimatorNpcId,
                TargetDirectionY = TargetDirectionY,
            };
        }
    }
}
