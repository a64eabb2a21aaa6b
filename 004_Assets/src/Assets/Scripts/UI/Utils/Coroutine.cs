/*
 * Wraps an enumerator so that a Unity coroutine can hand back a value. Yielded objects pass
 * through to Unity until one whose runtime type is exactly T appears; that object is stored and
 * ends the run. An exception from MoveNext is stored and rethrown when value is read. Before the
 * run ends, value returns default(T).
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
	public class Coroutine<T>
	{
		private T m_result;

		private Exception m_exception;

		public Coroutine coroutine
		{
			get;
			set;
		}

		public T value
		{
			get
			{
				if (m_exception != null)
				{
					throw m_exception;
				}
				return m_result;
			}
		}

		public IEnumerator WrappedEnumerator(IEnumerator _wrapped)
		{
			while (true)
			{
				try
				{
					if (!_wrapped.MoveNext())
					{
						break;
					}
				}
				catch (Exception exception)
				{
					m_exception = exception;
					break;
				}
				object wrapped = _wrapped.Current;
				// Only an exact type match counts; subclasses of T and nulls are yielded on to
				// Unity.
				if (wrapped != null && wrapped.GetType() == typeof(T))
				{
					m_result = (T)wrapped;
					yield break;
				}
				yield return wrapped;
			}
		}
	}
}
