/// <summary>
/// The game's rendering settings chosen from the quality settings at start (the shader level of
/// detail the materials use).
/// </summary>
public class RenderingSettings
{
	private static RenderingSettings s_instance;

	public static RenderingSettings Instance
	{
		get { return s_instance ?? (s_instance = new RenderingSettings()); }
	}

	public int shaderLOD { get; set; }
}
