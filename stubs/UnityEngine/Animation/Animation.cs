// Part of the Unity engine stand-in: AnimationClip, and the legacy Animation component, which plays its states on the clock.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public sealed partial class AnimationClip : Object
	{
		/// <summary>Clips are not read from assets here: a clip lasts one second unless the code says otherwise.</summary>
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public sealed partial class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length => clip.length;
		public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public sealed partial class Animation : Behaviour, IEnumerable, EngineHost.ITicking
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly Queue<string> queue = new Queue<string>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		/// <summary>The state of that name; a name with no clip gets a blank one, as for a missing asset.</summary>
		public AnimationState this[string name] => State(name);
		AnimationState State(string name)
		{
			var s = states.FirstOrDefault(x => x.name == name);
			if (s == null) states.Add(s = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : new AnimationClip { name = name } });
			return s;
		}
		public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}
		public void RemoveClip(string clipName) => states.RemoveAll(s => s.name == clipName);
		public void RemoveClip(AnimationClip clip) => states.RemoveAll(s => s.clip == clip);

		public bool isPlaying => states.Any(s => s.enabled);
		public bool IsPlaying(string name) => states.Any(s => s.name == name && s.enabled);
		public bool Play() => clip != null && Play(clip.name);
		public bool Play(PlayMode mode) => Play();
		public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
		public bool Play(string animation, PlayMode mode)
		{
			var s = State(animation);
			foreach (var o in states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0f; }
			if (!s.enabled) s.time = s.speed < 0f ? s.length : 0f;
			s.enabled = true;
			s.weight = 1f;
			return true;
		}
		/// <summary>
		/// fadeLength is ignored and the clip switches at once, whereas Unity blends over
		/// fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(animation, mode);
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation, mode);
			else this.queue.Enqueue(animation);
			return State(animation);
		}
		public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0f; } queue.Clear(); }
		public void Stop(string name) { var s = states.FirstOrDefault(x => x.name == name); if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (var s in states) s.time = 0f; }
		public void Rewind(string name) { var s = states.FirstOrDefault(x => x.name == name); if (s != null) s.time = 0f; }
		/// <summary>
		/// Does nothing here; Unity samples every state at its current time.
		/// </summary>
		public void Sample() { }

		internal override void OnEnabledChanged(bool on) { if (on && playAutomatically && clip != null && !isPlaying) Play(); }

		void EngineHost.ITicking.Tick(float dt)
		{
			foreach (var s in states.Where(x => x.enabled).ToArray())
			{
				s.time += dt * s.speed;
				var wrap = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip.wrapMode;
				bool over = s.speed >= 0f ? s.time >= s.length : s.time <= 0f;
				if (!over || wrap == WrapMode.Loop || wrap == WrapMode.PingPong || wrap == WrapMode.ClampForever) continue;
				s.time = Mathf.Clamp(s.time, 0f, s.length);
				s.enabled = false;
				if (queue.Count > 0 && !isPlaying) Play(queue.Dequeue());
			}
		}
	}
}
