using Assets.Scripts.Mission.Camera;
using SolraDor.Utils;
using UnityEngine;

/// <summary>
/// An orbit camera that turns back behind the character by itself while the character moves and
/// the user does not rotate. The turn speed (degrees per second) comes from a curve over the angle
/// still to turn; it fades out while the user's pitch lies between m_realignMaxPitchStart and
/// m_realignMaxPitchEnd (zoom units, 0 = level).
/// </summary>
public abstract class CameraStateAutoRotation : CameraStateOrbit
{
	private static readonly AnimationCurve s_defaultAlignmentSpeed = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(50f, 90f), new Keyframe(120f, 55f));

	[SerializeField]
	protected FieldOfViewValues m_fieldOfViewValues;

	[SerializeField]
	protected CameraAnimationCurve m_alignmentSpeed;

	[SerializeField]
	public float m_realignMaxPitchStart = 0.5f;

	[SerializeField]
	public float m_realignMaxPitchEnd = 1.0f;

	public override void CopyFrom(ICameraState _src)
	{
		base.CopyFrom(_src);
		var src = (CameraStateAutoRotation)_src;
		m_fieldOfViewValues = src.m_fieldOfViewValues;
		m_alignmentSpeed = src.m_alignmentSpeed;
	}

	public override void StartState(ICameraState _previous)
	{
		base.StartState(_previous);
		if (m_fieldOfViewValues == null)
		{
			m_fieldOfViewValues = GetComponent<FieldOfViewValues>();
		}
	}

	public override void UpdateState()
	{
		base.UpdateState();
		if (m_fieldOfViewValues != null)
		{
			m_outputFieldOfView = m_fieldOfViewValues.fieldOfView;
		}
	}

	/// <summary>
	/// The rotation's forward on the ground plane, of unit length (zero for a vertical forward).
	/// </summary>
	protected Vector3 FlatDirection(Quaternion _rotation)
	{
		Vector3 forward = _rotation * Vector3.forward;
		forward.y = 0f;
		return forward.normalized;
	}

	/// <summary>
	/// The direction the camera turns to; behind the character's facing by default.
	/// </summary>
	protected virtual Vector3 CalculateRealignDirection()
	{
		return m_agentFacing;
	}

	protected AnimationCurve GetBestAlignmentSpeedCurve()
	{
		return m_alignmentSpeed != null ? m_alignmentSpeed.curve : s_defaultAlignmentSpeed;
	}

	protected override void CalculateRotation()
	{
		base.CalculateRotation();
		CameraEvents events = AcierCameraController.Events;
		if (!events.isRotating && events.isMoving)
		{
			CalculateAutoAlignment();
		}
	}

	protected virtual void CalculateAutoAlignment()
	{
		CalculateAutoAlignment(GetBestAlignmentSpeedCurve());
	}

	/// <summary>
	/// Turns the user yaw target towards the realign direction at the curve's speed for the
	/// remaining angle, never past it.
	/// </summary>
	protected void CalculateAutoAlignment(AnimationCurve _speedCurve)
	{
		Vector3 target = CalculateRealignDirection();
		target.y = 0f;
		if (target.sqrMagnitude < 0.00001f)
		{
			return;
		}
		Vector3 current = FlatDirection(m_rotation * Quaternion.Euler(0f, m_zoomRotationTarget.y, 0f));
		if (current.sqrMagnitude < 0.00001f)
		{
			return;
		}
		float delta = Vector3.SignedAngle(current, target, Vector3.up);
		float pitch = Mathf.Abs(m_zoomRotationTarget.x);
		float pitchFactor = m_realignMaxPitchEnd > m_realignMaxPitchStart
			? 1f - Mathf.Clamp01((pitch - m_realignMaxPitchStart) / (m_realignMaxPitchEnd - m_realignMaxPitchStart))
			: (pitch <= m_realignMaxPitchStart ? 1f : 0f);
		float step = _speedCurve.Evaluate(Mathf.Abs(delta)) * Timer.Instance.deltaTime * AcierCameraController.RealignSpeedMultiplier * pitchFactor;
		m_zoomRotationTarget.y += Mathf.Sign(delta) * Mathf.Min(Mathf.Abs(delta), Mathf.Max(0f, step));
	}
}
