/*
 * Plays a UITweener when its parent UIScreen raises one chosen phase event (enter, exit, activate
 * or deactivate), optionally only when the screen manager reports a listed screen. OnEnable finds
 * the parent screen if none is set and subscribes to its four events, and OnDisable unsubscribes
 * and clears the playing flag. PlayTween resets the tween, marks it playing and starts a coroutine
 * on Main.Instance that fires onPlay and plays the tween forward at the end of the frame. The
 * tweener's onFinished calls OnFinish, which clears the flag and fires onFinish, so CanDeactivate
 * is false while a tween runs.
 */
using SolraDor.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.ScreenManager
{
	public class UITweenedScreenComponent : MonoBehaviour
    {
		public enum ETransitionMode
		{
			None,
			Position,
			Alpha,
			Scale,
			Special
		}

		public enum ETriggerPhase
		{
			None,
			OnScreenEnter,
			OnScreenExit,
			OnScreenActivate,
			OnScreenDeActivate,
			ManuallyStart
		}

		public enum EStartingSide
		{
			Left,
			Right
		}

		public List<EventDelegate> onPlay = new List<EventDelegate>();
		public List<EventDelegate> onFinish = new List<EventDelegate>();
		[SerializeField]
		private int m_PlaceInLine;
		[SerializeField]
		private ETransitionMode m_TransitionMode = ETransitionMode.Position;
		[SerializeField]
		private ETriggerPhase m_phase;
		[SerializeField]
		private UITweener m_tweener;
		[SerializeField]
		private UIScreen m_screenParent;
		[SerializeField]
		private bool m_anyScreen = true;
		[SerializeField]
		private UIScreen[] m_screens;
		[SerializeField]
		private EStartingSide m_startingSide;
		/// <summary>
		/// Set by PlayTween and cleared by OnFinish or OnDisable; CanDeactivate reads it.
		/// </summary>
		private bool m_playing;

		public ETransitionMode TranititionMode
		{
			get
			{
				return m_TransitionMode;
			}
		}

		public int PlaceinLine
		{
			get
			{
				return m_PlaceInLine;
			}
			set
			{
				m_PlaceInLine = value;
			}
		}

		public ETriggerPhase Phase
		{
			get
			{
				return m_phase;
			}
		}

		public UITweener Tweener
		{
			get
			{
				return m_tweener;
			}
			set
			{
				m_tweener = value;
				// Hooks OnFinish onto the new tweener so its completion clears m_playing and fires
				// onFinish.
				SetupListeners();
			}
		}

		public EStartingSide StartingSide
		{
			get
			{
				return m_startingSide;
			}
			set
			{
				m_startingSide = value;
			}
		}

		public bool CanDeactivate
		{
			get
			{
				return !m_playing;
			}
		}

		public void SetToBegining()
		{
			if (m_tweener != null)
			{
				m_tweener.ResetToBeginning();
			}
		}

		/// <summary>
		/// Skips the phase and screen checks that the event handlers apply; does nothing if no
		/// tweener is assigned.
		/// </summary>
		public void ForcePlayTween()
		{
			PlayTween(m_tweener);
		}

		/// <summary>
		/// Only unhooks the old parent here; the handlers are added to the new parent on the next
		/// OnEnable.
		/// </summary>
		public void SetScreenParent(UIScreen _parent)
		{
			if (m_screenParent != null)
			{
				EventDelegate.Remove(m_screenParent.onActivate, OnScreenActivate);
				EventDelegate.Remove(m_screenParent.onDeActivate, OnScreenDeActivate);
				EventDelegate.Remove(m_screenParent.onEnter, OnScreenEnter);
				EventDelegate.Remove(m_screenParent.onExit, OnScreenExit);
			}
			m_screenParent = _parent;
		}

		private void Start()
		{
			SetupListeners();
		}

		private void SetupListeners()
		{
			if (m_tweener)
			{
				// Removing before adding keeps OnFinish registered once, even though both Start
				// and the Tweener setter call this.
				EventDelegate.Remove(m_tweener.onFinished, OnFinish);
				EventDelegate.Add(m_tweener.onFinished, OnFinish);
			}
		}

		private void OnEnable()
		{
			if (m_tweener)
			{
				// Keeps the tweener from running on its own when the object is enabled; it plays
				// only when PlayTween calls PlayForward.
				m_tweener.enabled = false;
			}
			if (m_screenParent == null)
			{
				m_screenParent = NGUITools.FindInParents<UIScreen>(base.gameObject);
			}
			if (m_screenParent != null)
			{
				EventDelegate.Add(m_screenParent.onActivate, OnScreenActivate);
				EventDelegate.Add(m_screenParent.onDeActivate, OnScreenDeActivate);
				EventDelegate.Add(m_screenParent.onEnter, OnScreenEnter);
				EventDelegate.Add(m_screenParent.onExit, OnScreenExit);
			}
		}

		private void OnDisable()
		{
			// If the object is disabled mid-tween, OnFinish may never arrive, so the flag is
			// cleared here to keep CanDeactivate from staying false.
			m_playing = false;
			if (m_screenParent != null)
			{
				EventDelegate.Remove(m_screenParent.onActivate, OnScreenActivate);
				EventDelegate.Remove(m_screenParent.onDeActivate, OnScreenDeActivate);
				EventDelegate.Remove(m_screenParent.onEnter, OnScreenEnter);
				EventDelegate.Remove(m_screenParent.onExit, OnScreenExit);
			}
		}

		private void OnDestroy()
		{
			onPlay.Clear();
			onFinish.Clear();
		}

		private void OnScreenEnter()
		{
			// Each of the four handlers plays the tween only when its phase is the one configured
			// in m_phase and the screen filter passes.
			if (base.enabled && m_phase == ETriggerPhase.OnScreenEnter && CanTrigger(ETriggerPhase.OnScreenEnter))
			{
				PlayTween(m_tweener);
			}
		}

		private void OnScreenExit()
		{
			if (base.enabled && m_phase == ETriggerPhase.OnScreenExit && CanTrigger(ETriggerPhase.OnScreenExit))
			{
				PlayTween(m_tweener);
			}
		}

		private void OnScreenActivate()
		{
			if (base.enabled && m_phase == ETriggerPhase.OnScreenActivate && CanTrigger(ETriggerPhase.OnScreenActivate))
			{
				PlayTween(m_tweener);
			}
		}

		private void OnScreenDeActivate()
		{
			if (base.enabled && m_phase == ETriggerPhase.OnScreenDeActivate && CanTrigger(ETriggerPhase.OnScreenDeActivate))
			{
				PlayTween(m_tweener);
			}
		}

		private void PlayTween(UITweener _tween)
		{
			if (_tween)
			{
				_tween.ResetToBeginning();
				m_playing = true;
				// The coroutine runs on Main.Instance rather than on this component, so disabling
				// this object does not stop a tween that has already been queued.
				Main.Instance.StartCoroutine(StartTransitionAtNextFrame(_tween));
			}
		}
		
		private IEnumerator StartTransitionAtNextFrame(UITweener _tween)
		{
			// The reset happens at once, but onPlay and PlayForward wait until the end of the
			// current frame.
			yield return new WaitForEndOfFrame();
			EventDelegate.Execute(onPlay);
			_tween.PlayForward();
		}

		private void OnFinish()
		{
			m_playing = false;
			EventDelegate.Execute(onFinish);
		}

		private bool CanTrigger(ETriggerPhase _phase)
		{
			// Enter and activate are checked against the previous screen, and exit and deactivate
			// against the current one. For example, with m_screens holding only A, an
			// OnScreenEnter plays only if PreviousScreen is A.
			UIScreen uIScreen = ((_phase == ETriggerPhase.OnScreenActivate || _phase == ETriggerPhase.OnScreenEnter) ? Singleton<UIScreenManager>.Instance.PreviousScreen : Singleton<UIScreenManager>.Instance.CurrentScreen);
			// When m_anyScreen is false and m_screens is null, this never triggers.
			return m_anyScreen || (m_screens != null && Contains(m_screens, uIScreen));
		}

		/// <summary>
		/// A linear search using UnityEngine.Object equality.
		/// </summary>
		private static bool Contains(UIScreen[] _array, UIScreen _screen)
		{
			for (int i = 0; i < _array.Length; i++)
			{
				if (_array[i] == _screen)
				{
					return true;
				}
			}
			return false;
		}
	}
}
