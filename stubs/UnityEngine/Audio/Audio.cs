// Part of the Unity engine stand-in: audio. Nothing is heard; a playing source counts down its clip's length on the clock (a looping one plays on).
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }
	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

	public sealed partial class AudioClip : Object
	{
		public float length { get; set; }
		public int samples => (int)(length * frequency);
		public int frequency { get; set; } = 44100;
		public int channels { get; set; } = 2;
		public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
	}

	public sealed partial class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public sealed partial class AudioSource : Behaviour, EngineHost.ITicking
	{
		bool playing, paused;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float spatialBlend { get; set; }
		public float spread { get; set; }
		public float panStereo { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; }
		public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
		public bool bypassEffects { get; set; }
		public bool bypassListenerEffects { get; set; }
		public bool bypassReverbZones { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public float time { get; set; }
		public bool isPlaying => playing && !paused;

		public void Play() { playing = true; paused = false; time = 0f; }
		/// <summary>
		/// Both delayed forms ignore the delay and start at once, unlike Unity, which waits before
		/// playing.
		/// </summary>
		public void Play(ulong delay) => Play();
		public void PlayDelayed(float delay) => Play();
		public void Stop() { playing = false; paused = false; time = 0f; }
		public void Pause() => paused = true;
		/// <summary>
		/// This always fills zeros, unlike Unity, which returns the samples being played.
		/// </summary>
		public void GetOutputData(float[] samples, int channel) => System.Array.Clear(samples, 0, samples.Length);

		internal override void OnAwake() { if (playOnAwake && clip != null) Play(); }

		void EngineHost.ITicking.Tick(float dt)
		{
			if (!isPlaying) return;
			time += dt * Mathf.Abs(pitch);
			float len = clip != null ? clip.length : 0f;
			if (time < len) return;
			if (!loop || clip == null) Stop(); else if (len > 0f) time %= len;
		}
	}
}
