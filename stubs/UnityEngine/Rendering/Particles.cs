// Part of the Unity engine stand-in: particle systems. Nothing is emitted; a playing system counts down its duration on the clock.
namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local, World }

	public sealed partial class ParticleSystem : Component, EngineHost.ITicking
	{
		public partial struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
			public float size { get; set; }
			public Color32 color { get; set; }
		}

		bool playing, paused, started;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public float emissionRate { get; set; } = 10f;
		public int maxParticles { get; set; } = 1000;
		public float playbackSpeed { get; set; } = 1f;
		public ParticleSystemSimulationSpace simulationSpace { get; set; }
		public float time { get; set; }
		public bool isPlaying => playing && !paused;
		public bool isPaused => paused;

		ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

		public void Play() => Play(true);
		public void Play(bool withChildren) { foreach (var p in Systems(withChildren)) { p.playing = true; p.paused = false; p.time = 0f; } }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { foreach (var p in Systems(withChildren)) { p.playing = false; p.paused = false; } }
		public void Pause() => Pause(true);
		public void Pause(bool withChildren) { foreach (var p in Systems(withChildren)) p.paused = true; }
		public void Clear() => Clear(true);
		public void Clear(bool withChildren) { }
		public void Simulate(float t) => Simulate(t, true, true);
		public void Simulate(float t, bool withChildren) => Simulate(t, withChildren, true);
		public void Simulate(float t, bool withChildren, bool restart) { foreach (var p in Systems(withChildren)) { p.time = (restart ? 0f : p.time) + t; p.paused = true; p.playing = true; } }
		/// <summary>
		/// Emits nothing here, unlike Unity, which adds count particles at once.
		/// </summary>
		public void Emit(int count) { }
		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren) { foreach (var p in Systems(withChildren)) if (p.playing) return true; return false; }
		public int GetParticles(Particle[] particles) => 0;
		public void SetParticles(Particle[] particles, int size) { }

		void EngineHost.ITicking.Tick(float dt)
		{
			if (!started) { started = true; if (playOnAwake && !playing) Play(false); }
			if (!isPlaying) return;
			time += dt * playbackSpeed;
			if (time >= duration + startLifetime && !loop) playing = false;
			else if (loop && time >= duration) time %= duration > 0f ? duration : 1f;
		}
	}

	public partial class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public void ClearParticles() { }
	}
}
