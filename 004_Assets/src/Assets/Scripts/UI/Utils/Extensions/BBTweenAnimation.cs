using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.Utils.Extensions
{
	/// <summary>
	/// Plays one clip on a list of Animation components, one after the other by Delay, and tells
	/// its listeners when they begin and when all are done. Unless IgnoreParent is set, the nearest
	/// BBTweenAnimation above waits for this one: ReactivateParentAnimation lets it go on.
	/// </summary>
	public class BBTweenAnimation : MonoBehaviour
	{
		[SerializeField]
		private UnityEngine.Animation[] m_animations = new UnityEngine.Animation[0];
		[SerializeField]
		private string m_clip = string.Empty;
		[SerializeField]
		private float m_delay;
		[SerializeField]
		private bool m_ignoreParent;

		public List<EventDelegate> OnAnimationsBegin = new List<EventDelegate>();
		public List<EventDelegate> OnAnimationsCompleted = new List<EventDelegate>();

		private bool m_dontStart;
		private bool m_waitingForChild;

		public float Delay { get { return m_delay; } set { m_delay = value; } }
		public bool IgnoreParent { get { return m_ignoreParent; } set { m_ignoreParent = value; } }
		public float SpeedBoost { get; set; } = 1f;
		public bool IsAnimating { get; private set; }
		public bool IsFinishingAnimationInstantly { get; private set; }
		public bool IsDeactivating { get; private set; }

		public void SetAnimationList(UnityEngine.Animation[] _animations, string _clip)
		{
			m_animations = _animations ?? new UnityEngine.Animation[0];
			m_clip = _clip ?? string.Empty;
		}

		/// <summary>
		/// Called by an OnAnimationsBegin listener: this start plays nothing and completes at once.
		/// </summary>
		public void DontStartAnimation()
		{
			m_dontStart = true;
		}

		public void StartAnimation(bool _restart = false)
		{
			if (IsAnimating && !_restart)
			{
				return;
			}
			StopAllCoroutines();
			IsFinishingAnimationInstantly = false;
			IsDeactivating = false;
			m_dontStart = false;
			IsAnimating = true;
			EventDelegate.Execute(OnAnimationsBegin);
			StartCoroutine(co_Animate());
		}

		/// <summary>
		/// With _includeChildren, the animation lists below this one stop too.
		/// </summary>
		public void StopAnimationIfPlaying(bool _includeChildren = false)
		{
			if (_includeChildren)
			{
				foreach (BBTweenAnimation child in GetComponentsInChildren<BBTweenAnimation>(true))
				{
					if (child != this)
					{
						child.StopAnimationIfPlaying();
					}
				}
			}
			if (!IsAnimating)
			{
				return;
			}
			StopAllCoroutines();
			foreach (UnityEngine.Animation anim in m_animations)
			{
				if (anim != null) anim.Stop();
			}
			IsAnimating = false;
		}

		public void ReactivateParentAnimation()
		{
			BBTweenAnimation parent = Parent;
			if (parent != null)
			{
				parent.m_waitingForChild = false;
			}
		}

		private BBTweenAnimation Parent
		{
			get { return m_ignoreParent || transform.parent == null ? null : transform.parent.GetComponentInParent<BBTweenAnimation>(); }
		}

		private IEnumerator co_Animate()
		{
			BBTweenAnimation parent = Parent;
			if (parent != null)
			{
				parent.m_waitingForChild = true;
			}
			if (!m_dontStart)
			{
				for (int i = 0; i < m_animations.Length; ++i)
				{
					UnityEngine.Animation anim = m_animations[i];
					if (anim == null) continue;
					if (i > 0 && m_delay > 0f) yield return new WaitForSeconds(m_delay);
					string clip = string.IsNullOrEmpty(m_clip) && anim.clip != null ? anim.clip.name : m_clip;
					if (anim[clip] != null) anim[clip].speed = 1f / Mathf.Max(0.01f, SpeedBoost);
					anim.Play(clip);
				}
				while (System.Array.Exists(m_animations, _a => _a != null && _a.isPlaying))
				{
					yield return null;
				}
			}
			while (m_waitingForChild)
			{
				yield return null;
			}
			IsAnimating = false;
			EventDelegate.Execute(OnAnimationsCompleted);
		}

		/// <summary>
		/// Disabled while playing: the animation finishes at once and its listeners are told so.
		/// </summary>
		private void OnDisable()
		{
			if (!IsAnimating)
			{
				return;
			}
			StopAnimationIfPlaying();
			IsFinishingAnimationInstantly = true;
			IsDeactivating = true;
			EventDelegate.Execute(OnAnimationsCompleted);
		}
	}
}
