using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    /// <summary>
    /// An item moved by SmoothPositionTransition until IsDone reports the move is finished.
    /// </summary>
    public interface ITransitionable
    {
        /// <summary>
        /// Position
        /// </summary>
        Vector3 Position
        {
            // The current position, read by the transition.
            get;
        }

        /// <summary>
        /// Updates the current item so that it may be repositioned.
        /// </summary>
        /// <param name="_transition"></param>
        void UpdateTransition(SmoothPositionTransition _transition);

        /// <summary>
        /// Is this transition complete.
        /// </summary>
        bool IsDone
        {
            // When this is true the transition no longer needs to update the item.
            get;
        }
    }
}
