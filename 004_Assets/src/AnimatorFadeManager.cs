/*
 * Maps a target state hash to fade settings in a static table that the static constructor fills
 * with a single stunned entry. GoFade does nothing for a state that is not in the table. For a
 * foot transition it swaps in the left or right variant based on an animator float, then
 * cross-fades using the stored duration and start time. GoInstant plays the state directly and
 * does not use the table.
 */
using Assets.Scripts.Animation;
using SharedBaseLib.Core;
using UnityEngine;

/// <summary>
/// Transitions by fade for some specific animations. 
/// </summary>
public class AnimatorFadeManager
{
    /// <summary>
    /// Transition state
    /// </summary>
    private class Transition
    {
        public Transition(float _duration, float _normalizedTime)
        {
            Duration = _duration;
            NormalizedTime = _normalizedTime;
        }

        public float Duration { get; private set; }
        public float NormalizedTime { get; private set; }
    }

    /// <summary>
    /// Trasition state based on a foot 
    /// </summary>
    private class TransitionFoot : Transition
    {
        public TransitionFoot(float _duration, float _normalizedTime, int _stateLeft, int _stateRight)
            : base(_duration, _normalizedTime)
        {
            StateLeft = _stateLeft;
            StateRight = _stateRight;
        }

        public int StateLeft { get; private set; }
        public int StateRight { get; private set; }
    }


    static readonly BBDictionary<int, Transition> Transitions;

    static AnimatorFadeManager()
    {
        Transitions = new BBDictionary<int, Transition>();

        Transitions.Add(AnimationStateHashes.State_Stunned.NameHash, new TransitionFoot(0.1f, 0, AnimationStateHashes.State_Stunned_Footl.NameHash, AnimationStateHashes.State_Stunned_Footr.NameHash));
    }

    public static void GoInstant(Animator _animator, int _stateHash, int _layer)
    {
        _animator.Play(_stateHash, _layer);
    }

    public static void GoFade(Animator _animator, int _stateHash, int _layer)
    {
        Transition transition;
        if (!Transitions.TryGetValue(_stateHash, out transition))
            return;

        TransitionFoot footTransition = transition as TransitionFoot;
        if (footTransition != null)
        {
            // A FootRfront value of 0.3 picks StateLeft, and a value of 0.5 or higher picks
            // StateRight.
            _stateHash = _animator.GetFloat(AnimatorParameters.FootRfront) < 0.5f ? footTransition.StateLeft : footTransition.StateRight;
        }

        UnityEngine.Debug.Log(@"CrossFade:" + _animator.name);
        // The stored duration and time are passed to CrossFade as normalized values, so 0.1 is a
        // fraction of the state length, not seconds.
        _animator.CrossFade(_stateHash, transition.Duration, _layer, transition.NormalizedTime);
    }
}
