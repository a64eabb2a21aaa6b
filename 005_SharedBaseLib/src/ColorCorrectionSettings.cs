using UnityEngine;

/// <summary>
/// The scene's colour grading curves, per channel plus a global one; lutSize is the side of the
/// lookup texture built from them.
/// </summary>
public class ColorCorrectionSettings : PostprocessingSettings
{
    public AnimationCurve red = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public AnimationCurve green = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public AnimationCurve blue = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public AnimationCurve @global = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public int lutSize = 16;
}
