/*
 * Adjusts IK goals on each animator IK pass. Each foot is placed on ground found by the override
 * delegate, the NavMesh or static colliders, and each PinDataList entry pulls a goal, and the
 * whole transform, toward a fixed point over a time window. Foot IK runs only while the character
 * is within 10 units of the main camera; otherwise the averaged weight resets. Smoothing uses the
 * factor FrameTime / (FrameTime + damping), so a larger damping converges more slowly.
 * m_lastIKWeight, m_lastFootIKPositions and m_averageIKWeight carry state between frames, and
 * Start must cache the components before OnAnimatorIK acts.
 */
using SharedBaseLib.System;

using SolraDor.Utils.Extensions;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animator), typeof(AnimationController))]
public class AnimatorIK : MonoBehaviour
{
	public class PinData
	{
		public AvatarIKGoal AvatarIKGoal;
		public float StartTime;
		public float EndTime;
		public float Weight;
		public bool Enabled;
		public Vector3 Point;
	}

	private Animator m_animator;
	public bool EnableFootIK { get; set; }

	// ray used for collider traces
	private Ray m_ray = new Ray(Vector3.zero, Vector3.zero);
	/// <summary>
	/// Last blended foot weight, indexed by (int)AvatarIKGoal, so the length is RightHand + 1; only
	/// the foot slots are used here.
	/// </summary>
	private float[] m_lastIKWeight = new float[(int)AvatarIKGoal.RightHand + 1];
	private AnimationController m_animationController;

	/// <summary>
	/// Last accepted ground point per foot: index 0 is the left foot and 1 the right.
	/// </summary>
	private Vector3[] m_lastFootIKPositions = new Vector3[] { Vector3.zero, Vector3.zero };

	/// <summary>
	/// Running average of the IK_footl and IK_footr curves; both feet feed this one value.
	/// </summary>
	private float m_averageIKWeight = 0;

	/// <summary>
	/// When the override returns false, the foot drops to zero IK weight for that frame.
	/// </summary>
	public delegate bool GetIKPositionDelegate(Vector3 _bonePosition, ref Vector3 _groundPosition, ref Vector3 _groundNormal);
	public GetIKPositionDelegate GetIKPositionOverride;

	/// <summary>
	/// Static, so the choice between collider and NavMesh ground applies to every instance.
	/// </summary>
	public static bool PlaceOnCollider = false;

	/// <summary>
	/// Radius for NavMesh sampling; the collider ray starts this far above the bone and runs twice
	/// as far, covering ±0.5.
	/// </summary>
	private static readonly float MaxScanRange = 0.5f;
	/// <summary>
	/// Ground farther than this vertically from the bone is rejected; this value also caps the
	/// penetration lift in PinFoot.
	/// </summary>
	private static readonly float HeightLimitMax = 0.4f;

	private static readonly float JitterRadiusXZ = 0.02f;
	private static readonly float GroundPenetrationSmoothDistance = 0.025f;

	public static float PinIKAnticipateTime = 0.2f;
	public static float PinIKAnticipateDamping = 0.5f;
	public static float PinIKReleaseDamping = 0.25f;

	private static LayerMask m_colliderMask = Layers.StaticCollidersLayersMaskPreset;

	public List<PinData> PinDataList = new List<PinData>();

	private void Start()
	{
		m_animator = GetComponent<Animator>();
		m_animationController = GetComponent<AnimationController>();

		EnableFootIK = true;
	}

	private void OnAnimatorIK(int layerIndex)
	{
		// Start has not run yet, or a required component is missing.
		if (m_animationController == null || m_animator == null)
		{
			return;
		}

		if (EnableFootIK && CheckIfIKIsNeeded())
		{
			// foot IK
			TryPinFoot(AnimatorParameters.IKFootL, AvatarIKGoal.LeftFoot);
			TryPinFoot(AnimatorParameters.IKFootR, AvatarIKGoal.RightFoot);
		}
		else
		{
			m_averageIKWeight = 0;
		}

		// pin list for various other purposes IK (some are simulated)
		for (int idx = 0; idx < PinDataList.Count; ++idx)
		{
			PinData pin = PinDataList[idx];

			if (LogicMain.CurrentTime > pin.EndTime)
			{
				float damping = PinIKReleaseDamping;
				// Example: FrameTime 0.02 and damping 0.25 give 0.02 / 0.27 ≈ 0.074, so the weight
				// loses about 7% per frame until it falls below 0.01.
				float weight = LogicMain.FrameTime / (LogicMain.FrameTime + damping);

				float goalWeight = Mathf.Lerp(pin.Weight, 0, weight);
				pin.Weight = goalWeight;

				m_animator.SetIKPositionWeight(pin.AvatarIKGoal, goalWeight);

				if (goalWeight < 0.01f)
				{
					// Decrementing idx keeps the element that shifted into this slot from being
					// skipped.
					PinDataList.RemoveAt(idx);
					idx--;
				}
			}
			else
			{
				if (LogicMain.CurrentTime >= pin.StartTime)
				{
					// Damping eases from 0.3 to 0.1 over the first 0.3 s after StartTime (it is
					// 0.2 at 0.15 s), so the pull tightens over time.
					float damping = Mathf.Lerp(0.3f, 0.1f, Mathf.Clamp01((LogicMain.CurrentTime - pin.StartTime) / 0.3f));
					float weight = LogicMain.FrameTime / (LogicMain.FrameTime + damping);

					Vector3 ikPosition = m_animator.GetIKPosition(pin.AvatarIKGoal);
					Vector3 delta = pin.Point - ikPosition;

					Vector3 moveVector = delta * weight;
					// Moves the whole character by a fraction of the gap between the animated goal
					// position and the pin point.
					m_animator.transform.position += moveVector;
				}

				float weightStartTime = pin.StartTime - PinIKAnticipateTime;

				if (LogicMain.CurrentTime >= weightStartTime)
				{
					// Damping falls from PinIKAnticipateDamping to 0 across the anticipation
					// window; at 0 the factor becomes 1 and the weight reaches 1.
					float damping = Mathf.Lerp(PinIKAnticipateDamping, 0, Mathf.Clamp01((LogicMain.CurrentTime - weightStartTime) / PinIKAnticipateTime));
					float weight = LogicMain.FrameTime / (LogicMain.FrameTime + damping);

					m_animator.SetIKPosition(pin.AvatarIKGoal, pin.Point);

					float goalWeight = Mathf.Lerp(pin.Weight, 1, weight);
					pin.Weight = goalWeight;
					m_animator.SetIKPositionWeight(pin.AvatarIKGoal, goalWeight);
				}
			}
		}
	}

	private bool CheckIfIKIsNeeded()
	{
		if(Camera.main == null)
		{
			return false;
		}

		// This is a squared distance, so 100 means 10 units.
		float distance = (m_animationController.PreviousPosition - Camera.main.transform.position).sqrMagnitude;

		if(distance > 100)
		{
			return false;
		}

		return true;
	}

	private void TryPinFoot(int _weightParameter, AvatarIKGoal _ikgoal)
	{
		Vector3 bonePosition = m_animator.GetIKPosition(_ikgoal);
		Vector3 groundPosition = Vector3.zero;
		Vector3 groundNormal = Vector3.zero;

		float baseWeight = m_animator.GetFloat(_weightParameter);

		// At FrameTime 0.02 the factor is 0.02 / 0.12 ≈ 0.17 per call.
		m_averageIKWeight = Mathf.Lerp(m_averageIKWeight, baseWeight, LogicMain.FrameTime / (LogicMain.FrameTime + 0.1f));

		// Uses the override when it is set, otherwise colliders or the NavMesh according to
		// PlaceOnCollider. On failure the stored weight is zeroed, so the next blend starts from
		// zero.
		if (GetIKPositionOverride != null ? !GetIKPositionOverride(bonePosition, ref groundPosition, ref groundNormal) 
			: ((PlaceOnCollider && !GetColliderGround(bonePosition, ref groundPosition, ref groundNormal)) || (!PlaceOnCollider && !GetNavMeshGround(bonePosition, ref groundPosition, ref groundNormal))))
		{
			m_lastIKWeight[(int)_ikgoal] = 0;
			m_animator.SetIKPositionWeight(_ikgoal, 0);
			m_animator.SetIKRotationWeight(_ikgoal, 0);
			return;
		}

		int footIndex = (_ikgoal == AvatarIKGoal.LeftFoot) ? 0 : 1;
		// A new point within 0.02 in XZ of the last one keeps the lower of the two heights, so
		// sampling noise does not make the foot bob.
		if (VectorExtensions.DistanceXZ(m_lastFootIKPositions[footIndex], groundPosition) < JitterRadiusXZ)
		{
			float jitterHeight = Mathf.Min(m_lastFootIKPositions[footIndex].y, groundPosition.y);
			groundPosition.y = jitterHeight;
			m_lastFootIKPositions[footIndex].y = jitterHeight;
		}
		else
		{
			m_lastFootIKPositions[footIndex] = groundPosition;
		}

		PinFoot(baseWeight, _ikgoal, bonePosition, groundPosition, groundNormal);
	}

	public void PinFoot(float _baseWeight, AvatarIKGoal _ikgoal, Vector3 _bonePosition, Vector3 _groundPosition, Vector3 _groundNormal)
	{
		float weight = _baseWeight;

		// smooth it out
		if (m_averageIKWeight > 0.1f)
		{
			if (_groundPosition.y > _bonePosition.y)
			{
				weight = Mathf.Lerp(m_lastIKWeight[(int)_ikgoal], 1f, LogicMain.FrameTime /(LogicMain.FrameTime + 0.05f));
			}
		}

		// At FrameTime 0.02 this moves about 0.29 of the way from the last weight to the target
		// each frame.
		weight = Mathf.Lerp(m_lastIKWeight[(int)_ikgoal], weight, LogicMain.FrameTime / (LogicMain.FrameTime + 0.05f));
		m_lastIKWeight[(int)_ikgoal] = weight;

		// limit "penetration"
		if (_groundPosition.y < _bonePosition.y)
		{
			float delta = _bonePosition.y - _groundPosition.y;
			_groundPosition.y += Mathf.Clamp(_bonePosition.y - m_animator.transform.position.y, 0, HeightLimitMax) * Mathf.Clamp01(delta / GroundPenetrationSmoothDistance);
		}

		// Projects world forward onto the ground plane. With the normal pointing up, the tangent
		// is forward and the look rotation is identity, which leaves the animated rotation
		// unchanged.
		Vector3 biTangent = Vector3.Cross(Vector3.forward, _groundNormal);
		Vector3 tangent = Vector3.Cross(_groundNormal, biTangent);
		tangent.Normalize();

		Quaternion rotation = m_animator.GetIKRotation(_ikgoal) * Quaternion.LookRotation(tangent, _groundNormal);

		m_animator.SetIKPositionWeight(_ikgoal, weight);
		m_animator.SetIKRotationWeight(_ikgoal, weight);

		m_animator.SetIKPosition(_ikgoal, _groundPosition);
		m_animator.SetIKRotation(_ikgoal, rotation);
	}

	private bool GetNavMeshGround(Vector3 _bonePosition, ref Vector3 _groundPosition, ref Vector3 _groundNormal)
	{
		NavMeshHit hit;

		// Takes the nearest walkable point within MaxScanRange; its normal is always treated as
		// up.
		if (!NavMesh.SamplePosition(_bonePosition, out hit, MaxScanRange, NavMeshLayers.WalkableLayerMaskPreset))
		{
			_groundPosition = Vector3.zero;
			_groundNormal = Vector3.zero;
			return false;
		}

		_groundPosition = hit.position;
		_groundNormal = Vector3.up;

		NavMeshHit forwardWalkableNavmeshHit = new NavMeshHit();
		// For the player only, casts 0.01 along the facing. When the hit distance is below
		// float.MaxValue, the height comes from the stepped-back point, and both the alternate
		// searches and the height limit are skipped.
		if (gameObject == LogicMain.Player)
		{
			float distanceToCheck = 0.01f;
			NavigationHelper.SafeRaycast(_groundPosition, _groundPosition + transform.forward * distanceToCheck, ref forwardWalkableNavmeshHit, NavMeshLayers.WalkableLayerMaskPreset);
			if (forwardWalkableNavmeshHit.distance < float.MaxValue)
			{
				_groundPosition = forwardWalkableNavmeshHit.position - transform.forward * Mathf.Min(forwardWalkableNavmeshHit.distance, distanceToCheck);

				float height = _groundPosition.y;
				_groundPosition = _bonePosition;
				_groundPosition.y = height;
				return true;
			}
		}

		Vector3 groundToBone = _groundPosition - _bonePosition;
		groundToBone.y = 0;

		float distanceGroundBone = groundToBone.magnitude;

		// The sampled point is nearly under the bone, so no alternate search is needed.
		if (distanceGroundBone < 0.01f)
		{
			// "blending weight is about 1.. no need to check alternatives"
			return true;
		}

		// Resamples above and below by the horizontal miss: a miss of 0.2 queries at the hit
		// height ± 0.2. A candidate wins only if it is horizontally closer.
		NavMeshHit alternateUp;
		Vector3 queryUp = _bonePosition;
		queryUp.y = hit.position.y + distanceGroundBone;
		if (NavMesh.SamplePosition(queryUp, out alternateUp, MaxScanRange, NavMeshLayers.WalkableLayerMaskPreset))
		{
			// we are potentially trying to walk on a roof -> test if it is validate
			Vector3 alternateDistance = alternateUp.position - _bonePosition;
			alternateDistance.y = 0;
			float mag = alternateDistance.magnitude;

			if (mag < distanceGroundBone)
			{
				_groundPosition = alternateUp.position;
				_groundNormal = Vector3.up;
				distanceGroundBone = mag;
			}
		}

		NavMeshHit alternateDown;
		Vector3 queryDown = _bonePosition;
		queryDown.y = hit.position.y - distanceGroundBone;
		if (NavMesh.SamplePosition(queryDown, out alternateDown, MaxScanRange, NavMeshLayers.WalkableLayerMaskPreset))
		{
			Vector3 alternateDistance = alternateDown.position - _bonePosition;
			alternateDistance.y = 0;
			float mag = alternateDistance.magnitude;

			if (mag < distanceGroundBone)
			{
				_groundPosition = alternateDown.position;
				_groundNormal = Vector3.up;
			}
		}

		// Keeps only the height; X and Z come from the bone.
		float value = _groundPosition.y;
		_groundPosition = _bonePosition;
		_groundPosition.y = value;

		if (Mathf.Abs(_groundPosition.y - _bonePosition.y) > HeightLimitMax)
		{
			return false;
		}

		return true;
	}

	private bool GetColliderGround(Vector3 _bonePosition, ref Vector3 _groundPosition, ref Vector3 _groundNormal)
	{
		Vector3 rayStart = _bonePosition;
		rayStart.y += MaxScanRange;
		m_ray.origin = rayStart;
		m_ray.direction = Vector3.down;

		RaycastHit[] hits = Physics.RaycastAll(m_ray, 2 * MaxScanRange, m_colliderMask);

		if (hits.Length == 0)
		{
			return false;
		}

		// Picks the hit nearest the bone in height, not the first along the ray. The out values
		// may be written even when false is returned.
		float minHeightDelta = float.MaxValue;

		bool foundHitOnX = false;

		for (int i = 0; i < hits.Length; ++i)
		{
			float heightDelta = Mathf.Abs(hits[i].point.y - _bonePosition.y);

			if (heightDelta < minHeightDelta)
			{
				minHeightDelta = heightDelta;
				_groundPosition = hits[i].point;
				_groundNormal = hits[i].normal;

				foundHitOnX = true;
			}
		}

		if (!foundHitOnX || Mathf.Abs(_groundPosition.y - _bonePosition.y) > HeightLimitMax)
		{
			return false;
		}

		return true;
	}
}
