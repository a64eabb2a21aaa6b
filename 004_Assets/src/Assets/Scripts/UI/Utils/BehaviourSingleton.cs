/*
 * Lazily supplies the single instance of a MonoBehaviour subclass T: it finds one in the scene, or
 * else creates a GameObject carrying the component. Once an instance is destroyed outside the
 * editor, the quitting flag makes Instance warn and return null until Reset is called. Init runs
 * OnInit once per object. Purge runs OnPurge and destroys the GameObject immediately.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
	public abstract class BehaviourSingleton<T> : MonoBehaviour where T : BehaviourSingleton<T>
	{
		private static T m_instance;

		private static bool m_quitting;

		private static object m_lock = new object();

		private bool m_inited;

		public static bool IsInitialized
		{
			get
			{
				return !m_quitting && m_instance != null;
			}
		}

		public static T Instance
		{
			get
			{
				if (m_quitting)
				{
					Debug.LogWarning("Singleton Instance" + typeof(T) + " destroyed. No instance returned");
					return null;
				}
				T instance;
				lock (m_lock)
				{
					if (m_instance == null)
					{
						// Lookup and creation happen inside the lock, so concurrent first calls
						// share one result.
						m_instance = (T)Object.FindObjectOfType(typeof(T));
						if (m_instance == null)
						{
							GameObject gameObject = new GameObject("__singleton(" + typeof(T) + ")");
							m_instance = (T)gameObject.AddComponent(typeof(T));
						}
					}
					instance = m_instance;
				}
				return instance;
			}
		}

		public static void Reset()
		{
			m_quitting = false;
		}

		public void Init()
		{
			if (!m_inited)
			{
				m_inited = true;
				OnInit();
			}
		}

		public void Purge()
		{
			OnPurge();
			DestroyInstance();
		}

		private void DestroyInstance()
		{
			Object.DestroyImmediate(base.gameObject);
		}

		private void OnDestroy()
		{
			OnPurge();
			m_instance = null;
			// In the editor the flag stays clear, so a later Instance call finds or creates a
			// fresh object.
			if (!Application.isEditor)
			{
				m_quitting = true;
			}
		}

		protected virtual void OnInit()
		{
		}

		protected virtual void OnPurge()
		{
		}
	}
}
