/*
 * Base for camera states at a hiding spot; subclasses supply the spot position and rotation and
 * fill m_orientationCandidates. The reference is placed exactly on the spot without damping. On
 * StartState, each candidate is combined with the spot rotation and rated by one raycast from eye
 * height toward the camera position it would give. Unless the user is rotating, the best one is
 * applied to m_rotation at once.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Mission.Camera;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.Hotspots;
using UnityEngine;

public abstract class CameraStateHidingSpot : CameraStateOrbit
{
    private OrientationSortObject[] m_orientations;

    /// <summary>
    /// A subclass must fill this with at least one rotation before StartState runs while the user
    /// is not rotating, since the best entry is read at index 0.
    /// </summary>
    protected List<Quaternion> m_orientationCandidates;

    private Quaternion m_orientation;

    public abstract Vector3 CalculateHidingSpotPosition();
    public abstract Quaternion CalculateHidingSpotRotation();

    protected CameraStateHidingSpot() {}

    /// <summary>
    /// Defaults to the spot position; subclasses may point the reference elsewhere.
    /// </summary>
    public virtual Vector3 CalculateHidingSpotReferencePosition()
    {
        return CalculateHidingSpotPosition();
    }

    protected override void CalculateReference()
    {
        // Target and damped positions are set together so the camera snaps to the spot.
        m_referenceDampedPosition = m_referenceTargetPosition = CalculateHidingSpotReferencePosition();

        if (Debugging)
        {
            DrawReferenceDebugging();
        }
    }

    public override void StartState(ICameraState _previous)
    {
        base.StartState(_previous);

        // Runs before rating because RateOrientation reads m_referenceDampedPosition.
        CalculateReference();

        CameraEvents events = AcierCameraController.Events;
        if (!events.isRotating)
        {
            CalculateBestOrientation();
            m_rotation = m_orientation;
        }
    }

    private void CalculateBestOrientation()
    {
        m_orientations = CalculateSortedOrientations();
        OrientationSortObject bestOrientation = m_orientations[0];

        m_orientation = bestOrientation.Orientation;
    }

    private OrientationSortObject[] CalculateSortedOrientations()
    {
        Quaternion orientation = CalculateHidingSpotRotation();

        List<OrientationSortObject> objects = new List<OrientationSortObject>();

        for (int i = 0; i < m_orientationCandidates.Count; i++)
        {
            Quaternion candidate = m_orientationCandidates[i];
            // Candidates are applied relative to the spot rotation, multiplied on the left.
            OrientationSortObject sortObject = RateOrientation(candidate * orientation);

            objects.Add(sortObject);
        }

        objects.Sort(this.CompareOrientations);
        return objects.ToArray();
    }

    private int CompareOrientations(OrientationSortObject _left, OrientationSortObject _right)
    {
        // bool.CompareTo orders false first, so unblocked views come before blocked ones; ties go
        // to the smaller angle.
        int hit = _left.Hit.CompareTo(_right.Hit);
        if (hit != 0)
        {
            return hit;
        }

        return _left.Angle.CompareTo(_right.Angle);
    }

    private OrientationSortObject RateOrientation(Quaternion _orientation)
    {
        // The current view, including the target zoom yaw; it is used only for the angle.
        var orientation = m_rotation * Quaternion.Euler(0.0f, m_zoomRotationTarget.y, 0.0f);

        Vector3 cameraPosition = m_referenceDampedPosition;
        cameraPosition += _orientation * m_orbitValues.cameraOffset;

        Vector3 origin = m_referenceDampedPosition;
        origin.y += m_raycastValues.eyeHeight;

        var delta = cameraPosition - origin;
        var direction = delta.normalized;
        // The ray runs one unit past the camera position, so geometry just behind it also counts
        // as a hit.
        var distance = delta.magnitude + 1.0f;
        RaycastHit hitInfo;
        bool hit = Physics.Raycast(origin, direction, out hitInfo, distance, AcierCameraController.Instance.LayerMask);

        float angle = Quaternion.Angle(orientation, _orientation);

        return new OrientationSortObject(_orientation, angle, hit);
    }

    public override void UpdateState()
    {
        base.UpdateState();

        if (Debugging)
        {
            DrawDebugOrientations(m_orientations);
        }
    }

    private void DrawDebugOrientations(OrientationSortObject[] _orientations)
    {
        // Nothing has been rated until StartState picks an orientation.
        if (_orientations == null)
        {
            return;
        }

        for (int i = 0; i < _orientations.Length; i++)
        {
            OrientationSortObject o = _orientations[i];

            Vector3 cameraPosition = m_referenceDampedPosition;
            cameraPosition += o.Orientation * m_orbitValues.cameraOffset;

            Vector3 origin = m_referenceDampedPosition;
            origin.y += m_raycastValues.eyeHeight;

            Color color = o.Hit ? Color.red : Color.green;
        }
    }

    /// <summary>
    /// Immutable rating result for one candidate rotation.
    /// </summary>
    internal sealed class OrientationSortObject
    {
        public OrientationSortObject(Quaternion _orientation, float _angle, bool _hit)
        {
            Orientation = _orientation;
            Angle = _angle;
            Hit = _hit;
        }

        public Quaternion Orientation { get; private set; }
        public float Angle { get; private set; }
        public bool Hit { get; private set; }
    }
}
