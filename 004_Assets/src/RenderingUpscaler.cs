using UnityEngine;

/// <summary>
/// Renders the camera into a smaller target and scales it up to the screen (quality setting
/// "downScaling"); Scale is the target's size over the screen's. Nothing is drawn here, so only
/// the sizes are kept.
/// </summary>
public class RenderingUpscaler : MonoBehaviour
{
	public float DownScale = 0.75f;

	public Vector2 Scale { get; private set; } = Vector2.one;

	public void SetupLowResRenderTarget(int _width, int _height)
	{
		int width = Mathf.Max(1, Mathf.RoundToInt(_width * DownScale));
		int height = Mathf.Max(1, Mathf.RoundToInt(_height * DownScale));
		Scale = new Vector2((float)width / Mathf.Max(1, _width), (float)height / Mathf.Max(1, _height));
	}
}
