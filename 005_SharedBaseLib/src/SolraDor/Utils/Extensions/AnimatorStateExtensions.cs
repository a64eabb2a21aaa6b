using UnityEngine;

namespace SolraDor.Utils.Extensions
{
    public static class AnimatorStateExtensions
    {
        /// <summary>
        /// Normalized time of the current state on the layer: the integer part counts the loops done.
        /// </summary>
        public static float NormalizedTime(this Animator _animator, int _layer = 0)
        {
            return _animator.GetCurrentAnimatorStateInfo(_layer).normalizedTime;
        }
    }
}
