// Part of the Unity engine stand-in: EngineHost, what a host (Player/, tests) uses to set the folders and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>An engine component that advances on the clock (Animator, NavMeshAgent, ...).</summary>
		internal interface ITicking { void Tick(float deltaTime); }

		internal struct InvokeEntry { public MonoBehaviour target; public string method; public float time, repeat; }

		static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<ITicking> ticking = new List<ITicking>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<(Object obj, float time)> toDestroy = new List<(Object, float)>();
		static readonly List<Action> nextFrame = new List<Action>();

		static string dataFolder = Path.Combine(Path.GetTempPath(), "engine-standin");
		static string persistent, streaming;

		/// <summary>The root of Application.dataPath ("Data"), persistentDataPath ("Persistent"), streamingAssetsPath ("StreamingAssets") and temporaryCachePath ("Cache").</summary>
		public static string DataFolder { get => dataFolder; set { dataFolder = value; PlayerPrefs.Reload(); } }
		public static string PersistentDataPath { get => persistent ?? Path.Combine(dataFolder, "Persistent"); set { persistent = value; PlayerPrefs.Reload(); } }
		public static string StreamingAssetsPath { get => streaming ?? Path.Combine(dataFolder, "StreamingAssets"); set => streaming = value; }
		/// <summary>The folder Resources.Load reads from.</summary>
		public static string ResourcesFolder { get => resources; set { resources = value; Resources.Forget(); } }
		static string resources;
		/// <summary>The fixed length of a frame, in game seconds.</summary>
		public static float FrameTime { get; set; } = 1f / 30f;
		public static bool QuitRequested { get; internal set; }
		static bool quitSent;
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability Reachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		internal static void Register(GameObject go) => objects.Add(go);
		internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToArray();
		internal static void OnNextFrame(Action a) => nextFrame.Add(a);

		/// <summary>Destroys every object, clears the clock, coroutines and invokes, and reloads PlayerPrefs from its file.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); ticking.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); nextFrame.Clear(); released.Clear();
			Time.Reset();
			QuitRequested = quitSent = false;
			Random.seed = 0;
			Application.ResetLevel();
			Resources.Forget();
			PlayerPrefs.Reload();
		}

		/// <summary>Runs one frame: Start, FixedUpdate, Update, invokes, coroutines, the engine's own components, LateUpdate, end of frame, destruction.</summary>
		public static void Step()
		{
			Time.Advance(FrameTime);
			foreach (var a in Take(nextFrame)) a();
			for (bool any = true; any;)
			{
				any = false;
				foreach (var b in behaviours.ToArray())
					if (b.live && !b.started && !b.destroyed) { b.started = true; any = true; Messages.Send(b, "Start"); }
			}
			Time.inFixedStep = true;
			while (Time.fixedDeltaTime > 0f && Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1E-05f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
			}
			Time.inFixedStep = false;
			Broadcast("Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (var t in ticking.ToArray()) if (t is Component c && !c.destroyed && c.gameObject.activeCache && (!(c is Behaviour bh) || bh.enabled)) t.Tick(Time.deltaTime);
			Broadcast("LateUpdate");
			RunCoroutines(true);
			foreach (var (obj, time) in toDestroy.ToArray())
				if (time <= Time.time) { toDestroy.RemoveAll(e => ReferenceEquals(e.obj, obj) && e.time == time); if (!obj.destroyed) DestroyNow(obj); }
			if (QuitRequested && !quitSent) { quitSent = true; Broadcast("OnApplicationQuit"); }
		}

		public static int RunFrames(int n)
		{
			int i = 0;
			for (; i < n && !QuitRequested; i++) Step();
			return i;
		}

		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				Step();
			}
			return done();
		}

		static List<T> Take<T>(List<T> list) { var r = new List<T>(list); list.Clear(); return r; }

		static void Broadcast(string message)
		{
			foreach (var b in behaviours.ToArray())
				if (b.live && b.started && !b.destroyed) Messages.Send(b, message);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
			invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, repeat = repeat });

		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (inv.time > Time.time) continue;
				int i = invokes.IndexOf(inv);
				if (i < 0) continue;
				if (inv.target.destroyed) { invokes.RemoveAt(i); continue; }
				if (inv.repeat > 0f) { var n = inv; n.time += inv.repeat; invokes[i] = n; } else invokes.RemoveAt(i);
				if (inv.target.m_GameObject.activeCache && !Messages.Send(inv.target, inv.method))
					Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.ToArray())
				if (ReferenceEquals(c.owner, owner) && which(c)) { c.done = true; coroutines.Remove(c); }
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (endOfFrame != c.wait is WaitForEndOfFrame) continue;
				if (!endOfFrame && !Ready(c)) continue;
				Advance(c);
			}
		}

		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case null: return c.yieldedFrame < Time.frameCount;
				case WaitForSeconds _: return Time.time >= c.resumeAt;
				case YieldInstruction y: return !y.Waiting && (y is Coroutine || c.yieldedFrame < Time.frameCount);
				default: return c.yieldedFrame < Time.frameCount;
			}
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0) { Finish(c); return; }
				var top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex, c.owner); Finish(c); return; }
				if (!moved) { c.stack.Pop(); continue; }
				var y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = y;
				c.yieldedFrame = Time.frameCount;
				if (y is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
				return;
			}
		}

		static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

		internal static void ScheduleDestroy(Object obj, float t) => toDestroy.Add((obj, Time.time + Mathf.Max(0f, t)));

		/// <summary>Destroys at once: OnDisable and OnDestroy, children first, then unlinks; an object's components all get theirs while all are still on it.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			switch (obj)
			{
				case GameObject go:
					foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
					var parts = go.components.Where(c => !(c is Transform)).ToArray();
					foreach (var c in parts) if (!c.destroyed) Release(c);
					foreach (var c in parts) DestroyComponent(c);
					go.destroyed = true;
					go.transform.destroyed = true;
					go.transform.Detach();
					go.activeCache = false;
					objects.RemoveAll(o => ReferenceEquals(o, go));
					break;
				case Transform t:
					Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					break;
				case Component comp:
					DestroyComponent(comp);
					break;
				default:
					obj.destroyed = true;
					break;
			}
		}

		static readonly HashSet<Component> released = new HashSet<Component>();

		/// <summary>A component's end before it leaves its object: OnDisable, its coroutines and invokes stopped, OnDestroy.</summary>
		static void Release(Component c)
		{
			released.Add(c);
			if (c.m_GameObject.activeCache) c.Deactivate();
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, _ => true);
				invokes.RemoveAll(i => ReferenceEquals(i.target, mb));
				if (mb.awoken) Messages.Send(mb, "OnDestroy");
				behaviours.RemoveAll(o => ReferenceEquals(o, mb));
			}
			if (c is ITicking tk) ticking.Remove(tk);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (!released.Remove(c)) Release(c);
			c.destroyed = true;
			c.m_GameObject.components.RemoveAll(o => ReferenceEquals(o, c));
		}
	}
}
