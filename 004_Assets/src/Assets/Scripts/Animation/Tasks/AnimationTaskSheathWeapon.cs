/*
 * Sheaths a melee weapon as an upper-body action that fades in and out, driven by the simple
 * upper-body base.
 */
using UnityEngine;

namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskSheathWeapon : AnimationTaskSimpleUpperbodyBase
    {
        public const AnimationTaskType sTaskType = AnimationTaskType.SheathWeapon;
        public static readonly AnimationTaskProperties Properties =
            new AnimationTaskProperties()
            {
                Layer = AnimationTaskManager.ELayer.UpperBody,
                ParametersTemplate = new Parameters()
            };

        public AnimationTaskSheathWeapon()
            : this(ParametersTemplate)
        {
        }

        /// <summary>
        /// Fade factors 0.2 and 0.3 sum to 0.5 and are kept; a 1 s state fades in over 0.2 s and
        /// out over 0.3 s.
        /// </summary>
        public AnimationTaskSheathWeapon(Parameters _parameters)
          : base(_parameters, ActionTypeUpperBody.SheathWeapon, AnimationStateHashes.State_Sheath, 0.2f, 0.3f, EFade.InOut)
        {
        }

        public override AnimationTaskType TaskType
        {
            get
            {
                return AnimationTaskType.SheathWeapon;
            }
        }

        public static Parameters ParametersTemplate
        {
            get
            {
                return (Parameters)Properties.ParametersTemplate;
            }
        }

        /// <summary>
        /// Finishes without waiting for the sheath state to be left; because EFade.Out is set, the
        /// base OnExit still zeroes the layer weight.
        /// </summary>
        public void SheathInstant()
        {
            IsFinished = true;
        }

        public class Parameters : AnimationTaskParameters
        {
            public Parameters()
              : base(AnimationTaskType.SheathWeapon)
            {
            }
        }
    }
}
