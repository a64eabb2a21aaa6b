/*
 * Drives the combat camera as an orbit state that frames the player together with the player's
 * next target, and turns away from views where geometry hides combatants. Each frame,
 * CalculateReference places the orbit reference halfway between the agent and a point toward the
 * target, and damps toward it faster the further it lags. CalculateRotation lets user rotation
 * run. On release, or while the user is idle, it rates eight fixed yaw candidates by raycasting
 * from each participant toward the camera position that candidate would give, then lerps
 * m_rotation toward the best one. m_orientation, the accepted occluded count and the lock timer
 * carry over between frames and tie these steps together.
 */
using System;
using System.Collections.Generic;
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.Mission.Logic.Combat;
using CombatController = Assets.Scripts.Mission.Logic.CombatController;

public class CameraStateCombat : CameraStateOrbit
{
    [SerializeField]
    public CombatValues m_combatValues = new CombatValues();
    [SerializeField]
    public CameraAnimationCurve m_alignmentSpeed;

    /// <summary>
    /// Point toward the player's next target. It keeps its last value on frames without a valid
    /// target, and StartState seeds it with the agent position.
    /// </summary>
    private Vector3 m_combatTargetPosition;
    private Vector3 m_combatTargetDelta;

    /// <summary>
    /// Eight yaw rotations 45 degrees apart, filled once in the constructor; every rating pass
    /// tests all of them.
    /// </summary>
    private readonly List<Quaternion> m_orientationCandidates;

    private OrientationSortObject[] m_orientations;

    /// <summary>
    /// Rotation that CalculateAutoAlignment lerps m_rotation toward.
    /// </summary>
    private Quaternion m_orientation;
    /// <summary>
    /// Occluded participant count of the last accepted orientation; auto-alignment only re-rates
    /// when the current view hides more than this.
    /// </summary>
    private int m_orientationOccludedParticipants;
    /// <summary>
    /// Seconds before auto-alignment may re-rate. Single.MinValue lets it re-rate at once, and
    /// subtracting frame times keeps it negative.
    /// </summary>
    private float m_orientationLockTime = Single.MinValue;
    protected bool m_wasRotating;
    /// <summary>
    /// While false, CalculateAutoAlignment uses a lerp factor of zero, so m_rotation stays put; any
    /// user rotation clears it.
    /// </summary>
    private bool m_autoAlign;

    public CameraStateCombat()
    {
        m_orientationCandidates = new List<Quaternion>
                                      {
                                          Quaternion.Euler(0, 0, 0),
                                          Quaternion.Euler(0, 45, 0),
                                          Quaternion.Euler(0, 90, 0),
                                          Quaternion.Euler(0, 135, 0),
                                          Quaternion.Euler(0, 180, 0),
                                          Quaternion.Euler(0, 225, 0),
                                          Quaternion.Euler(0, 270, 0),
                                          Quaternion.Euler(0, 315, 0),
                                      };
    }

    public override bool SpherecastAvoidance
    {
        get { return true; }
    }

    public override AcierCameraController.ECameraState StateType
    {
        get { return AcierCameraController.ECameraState.Combat; }
    }

    public override void CopyFrom(Assets.Scripts.Mission.Camera.ICameraState _src)
    {
        base.CopyFrom(_src);

        // The cast throws InvalidCastException unless _src is a CameraStateCombat.
        CameraStateCombat src = (CameraStateCombat)_src;

        m_combatValues.CopyFrom(src.m_combatValues);
        m_alignmentSpeed = src.m_alignmentSpeed;
    }

    public override void StartState(Assets.Scripts.Mission.Camera.ICameraState _previous)
    {
        base.StartState(_previous);

        // Starting m_orientation at the current rotation means the first alignment lerp has
        // nothing to move toward.
        m_orientation = m_rotation;

        Vector3 position = AcierCameraController.NavMeshAgent.transform.position;
        m_combatTargetPosition = position;

        // Lets CalculateAutoAlignment rate orientations on the first frame.
        m_orientationLockTime = Single.MinValue;
    }

    protected override void CalculateReference()
    {
        var controller = CombatController.Instance;
        if (controller.PlayerParticipant != null)
        {
            var participant = controller.PlayerParticipant.NextTarget;
            if (participant != null && participant.GameEntity.IsValid)
            {
                // Vector from player to the participant.
                var delta = participant.Position - controller.PlayerParticipant.Position;
                var direction = delta.normalized;
                var distance = delta.magnitude;

                // The point is clamped to maxTargetDistance. Example: a target 10 units away with
                // maxTargetDistance 4 gives a point 4 units from the player along the line to the
                // target.
                m_combatTargetPosition = controller.PlayerParticipant.Position + direction * Mathf.Min(distance, m_combatValues.maxTargetDistance);
            }
        }

        m_combatTargetDelta = m_combatTargetPosition - m_agentPosition;

        // The reference sits at the midpoint between the agent and that point, so both stay in
        // frame.
        m_referenceTargetPosition = m_agentPosition + (m_combatTargetDelta * 0.5f);

        float referenceDistance = Vector3.Distance(m_referenceDampedPosition, m_referenceTargetPosition);
        // The lerp factor grows with the lag between the damped and target reference. Example:
        // thresholds 1 and 3 with a lag of 2 give (2-1)/2 = 0.5; lags under 1 give 0 and lags over
        // 3 give 1.
        var thresholdRange = m_combatValues.referenceMaxThreshold - m_combatValues.referenceMinThreshold;

        // Lerp factor between 0 and 1 due to referenceDistance.
        var lerpFactor = Mathf.Min(Mathf.Max(referenceDistance - m_combatValues.referenceMinThreshold, 0) / (thresholdRange), 1.0f);

        m_referenceDampedPosition = Damping.Damp(m_referenceDampedPosition, m_referenceTargetPosition, m_orbitValues.referenceDamping, lerpFactor);

        if (Debugging)
        {
            DrawReferenceDebugging();
        }
    }

    protected override void CalculateRotation()
    {
        CameraEvents events = AcierCameraController.Events;
        // Order matters here. The release frame is detected through m_wasRotating before zoom
        // damping runs, and auto-alignment only runs while the user is not rotating, so it never
        // fights user input.
        if (events.isRotating)
        {
            CalculateZoomRotationWhenUserRotates();
            m_wasRotating = true;
            m_autoAlign = false;
        }
        else if (m_wasRotating)
        {
            CalculateBestOrientationWhenUserReleases();
            m_wasRotating = false;
        }

        CalculateZoomRotationDamp();

        if (!events.isRotating)
        {
            CalculateAutoAlignment();
        }
    }

    private void CalculateBestOrientationWhenUserReleases()
    {
        // The view the player released on: the base rotation plus the yaw of the current zoom
        // rotation.
        Quaternion orientation = m_rotation * Quaternion.Euler(0.0f, m_zoomRotation.y, 0.0f);
        bool occluded = IsAnyParticipantOccluded(orientation);

        // On an occluded release, the target jumps to the best candidate and is held for
        // orientationLockTimeWhenReleaseRotation seconds. On a clear release, a lock time of 0
        // lets CalculateAutoAlignment's check run in this same frame, but m_autoAlign stays false,
        // so nothing moves unless that check finds more occlusion.
        if (occluded)
        {
            m_orientations = CalculateSortedOrientations();
            OrientationSortObject bestOrientation = m_orientations[0];

            m_orientation = bestOrientation.Orientation;
            m_orientationOccludedParticipants = bestOrientation.OccludedParticipantCount;
            m_orientationLockTime = m_combatValues.orientationLockTimeWhenReleaseRotation;

            m_autoAlign = true;
        }
        else
        {
            m_orientationLockTime = 0.0f;
        }
    }

    private void CalculateAutoAlignment()
    {
        CameraEvents events = AcierCameraController.Events;

        // The timer counts down each frame. Once it reaches zero, the current view is re-rated
        // using the target zoom yaw rather than the damped one.
        m_orientationLockTime -= Timer.Instance.deltaTime;
        if (!events.isRotating && m_orientationLockTime <= 0.0f)
        {
            Quaternion oldOrientation = Quaternion.Euler(0.0f, m_zoomRotationTarget.y, 0.0f);
            Quaternion orientation = m_rotation * oldOrientation;
            var numOccluded = OccludedParticipantCount(orientation);
            // Re-rating only happens when the view hides more participants than the last accepted
            // orientation. A candidate is only taken if it hides strictly fewer than the current
            // view.
            if (numOccluded > m_orientationOccludedParticipants)
            {
                m_orientations = CalculateSortedOrientations();
                OrientationSortObject bestOrientation = m_orientations[0];

                if (bestOrientation.OccludedParticipantCount < numOccluded)
                {
                    Quaternion inverse = Quaternion.Inverse(oldOrientation);
                    // The view is m_rotation times the zoom yaw, so removing that yaw here makes
                    // the view equal the chosen candidate once the lerp completes. Example: a
                    // candidate of 90 degrees and a zoom yaw of 30 give a target m_rotation of 60
                    // degrees.
                    m_orientation = bestOrientation.Orientation * inverse;
                    m_orientationOccludedParticipants = bestOrientation.OccludedParticipantCount;
                    // No lock after an automatic change, so the next frame may re-rate again.
                    m_orientationLockTime = Single.MinValue;

                    m_autoAlign = true;
                }
            }
        }

        float angle = Quaternion.Angle(m_rotation, m_orientation);
        // The curve maps the remaining angle in degrees to a speed, scaled by frame time.
        // Quaternion.Lerp clamps factors above 1, so a large value snaps straight to the target.
        float factor = m_autoAlign ? m_alignmentSpeed.curve.Evaluate(angle) * Timer.Instance.deltaTime : 0.0f;

        m_rotation = Quaternion.Lerp(m_rotation, m_orientation, factor);
    }

    /// <summary>
    /// Rates every candidate and sorts them so index 0 is the best; with eight candidates, entry 0
    /// always exists.
    /// </summary>
    private OrientationSortObject[] CalculateSortedOrientations()
    {
        List<OrientationSortObject> objects = new List<OrientationSortObject>();

        for (int i = 0; i < m_orientationCandidates.Count; i++)
        {
            Quaternion candidate = m_orientationCandidates[i];
            OrientationSortObject sortObject = RateOrientation(candidate);

            objects.Add(sortObject);
        }

        objects.Sort(this.CompareOrientations);
        return objects.ToArray();
    }

    /// <summary>
    /// Fewer occluded participants wins; among equals, the smaller turn from the current view wins.
    /// </summary>
    private int CompareOrientations(OrientationSortObject _left, OrientationSortObject _right)
    {
        int participants = _left.OccludedParticipantCount.CompareTo(_right.OccludedParticipantCount);
        if (participants != 0)
        {
            return participants;
        }

        return _left.Angle.CompareTo(_right.Angle);
    }

    /// <summary>
    /// Casts a ray from 1 unit above each participant toward the camera position this orientation
    /// would give. The ray is extended by minDistanceFromObstacles, and the method returns on the
    /// first hit against the controller's layer mask.
    /// </summary>
    private bool IsAnyParticipantOccluded(Quaternion _orientation)
    {
        CombatController controller = CombatController.Instance;
        int count = controller.ParticipantCount();

        Vector3 localOffset = m_orbitValues.cameraOffset + CalculateCameraOffset();

        Vector3 cameraPosition = m_referenceDampedPosition;
        cameraPosition += _orientation * localOffset;

        for (int i = 0; i < count; i++)
        {
            var participant = controller.GetParticipant(i);
            var position = participant.Position + Vector3.up * 1.0f;

            var delta = cameraPosition - position;
            var direction = delta.normalized;
            var distance = delta.magnitude + m_combatValues.minDistanceFromObstacles;

            if (Physics.Raycast(position, direction, distance, AcierCameraController.Instance.LayerMask))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same test as IsAnyParticipantOccluded, but counts every hit instead of stopping at the
    /// first.
    /// </summary>
    private int OccludedParticipantCount(Quaternion _orientation)
    {
        int count = 0;

        CombatController controller = CombatController.Instance;
        int participantCount = controller.ParticipantCount();

        Vector3 localOffset = m_orbitValues.cameraOffset + CalculateCameraOffset();

        Vector3 cameraPosition = m_referenceDampedPosition;
        cameraPosition += _orientation * localOffset;

        for (int i = 0; i < participantCount; i++)
        {
            var participant = controller.GetParticipant(i);
            var position = participant.Position + Vector3.up * 1.0f;

            var delta = cameraPosition - position;
            var direction = delta.normalized;
            var distance = delta.magnitude + m_combatValues.minDistanceFromObstacles;

            if (Physics.Raycast(position, direction, distance, AcierCameraController.Instance.LayerMask))
            {
                count++;
            }
        }

        return count;
    }

    private OrientationSortObject RateOrientation(Quaternion _orientation)
    {
        CombatController controller = CombatController.Instance;
        int count = controller.ParticipantCount();

        Vector3 localOffset = m_orbitValues.cameraOffset + CalculateCameraOffset();

        Vector3 cameraPosition = m_referenceDampedPosition;
        cameraPosition += _orientation * localOffset;

        int occludedParticipantCount = 0;

        for (int i = 0; i < count; i++)
        {
            var participant = controller.GetParticipant(i);
            var position = participant.Position + Vector3.up * 1.0f;

            var delta = cameraPosition - position;
            var direction = delta.normalized;
            var distance = delta.magnitude + m_combatValues.minDistanceFromObstacles;

            if (Physics.Raycast(position, direction, distance, AcierCameraController.Instance.LayerMask))
            {
                occludedParticipantCount++;
            }
        }

        // The angle is measured against the view built from the target zoom yaw;
        // CompareOrientations uses it to prefer small turns.
        var oldOrientation = m_rotation * Quaternion.Euler(0.0f, m_zoomRotationTarget.y, 0.0f);
        float angle = Quaternion.Angle(oldOrientation, _orientation);

        return new OrientationSortObject(_orientation, occludedParticipantCount, angle);
    }

    public override void UpdateState()
    {
        base.UpdateState();
    }

    /// <summary>
    /// Immutable result of rating one candidate: its rotation, how many participants it hides, and
    /// its angle from the current view.
    /// </summary>
    internal sealed class OrientationSortObject
    {
        public Quaternion Orientation { get; private set; }
        public int OccludedParticipantCount { get; private set; }
        public float Angle { get; private set; }

        public OrientationSortObject(Quaternion _orientation, int _occludedParticipantCount, float _angle)
        {
            Orientation = _orientation;
            OccludedParticipantCount = _occludedParticipantCount;
            Angle = _angle;
        }
    }
}
