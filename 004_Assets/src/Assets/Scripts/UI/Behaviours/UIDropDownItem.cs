/*
 * One entry in a dropdown list: it shows a label and an icon, plays Select or DeSelect clips and
 * reports button clicks through OnClicked. UpdateItem copies a configuration into the visuals,
 * sets the icon tint colors and stretches the widget to an anchor target. Select records the state
 * and passes the clip to ChangeVisibleState. That method either samples the end pose at once or
 * plays the clip in a coroutine, which marks itself in m_currentClip while it runs.
 */
using System;
using System.Collections;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours
{
	using Animation = UnityEngine.Animation;
	public class UIDropDownItem : MonoBehaviour
	{
		private const string k_selectClipName = "Select";
		private const string k_deSelectClipName = "DeSelect";
		#region Fields

		[SerializeField]
		[CheckAssigned]
		private UISprite m_iconSprite;

		[SerializeField]
		[CheckAssigned]
		private UIExtendedLabel m_label;

		[SerializeField]
		[CheckAssigned]
		private UIExtendedButton m_button;

		[SerializeField]
		[CheckAssigned]
		private Animation m_animation;

		[SerializeField]
		[CheckAssigned]
		private BBTweenColor m_textTweenColor;

		[SerializeField]
		[CheckAssigned]
		private BBTweenColor m_iconTweenColor;

		[SerializeField]
		private UISprite m_disabledShadow;
		/// <summary>
		/// Name of the clip co_changeState is playing, or empty when none runs. OnDisable resets it
		/// because stopping the coroutine skips the coroutine's own reset.
		/// </summary>
		private string m_currentClip = string.Empty;

		private static readonly Color s_disabledColor = Color.white;
		/// <summary>
		/// Channel values are given as bytes out of 255.
		/// </summary>
		private static readonly Color s_enabledColor = new Color(6f / 0xff, 88f / 0xff, 102f / 0xff);

		private static readonly Color s_disabledIconColor = new Color(20f / 0xff, 20f / 0xff, 20f / 0xff);
		private static readonly Color s_enabledIconColor = Color.white;
		#endregion //Fields


		#region Events

		public event Action<UIDropDownItem> OnClicked;

		#endregion


		#region Properties

		public UIDropDownItemConfiguration Data
		{
			get;
			private set;
		}

		public bool Selected
		{
			get;
			private set;
		}

		public bool IsEnabled
		{
			get { return m_button.isEnabled; }
			set { m_button.isEnabled = value; }
		}

		public string Label
		{
			set { m_label.text = value; }
		}

		public string Icon
		{
			set
			{
				m_iconSprite.spriteName = value;
				m_iconSprite.MakePixelPerfect();
			}
		}
		#endregion

		public void UpdateItem(UIDropDownItemConfiguration _data, UIRect _anchorTarget)
		{
			// The disabled icon is used only when the item is disabled and a disabled icon name is
			// given; otherwise the normal icon shows.
			bool iconIsEnabled = _data.IsEnabled || _data.IconNameDisabled == null;

			Data = _data;
			Icon = iconIsEnabled ? _data.IconName : _data.IconNameDisabled;
			Label = _data.Label;
			IsEnabled = _data.IsEnabled;

			if(m_disabledShadow != null)
				m_disabledShadow.gameObject.SetActive(!_data.IsEnabled);

			if (_data.IconNameDisabled != null)
			{
				m_iconTweenColor.@from = s_enabledIconColor;
			}

			// With a disabled icon name, both tween ends are s_enabledIconColor, so the tint does
			// not change. Without one, the icon tweens from s_disabledColor to s_enabledColor.
			m_iconTweenColor.@from = Data.IconNameDisabled != null ? s_enabledIconColor : s_disabledColor;
			m_iconTweenColor.to = Data.IconNameDisabled != null ? s_enabledIconColor : s_enabledColor;
			m_iconTweenColor.ResetToBeginning();

			// Applied instantly so that a reused pooled object shows the configured state at once,
			// without playing a clip.
			Select(_data.Selected, true);

			UIWidget uiWidget = GetComponent<UIWidget>();
			// Left and right edges are anchored to the target's edges with no offset, so the item
			// spans the target's width.
			uiWidget.leftAnchor.Set(_anchorTarget.transform, 0, 0);
			uiWidget.rightAnchor.Set(_anchorTarget.transform, 1, 0);
		}
		#region Public Methods
		public void Select(bool _select, bool _instant, Action<UIDropDownItem, bool> _callback = null)
		{
			// A non-instant call for the state already held does nothing, and its callback is not
			// called; instant calls always reapply the pose.
			if (_select == Selected && !_instant)
				return;

			Selected = _select;

			ChangeVisibleState(_select ? k_selectClipName : k_deSelectClipName, _instant, _callback);
		}
		#endregion
		#region Implementation
		private void Awake()
		{
			Selected = false;

			m_textTweenColor.@from = s_disabledColor;
			m_textTweenColor.to = s_enabledColor;

			m_iconTweenColor.@from = s_disabledIconColor;
			m_iconTweenColor.to = s_enabledIconColor;

			m_textTweenColor.ResetToBeginning();
			m_iconTweenColor.ResetToBeginning();

			m_animation.SampleAnimation(0, string.Empty);
		}

		private void OnEnable()
		{
			// The button stays disabled until a configuration is set, and it is enabled only if
			// that configuration is enabled.
			m_button.isEnabled = (Data != null && Data.IsEnabled);
			EventDelegate.Add(m_button.onClick, OnButtonClicked);
		}

		private void OnDisable()
		{
			m_button.isEnabled = false;
			EventDelegate.Remove(m_button.onClick, OnButtonClicked);
			StopAllCoroutines();
			m_currentClip = string.Empty;
		}

		private void OnButtonClicked()
		{
			if (OnClicked != null)
			{
				OnClicked(this);
			}
		}

		private void ChangeVisibleState(string _clip, bool _instant, Action<UIDropDownItem, bool> _callback)
		{
			// Instant changes sample the clip at time 1, its end pose. Otherwise, if a clip is
			// still running, that clip is sampled at its start and no new clip is started; the new
			// clip is played only when nothing is running.
			if (_instant)
			{
				m_animation.SampleAnimation(1, _clip);
			}
			else if (!string.IsNullOrEmpty(m_currentClip))
			{
				m_animation.SampleAnimation(0, m_currentClip);
			}
			else
			{
				StartCoroutine(co_changeState(_clip));
			}

			// The callback is called right away with the new Selected value, before any started
			// clip has finished.
			if (_callback != null)
			{
				_callback.Invoke(this, Selected);
			}
		}

		private IEnumerator co_changeState(string _clip)
		{
			WaitForEndOfFrame wait = new WaitForEndOfFrame();
			m_currentClip = _clip;
			m_animation.Play(_clip);

			while (m_animation.IsPlaying(_clip))
			{
				yield return wait;
			}

			m_currentClip = string.Empty;
		}

		#endregion

		#region Editor

		[ContextMenu("Select")]
		private void DoSelect()
		{
			Select(true, true);
		}

		[ContextMenu("De Select")]
		private void DoDeSelect()
		{
			Select(false, true);
		}

		#endregion
	}
}
