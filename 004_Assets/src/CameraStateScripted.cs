/*
 * A scripted camera that picks one of several ScriptValues setups in StartState. Each frame it
 * damps a camera point and a look-at point toward positions or bones of the player and a target.
 * It then orbits the camera around the look-at point at a damped angular speed and aims at it.
 * Subclasses supply the target through FindTarget, which is resolved once and cached until
 * EndState. Setups with an unblocked line of sight win, then those closest in yaw to the current
 * view.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Mission.Camera;
using UnityEngine;
using SolraDor.Utils; 

/// <summary>
/// One candidate camera rig: where the camera and look-at points attach (reference, optional bone,
/// offset in the orientation frame), their damping and drift velocities, and the orbit's start and
/// target angular speeds.
/// </summary>
[Serializable]
public class ScriptValues
{
    [SerializeField]
    public Reference cameraReference;

    [SerializeField]
    public bool useCameraBone;

    [SerializeField]
    public bool useLookAtBone;

    [SerializeField]
    public float angularStartSpeed;

    [SerializeField]
    public float angularTargetSpeed;

    [SerializeField]
    public Vector3 cameraOffset = new Vector3(0f, 1.8f, 0f);

    [SerializeField]
    public HumanBodyBones cameraBone = HumanBodyBones.Spine;

    [SerializeField]
    public float cameraDamping = 0.1f;

    [SerializeField]
    public Vector3 cameraVelocity = Vector3.zero;

    [SerializeField]
    public Reference lookAtReference = Reference.Target;

    [SerializeField]
    public Vector3 lookAtOffset = new Vector3(0f, 0f, 0f);

    [SerializeField]
    public HumanBodyBones lookAtBone = HumanBodyBones.Spine;

    [SerializeField]
    public float lookAtDamping = 0.1f;

    [SerializeField]
    public Vector3 lookAtVelocity = Vector3.zero;

    [SerializeField]
    public float angularDamping = 0.5f;

    /// <summary>
    /// Player and Target use the agent's or target's position, or one of its humanoid bones when
    /// enabled. The Root variants use the object's transform itself as the bone.
    /// </summary>
    public enum Reference
    {
        Player,
        Target,
        PlayerRoot,
        TargetRoot
    }
}

public abstract class CameraStateScripted : CameraStateRaycast
{
    /// <summary>
    /// Candidates tried in StartState; any whose enabled bones cannot be found are skipped.
    /// </summary>
    [SerializeField]
    public ScriptValues[] m_valuesList;

    protected ScriptValues m_values;

    /// <summary>
    /// Flat yaw from the target toward the agent, set in StartState; all offsets are expressed in
    /// this frame.
    /// </summary>
    protected Quaternion m_orientation;

    protected Transform m_cameraBone;

    protected Transform m_lookAtBone;

    protected Vector3 m_agentPosition;

    protected Vector3 m_targetPosition;

    protected Vector3 m_cameraTargetPosition;

    protected Vector3 m_cameraDampedPosition;

    protected Vector3 m_cameraOffset;

    protected Vector3 m_lookAtTargetPosition;

    protected Vector3 m_lookAtDampedPosition;

    protected Vector3 m_lookAtOffset;

    /// <summary>
    /// Accumulated orbit yaw, in degrees, about the look-at point.
    /// </summary>
    protected float m_angle;

    protected float m_angularSpeed;

    protected Vector3 m_raycastStart;

    private GameObject m_cachedTarget;

    public override bool Outlines
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Calls FindTarget only while the cache is null, so the target is resolved once per run of the
    /// state.
    /// </summary>
    private GameObject cachedTarget
    {
        get
        {
            if (m_cachedTarget != null)
            {
                return m_cachedTarget;
            }
            m_cachedTarget = FindTarget();
            return m_cachedTarget;
        }
    }

    protected abstract GameObject FindTarget();

    private void FindAndVerifyBone(bool useBone, ScriptValues.Reference reference, HumanBodyBones boneId, out Transform bone)
    {
        if (useBone)
        {
            bone = FindBone(reference, boneId);
            Verify(bone, reference, boneId);
        }
        else
        {
            bone = null;
        }
    }

    /// <summary>
    /// Reads m_cachedTarget directly, so the target must already be cached by FetchValues. Player
    /// and Target look up the bone through the object's Animator.
    /// </summary>
    private Transform FindBone(ScriptValues.Reference reference, HumanBodyBones boneId)
    {
        if (reference == ScriptValues.Reference.PlayerRoot)
        {
            return AcierCameraController.NavMeshAgent.transform;
        }
        if (reference == ScriptValues.Reference.TargetRoot)
        {
            return (m_cachedTarget != null) ? m_cachedTarget.transform : null;
        }
        GameObject gameObject = (reference == ScriptValues.Reference.Player) ? AcierCameraController.NavMeshAgent.gameObject : m_cachedTarget;
        return (gameObject != null) ? gameObject.GetComponent<Animator>().GetBoneTransform(boneId) : null;
    }

    private void Verify(Transform bone, ScriptValues.Reference reference, HumanBodyBones boneId)
    {
        if (bone == null)
        {
            Debug.LogError("Camera state '" + base.GetType() + "' Cannot find bone: " + boneId + " of " + reference);
        }
    }

    public override void StartState(ICameraState _previous)
    {
        base.StartState(_previous);
        FetchValues();
        // The orientation faces from target to agent on the horizontal plane; if both coincide, it
        // keeps its previous value.
        Vector3 fromTarget = m_agentPosition - m_targetPosition;
        fromTarget.y = 0f;
        fromTarget.Normalize();
        if (fromTarget.sqrMagnitude > 1E-05f)
        {
            m_orientation = Quaternion.LookRotation(fromTarget);
        }

        List<SortObject> list = new List<SortObject>();
        foreach (ScriptValues values in m_valuesList)
        {
            Transform bone;
            FindAndVerifyBone(values.useCameraBone, values.cameraReference, values.cameraBone, out bone);
            Transform bone2;
            FindAndVerifyBone(values.useLookAtBone, values.lookAtReference, values.lookAtBone, out bone2);
            // A setup whose requested bone is missing is dropped; Verify has already logged which
            // bone it was.
            if (values.useCameraBone && bone == null)
            {
                continue;
            }
            if (values.useLookAtBone && bone2 == null)
            {
                continue;
            }
            Vector3 cameraPosition = CalculateTargetPosition(values.cameraReference, values.cameraOffset, bone);
            Vector3 lookAtPosition = CalculateTargetPosition(values.lookAtReference, values.lookAtOffset, bone2);
            Vector3 lookAtToCamera = cameraPosition - lookAtPosition;
            // Camera and look-at must be more than about 0.03 apart (0.001 squared) for a view
            // direction to exist.
            if (lookAtToCamera.sqrMagnitude > 0.001f)
            {
                Quaternion q = Quaternion.LookRotation(-lookAtToCamera);
                // The reference yaw is the agent's forward when there is no previous state,
                // otherwise this component's current forward. The angle measures how far the setup
                // would swing the view.
                Vector3 normalized = _previous == null ? AcierCameraController.NavMeshAgent.transform.forward : base.transform.forward;
                normalized.y = 0f;
                normalized.Normalize();
                if (!(normalized.sqrMagnitude <= 1E-05f))
                {
                    float angle = Quaternion.Angle(q, Quaternion.LookRotation(normalized));
                    // True when geometry on the controller's layer mask lies between the look-at
                    // point and the camera.
                    bool hit = Physics.Raycast(lookAtPosition, lookAtToCamera.normalized, lookAtToCamera.magnitude, AcierCameraController.Instance.LayerMask);
                    list.Add(new SortObject(values, angle, hit));
                }
            }
        }
        // Unblocked setups sort first (false orders before true), then smaller angles. Example: A
        // unblocked 40°, B unblocked 10° and C blocked 0° sort to B, A, C, so B is used.
        list.Sort(CompareValues);
        if (list.Count > 0)
        {
            m_values = list.ToArray()[0].Values;
        }
        else
        {
            // With no usable setup, a default ScriptValues is used and an error is logged, so the
            // camera still has values to run on.
            m_values = new ScriptValues();
            Debug.LogError("There is no valid setup which could be used to animate the camera for state '" + base.GetType() + "'");
        }
        m_cameraBone = ((!m_values.useCameraBone) ? null : FindBone(m_values.cameraReference, m_values.cameraBone));
        m_lookAtBone = ((!m_values.useLookAtBone) ? null : FindBone(m_values.lookAtReference, m_values.lookAtBone));
        CalculateCameraTargetPosition();
        CalculateLookAtTargetPosition();
        // The damped points start at their targets, so the first frame does not glide in.
        m_cameraDampedPosition = m_cameraTargetPosition;
        m_lookAtDampedPosition = m_lookAtTargetPosition;
        // The raycast start stays fixed at this initial look-at point for the whole state.
        m_raycastStart = m_lookAtTargetPosition;
        m_angularSpeed = m_values.angularStartSpeed;
    }

    private int CompareValues(SortObject _left, SortObject _right)
    {
        int hitOrder = _left.Hit.CompareTo(_right.Hit);
        if (hitOrder != 0)
        {
            return hitOrder;
        }
        return _left.Angle.CompareTo(_right.Angle);
    }

    public override void EndState()
    {
        m_cachedTarget = null;
    }

    private void FetchValues()
    {
        m_agentPosition = AcierCameraController.NavMeshAgent.transform.position;
        // Without a target object, m_targetPosition equals the agent position.
        m_targetPosition = ((!(cachedTarget != null) || !(cachedTarget.transform != null)) ? m_agentPosition : cachedTarget.transform.position);
    }

    /// <summary>
    /// Uses the bone position when a bone is given. Otherwise it uses the agent position for Player
    /// and the target position for every other reference, plus the offset rotated into
    /// m_orientation.
    /// </summary>
    protected Vector3 CalculateTargetPosition(ScriptValues.Reference reference, Vector3 offset, Transform bone)
    {
        Vector3 position;
        if (bone != null)
        {
            position = bone.position;
        }
        else
        {
            position = ((reference != ScriptValues.Reference.Player) ? m_targetPosition : m_agentPosition);
        }
        return position + m_orientation * offset;
    }

    protected void CalculateCameraTargetPosition()
    {
        m_cameraTargetPosition = CalculateTargetPosition(m_values.cameraReference, m_values.cameraOffset, m_cameraBone);
    }

    protected void DampCameraPosition()
    {
        m_cameraDampedPosition = Damping.Damp(m_cameraDampedPosition, m_cameraTargetPosition, m_values.cameraDamping, 1f);
    }

    protected void CalculateLookAtTargetPosition()
    {
        m_lookAtTargetPosition = CalculateTargetPosition(m_values.lookAtReference, m_values.lookAtOffset, m_lookAtBone);
    }

    protected void DampLookAtPosition()
    {
        m_lookAtDampedPosition = Damping.Damp(m_lookAtDampedPosition, m_lookAtTargetPosition, m_values.lookAtDamping, 1f);
    }

    protected override Vector3 CalculateRaycastStart()
    {
        return m_raycastStart;
    }

    public override void UpdateState()
    {
        FetchValues();
        CalculateCameraTargetPosition();
        DampCameraPosition();
        CalculateLookAtTargetPosition();
        DampLookAtPosition();
        // Both offsets drift by their per-second velocities and accumulate across frames.
        m_cameraOffset += m_values.cameraVelocity * Singleton<Timer>.Instance.deltaTime;
        m_lookAtOffset += m_values.lookAtVelocity * Singleton<Timer>.Instance.deltaTime;
        Vector3 point = m_cameraDampedPosition + m_orientation * m_cameraOffset;
        Vector3 lookAtPoint = m_lookAtDampedPosition + m_orientation * m_lookAtOffset;
        // The camera point relative to the damped look-at point, before the look-at offset. This
        // is the arm the orbit rotates.
        Vector3 point2 = point - m_lookAtDampedPosition;
        m_angularSpeed = Damping.Damp(m_angularSpeed, m_values.angularTargetSpeed, m_values.angularDamping, 1f);
        m_angle += m_angularSpeed * Singleton<Timer>.Instance.deltaTime;
        // Rotating the arm by m_angle around Y orbits the camera about the offset look-at point.
        // Example: arm (0,0,-3) at m_angle 90 becomes (-3,0,0).
        m_outputPosition = Quaternion.Euler(0f, m_angle, 0f) * point2 + lookAtPoint;
        // When the camera sits on the look-at point, no direction exists and the previous rotation
        // is kept.
        if ((lookAtPoint - m_outputPosition).sqrMagnitude > 1E-05f)
        {
            m_outputRotation = Quaternion.LookRotation(lookAtPoint - m_outputPosition);
        }
        if (CameraStateBase.Debugging)
        {
        }
        base.UpdateState();
    }

    /// <summary>
    /// Ranking record for one candidate: its setup, its yaw angle from the reference view and
    /// whether its line of sight is blocked.
    /// </summary>
    internal sealed class SortObject
    {
        public ScriptValues Values { get; private set; }

        public float Angle { get; private set; }

        public bool Hit { get; private set; }

        public SortObject(ScriptValues _values, float _angle, bool _hit)
        {
            Values = _values;
            Angle = _angle;
            Hit = _hit;
        }
    }
}
