/*
 * Inspector-tunable roaming settings: leading distances per movement speed, dampings, a sprint
 * field-of-view change and offset, an OrbitValues reference and a curve.
 */
using UnityEngine;

public class RoamingValues : MonoBehaviour
{
    /// <summary>
    /// Has no initializer, so it is 0 in code, whereas run defaults to 1.3 and sprint to 2.0.
    /// </summary>
    [SerializeField] public float walkLeadingDistance;
    [SerializeField] public float leadingDamping = 0.5f;
    [SerializeField] public float relaxDamping = 0.2f;
    [SerializeField] public float runLeadingDistance = 1.3f;
    [SerializeField] public float sprintLeadingDistance = 2.0f;
    /// <summary>
    /// The negative default narrows the view by 5 while sprinting.
    /// </summary>
    [SerializeField] public float sprintFieldOfViewModifier = -5.0f;
    [SerializeField] public Vector3 sprintCameraOffset = new Vector3(0.0f, -0.25f, -0.5f);
    [SerializeField] public float speedTransitionDamping = 0.8f;
    [SerializeField] public float resetVerticalDamping = 0.8f;
    [SerializeField] public OrbitValues overrideRaycastOffsetWhileClimbing;
    [SerializeField] public CameraAnimationCurve m_alignmentSpeedInPatrol;
}
