using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
	public static class MonoBehaviourCoroutineExtensions
	{
		public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour _behaviour, IEnumerator _enumerator)
		{
			// Starts the enumerator wrapped, so the holder catches its result, and keeps Unity's
			// handle in the holder.
			Coroutine<T> result = new Coroutine<T>();
			result.coroutine = _behaviour.StartCoroutine(result.WrappedEnumerator(_enumerator));
			return result;
		}
	}
}
