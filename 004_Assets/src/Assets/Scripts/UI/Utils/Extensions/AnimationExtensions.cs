/*
 * Extension methods on legacy Animation components that pose every AnimationState (or one named
 * state) at a fraction of its length, rescale playback speed, play the first clip or remove all
 * clips.
 */
using System.Collections.Generic;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Utils.Extensions
{
	using Animation = UnityEngine.Animation;
	public static class AnimationExtensions
	{
		/// <summary>
		/// An empty _stateName matches every state. Each matching state is frozen at the clamped
		/// normalized time with full weight and sampled, then disabled and restored to its old
		/// speed, so it is not left playing.
		/// </summary>
		public static void SampleAnimation(this Animation _animation, float _factor01, string _stateName = "")
		{
			_factor01 = Mathf.Clamp01(_factor01);
			foreach (AnimationState item in _animation)
			{
				AnimationState animationState = item;
				if (string.IsNullOrEmpty(_stateName) || _stateName == animationState.name)
				{
					float speed = animationState.speed;
					animationState.speed = 0f;
					animationState.normalizedTime = _factor01;
					animationState.weight = 1f;
					animationState.enabled = true;
					_animation.Sample();
					animationState.enabled = false;
					animationState.speed = speed;
				}
			}
		}

		/// <summary>
		/// Speed is 1 divided by the boost, then divided by the Timer time scale when one is
		/// available and positive. Example: boost 2 and time scale 0.5 give 0.5 / 0.5 = 1.
		/// </summary>
		public static void UpdateAnimationSpeed(this Animation _animation, float _speedBoost = 1f)
		{
			foreach (AnimationState item in _animation)
			{
				AnimationState animationState = item;
				animationState.speed = 1f / _speedBoost;
				if (Singleton<Timer>.IsAvailable && Singleton<Timer>.Instance.timeScale > 0f)
				{
					animationState.speed = animationState.speed / Singleton<Timer>.Instance.timeScale;
				}
			}
		}

		/// <summary>
		/// Plays only the first enumerated state; an Animation with no states does nothing.
		/// </summary>
		public static void PlayFirstClip(this Animation _animation)
		{
			foreach (AnimationState item in _animation)
			{
				AnimationState animationState = item;
				_animation.Play(animationState.name);
				break;
			}
		}

		public static void RemoveAnimationClip(this Animation _animation)
		{
			// Names are collected first so that clips are not removed while the Animation itself
			// is being enumerated.
			List<string> names = new List<string>();
			foreach (AnimationState item in _animation)
			{
				AnimationState animationState = item;
				names.Add(animationState.name);
			}
			foreach (string name in names)
			{
				_animation.RemoveClip(name);
			}
		}
	}
}
