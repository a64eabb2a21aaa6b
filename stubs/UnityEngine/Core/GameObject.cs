// Part of the Unity engine stand-in: GameObject, a named node holding a Transform and components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true, activeCache, keepOnLoad;
		/// <summary>An asset (a loaded prefab) is out of the scene: no messages, not found; Instantiate copies it in.</summary>
		internal bool isAsset;
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			m_Transform = new Transform();
			Attach(m_Transform);
			if (!asset) { EngineHost.Register(this); activeCache = true; }
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when a tag not in its tag list
		/// is set.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool isStatic { get; set; }
		public bool activeSelf => activeSelfFlag;
		public bool activeInHierarchy => activeCache;
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			RefreshActive();
		}

		/// <summary>Brings activeInHierarchy up to date below this object, sending Awake/OnEnable or OnDisable.</summary>
		internal void RefreshActive()
		{
			if (isAsset || destroyed) return;
			var p = m_Transform.parent;
			bool now = activeSelfFlag && (p == null || p.gameObject.activeCache);
			if (now == activeCache) return;
			activeCache = now;
			foreach (var c in components.ToArray())
			{
				if (destroyed || activeCache != now) return;
				if (!c.destroyed) { if (now) c.Activate(); else c.Deactivate(); }
			}
			foreach (var child in m_Transform.children.ToArray()) child.gameObject.RefreshActive();
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && !isAsset) EngineHost.behaviours.Add(mb);
			if (c is EngineHost.ITicking tk && !isAsset) EngineHost.ticking.Add(tk);
			if (activeCache) c.Activate();
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeCache && !isAsset) yield break;
			yield return this;
			foreach (var child in m_Transform.children.ToArray())
				foreach (var g in child.gameObject.Tree(includeInactive)) yield return g;
		}

		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive) => Tree(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);

		internal IEnumerable<GameObject> Ancestry()
		{
			for (var t = m_Transform; t != null; t = t.parent) yield return t.gameObject;
		}
		public Component GetComponentInParent(Type type) => Ancestry().Where(g => g.activeCache || g.isAsset).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => Ancestry().Where(g => includeInactive || g.activeCache).SelectMany(g => g.GetComponents<T>()).ToArray();

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) any |= Messages.Send(mb, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			// The options are ignored and no error is logged when nothing receives the message.
			// Unity logs one under RequireReceiver.
			foreach (var g in Tree(false).ToArray()) g.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int i = path.IndexOf('/');
				string rootName = i < 0 ? path : path.Substring(0, i);
				foreach (var root in EngineHost.SceneObjects().Where(g => g.transform.parent == null && g.name == rootName && g.activeCache))
				{
					var t = i < 0 ? root.transform : root.transform.Find(path.Substring(i + 1));
					if (t != null && t.gameObject.activeCache) return t.gameObject;
				}
				return null;
			}
			return EngineHost.SceneObjects().FirstOrDefault(g => g.activeCache && g.name == name);
		}
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => EngineHost.SceneObjects().FirstOrDefault(g => g.activeCache && g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => EngineHost.SceneObjects().Where(g => g.activeCache && g.tag == tag).ToArray();

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = type.ToString() };
			go.AddComponent<MeshRenderer>();
			switch (type)
			{
				case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
				case PrimitiveType.Capsule: go.AddComponent<CapsuleCollider>(); break;
				// Cylinder, Plane and Quad all get a BoxCollider here. Unity gives a cylinder a
				// CapsuleCollider and a plane or quad a MeshCollider. The mesh is empty here.
				default: go.AddComponent<BoxCollider>(); break;
			}
			return go;
		}
	}
}
