using UnityEngine;

/// <summary>
/// The scene's bloom settings; present in the scene, they turn the bloom effect on.
/// </summary>
public class BloomSettings : PostprocessingSettings
{
    public enum Resolution
    {
        Low,
        Medium,
        Half,
    }

    public enum BlurType
    {
        Standard,
        Sgx,
        Fast,
    }

    public enum DownsampleType
    {
        DownsampleOn,
        HalfLinear,
    }

    public enum Order
    {
        Pre,
        BlurDownsample,
    }

    public Vector4 threshold = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
    public Vector4 intensity = new Vector4(0.3f, 0.3f, 0.3f, 0.3f);
    public Vector4 exponent = Vector4.one;
    public float blurSize = 1f;
    public int blurIterations = 1;
    public Resolution resolution = Resolution.Low;
    public BlurType blurType = BlurType.Standard;
    public DownsampleType downsampleType = DownsampleType.DownsampleOn;
    public Order order = Order.Pre;
}
