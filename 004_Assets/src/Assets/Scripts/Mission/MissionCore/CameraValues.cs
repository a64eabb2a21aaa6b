using UnityEngine;

namespace Assets.Scripts.Mission.MissionCore
{
	/// <summary>
	/// The camera setup's global values, which camera states take when their own are unset.
	/// </summary>
	public class CameraValues : MonoBehaviour
	{
		[SerializeField] public ZoomAndRotateValues m_zoomAndRotateValues;
		[SerializeField] public DeadValues m_deadValues;
		[SerializeField] public OrbitValues m_orbitValues;
		[SerializeField] public RaycastValues m_raycastValues;
		[SerializeField] public RoamingValues m_roamingValues;
		[SerializeField] public RaycastValues m_climbRaycastValues;
	}
}
