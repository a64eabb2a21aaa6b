/*
 * Shows a list of selectable items that opens and closes with an animation clip, a height tween
 * and a rotating arrow. Initialize takes item objects from a pooled cache, fills them from the
 * configuration and subscribes to their clicks; Clear returns them to the pool, and OnItemRelease
 * unsubscribes each one. Open and Close start co_ChangeState, which plays the Open or Close clip
 * and turns the arrow from the tween's progress, while SetState jumps straight to the end pose.
 * Selection is tracked in m_selectedItems, either one item at a time or as toggles when
 * m_selectMultiple is set.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Interfaces;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

#endregion
namespace Assets.Scripts.UI.Behaviours
{
	using Animation = UnityEngine.Animation;
	public class UIDropDown : MonoBehaviour, IInitialized<UIDropDownConfiguration>
	{
		#region Fields

		/// <summary>
		/// Names of the clips on m_animation for the two directions, also used by SetState to
		/// sample the end pose.
		/// </summary>
		private const string k_openTrack = "Open";
		private const string k_closeTrack = "Close";

		[SerializeField]
		private UITable m_table;

		[SerializeField]
		private BBTweenHeight m_tweenHeight;

		[SerializeField]
		private UIScrollView m_scrollView;

		[SerializeField]
		private Animation m_animation;

		[SerializeField]
		private GameObject m_listItem;

		[SerializeField]
		private UIWidget m_bounds;

		[SerializeField]
		private bool m_selectMultiple;

		[SerializeField]
		private UISprite m_arrowSprite;

		/// <summary>
		/// Pool of list item objects parented under the table; created once by InitObjectPool.
		/// </summary>
		private GameObjectCache m_cache;
		/// <summary>
		/// True only while a clip is playing inside co_ChangeState; Open and Close ignore calls
		/// while it is set.
		/// </summary>
		private bool m_inTransition;

		/// <summary>
		/// Items currently selected; in single-select mode clicks leave at most the one last
		/// clicked here.
		/// </summary>
		private readonly BBList<UIDropDownItem> m_selectedItems = new BBList<UIDropDownItem>(6);
		private readonly BBList<UIDropDownItem> m_items = new BBList<UIDropDownItem>(6);
		#endregion
		#region Properties

		public UIDropDown.EState State
		{
			get;
			private set;
		}

		#endregion

		#region IInitialized Implementation
		
		/// <summary>
		/// Clears previous items before adding new ones, so calling this again replaces the list
		/// instead of appending to it.
		/// </summary>
		public void Initialize(UIDropDownConfiguration _data)
		{
			InitObjectPool();
			Clear();

			for (int i = 0; i < _data.Items.Count; i++)
			{
				GameObjectCache.GameObjectCacheEntry entry = m_cache.Dequeue();
				UIDropDownItem item = entry.Item.GetComponent<UIDropDownItem>();

				// Objects are named by their index padded to two digits; for example, 7 becomes 07
				// and 12 stays 12.
				entry.Item.name = string.Format("{0:00}", i);

				item.UpdateItem(_data.Items[i], m_bounds);
				// This handler is removed again in OnItemRelease when the object goes back to the
				// pool, so reused pooled items are not subscribed twice.
				item.OnClicked += OnItemClicked;

				m_items.Add(item);

				if (_data.Items[i].Selected)
				{
					m_selectedItems.Add(item);
				}
			}
			gameObject.SetActive(true);
			m_table.Reposition();
		}

		public void Clear()
		{
			m_selectedItems.Clear();
			m_items.Clear();

			// m_cache is null until InitObjectPool has run, so in that case only the lists are
			// cleared.
			if (m_cache != null)
			{
				m_cache.ReleaseAll(OnItemRelease);
			}
		}
		
		#endregion
		/// <summary>
		/// Jumps to the end of the Open or Close clip without animating. It stops any running
		/// transition, whose finish callback then never runs, samples the clip at time 1 and sets
		/// the arrow as at the end of the tween. When closed, the panel alpha is set to 0;
		/// co_ChangeState sets it back to 1.
		/// </summary>
		public void SetState(UIDropDown.EState _state)
		{
			//Stop inTransition
			m_inTransition = false;
            StopAllCoroutines();

			State = _state;

			SetupTween(State);

			string openState = State == EState.Opened ? k_openTrack : k_closeTrack;

			m_animation.SampleAnimation(1f, openState);
			OnTweening(1f);

			if (State == EState.Closed)
			{
				gameObject.GetComponent<UIPanel>().alpha = 0;
			}
		}

		/// <summary>
		/// Returns early when already open or while a clip is playing. The object is activated and
		/// item visuals are synced to m_selectedItems before the clip starts.
		/// </summary>
		public void Open(Action _finished = null, Action<float> _animationProgress = null)
		{
			if (State == EState.Opened)
			{
				return;
			}

			if(m_inTransition)
				return;

			State = EState.Opened;

			gameObject.SetActive(true);
			SetupTween(State);
			UpdateSelection();

			StartCoroutine(co_ChangeState(k_openTrack, _finished, OnTweening, _animationProgress));

			AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_whoosh_small);
		}

		public void Close(Action _finished = null, Action<float> _animationProgress = null)
		{
			if (State == EState.Closed)
			{
				return;
			}

			if(m_inTransition)
				return;

			State = EState.Closed;
			SetupTween(State);
			// The object is deactivated only after the Close clip ends; then item visuals are
			// synced and the caller's callback runs.
			StartCoroutine(co_ChangeState(k_closeTrack, () =>
			{
				gameObject.SetActive(false);
				UpdateSelection();
				if (_finished != null)
				{
					_finished();
				}
			}, OnTweening, _animationProgress));

			AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_whoosh_small);
		}

		/// <summary>
		/// Sets every item instantly to whether it is in m_selectedItems, without playing select
		/// clips.
		/// </summary>
		private void UpdateSelection()
		{
			for (int i = 0; i < m_items.Count; i++)
			{
				m_items[i].Select(m_selectedItems.Contains(m_items[i]), true);
			}
		}

		private void OnTweening(float _factor)
		{
			// Arrow angle in degrees: opening turns it from 0 to 180, and closing turns it from
			// 180 back to 0. For example, a factor of 0.25 gives 45 when opening and 135 when
			// closing.
			float angle = State == EState.Opened ? 180 * _factor : 180 - (180 * _factor);

			if (m_arrowSprite != null && m_arrowSprite.transform != null)
			{
				m_arrowSprite.transform.eulerAngles = new Vector3(0, 0, angle);
			}
		}

		private void Awake()
		{
			InitObjectPool();
			// Every instance starts closed and hidden, at the end of the Close clip.
			SetState(EState.Closed);
		}
		private void OnDisable()
		{
			// Disabling snaps to the closed state, so a dropdown turned off mid-transition comes
			// back closed.
			SetState(EState.Closed);
		}

		private void OnDestroy()
		{
			// Items are released first so their click handlers are removed before the pool is
			// destroyed.
			if (m_cache != null)
			{
				m_cache.ReleaseAll(OnItemRelease);
				m_cache.Destroy();
			}
		}

		private Vector2 GetSize()
		{
			UIPanel panel = GetComponent<UIPanel>();
			Vector2 size = panel.GetViewSize();
			// Width is zeroed, so x holds the collapsed size and y holds the panel's view height
			// for SetupTween.
			size.x = 0;

			return size;
		}

		private void InitObjectPool()
		{
			if (m_cache != null)
			{
				return;
			}

			m_cache = new GameObjectCache(m_listItem, m_table.transform);
			m_cache.Reserve(6);
		}

		private void SetupTween(EState _toState)
		{
			// Opening tweens the height from 0 to the view height, and closing tweens it from the
			// view height to 0; a view 300 high gives 0 to 300 when opening.
			Vector2 size = GetSize();

			switch (_toState)
			{
				case EState.Opened:
					m_tweenHeight.@from = (int)size.x;
					m_tweenHeight.to = (int)size.y;
					break;
				case EState.Closed:
					m_tweenHeight.@from = (int)size.y;
					m_tweenHeight.to = (int)size.x;
					break;
				default:
					throw new ArgumentOutOfRangeException("_toState");
			}
		}

		private void OnItemRelease(GameObject _obj)
		{
			UIDropDownItem data = _obj.GetComponent<UIDropDownItem>();
			data.OnClicked -= OnItemClicked;
		}

		private void OnItemClicked(UIDropDownItem _sender)
		{
			if (m_selectMultiple)
			{
				UpdateItemSelectionMultiple(_sender);
			}
			else
			{
				UpdateItemSelectionSingle(_sender);
			}
		}

		private void UpdateItemSelectionSingle(UIDropDownItem _item)
		{
			// The previously selected item, if any, is taken off the list and deselected. Clicking
			// the item that is already selected therefore deselects and reselects it, firing
			// OnSelectionChange with false and then true.
			UIDropDownItem item = m_selectedItems.Pop();

			if (item != null)
			{
				UIDropDownItemConfiguration data = item.Data;
				SelectItem(item, data, false);
			}

			m_selectedItems.Add(_item);
			UIDropDownItemConfiguration updatedDate = _item.Data;
			SelectItem(_item, updatedDate, true);
		}

		private void SelectItem(UIDropDownItem _item, UIDropDownItemConfiguration _data, bool _select)
		{
			// OnSelectionChange fires before the visual change; OnStateChangedFinished is handed
			// to the item's Select as its callback.
			if (_data.OnSelectionChange != null)
			{
				_data.OnSelectionChange(_select, _data);
			}

			_item.Select(_select, false, (_downItem, _selected) =>
			{
				if (_data.OnStateChangedFinished != null)
				{
					_data.OnStateChangedFinished(_selected, _data);
				}
			});

			AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_menu_global_navigate);
		}

		private void UpdateItemSelectionMultiple(UIDropDownItem _item)
		{
			UIDropDownItemConfiguration data = _item.Data;

			if (data == null)
				return;

			// Toggles list membership, but calls SelectItem only when the item's shown state
			// differs from the new one.
			if (m_selectedItems.Remove(_item)) // We are removing it from selected (because it was selected)
			{
				if (_item.Selected)
				{
					SelectItem(_item, data, false);
				}
			}
			else // We are selecting if was unselected
			{
				if (_item.Selected == false)
				{
					m_selectedItems.Add(_item);
					SelectItem(_item, data, true);
				}
			}
		}

		private IEnumerator co_ChangeState(string _clip, Action _finished = null, Action<float> _tweenProgress = null, Action<float> _animationProgress = null)
		{
			WaitForEndOfFrame wait = new WaitForEndOfFrame();
			// The clip is sampled at its first frame, and two end-of-frame waits pass before the
			// panel is made visible, so it appears already in the clip's start pose.
			m_animation.SampleAnimation(0f, _clip);

			yield return wait;
			yield return wait;

			gameObject.GetComponent<UIPanel>().alpha = 1;

			bool tweenPlaying = true;
			// Registered as a one-shot handler. Once the tween finishes, progress is reported as 1
			// and is no longer read from tweenFactor.
			EventDelegate.Add(m_tweenHeight.onFinished, () =>
			{
				tweenPlaying = false;
				if (_tweenProgress != null)
				{
					_tweenProgress(1);
				}
			}, true);

			m_inTransition = true;
			m_animation.Play(_clip);
			
			// Progress callbacks run once per frame for as long as the clip plays; the animation,
			// not the height tween, decides when the transition ends.
			while (m_animation.IsPlaying(_clip))
			{
				if (tweenPlaying && _tweenProgress != null)
					_tweenProgress(m_tweenHeight.tweenFactor);

				if (_animationProgress != null)
					_animationProgress(m_animation[_clip].normalizedTime);

				yield return wait;
			}
			m_inTransition = false;

			if (_finished != null)
			{
				_finished();
			}
		}
		public void Toggle()
		{
			switch (State)
			{
				case EState.Opened:
					Close();
					break;
				case EState.Closed:
					Open();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
		#region Enums

		public enum EState
		{
			Opened,
			Closed
		}

		#endregion
	}
}
