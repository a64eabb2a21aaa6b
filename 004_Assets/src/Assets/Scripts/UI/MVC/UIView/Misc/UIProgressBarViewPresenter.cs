/*
 * Drives an animated progress display: a ticking counter label, a max value label, a tweened
 * progress bar and optional icons. SetupTweener computes the counter's start and end numbers and
 * the bar's start and end fractions, rewinds both tweens to their start, and then requests
 * realignment.
 */
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Misc
{
	public class UIProgressBarViewPresenter : UIViewPresenterBase
	{
		#region Unity Members

		[SerializeField]
		[CheckAssigned]
		private UIProgressBar m_progressBar;

		[SerializeField]
		[CheckAssigned]
		private UIAlignmentBox m_alignmentBox;

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_currentValueText;

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_maxValueText;

		[SerializeField]
		[CheckAssigned]
		private UISprite m_currentValueIcon;

		[SerializeField]
		[CheckAssigned]
		private UISprite m_maxValueIcon;

		[SerializeField]
		[CheckAssigned]
		private BBTweenProgressBar m_progressBarTween;

		[SerializeField]
		[CheckAssigned]
		private BBTweenTickingCounterText m_tickingCounterTween;

		#endregion

		public bool ShowIcons
		{
			set
			{
				m_currentValueIcon.gameObject.SetActive(value);
				m_maxValueIcon.gameObject.SetActive(value);
			}
		}

		public UIProgressBar ProgressBar { get { return m_progressBar; } }

		public BBTweenProgressBar ProgressBarTween { get { return m_progressBarTween; } }

		public BBTweenTickingCounterText TickingCounterTween { get { return m_tickingCounterTween; } }

		/// <summary>
		/// The end value is capped at _maxValue. The bar fractions are measured from _startValue
		/// across the span _maxValue minus _startValue. Example: current 30, end 80, start 20, max
		/// 70 gives a counter from 30 to 70 and a bar from 10/50 = 0.2 to 50/50 = 1.0. If _maxValue
		/// equals _startValue, both divisions are by zero and yield infinity or NaN rather than
		/// throwing.
		/// </summary>
		public void SetupTweener(int _currentValue, int _animationEndValue, int _startValue, int _maxValue)
		{
			int animationClampedValue = Mathf.Min(_maxValue, _animationEndValue);

			TickingCounterTween.to = animationClampedValue;
			TickingCounterTween.from = _currentValue;
			TickingCounterTween.StringSufix = "/";
			TickingCounterTween.SetTweenToBeginning();
            
			m_maxValueText.SetNumber(_maxValue);

			int progressValue = _currentValue - _startValue;
			int levelDiff = _maxValue - _startValue;
			int animationDiffValue = animationClampedValue - _startValue;
            
			// The cast to float makes these real divisions. Integer division would truncate every
			// fraction below 1 to 0.
			ProgressBarTween.from = ((float)progressValue) / (levelDiff);
			ProgressBarTween.to = ((float)animationDiffValue) / (levelDiff);
			ProgressBarTween.SetTweenToBeginning();
            
			// The labels' widths may have changed, so the alignment box is flagged to lay them out
			// again.
			Reposition();
		}

		public void Reposition()
		{
			m_alignmentBox.RepositionNow = true;
		}
	}
}
