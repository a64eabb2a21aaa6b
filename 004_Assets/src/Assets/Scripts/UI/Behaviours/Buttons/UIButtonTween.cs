/*
 * Plays a targeted tween from the press state of the UIExtendedButton on the same object. A press
 * rewinds the tween and plays it forward, and any other state plays it in reverse. Awake caches
 * the button and applies the duration config. OnEnable subscribes to state changes, visuals
 * updates and tween completion, then reapplies the config, and OnDisable unsubscribes. When the
 * tween finishes, the button's visuals are refreshed before the subclass hook runs. Subclasses
 * change behaviour through the three Do* virtual methods.
 */
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours.Buttons
{
	/// <summary>
	/// Base class for all tween related button scripts.
	/// </summary>
	[RequireComponent(typeof(UIExtendedButton))]
	public class UIButtonTween : MonoBehaviour
	{
		#region Private Fields

		/// <summary>
		/// Must be assigned in the inspector, because OnEnable and OnDisable dereference it without
		/// a null check.
		/// </summary>
		[SerializeField]
		private BBTargetedTween m_tween;

		private UIExtendedButton m_button;

		#endregion

		#region Properties

		protected UIExtendedButton Button
		{
			get { return m_button; }
			private set { m_button = value; }
		}

		#endregion

		#region Unity Callbacks

		private void Awake()
		{
			Button = GetComponent<UIExtendedButton>();
			UpdateConfig();
		}

		private void OnEnable()
		{
			EventDelegate.Add(m_button.onStateChange, OnStateChange);
			EventDelegate.Add(m_button.onVisualsUpdated, UpdateConfig);
			EventDelegate.Add(m_tween.onFinished, OnTweenFinished);
			UpdateConfig();
		}


		private void OnDisable()
		{
			EventDelegate.Remove(m_button.onStateChange, OnStateChange);
			EventDelegate.Remove(m_button.onVisualsUpdated, UpdateConfig);
			EventDelegate.Remove(m_tween.onFinished, OnTweenFinished);
		}

		#endregion

		#region Event Handling

		private void OnStateChange()
		{
			DoOnStateChanged();
		}

		private void OnTweenFinished()
		{
			// Make sure the button / its background sprite is it the correct colour.
			Button.UpdateVisuals();

			DoOnTweenFinished();
		}

		#endregion

		#region Protected Methods

		private void UpdateConfig()
		{
			DoUpdateConfig();
		}

		/// <summary>
		/// Uses an as-cast, so this returns null when the tween is not of type T.
		/// </summary>
		protected T GetTweenAs<T>() where T : BBTargetedTween
		{
			return m_tween as T;
		}

		#endregion

		#region Overridable Methods

		protected virtual void DoOnStateChanged()
		{
			if (Button.state == UIButtonColor.State.Pressed)
			{
				// Rewinding first means every press restarts the forward play from the start, even
				// if a reverse play was only partly done.
				m_tween.ResetToBeginning();
				m_tween.PlayForward();
			}
			else
			{
				m_tween.PlayReverse();
			}
		}

		protected virtual void DoOnTweenFinished()
		{
		}

		/// <summary>
		/// Looks up the config keyed by the button type cast to int. With no entry, the tween keeps
		/// its current duration.
		/// </summary>
		protected virtual void DoUpdateConfig()
		{
			UI.Utils.ButtonConfiguration btnConfig;
			if (UI.Utils.UIDataMapper.ButtonConfigurations.TryGetValue((int)Button.Type, out btnConfig))
			{
				m_tween.duration = btnConfig.TransitionDuration;
			}
		}

		#endregion
	}
}
