/*
 * Base for a collapsible mission panel that opens and closes through two named clips on one
 * Animation, tracked by a four-value state. The button toggles between Open and Closed.
 * ChangeQuestMenuOpenState starts an animated change only from a settled state, while
 * InstantChanageAnimationState jumps straight to a clip's final pose. Each change swaps the tween
 * helper's values and turns off the open-box collider while moving. If the object is disabled
 * mid-transition, OnEnable snaps to the target state.
 */
using System.Collections;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.MissionScreen
{
	using Animation = UnityEngine.Animation;
	public class UIMissionMessageBase : MonoBehaviour
	{
		#region Statics

		private const string c_openAnimationName = "MissionQuestOpen";
		private const string c_closeAnimationName = "MissionQuestClose";

		#endregion

		#region Fields

		[SerializeField] private GameObject m_mainContainer;
		[SerializeField] private UIExtendedButton m_openCloseButton;
		[SerializeField] private BoxCollider m_openBoxCollider;
		[SerializeField] private UISwapTweenValuesHelper m_swapTweenValuesHelper;
		[SerializeField] private Animation m_openCloseAnimation;

		private bool m_isActivated;
		protected EAnimationState m_currentState = EAnimationState.Closed;

		#endregion

		#region Properties

		public bool IsCloseDisabled { get; set; }
		/// <summary>
		/// Shows or hides the main container. Deactivating also forces the selected state off
		/// through SetSelectedState, which is empty here and meant for subclasses.
		/// </summary>
		public bool IsActivated
		{
			get
			{
				return m_isActivated;
			}
			protected set
			{
				m_isActivated = value;
				m_mainContainer.SetActive(m_isActivated);

				if (!m_isActivated)
				{
					SetSelectedState(false, true);
				}
			}
		}

		public bool IsVisible
		{
			get
			{
				return gameObject.activeSelf;
			}
			set
			{
				gameObject.SetActive(value);
			}
		}

		#endregion

		public enum EAnimationState
		{
			Opening,
			Open,
			Closing,
			Closed
		}

		// overrides 
		protected virtual void Awake()
		{
			EventDelegate.Add(m_openCloseButton.onClick, OnToggleOpenCloseState);

			// Swaps once here, and the InstantChanageAnimationState call swaps again because the
			// state is Closed rather than Closing. The helper has therefore been swapped twice
			// before any transition.
			m_swapTweenValuesHelper.SwapValues();

			InstantChanageAnimationState(EAnimationState.Closed);
		}

		protected virtual void OnDestroy()
		{
			EventDelegate.Remove(m_openCloseButton.onClick, OnToggleOpenCloseState);
		}

		// events 
		protected void OnToggleOpenCloseState()
		{
			// Taps during Opening or Closing fall through both branches and are ignored.
			if(m_currentState == EAnimationState.Open)
			{
				ChangeQuestMenuOpenState(false);
			}
			else if(m_currentState == EAnimationState.Closed)
			{
				ChangeQuestMenuOpenState(true);
			}
		}

		protected void OnToggleOpenState()
		{
			ChangeQuestMenuOpenState(true);
		}

		// public 
		public void ChangeQuestMenuOpenState(bool _isOpenMenu)
		{
			if(!IsActivated)
			{
				return;
			}

			// Needs IsActivated. Opening is accepted only from Closed, and closing only from Open
			// while IsCloseDisabled is false.
			if((_isOpenMenu == true && m_currentState == EAnimationState.Closed) || (_isOpenMenu == false && !IsCloseDisabled && m_currentState == EAnimationState.Open))
			{
				EAnimationState newAnimationState = _isOpenMenu ? EAnimationState.Open : EAnimationState.Closed;

				// Activated first because a coroutine cannot be started on an inactive object.
				gameObject.SetActive(true);
				StartCoroutine(StartChangeAnimationState(newAnimationState));
			}
		}

		// protected 
		protected virtual void SetSelectedState(bool _isSelected, bool _forceUpdate = false)
		{
		}

		protected IEnumerator StartChangeAnimationState(EAnimationState _newState)
		{
			string animationName = string.Empty;

			SetSelectedState(false, false);
			m_openBoxCollider.enabled = false;

			if(_newState == EAnimationState.Open)
			{
				animationName = c_openAnimationName;
				m_currentState = EAnimationState.Opening;
				m_swapTweenValuesHelper.SwapValues();
			}
			else
			{
				animationName = c_closeAnimationName;
				m_currentState = EAnimationState.Closing;
				m_swapTweenValuesHelper.SwapValues();
			}

			var wait = new WaitForEndOfFrame();
			
			// Frame 0 is sampled and the end of the frame is awaited before playing, so the first
			// rendered frame shows the clip's start pose.
			m_openCloseAnimation.SampleAnimation(0f, animationName);
			
			yield return wait;
			
			m_openCloseAnimation.Play(animationName);
			
			bool running = false;

			// While the clip plays, the collider is on only for a close. Yielding a bool just
			// waits one frame.
			while(m_openCloseAnimation.isPlaying)
			{
				running = _newState == EAnimationState.Closed;
				m_openBoxCollider.enabled = running;

				yield return running;
			}
			
			// The state settles only when the clip ends. If the object is disabled mid-play, the
			// coroutine stops and the state stays Opening or Closing, which OnEnable resolves.
			m_currentState = _newState;
		}
		
		protected void InstantChanageAnimationState(EAnimationState _newState)
		{
			// Cancels any running animated transition before jumping to the end pose.
			StopAllCoroutines();

			string animationName = string.Empty;

			SetSelectedState(false, false);
			m_openBoxCollider.enabled = false;

			if(_newState == EAnimationState.Open)
			{
				animationName = c_openAnimationName;

				// The swap is skipped when a transition toward the same target already swapped, so
				// each direction swaps once.
				if (m_currentState != EAnimationState.Opening)
				{
					m_swapTweenValuesHelper.SwapValues();
				}
				m_currentState = EAnimationState.Opening;
			}
			else
			{
				animationName = c_closeAnimationName;

				if (m_currentState != EAnimationState.Closing)
				{
					m_swapTweenValuesHelper.SwapValues();
				}
				m_currentState = EAnimationState.Closing;
			}
			
			m_openCloseAnimation.SampleAnimation(1f, animationName);
			// The collider is usable only in the Closed state, for example to be tapped to open.
			m_openBoxCollider.enabled = _newState == EAnimationState.Closed;
			m_currentState = _newState;
		}

		// unity
		protected virtual void OnEnable()
		{
			if (m_currentState == EAnimationState.Opening)
			{
				InstantChanageAnimationState(EAnimationState.Open);
			}
			else if (m_currentState == EAnimationState.Closing)
			{
				InstantChanageAnimationState(EAnimationState.Closed);
			}
		}
	}
}
