/*
 * Tracks how relevant one crowd member is to the camera as a value from 0 to 1 that decays every
 * update and is pushed back toward 1 by each condition that holds: near the camera, inside the
 * camera frustum, and in clear line of sight. UpdateRelevance reads the last camera position and
 * frustum from the shared Crowd instance, so the caller must refresh those first. Nearness uses
 * two radii so the flag doesn't flicker, and listeners hear enter and leave events only when the
 * flag changes. ResetCold and ResetHot force every flag and the value to one extreme and raise the
 * matching event.
 */
using UnityEngine;

namespace Assets.Scripts.Crowd
{
	public class CrowdRelevance : MonoBehaviour
	{
		/// <summary>
		/// Signature of the OnEnterCloseToCamera and OnLeaveCloseToCamera handlers; they take no
		/// arguments, so a handler must read the flags itself.
		/// </summary>
		public delegate void CloseToCameraDelegate();

		//TweakValues
		public static float CloseDamping = 3f;
		public static float FrustumDamping = 3f;
		public static float LOSDamping = 0.5f;
		public static float DecayDamping = 0.6f;
		/// <summary>
		/// FarRadius must stay above CloseRadius: a member is dropped from "close" only beyond 40
		/// and taken back only inside 30, so between the two it keeps its last state.
		/// </summary>
		public static float FarRadius = 40f;
		public static float CloseRadius = 30f;

		public event CloseToCameraDelegate OnEnterCloseToCamera;
		public event CloseToCameraDelegate OnLeaveCloseToCamera;

		//public
		public bool IsCloseToCamera = true;
		public bool IsInFrustum = true;
		public bool IsInLOS = true;
		public float Relevance = 1f;

		public void OnDrawGizmosSelected()
		{
			Gizmos.color = new HSBColor(Mathf.Lerp(0f, 0.35f, Relevance), 1f, 1f).ToColor();
			Gizmos.DrawSphere(transform.position, 0.5f);
		}

		/// <summary>
		/// Unlike UpdateRelevance, this raises the leave event even when IsCloseToCamera was
		/// already false, so handlers may run twice in a row.
		/// </summary>
		public void ResetCold()
		{
			IsCloseToCamera = false;
			IsInFrustum = false;
			IsInLOS = false;
			Relevance = 0f;

			if (OnLeaveCloseToCamera != null)
			{
				OnLeaveCloseToCamera();
			}
		}

		public void ResetHot()
		{
			IsCloseToCamera = true;
			IsInFrustum = true;
			IsInLOS = true;
			Relevance = 1f;

			if (OnEnterCloseToCamera != null)
			{
				OnEnterCloseToCamera();
			}
		}

		/// <summary>
		/// Decay is applied before any boost. A member that meets all three conditions gets three
		/// damped pushes toward 1 in one step, while one that meets none only decays toward 0.
		/// </summary>
		public void UpdateRelevance(Vector3 _currentPosition, float _dt)
		{
			float distance = (_currentPosition - Crowd.Instance.LastCameraPosition).magnitude;

			if (distance > FarRadius && IsCloseToCamera)
			{
				IsCloseToCamera = false;

				if (OnLeaveCloseToCamera != null)
				{
					OnLeaveCloseToCamera();
				}
			}

			if (distance < CloseRadius && !IsCloseToCamera)
			{
				IsCloseToCamera = true;

				if (OnEnterCloseToCamera != null)
				{
					OnEnterCloseToCamera();
				}
			}

			Relevance = Damping.Damp(Relevance, 0f, DecayDamping, 1f, _dt);

			if (IsCloseToCamera)
			{
				Relevance = Damping.Damp(Relevance, 1f, CloseDamping, 1f, _dt);
			}

			// The tests aim at a point 1.5 units above the feet, with a 1-unit box around it, so a
			// character whose feet are just off screen can still count as in the frustum.
			Vector3 CharacterHeadPosition = _currentPosition + Vector3.up * 1.5f;
			Vector3 CameraPosition = Crowd.Instance.LastCameraPosition;
			Vector3 CameraToCharacter = CharacterHeadPosition - CameraPosition;

			IsInFrustum = GeometryUtility.TestPlanesAABB(Crowd.Instance.LastCameraFrustum, new Bounds(CharacterHeadPosition, Vector3.one));

			if (IsInFrustum)
			{
				Relevance = Damping.Damp(Relevance, 1f, FrustumDamping, 1f, _dt);
			}

			// Because of the &&, the raycast runs only for frustum-visible members, and any static
			// collider between camera and head blocks line of sight.
			IsInLOS = IsInFrustum && !Physics.Raycast(CameraPosition, CameraToCharacter.normalized, CameraToCharacter.magnitude, (int)SharedBaseLib.System.Layers.StaticCollidersLayersMaskPreset);

			if (IsInLOS)
			{
				Relevance = Damping.Damp(Relevance, 1f, LOSDamping, 1f, _dt);
			}
		}
	}
}
