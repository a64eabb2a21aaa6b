// Stands in for the Interpolate easing helper (Interpolate.EaseType, Interpolate.Ease01).
using System;

public static class Interpolate
{
	public enum EaseType
	{
		Linear,
		In,
		Out,
		EaseOutCubic,
		EaseOutQuint,
		EaseOutSine,
		EaseInOutSine,
		EaseOutCirc,
		EaseInOutExpo,
		Exponential_Out,
		Exponential_InOut
	}

	/// <summary>
	/// Eases t, clamped to 0..1, so that 0 gives 0 and 1 gives 1.
	/// </summary>
	public static float Ease01(EaseType ease, float t)
	{
		double x = t < 0f ? 0.0 : (t > 1f ? 1.0 : t);
		switch (ease)
		{
			case EaseType.In: return (float)(x * x);
			case EaseType.Out: return (float)(x * (2.0 - x));
			case EaseType.EaseOutCubic: return (float)(1.0 - Math.Pow(1.0 - x, 3.0));
			case EaseType.EaseOutQuint: return (float)(1.0 - Math.Pow(1.0 - x, 5.0));
			case EaseType.EaseOutSine: return (float)Math.Sin(x * Math.PI / 2.0);
			case EaseType.EaseInOutSine: return (float)(0.5 - Math.Cos(x * Math.PI) / 2.0);
			case EaseType.EaseOutCirc: return (float)Math.Sqrt(1.0 - (1.0 - x) * (1.0 - x));
			case EaseType.Exponential_Out: return x >= 1.0 ? 1f : (float)(1.0 - Math.Pow(2.0, -10.0 * x));
			case EaseType.EaseInOutExpo:
			case EaseType.Exponential_InOut:
				if (x <= 0.0 || x >= 1.0) return (float)x;
				return (float)(x < 0.5 ? Math.Pow(2.0, 20.0 * x - 10.0) / 2.0 : (2.0 - Math.Pow(2.0, -20.0 * x + 10.0)) / 2.0);
			default: return (float)x;
		}
	}
}
