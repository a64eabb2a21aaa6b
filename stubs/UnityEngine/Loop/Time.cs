// Part of the Unity engine stand-in: Time, on the host's fixed step (the real-time figures follow the same clock, so runs repeat).
namespace UnityEngine
{
	public static partial class Time
	{
		static float unscaled, levelLoadTime;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime => unscaled;
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup => unscaled;
		public static float timeSinceLevelLoad => time - levelLoadTime;
		public static float smoothDeltaTime => deltaTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime => time;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static int captureFramerate { get; set; }

		internal static void Advance(float frame)
		{
			frameCount++;
			unscaledDeltaTime = frame;
			unscaled += frame;
			deltaTime = frame * timeScale;
			time += deltaTime;
		}

		internal static void LevelLoaded() => levelLoadTime = time;

		internal static void Reset()
		{
			time = deltaTime = unscaled = unscaledDeltaTime = levelLoadTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
