/*
 * Inspector-tunable orbit settings: two CameraSpline references, camera and look-at offsets, three
 * damping values and a raycast offset.
 */
using UnityEngine;

public class OrbitValues : MonoBehaviour
{
    [SerializeField] public CameraSpline m_cameraSpline;
    [SerializeField] public CameraSpline m_lookAtSpline;
    /// <summary>
    /// The default sits 3.5 up and 5 back, while the look-at point sits 1.3 up.
    /// </summary>
    [SerializeField] public Vector3 cameraOffset = new Vector3(0.0f, 3.5f, -5.0f);
    [SerializeField] public Vector3 lookAtOffset = new Vector3(0.0f, 1.3f, 0.0f);
    [SerializeField] public float cameraDamping = 0.1f;
    [SerializeField] public float lookAtDamping = 0.1f;
    [SerializeField] public float referenceDamping = 0.2f;
    [SerializeField] public Vector3 raycastOffset = Vector3.zero;
}
