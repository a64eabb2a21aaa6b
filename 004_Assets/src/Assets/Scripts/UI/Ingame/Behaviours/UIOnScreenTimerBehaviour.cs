/*
 * Displays a countdown and starts a warning tween below ten seconds. FullyVisible counts the
 * widget as fully shown once its show tween has reached its end value, or while the warning tween
 * is running.
 */
using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    public class UIOnScreenTimerBehaviour : UIBaseBehaviour
    {
        public UILabel MessageLabel;
        public Utils.UITweenHelper TweenHelper;
        public NGUIExtensions.Tweens.BBTweenAlpha TimeRunningOutTween;

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.OnScreenTimer; }
        }

        /// <summary>
        /// The tween helper is looked up on this GameObject rather than taken from the TweenHelper
        /// field. Without one, being active in the hierarchy is enough.
        /// </summary>
        public override bool FullyVisible
        {
            get
            {
                Utils.UITweenHelper lTweenHelper = gameObject.GetComponent<Utils.UITweenHelper>();
                if (lTweenHelper != null)
                    return gameObject.activeInHierarchy && (lTweenHelper.Tweener.value == lTweenHelper.Tweener.to || TimeRunningOutTween.enabled);

                return gameObject.activeInHierarchy;
            }
        }

        public void ClearTimer()
        {
            TimeRunningOutTween.SetTweenToBeginning();
        }

        public void Exclude()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Negative times are ignored. A minute or more shows as m:ss and anything shorter as plain
        /// seconds: 75 gives "1:15" and 42 gives "42". TimeSpan.Minutes drops whole hours, so 3700
        /// gives "1:40".
        /// </summary>
        public void SetDisplayTime(int _timeInSeconds)
        {
            if (_timeInSeconds < 0)
                return;

            System.TimeSpan lTimeSpan = System.TimeSpan.FromSeconds(_timeInSeconds);
            string lTimeLabel = string.Empty;
            if (lTimeSpan.Minutes > 0)
            {
                lTimeLabel = string.Format("{0}:{1:00}", lTimeSpan.Minutes, lTimeSpan.Seconds);
            }
            else
            {
                lTimeLabel = string.Format("{0}", _timeInSeconds);
            }

            MessageLabel.text = lTimeLabel;

            // The warning tween is only changed while no show tween runs and the widget is active.
            // It starts below 10 seconds and is reset at 10 or above, for example when the time
            // rises back.
            if (TweenHelper.IsTweening == false && gameObject.activeInHierarchy)
            {
                if (_timeInSeconds < 10 && TimeRunningOutTween.enabled == false)
                {
                    TimeRunningOutTween.StartTweenPlayForward();
                }
                else if (_timeInSeconds >= 10 && TimeRunningOutTween.enabled == true)
                {
                    TimeRunningOutTween.SetTweenToBeginning();
                }
            }
        }
    }
}
