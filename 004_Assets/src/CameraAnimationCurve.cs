/*
 * Holds an inspector-editable curve, defaulting to keys (0,0), (50,90) and (120,55).
 */
using UnityEngine;

public class CameraAnimationCurve : MonoBehaviour
{
    [SerializeField]
    public AnimationCurve curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(50f, 90f), new Keyframe(120f, 55f));
}
