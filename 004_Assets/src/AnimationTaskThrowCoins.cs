/*
 * Coin-throw action on the upper-body layer, defined only by the values passed to
 * AnimationTaskSimpleUpperbodyBase: the CoinThrow upper-body action, the ThrowCoins state hash,
 * two timing values and a fade-in-and-out mode.
 */
using Assets.Scripts.Animation;

public class AnimationTaskThrowCoins : AnimationTaskSimpleUpperbodyBase
{
    #region Static

    public static readonly AnimationTaskProperties Properties =new AnimationTaskProperties
    {
        Layer = AnimationTaskManager.ELayer.UpperBody,
        ParametersTemplate = new Parameters()
    };

    public const AnimationTaskType sTaskType = AnimationTaskType.ThrowCoins;

    public override AnimationTaskType TaskType { get {
        return AnimationTaskType.ThrowCoins;
        } }

    public static Parameters ParametersTemplate { get {
        return (Parameters)Properties.ParametersTemplate;
        } }

    #endregion

    public class Parameters : AnimationTaskParameters
    {
        public Parameters() : base(AnimationTaskType.ThrowCoins)
        {
        }
    }

    public AnimationTaskThrowCoins() : this(ParametersTemplate)
        {
        }

    /// <summary>
    /// All playback behaviour comes from the base class; this constructor only chooses the action,
    /// the state and the numbers 0.15 and 0.8.
    /// </summary>
    public AnimationTaskThrowCoins(Parameters _parameters)
        : base(_parameters, ActionTypeUpperBody.CoinThrow, AnimationStateHashes.State_ThrowCoins, 0.15f, 0.8f, EFade.InOut)
        {
        }
    }
