using UnityEngine;

namespace Assets.Scripts.UI.NGUIExtensions
{
    /// <summary>
    /// Play the specified particle system when the mouse hovers over the script's widget.
    /// </summary>

    [AddComponentMenu("NGUI/Interaction/Trigger Particals")]
    public class UIParticaleTrigger : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem mSystem;
        [SerializeField]
        private Trigger mTrigger;
        [SerializeField]
        private Stop mStop = Stop.OnRelease;

        /// <summary>
        /// When the script awakes, make sure the particle system is turned off.
        /// </summary>

        void Awake()
        {
            // Stopped on Awake so a system set to play on awake does not run before its first
            // trigger.
            if (mSystem)
            {
                mSystem.Stop();
            }
        }

        /// <summary>
        /// Start playing or stop playing based on the conditions.
        /// </summary>

        void OnHover(bool isOver)
        {
            if (enabled && mSystem != null)
            {
                // The stop setting is checked first. When trigger and stop name the same event,
                // that event toggles the system: a playing system stops and a stopped one starts.
                if (mSystem.isPlaying && isOver && mStop == Stop.OnMouseOver)
                {
                    mSystem.Stop();
                }
                else if (mSystem.isPlaying && !isOver && mStop == Stop.OnMouseOut)
                {
                    mSystem.Stop();
                }
                else if (!mSystem.isPlaying && isOver && mTrigger == Trigger.OnMouseOver)
                {
                    mSystem.Play();
                }
                else if (!mSystem.isPlaying && !isOver && mTrigger == Trigger.OnMouseOut)
                {
                    mSystem.Play();
                }
            }
        }

        /// <summary>
        /// Start playing or stop playing based on the conditions.
        /// </summary>

        void OnPress(bool isPressed)
        {
            if (enabled && mSystem != null)
            {
                // The default stop is OnRelease, so with Trigger.OnPress the effect runs while the
                // button is held.
                if (mSystem.isPlaying && isPressed && mStop == Stop.OnPress)
                {
                    mSystem.Stop();
                }
                else if (mSystem.isPlaying && !isPressed && mStop == Stop.OnRelease)
                {
                    mSystem.Stop();
                }
                else if (!mSystem.isPlaying && isPressed && mTrigger == Trigger.OnPress)
                {
                    mSystem.Play();
                }
                else if (!mSystem.isPlaying && !isPressed && mTrigger == Trigger.OnRelease)
                {
                    mSystem.Play();
                }
            }
        }

        /// <summary>
        /// Start playing or stop playing based on the conditions.
        /// </summary>

        void OnClick()
        {
            if (enabled && mSystem != null)
            {
                // Stop.Never matches no branch, so nothing here stops a running system.
                if (mSystem.isPlaying && mStop == Stop.OnClick)
                {
                    mSystem.Stop();
                }
                else if (!mSystem.isPlaying && mTrigger == Trigger.OnClick)
                {
                    mSystem.Play();
                }
            }
        }

        /// <summary>
        /// Unity serializes these enums as ints, so reordering them changes the values already set
        /// in scenes. The default trigger is OnClick.
        /// </summary>
        public enum Trigger
        {
            OnClick,
            OnMouseOver,
            OnMouseOut,
            OnPress,
            OnRelease
        }

        public enum Stop
        {
            OnClick,
            OnMouseOver,
            OnMouseOut,
            OnPress,
            OnRelease,
            Never
        }
    }
}
