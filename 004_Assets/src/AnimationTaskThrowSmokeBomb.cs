/*
 * Smoke-bomb throw on the upper-body layer, configured entirely through
 * AnimationTaskSimpleUpperbodyBase with the ThrowSmokeBomb upper-body action and state hash,
 * timing values 0.3 and 0.7, and fade in and out.
 */
using Assets.Scripts.Animation;

public class AnimationTaskThrowSmokeBomb : AnimationTaskSimpleUpperbodyBase
{
    #region Static

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.UpperBody,
        ParametersTemplate = new Parameters()
    };

    public const AnimationTaskType sTaskType = AnimationTaskType.ThrowSmokeBomb;
    public override AnimationTaskType TaskType { get { return AnimationTaskType.ThrowSmokeBomb; } }

    public static Parameters ParametersTemplate { get { return (Parameters)Properties.ParametersTemplate; } }

    #endregion

    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.ThrowSmokeBomb) {}
    }

    public AnimationTaskThrowSmokeBomb() : this(ParametersTemplate) {}

    /// <summary>
    /// Compared with the coin throw, only the action, the state hash and the two timing numbers
    /// differ.
    /// </summary>
    public AnimationTaskThrowSmokeBomb(Parameters _parameters)
        : base(_parameters, ActionTypeUpperBody.ThrowSmokeBomb, AnimationStateHashes.State_ThrowSmokeBomb, 0.3f, 0.7f, EFade.InOut) {}
}
