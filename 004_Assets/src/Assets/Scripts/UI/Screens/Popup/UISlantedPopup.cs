/*
 * Slides a popup panel in from the left or right screen edge and back out, sizing it to its header
 * and description text. The text setters widen the label step by step until the text fits, move
 * the extra width onto the container, then recompute the off-screen and on-screen positions that
 * feed the position tween. MoveIn and MoveOut set State before playing the tween, and the shared
 * tween-finished handler reads State to decide which event to raise and whether to reveal the
 * button. A move-in requested while a loading or download screen is showing is retried every frame
 * from Update.
 */
using SolraDor.Utils;
using System;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Development;
using SolraDor;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.Popup
{
	public class UISlantedPopup : MonoBehaviour
	{
		public enum ESide
		{
			Left,
			Right
		}

		public enum EState
		{
			OnScreen,
			OffScreen
		}

		public delegate void SlantedPopupEventDelegate(UISlantedPopup _popup);

		public delegate bool SlantedPopupEventDelegateWithResult(UISlantedPopup _popup);

		private static int s_maxNumberOfLines = 7;

		/// <summary>
		/// Indexed by the description line count minus one, clamped in UpdateSize, so the seven
		/// entries cover one to seven lines and any longer text reuses the last entry.
		/// </summary>
		private static readonly int[] s_rightAnchorOffsets = new int[]
		{
			74,
			88,
			104,
			124,
			138,
			157,
			175
		};

		[SerializeField]
		private UIExtendedLabel m_Header;

		[SerializeField]
		private UIExtendedLabel m_Text;

		[SerializeField]
		private ESide m_Side;

		[SerializeField]
		private UIWidget m_Bottom;

		[SerializeField]
		private UIButtonProxy m_Button;

		[SerializeField]
		private UIWidget m_Container;

		[SerializeField]
		private int m_WidthIncrement;

		[SerializeField]
		private int m_MaxWidthIncrementSteps;

		[SerializeField]
		private GameObject m_background;

		[SerializeField]
		private UIPanel m_backgroundContainer;

		[SerializeField]
		private BBTweenPosition m_Tween;

		/// <summary>
		/// Starts true so Update does nothing until MoveIn finds an overlay screen still showing;
		/// it then stays false until MoveIn succeeds or an instant move or MoveOut resets it.
		/// </summary>
		private bool m_isOverlayScreenHiden = true;

		private BBTweenAlpha m_buttonTween;

		private Vector3 m_offScreenPosition;

		private Vector3 m_onScreenPosition;

		private int m_textLineCount;

		private DynamicSwipe m_swipeFx;

		/// <summary>
		/// Set by SetButtonText and consumed by the next tween finish or by MoveInInstant, so a
		/// button label must be set before each move-in for the button to appear.
		/// </summary>
		private bool m_showButtonAfterMoveIn;

		private UISprite m_backgroundSprite;

		public EState State { get; private set; }

		public event SlantedPopupEventDelegate OnMoveInFinished;

		public event SlantedPopupEventDelegate OnMoveOutFinished;

		public event SlantedPopupEventDelegateWithResult OnPopupDismissed;

		private void Awake()
		{
			State = EState.OffScreen;
			m_buttonTween = m_Button.GetComponent<BBTweenAlpha>();
			m_swipeFx = m_background.GetComponent<DynamicSwipe>();
			m_backgroundSprite = m_background.GetComponent<UISprite>();
			EventDelegate.Add(m_Tween.onFinished, OnTweenFinished);
			// Both positions start at the scene position; UpdateSize replaces only their x.
			Vector3 localPosition = base.transform.localPosition;
			m_offScreenPosition = localPosition;
			m_onScreenPosition = localPosition;
			EventDelegate.Add(m_Button.onClick, OnClick);
			m_Bottom.gameObject.SetActive(Main.Instance.SceneLoader.InAnimus);
			m_backgroundSprite.atlas = Singleton<UIScreenManager>.Instance.GetAtlasByType(Main.Instance.SceneLoader.InAnimus ? UIScreenManager.EAtlasType.Animus : UIScreenManager.EAtlasType.UI);
		}

		public void SetHeaderTextLocalized(StringId _locaId)
		{
			// Skipped when the key is unchanged, so repeated calls don't rerun the widening pass,
			// which grows the container each time it adds width.
			if (m_Header.LocalizationKey != _locaId)
			{
				m_Header.LocalizationKey = _locaId;
				OnUpdateText(m_Header, LocalizationManager.Instance.Get(_locaId));
				UpdateSize();
			}
		}

		public void SetHeaderText(string _text)
		{
			if (m_Header.text != _text)
			{
				m_Header.text = _text;
				OnUpdateText(m_Header, _text);
				UpdateSize();
			}
		}

		public void SetDescriptionTextLocalized(StringId _locaId)
		{
			if (m_Text.LocalizationKey != _locaId)
			{
				m_Text.LocalizationKey = _locaId;
				// Only the description's line count is stored; UpdateSize picks the bottom anchor
				// offset from it and never from the header.
				m_textLineCount = OnUpdateText(m_Text, LocalizationManager.Instance.Get(_locaId));
				UpdateSize();
			}
		}

		public void SetDescriptionText(string _text)
		{
			if (m_Text.text != _text)
			{
				m_Text.text = _text;
				m_textLineCount = OnUpdateText(m_Text, _text);
				UpdateSize();
			}
		}

		public void SetButtonText(string _text)
		{
			if (_text != null)
			{
				m_Button.Button.SetLabel(_text);
			}
			// A null label only clears the flag; the button keeps its previous label.
			m_showButtonAfterMoveIn = _text != null;
		}

		public void MoveIn()
		{
			m_isOverlayScreenHiden = UILoadingScreen.Instance.IsHidden && UIDownloadScreen.Instance.IsHidden;
			if (m_isOverlayScreenHiden)
			{
				State = EState.OnScreen;
				AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_whoosh_small);
				// Rewinding first makes the slide start from off screen even if a previous move
				// was interrupted.
				m_Tween.SetTweenToBeginning();
				m_Tween.PlayForward();
			}
		}

		public void MoveInInstant()
		{
			State = EState.OnScreen;
			m_isOverlayScreenHiden = true;
			// This method itself raises no OnMoveInFinished event and plays no swipe effect.
			m_Tween.SetTweenToEnd();
			if (m_showButtonAfterMoveIn)
			{
				m_Button.gameObject.SetActive(true);
				m_showButtonAfterMoveIn = false;
				m_buttonTween.StartTweenPlayForward();
			}
		}

		public void MoveOut()
		{
			State = EState.OffScreen;
			m_isOverlayScreenHiden = true;
			// Snapping to the end first makes the reverse play run the full way from on screen to
			// off screen.
			m_Tween.SetTweenToEnd();
			m_Tween.PlayReverse();
		}

		public void MoveOutInstant()
		{
			State = EState.OffScreen;
			m_isOverlayScreenHiden = true;
			m_Tween.SetTweenToBeginning();
			m_Button.gameObject.SetActive(false);
		}

		public void SetCallback(SlantedPopupEventDelegateWithResult _callback)
		{
			// Assignment replaces any handlers already subscribed to OnPopupDismissed.
			OnPopupDismissed = _callback;
		}

		/// <summary>
		/// Wraps the text at the label width, adding m_WidthIncrement per pass while NGUI reports
		/// it too large, for at most m_MaxWidthIncrementSteps widenings. E.g. increment 20, max 3,
		/// and text that fits only on the third wrap: two widenings, so addedWidth is 40. The label
		/// is then shrunk back by 40 and the container gains the 40 instead. Returns NGUI's wrapped
		/// line count.
		/// </summary>
		private int OnUpdateText(UIExtendedLabel _label, string _newValue)
		{
			string _newText = string.Empty;
			bool widen = true;
			int steps = 0;
			int addedWidth = 0;
			do
			{
				_label.ProcessText();
				_label.Wrap(_newValue, out _newText);
				widen = NGUIText.textTooLarge && steps < m_MaxWidthIncrementSteps;
				steps++;
				if (widen)
				{
					_label.width += m_WidthIncrement;
					addedWidth += m_WidthIncrement;
				}
			}
			while (widen);
			_label.width -= addedWidth;
			m_Container.width += addedWidth;
			_label.ForceUpdate(true);
			// Applies only when the background panel's bottom is anchored to this label: the
			// offset is -34 by default and becomes 0 when the label is taller than its line count
			// times its font size.
			if (m_backgroundContainer.bottomAnchor.target == _label.transform)
			{
				m_backgroundContainer.bottomAnchor.absolute = -34;
				int linesHeight = _label.fontSize * NGUIText.wrapTextLineCount;
				if (_label.height > linesHeight)
				{
					m_backgroundContainer.bottomAnchor.absolute = 0;
				}
				m_backgroundContainer.ForceUpdate(true);
			}
			return NGUIText.wrapTextLineCount;
		}

		private void Update()
		{
			// Retries a blocked MoveIn every frame; it stops once MoveIn finds both overlays
			// hidden.
			if (!m_isOverlayScreenHiden)
			{
				MoveIn();
			}
		}

		private void UpdateSize()
		{
			// E.g. 0 lines gives index 0, and 10 lines gives index 6.
			int lineIndex = MathHelper.Clamp(m_textLineCount - 1, 0, s_maxNumberOfLines - 1);
			if (m_Side == ESide.Left)
			{
				m_Bottom.rightAnchor.absolute = -s_rightAnchorOffsets[lineIndex];
			}
			else
			{
				m_Bottom.leftAnchor.absolute = s_rightAnchorOffsets[lineIndex];
			}
			float offscreenPositionX = UIUtil.GetOffscreenPositionX(m_Container, m_Container.width, (m_Side != ESide.Left) ? UIUtil.ESide.Right : UIUtil.ESide.Left);
			m_offScreenPosition.x = offscreenPositionX;
			// The on-screen x lies one container width inward from the off-screen x: rightwards
			// for the left side and leftwards for the right side.
			m_onScreenPosition.x = m_offScreenPosition.x + m_Container.width * (float)((m_Side != ESide.Left) ? (-1) : 1);
			if (m_Side == ESide.Left)
			{
				// Rounding outward keeps both ends on whole units, and the on-screen target is
				// pulled 5 units back toward its edge. E.g. left side, off-screen -300.4 and width
				// 250 give from -301 and to floor(-55.4) = -56.
				m_offScreenPosition.x = (float)Math.Floor(m_offScreenPosition.x);
				m_onScreenPosition.x = (float)Math.Floor(m_onScreenPosition.x - 5f);
			}
			else
			{
				m_offScreenPosition.x = (float)Math.Ceiling(m_offScreenPosition.x);
				m_onScreenPosition.x = (float)Math.Ceiling(m_onScreenPosition.x + 5f);
			}
			m_Tween.from = m_offScreenPosition;
			m_Tween.to = m_onScreenPosition;
			// Rewinds the tween onto the newly computed endpoints.
			m_Tween.SetTweenToBeginning();
		}

		private void OnTweenFinished()
		{
			// State was set by the move call that started the tween, so it tells a move-in finish
			// from a move-out finish.
			if (State == EState.OnScreen)
			{
				if (this.OnMoveInFinished != null)
				{
					this.OnMoveInFinished(this);
				}
				PlayFx();
				if (m_showButtonAfterMoveIn)
				{
					m_Button.gameObject.SetActive(true);
					m_buttonTween.StartTweenPlayForward();
				}
			}
			else if (State == EState.OffScreen)
			{
				if (this.OnMoveOutFinished != null)
				{
					this.OnMoveOutFinished(this);
				}
				m_Button.gameObject.SetActive(false);
			}
			// Cleared on either finish, so a later move-in shows the button only if a label is set
			// again.
			m_showButtonAfterMoveIn = false;
		}

		private void PlayFx()
		{
			AudioManager.Instance.Play(SolraDor.Utils.Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_flash);
			// The swipe is sized from the background panel's clip region width (z) and height (w),
			// and is told whether the popup sits on the right side.
			m_swipeFx.Initialize(m_Side == ESide.Right, (int)m_backgroundContainer.baseClipRegion.z, (int)m_backgroundContainer.baseClipRegion.w);
			m_swipeFx.Animate();
		}

		private void OnClick()
		{
			// A dismissal handler that returns true is dropped, so later clicks do nothing; one
			// that returns false stays for the next click.
			if (this.OnPopupDismissed != null && this.OnPopupDismissed(this))
			{
				this.OnPopupDismissed = null;
			}
		}
	}
}
