/*
 * Throws a splinter bomb as an upper-body action, using the simple upper-body base for the state,
 * the action type and the layer fades.
 */
using UnityEngine;

public class AnimationTaskSplinterBomb : AnimationTaskSimpleUpperbodyBase
{
    public const AnimationTaskType sTaskType = AnimationTaskType.SplinterBomb;

    public static readonly AnimationTaskProperties Properties = new AnimationTaskProperties()
    {
        Layer = AnimationTaskManager.ELayer.UpperBody,
        ParametersTemplate = new Parameters()
    };
    
    public AnimationTaskSplinterBomb()
        : this(ParametersTemplate)
    {
    }

    /// <summary>
    /// Fade factors 0.15 in and 0.2 out sum to 0.35, so they are not rescaled; a 1 s state fades in
    /// over 0.15 s and out over 0.2 s.
    /// </summary>
    public AnimationTaskSplinterBomb(Parameters _parameters) 
        : base(_parameters, Assets.Scripts.Animation.ActionTypeUpperBody.SplinterBomb, Assets.Scripts.Animation.AnimationStateHashes.State_SplinterBomb, 0.15f, 0.2f)
    {
    }

    public override AnimationTaskType TaskType
    {
        get
        {
            return AnimationTaskType.SplinterBomb;
        }
    }

    public static Parameters ParametersTemplate
    {
        get
        {
            return (Parameters)Properties.ParametersTemplate;
        }
    }

    public class Parameters : AnimationTaskParameters
    {
        public Parameters()
            : base(AnimationTaskType.SplinterBomb)
        {
        }
    }
}
