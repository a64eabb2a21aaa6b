// Part of the Unity engine stand-in: Time, on the host's fixed step (the real-time figures follow the same clock, so runs repeat).
namespace UnityEngine
{
	public static partial class Time
	{
		static float unscaled, levelLoadTime;

		static float frameDelta;
		internal static bool inFixedStep;

		public static float time { get; private set; }
		/// <summary>The frame's length; in FixedUpdate, the fixed step.</summary>
		public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
		public static float unscaledTime => unscaled;
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup => unscaled;
		public static float timeSinceLevelLoad => time - levelLoadTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static int captureFramerate { get; set; }

		internal static void Advance(float frame)
		{
			frameCount++;
			unscaledDeltaTime = frame;
			unscaled += frame;
			frameDelta = frame * timeScale;
			time += frameDelta;
		}

		internal static void LevelLoaded() => levelLoadTime = time;

		internal static void Reset()
		{
			time = frameDelta = fixedTime = unscaled = unscaledDeltaTime = levelLoadTime = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
