using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
	public static class MonoBehaviourCoroutineExtensions
	{
		public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour _behaviour, IEnumerator _enumerator)
		{
			// Starts the enumerator as given and keeps Unity's handle in the holder.
			return new Coroutine<T>
			{
				coroutine = _behaviour.StartCoroutine(_enumerator)
			};
		}
	}
}
