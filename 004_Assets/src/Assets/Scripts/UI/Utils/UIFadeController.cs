/*
 * Fades a UI element by driving one serialized BBTweenAlpha. Set writes the tween's start alpha,
 * end alpha and duration. SetState either plays the tween (forward for On, reverse for Off) or
 * jumps it straight to its end or beginning. Values from Set take effect on the next SetState
 * call.
 */
using UnityEngine;
using Assets.Scripts.UI.NGUIExtensions.Tweens;

namespace Assets.Scripts.UI.Utils
{
    public class UIFadeController : MonoBehaviour
    {
        #region Public enum/class

        /// <summary>
        /// On is the tween's end value ('to'), and Off is its start value ('from').
        /// </summary>
        public enum EState
        {
            On,
            Off
        }

        #endregion

        #region Serialize fields

        /// <summary>
        /// The alpha tween this controller drives. It must be assigned in the inspector, because
        /// every method dereferences it.
        /// </summary>
        [SerializeField]
        private BBTweenAlpha m_tween;
        
        #endregion

        #region Fields

        #endregion

        #region Public methods

        /// <summary>
        /// Only writes the tween's parameters and starts nothing, so a later SetState call is
        /// needed for the new range or duration to show.
        /// </summary>
        public void Set(float _from, float _to, float _duration)
        {
            m_tween.from = _from;
            m_tween.to = _to;
            m_tween.duration = _duration;
        }

        /// <summary>
        /// An instant change snaps the tween to one end, and an animated change plays it toward
        /// that end. So On and Off mirror each other around the same from/to range.
        /// </summary>
        public void SetState(EState _state, bool _instant)
        {
            switch(_state)
            {
            case EState.On:
                if(_instant)
                {
                    m_tween.SetTweenToEnd();
                }
                else
                {
                    m_tween.StartTweenPlayForward();
                }
                break;
            case EState.Off:
                if(_instant)
                {
                    m_tween.SetTweenToBeginning();
                }
                else
                {
                    m_tween.StartTweenPlayReverse();
                }
                break;
            }
        }

        private void Awake()
        {

        }

        #endregion
    }
}
