/*
 * Binds one event entry's widgets to its controller. Callers push header and description text,
 * progress fraction and text, lock and checkbox visibility, and whether the item is in its claim
 * state. The claim button's clicks are routed to the controller. Unity's Awake and Destroy,
 * through the base class hooks, subscribe and unsubscribe the click handler and the widget resize
 * handler. A resize of the item's own widget makes the progress bar redraw.
 */
using Assets.Scripts.UI.MVC.Controllers.Events;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Events
{
	public class UIEventItemViewPresenter : UIViewPresenterBase
	{
		#region Unity Members

		[SerializeField][CheckAssigned]
		private UIExtendedLabel m_headerLabel;

		[SerializeField][CheckAssigned]
		private UIExtendedLabel m_descriptionLabel;

		[SerializeField][CheckAssigned]
		private UIExtendedLabel m_progressText;

		[SerializeField]
		[CheckAssigned]
		private UIProgressBar m_eventProgress;

		[SerializeField]
		[CheckAssigned]
		private UISprite m_awardProgressThumb;

		[SerializeField]
		[CheckAssigned]
		private UISprite m_lockIcon;

		[SerializeField]
		[CheckAssigned]
		private UISprite m_lockBackground;

		[SerializeField]
		[CheckAssigned]
		private UISprite m_checkBoxFrame;

		[SerializeField]
		[CheckAssigned]
		private UISprite m_checkBoxMarker;

		[SerializeField]
		[CheckAssigned]
		private UIWidget m_centerWidget;

		[SerializeField]
		[CheckAssigned]
		private UIAlignmentBox m_rewardAlignmentBox;

		[SerializeField]
		[CheckAssigned]
		private UITweenedScreenComponent m_tweenComponent;

		[SerializeField][CheckAssigned]
		private UIButtonProxy m_claimButton;

		[SerializeField]
		[CheckAssigned]
		private UIEventItemController m_controller;

		#endregion

		/// <summary>
		/// Widget on this same GameObject, found in OnAwakeUnity. It is kept so that OnDestroyUnity
		/// can detach the onChange handler it attached.
		/// </summary>
		private UIWidget m_viewWidget;

		public UIButtonProxy ClaimButton { get { return m_claimButton; } }

		public UIWidget CenterWidget { get { return m_centerWidget; } }

		public string HeaderLabel { set { m_headerLabel.text = value; } }

		public string HeaderDescription { set { m_descriptionLabel.text = value; } }

		public float EventProgress
		{
			set
			{
				// Writing 1 first means the final write differs from the stored value unless value
				// is itself 1, so a setter that skips unchanged values still reacts. ForceUpdate
				// then redraws the bar either way.
				m_eventProgress.value = 1;
				m_eventProgress.value = value;
				m_eventProgress.ForceUpdate();
			}
		}

		public string EventProgressText
		{
			set
			{
				m_progressText.text = value;
			}
		}

		/// <summary>
		/// Visibility is carried by alpha rather than by the active flag, so the thumb stays active
		/// and keeps its layout. Any alpha above zero reads as shown.
		/// </summary>
		public bool ShowProgressThumb
		{
			get
			{
				return m_awardProgressThumb.alpha > 0;
			}
			set
			{
				m_awardProgressThumb.alpha = value ? 1 : 0;
			}
		}

		public bool ShowLockIcon
		{
			get
			{
				return m_lockIcon.gameObject.activeSelf;
			}
			set
			{
				m_lockIcon.gameObject.SetActive(value);
			}
		}

		public bool ShowLockBackground
		{
			get
			{
				return m_lockBackground.gameObject.activeSelf;
			}
			set
			{
				m_lockBackground.gameObject.SetActive(value);
			}
		}

		public bool ShowCheckBoxFrame
		{
			get
			{
				return m_checkBoxFrame.gameObject.activeSelf;
			}
			set
			{
				m_checkBoxFrame.gameObject.SetActive(value);
			}
		}

		/// <summary>
		/// Same pattern as the other Show properties: get and set both work on the marker
		/// GameObject's own active flag.
		/// </summary>
		public bool ShowChekBoxMarker
		{
			get
			{
				return m_checkBoxMarker.gameObject.activeSelf;
			}
			set
			{
				m_checkBoxMarker.gameObject.SetActive(value);
			}
		}

		public bool IsClaimButtonEnabled
		{
			set
			{
				m_claimButton.Button.isEnabled = value;
			}
		}

		/// <summary>
		/// Claim state and progress state are mutually exclusive. True shows the claim button and
		/// hides both the progress bar's parent object and the description. False does the reverse.
		/// Because the whole parent is toggled, anything else under that parent goes with it.
		/// </summary>
		public void ChangeViewState(bool _showClaimState)
		{
			m_claimButton.gameObject.SetActive(_showClaimState);
			m_eventProgress.transform.parent.gameObject.SetActive(!_showClaimState);
			m_descriptionLabel.gameObject.SetActive(!_showClaimState);
		}

		public void SetTweenToBeginning()
		{
			// With no tweener assigned, nothing happens. Otherwise the tweener is disabled so it
			// stops advancing, its factor is pinned to 0, and Sample applies that pose immediately
			// instead of waiting for a later update.
			if (m_tweenComponent.Tweener != null)
			{
				m_tweenComponent.Tweener.enabled = false;
				m_tweenComponent.Tweener.tweenFactor = 0;
				m_tweenComponent.Tweener.Sample(m_tweenComponent.Tweener.tweenFactor, false);
			}
		}		
		
		public void SetTweenToEnd()
		{
			// Mirror of SetTweenToBeginning with factor 1, so the component snaps to its final
			// tweened pose.
			if (m_tweenComponent.Tweener != null)
			{
				m_tweenComponent.Tweener.enabled = false;
				m_tweenComponent.Tweener.tweenFactor = 1;
				m_tweenComponent.Tweener.Sample(m_tweenComponent.Tweener.tweenFactor, false);
			}
		}



		public void AlignRewardContainer()
		{
			// Only flags the alignment box. The actual reposition happens when the box processes
			// RepositionNow.
			m_rewardAlignmentBox.RepositionNow = true;
		}

		#region Unity Overrides

		/// <summary>
		/// The base hook is called first. The claim handler is added after the button flag is set,
		/// and the resize handler expects a UIWidget on this GameObject.
		/// </summary>
		protected override void OnAwakeUnity()
		{
			base.OnAwakeUnity();
			m_claimButton.AllowDisabledClick = true;
			m_eventProgress.ForceUpdate();

			m_viewWidget = GetComponent<UIWidget>();
			m_viewWidget.onChange += OnDimentionChange;

			EventDelegate.Add(m_claimButton.onClick, OnClaimClicked);
		}

		protected override void OnDestroyUnity()
		{
			base.OnDestroyUnity();
			// Unity's overloaded null test is also false for components already destroyed during
			// teardown, so each detach is skipped in that case.
			if(m_claimButton != null)
			{
				EventDelegate.Remove(m_claimButton.onClick, OnClaimClicked);
			}

			if(m_viewWidget != null)
			{
				m_viewWidget.onChange -= OnDimentionChange;
			}
			m_viewWidget = null;
		}

		#endregion

		#region Events

		private void OnClaimClicked()
		{
			// Clicks that arrive before the controller reports IsInitialized are dropped rather
			// than queued.
			if (m_controller.IsInitialized)
			{
				m_controller.OnClaimClick();
			}
		}

		private void OnDimentionChange()
		{
			m_eventProgress.ForceUpdate();
		}

		#endregion
	}
}
