/*
 * Fades a UI object in and out with an alpha tween and deactivates it when a fade-out ends. On
 * Awake, Init copies the endpoints, curve, duration, delay and time-scale flag from a reference
 * tweener onto this object's tweener, adding one if needed. The reference is either assigned or
 * found on the parent UIRoot. SetVisibility(true) activates the object and plays the tween forward
 * from the start. SetVisibility(false) plays it in reverse from the end and registers a finish
 * callback that hides the object.
 */
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using SolraDor;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    public class UITweenHelper : MonoBehaviour
    {

        #region Variables
        public BBTweenAlpha RefTweener;

        public BBTweenAlpha Tweener;
        #endregion

        #region Properties

        /// <summary>
        /// Reports false when there is no tweener, otherwise whether the tween component is still
        /// enabled.
        /// </summary>
        public bool IsTweening { get { return Tweener != null ? Tweener.enabled : false; } } 

        #endregion

        #region Methods

        public void SetVisibility(bool _visible)
        {
            if (_visible)
            {
                // This also restarts when the object is already active but its last play was
                // reverse, turning a fade-out in progress into a fresh fade-in.
                if (!gameObject.activeInHierarchy || (Tweener != null && Tweener.direction != AnimationOrTween.Direction.Forward))
                {
                    gameObject.SetActive(true);
                    
                    if (Tweener != null)
                    {
                        Tweener.SetTweenToBeginning();
                        Tweener.PlayForward();
                    }
                }
            }
            else if(gameObject.activeInHierarchy &&  Tweener != null && Tweener.direction != AnimationOrTween.Direction.Reverse && Tweener != null)
            {
                // The callback is registered as one-shot, so it runs only once for this fade-out.
                EventDelegate.Add(Tweener.onFinished, OnTweenFinished, true);
                Tweener.SetTweenToEnd();
                Tweener.PlayReverse();         
            }
        }

        void Awake()
        {
            Init();
        }

        void Init()
        {
            if (RefTweener == null)
            {
                var root = NGUITools.FindInParents<UIRoot>(gameObject);
                if (root != null)
                    RefTweener = root.GetComponent<BBTweenAlpha>();
            }

            // With no reference found, Tweener keeps its assigned value. If that is null,
            // SetVisibility(false) leaves the object active.
            if (RefTweener != null)
            {
                var tweener = Tweener;
                if (tweener == null)
                    tweener = gameObject.AddComponentIfNotExist<BBTweenAlpha>();

                tweener.from = RefTweener.from;
                tweener.to = RefTweener.to;
                tweener.animationCurve = RefTweener.animationCurve;
                tweener.duration = RefTweener.duration;
                tweener.delay = RefTweener.delay;
                tweener.ignoreTimeScale = RefTweener.ignoreTimeScale;

                Tweener = tweener;
            }
        }

        void OnTweenFinished()
        {
            // A SetVisibility(true) after the fade-out started flips the direction to Forward, so
            // the object is only hidden if it is still fading out.
            if (Tweener.direction == AnimationOrTween.Direction.Reverse)
            {
                gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
