/*
 * Weapon unsheath on the upper-body layer, configured entirely by AnimationTaskSimpleUpperbodyBase
 * with the UnsheathWeapon action, the Unsheath state hash, timing values 0.2 and 0.3, and fade in
 * and out.
 */
namespace Assets.Scripts.Animation.Tasks
{
    public class AnimationTaskUnsheathWeapon : AnimationTaskSimpleUpperbodyBase
    {
        #region Static

        public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
        {
            Layer = AnimationTaskManager.ELayer.UpperBody,
            ParametersTemplate = new Parameters()
        };

        public const AnimationTaskType sTaskType = AnimationTaskType.UnsheathWeapon;
        public override AnimationTaskType TaskType { get { return AnimationTaskType.UnsheathWeapon; } }

        public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

        #endregion

        public class Parameters : AnimationTaskParameters
        {
            public Parameters() : base(AnimationTaskType.UnsheathWeapon) {}
        }

        public AnimationTaskUnsheathWeapon() : this(ParametersTemplate) {}

        /// <summary>
        /// Like the coin-throw and smoke-bomb tasks it adds no behaviour of its own; only these
        /// arguments differ.
        /// </summary>
        public AnimationTaskUnsheathWeapon(Parameters _parameters)
            : base(_parameters, 
            ActionTypeUpperBody.UnsheathWeapon,
            AnimationStateHashes.State_Unsheath,
            0.2f, 0.3f,
            EFade.InOut)
        {}
    }
}
