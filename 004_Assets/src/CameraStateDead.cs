/*
 * Orbits slowly around the agent in the dead state. The reference follows the filtered agent
 * position, and the rotation turns about the up axis at m_rotationSpeed degrees per unscaled
 * second before the orbit base class runs.
 */
using Assets.Scripts.Mission.Camera;
using Assets.Scripts.Mission.Motion.Hotspots;
using SolraDor.Utils;
using UnityEngine;

public class CameraStateDead : CameraStateOrbit
{
	[SerializeField]
	public DeadValues m_DeadValues = new DeadValues();

    public CameraStateDead()
    { }

    public override AcierCameraController.ECameraState StateType
    {
       get { return AcierCameraController.ECameraState.Dead; }
    }

    public override void StartState(ICameraState _previous)
    {
        base.StartState(_previous);

        // Falls back to the controller's global dead values when the field is null.
        if(m_DeadValues == null)
        {
            m_DeadValues = AcierCameraController.Instance.GlobalValues.m_deadValues;
        }
    }

    public override void CopyFrom(ICameraState _src)
    {
        base.CopyFrom(_src);
        
        CameraStateDead src = (CameraStateDead)_src;
        m_DeadValues = src.m_DeadValues;
    }

    protected override void CalculateReference()
    {
        m_referenceTargetPosition = AcierCameraController.AgentDataFilter.Position;
        
        base.CalculateReference();
    }

    protected override void CalculateRotation()
    {
        // Dividing by timeScale undoes slow motion. Example: a deltaTime of 0.008 at timeScale 0.5
        // gives 0.016. A timeScale of zero stops the spin.
        var deltaTime = Timer.Instance.timeScale > 0f ? Timer.Instance.deltaTime / Timer.Instance.timeScale : 0f;
        m_rotation *= Quaternion.AngleAxis(deltaTime * m_DeadValues.m_rotationSpeed, Vector3.up);

        base.CalculateRotation();
    }
}
