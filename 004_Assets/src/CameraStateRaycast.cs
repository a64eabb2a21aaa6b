/*
 * An abstract base that adds a raycast start point to a camera state. Subclasses implement
 * CalculateRaycastStart, and UpdateState stores its result after the base update so that
 * CurrentRaycastPosition can report it. The raycast tuning comes from serialized values, or from
 * the controller's global values if none are set when the state starts.
 */
using System;
using Assets.Scripts.Mission.Camera;
using Assets.Scripts.Mission.Logic;
using Object = UnityEngine.Object;

public abstract class CameraStateRaycast : CameraStateBase
{
    [UnityEngine.SerializeField]
    protected RaycastValues m_raycastValues;

    private UnityEngine.Vector3 m_raycastPosition;
    protected UnityEngine.Ray m_ray;
    protected UnityEngine.RaycastHit m_hitInfo;

    protected abstract UnityEngine.Vector3 CalculateRaycastStart();

    protected CameraStateRaycast() : base()
    {}

    // Properties
    public override UnityEngine.Vector3 CurrentRaycastPosition
    {
        get { return m_raycastPosition; }
    }

    public virtual RaycastValues Values
    {
        get { return m_raycastValues; }
    }

    // ICameraState impl
    public override void CopyFrom(ICameraState _src)
    {
        base.CopyFrom(_src);

        // Throws if the source is not a raycast state. The values object is shared by reference.
        var src = (CameraStateRaycast)_src;
        m_raycastValues = src.m_raycastValues;
    }

    public override void StartState(ICameraState _previous)
    {
        base.StartState(_previous);

        if (m_raycastValues == null)
        {
            m_raycastValues = AcierCameraController.Instance.GlobalValues.m_raycastValues;
        }
    }

    public override void UpdateState()
    {
        base.UpdateState();

        // Runs after base.UpdateState, so subclasses compute the start from this frame's base
        // output.
        m_raycastPosition = CalculateRaycastStart();
    }
}
