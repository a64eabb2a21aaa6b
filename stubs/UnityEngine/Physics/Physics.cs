// Part of the Unity engine stand-in: physics. There is no physics world here: queries hit nothing; colliders and bodies keep their settings.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	[System.Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public partial struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform => collider?.transform;
	}

	public partial class Physics
	{
		public const int DefaultRaycastLayers = -5, AllLayers = -1;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		/// <summary>
		/// Every query in this stub misses: it returns false, an empty array or a default hit;
		/// Unity tests against the colliders in the scene.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => false;
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { hitInfo = default(RaycastHit); return false; }
		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => false;
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { hitInfo = default(RaycastHit); return false; }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => new RaycastHit[0];
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => new RaycastHit[0];
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { hitInfo = default(RaycastHit); return false; }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { hitInfo = default(RaycastHit); return false; }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) => new Collider[0];
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) => false;
	}

	public partial class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }

		/// <summary>World bounds of a local box.</summary>
		internal Bounds WorldBox(Vector3 center, Vector3 size)
		{
			var t = transform;
			var b = new Bounds(t.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds => WorldBox(center, size);
	}

	public partial class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		/// <summary>
		/// This is the box of the rotated cube around the sphere, so rotation enlarges it; Unity's
		/// sphere bounds do not grow with rotation.
		/// </summary>
		public override Bounds bounds => WorldBox(center, Vector3.one * radius * 2f);
	}

	public partial class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		/// <summary>0, 1, 2: the X, Y or Z axis.</summary>
		public int direction { get; set; } = 1;
		public override Bounds bounds { get { var s = Vector3.one * radius * 2f; s[direction] = Mathf.Max(height, radius * 2f); return WorldBox(center, s); } }
	}

	public partial class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public override Bounds bounds => sharedMesh == null ? base.bounds : WorldBox(sharedMesh.bounds.center, sharedMesh.bounds.size);
	}

	public partial class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			// Velocity changes at once here; Unity applies forces at the next physics step.
			switch (mode)
			{
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				default: velocity += force / mass * Time.fixedDeltaTime; break;
			}
		}
		/// <summary>
		/// Moves the transform at once; Unity moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) => transform.position = position;
		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) { hitInfo = default(RaycastHit); return false; }
	}
}
