/*
 * Extends the sprite control contract with animation triggers for button states and two timed
 * start calls that take a duration.
 */
namespace Assets.Scripts.UI.Ingame
{
    public interface ISpriteButtonBehaviour : ISpriteControlBehaviour
    {
        void AnimateActivate();
        void AnimateActivityStart();
        void AnimateBlocked();
        void AnimateDeactivate();
        void AnimateInstantActivation();
        void AnimateLoad();
        void AnimatePrepare();
        void AnimateReset();
        void AnimateUnload();
        /// <summary>
        /// Unlike the other animation calls, this one receives the enabled state.
        /// </summary>
        void AnimateUnprepare(bool _isEnabled);

        void StartCooldown(float _duration);
        void StartActivity(float _duration);
    }
}
