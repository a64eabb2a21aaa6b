using UnityEngine;

/// <summary>
/// Camera component that tints the fog by view direction; the outro and mission-end effects turn
/// it off while they drive the fog themselves.
/// </summary>
public class DirectionalFogColor : MonoBehaviour
{
}
