// Part of the Unity engine stand-in: drawing calls (GL, Graphics, Gizmos) which draw nothing, and the render, quality and device settings.
namespace UnityEngine
{
	public sealed partial class GL
	{
		public const int TRIANGLES = 4, QUADS = 7, LINES = 1;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
		public static void Vertex(Vector3 v) { }
		public static void TexCoord2(float x, float y) { }
		public static void Color(Color c) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void LoadPixelMatrix() { }
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	public sealed partial class Graphics
	{
		public static RenderBuffer activeColorBuffer => default(RenderBuffer);
		public static RenderBuffer activeDepthBuffer => default(RenderBuffer);
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
		public static void SetRenderTarget(RenderTexture rt) { }
		public static void SetRenderTarget(RenderBuffer colorBuffer, RenderBuffer depthBuffer) { }
	}

	public sealed partial class Gizmos
	{
		public static Color color { get; set; } = UnityEngine.Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public sealed partial class RenderSettings : Object
	{
		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public enum ShadowProjection { CloseFit, StableFit }

	public sealed partial class QualitySettings : Object
	{
		static int level = 0;
		/// <summary>
		/// A fixed list here, unlike Unity, where the names are the levels set up in the project's
		/// quality settings.
		/// </summary>
		public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => level = index;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
		public static float shadowDistance { get; set; } = 150f;
		public static ShadowProjection shadowProjection { get; set; } = ShadowProjection.StableFit;
	}

	public sealed partial class SystemInfo
	{
		public static string deviceModel => "Stand-in";
		public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
		public static string processorType => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
		/// <summary>
		/// Fixed at 4096 here, unlike Unity, which reports the device's memory in megabytes.
		/// </summary>
		public static int systemMemorySize => 4096;
		public static string graphicsDeviceName => "Null Device";
		public static string graphicsDeviceVersion => "NULL 1.0 [1.0]";
		public static bool graphicsMultiThreaded => false;
		public static int maxTextureSize => 4096;
		public static NPOTSupport npotSupport => NPOTSupport.Full;
		public static bool supportsImageEffects => true;
		public static bool supportsRenderTextures => true;
		public static bool SupportsTextureFormat(TextureFormat format) => true;
	}

	public partial struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
	}

	public sealed partial class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public sealed partial class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 160f;
		/// <summary>
		/// The refresh rate is fixed at 60 here, while Unity reports the display's own rate.
		/// </summary>
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
		public static bool lockCursor { get; set; }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public sealed partial class Handheld
	{
		/// <summary>No movie can play here: it ends at once.</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => false;
	}

	public sealed partial class Profiler
	{
		public static bool enabled { get; set; }
		/// <summary>
		/// Reports the whole managed heap of this process, not the Mono heap that Unity measures.
		/// </summary>
		public static uint GetMonoUsedSize() => (uint)System.GC.GetTotalMemory(false);
		public static void BeginSample(string name) { }
		public static void EndSample() { }
	}

	public partial class Font : Object { }

	public partial struct SphericalHarmonicsL2 { }

	public sealed partial class LightProbes : Object
	{
		public SphericalHarmonicsL2[] bakedProbes { get; set; } = new SphericalHarmonicsL2[0];
	}

	public sealed partial class LightmapSettings : Object
	{
		public static LightProbes lightProbes { get; set; }
	}

	[System.Serializable]
	public partial class Gradient
	{
		public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public Color Evaluate(float time)
		{
			Color c = Key(colorKeys, time, k => k.time, k => k.color);
			c.a = Key(alphaKeys, time, k => k.time, k => new Color(0, 0, 0, k.alpha)).a;
			return c;
		}

		static Color Key<T>(T[] keys, float t, System.Func<T, float> time, System.Func<T, Color> value)
		{
			if (keys.Length == 0) return Color.white;
			if (t <= time(keys[0])) return value(keys[0]);
			for (int i = 1; i < keys.Length; i++)
				if (t <= time(keys[i])) return Color.Lerp(value(keys[i - 1]), value(keys[i]), Mathf.InverseLerp(time(keys[i - 1]), time(keys[i]), t));
			return value(keys[keys.Length - 1]);
		}
	}

	public partial struct GradientColorKey
	{
		public Color color; public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public partial struct GradientAlphaKey
	{
		public float alpha; public float time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	public sealed partial class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed partial class GUIText : Behaviour
	{
		public string text { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
	}
}
