using Assets.Scripts.Mission.Camera;
using UnityEngine;

/// <summary>
/// A camera state on the camera setup: subclasses write the pose and field of view they want into
/// the output fields each update, and the controller blends the outputs of the stacked states.
/// A state starts from the pose the previous state left.
/// </summary>
public abstract class CameraStateBase : MonoBehaviour, ICameraState
{
	/// <summary>
	/// Draws the states' debugging lines.
	/// </summary>
	public static bool Debugging;

	protected Vector3 m_outputPosition;
	protected Quaternion m_outputRotation = Quaternion.identity;
	protected float m_outputFieldOfView = 60f;

	public virtual Vector3 CurrentPosition { get { return m_outputPosition; } }

	public virtual Vector3 CurrentRaycastPosition { get { return m_outputPosition; } }

	public virtual Quaternion CurrentRotation { get { return m_outputRotation; } }

	public virtual float CurrentFieldOfView { get { return m_outputFieldOfView; } }

	public virtual bool Outlines { get { return true; } }

	public virtual bool DrawAvatar { get { return true; } }

	public virtual bool SpherecastAvoidance { get { return false; } }

	public abstract AcierCameraController.ECameraState StateType { get; }

	/// <summary>
	/// The state looked up in the transition table; the state's own type unless it shares another's transitions.
	/// </summary>
	public virtual AcierCameraController.ECameraState TransitionStateType { get { return StateType; } }

	public virtual void CopyFrom(ICameraState _src)
	{
	}

	public virtual void StartState(ICameraState _previousState)
	{
		if (_previousState != null)
		{
			m_outputPosition = _previousState.CurrentPosition;
			m_outputRotation = _previousState.CurrentRotation;
			m_outputFieldOfView = _previousState.CurrentFieldOfView;
		}
		else
		{
			m_outputPosition = transform.position;
			m_outputRotation = transform.rotation;
		}
	}

	public virtual void EndState()
	{
	}

	public virtual void UpdateState()
	{
	}
}
