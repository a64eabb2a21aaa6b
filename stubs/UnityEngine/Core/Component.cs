// Part of the Unity engine stand-in: Component, Behaviour and MonoBehaviour (messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool awoken;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.transform;
		public override string name { get => m_GameObject?.name; set { if (m_GameObject != null) m_GameObject.name = value; } }
		/// <summary>
		/// Any string is taken or compared as a tag here, unlike Unity, which rejects a tag not
		/// defined in its tag list.
		/// </summary>
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
		public bool CompareTag(string t) => m_GameObject.tag == t;

		/// <summary>Called when the object becomes active in the hierarchy (or the component is added to an active one).</summary>
		internal virtual void Activate() => awoken = true;
		internal virtual void Deactivate() { }

		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public Component GetComponent(string type) => m_GameObject.GetComponent(type);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public void GetComponents<T>(List<T> results) => m_GameObject.GetComponents(results);
		public Component GetComponentInChildren(Type t) => m_GameObject.GetComponentInChildren(t);
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => m_GameObject.GetComponentsInChildren(t, includeInactive);
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => m_GameObject.GetComponentsInChildren(includeInactive, results);
		public void GetComponentsInChildren<T>(List<T> results) => m_GameObject.GetComponentsInChildren(results);
		public Component GetComponentInParent(Type t) => m_GameObject.GetComponentInParent(t);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentsInParent<T>(includeInactive);

		public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName) => m_GameObject.BroadcastMessage(methodName);
		public void BroadcastMessage(string methodName, object parameter) => m_GameObject.BroadcastMessage(methodName, parameter);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, parameter, options);
	}

	public partial class Behaviour : Component
	{
		bool m_Enabled = true;
		/// <summary>True between OnEnable and OnDisable.</summary>
		internal bool live;

		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_GameObject == null || !m_GameObject.activeCache || !awoken) return;
				live = value;
				OnEnabledChanged(value);
			}
		}
		public bool isActiveAndEnabled => live;
		internal void SetEnabledQuiet(bool value) => m_Enabled = value;

		internal override void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				OnAwake();
				if (destroyed || !m_GameObject.activeCache) return;
			}
			if (m_Enabled && !live) { live = true; OnEnabledChanged(true); }
		}
		internal override void Deactivate()
		{
			if (live) { live = false; OnEnabledChanged(false); }
		}
		internal virtual void OnAwake() { }
		internal virtual void OnEnabledChanged(bool on) { }
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override void OnAwake() => Messages.Send(this, "Awake");
		internal override void OnEnabledChanged(bool on) => Messages.Send(this, on ? "OnEnable" : "OnDisable");
		internal override void Deactivate()
		{
			base.Deactivate();
			StopAllCoroutines();
		}

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (m_GameObject == null || !m_GameObject.activeCache)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineHost.StartCoroutine(this, routine, null);
		}
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
			return m_GameObject.activeCache ? EngineHost.StartCoroutine(this, e, methodName) : StartCoroutine(e);
		}
		public void StopCoroutine(IEnumerator routine) => EngineHost.StopCoroutines(this, c => c.routine == routine);
		public void StopCoroutine(Coroutine routine) => EngineHost.StopCoroutines(this, c => c == routine);
		public void StopCoroutine(string methodName) => EngineHost.StopCoroutines(this, c => c.methodName == methodName);
		public void StopAllCoroutines() => EngineHost.StopCoroutines(this, c => true);

		public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.target, this));
		public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.target, this) && i.method == methodName);
	}
}
