/*
 * Draws a fading ribbon behind the moving object by sampling its world position and rotation into
 * a ring buffer of 512 points and rebuilding a strip mesh from them in each LateUpdate. A sample
 * is added when the ring is empty or when the object has moved past MinDistance or turned past
 * MinAngleDegrees, and samples older than LifeTime are dropped from the ring's start. Each sample
 * becomes two vertices offset along its local Z axis, with height, color and UV x interpolated by
 * age. The mesh lives on a separate TrailHolder object, so this transform does not move its
 * world-space vertices. Setting FadeOut stops sampling and disables the component once fewer than
 * two samples remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponTrail : MonoBehaviour {
	public float StartHeight = 1.0f; // Height of the trail.
	public float EndHeight = 1.0f; // Height of the trail.
	public float LifeTime = 2.0f; // How long the trail stays in the world.
	public float MinDistance = 0.1f; // How far to move before another truncated four sided pyramid is put in the world.
	public float MinAngleDegrees = 5.0f; // How much to rotate before another truncated four sided pyramid is put in the world. This is in actual degrees.
	public Color StartColor = Color.white;
	public Color EndColor = new Color(1, 1, 1, 0);
	public bool AlwaysUp;
	public Material TrailMaterial;
	public bool FadeOut;
	private GameObject m_TrailHolder;
	private MeshFilter m_TargetFilter;
	private Mesh m_RingMesh;
	private Transform m_ReferenceTransform;
	private Vector3 m_LastPosition = Vector3.zero;
	private Quaternion m_LastOrientation = Quaternion.identity;
	class Point {
		public Vector3 Position;
		public Quaternion Orientation;
		public float startTime;
	}

	static int ms_MaxSegments = 512; // cannot have more than In16 worth of indices
	static List<int> ms_FullTriangleList;

	/// <summary>
	/// Ring indices: samples live from m_RingStart up to but not including m_RingEnd, and equal
	/// indices mean the ring is empty.
	/// </summary>
	int m_RingStart;
	int m_RingEnd;
	Point[] m_SamplePoints;

	void CreateTrailHolder() {
		m_TrailHolder = new GameObject();
		m_TrailHolder.name = "TrailHolder";
		if(!m_TrailHolder.GetComponent<MeshFilter>()) {
			m_TargetFilter = m_TrailHolder.AddComponent<MeshFilter>();
		}
		if(!m_TrailHolder.GetComponent<MeshRenderer>()) {
			m_TrailHolder.AddComponent<MeshRenderer>();
		}
		if(TrailMaterial && m_TrailHolder.GetComponent<Renderer>()) {
			m_TrailHolder.GetComponent<Renderer>().material = TrailMaterial;
		}
			
		m_RingMesh = new Mesh();
		m_RingMesh.MarkDynamic();
		m_TargetFilter.sharedMesh = m_RingMesh;

		// The shared index list is built once for all trails: segment i forms two triangles over
		// vertices 2i to 2i+3, using six indices per segment.
		if(ms_FullTriangleList == null) {
			ms_FullTriangleList = new List<int>(ms_MaxSegments * 6);
			for(int i = 0; i < ms_MaxSegments; ++i) {
				ms_FullTriangleList.Add((i * 2) + 0);
				ms_FullTriangleList.Add((i * 2) + 1);
				ms_FullTriangleList.Add((i * 2) + 2);
				ms_FullTriangleList.Add((i * 2) + 2);
				ms_FullTriangleList.Add((i * 2) + 1);
				ms_FullTriangleList.Add((i * 2) + 3);
			}
		}
		m_RingMesh.vertices = new Vector3[ms_MaxSegments * 2];
		m_RingMesh.colors = new Color[ms_MaxSegments * 2];

		Vector2[] UVs = new Vector2[ms_MaxSegments * 2];
		for(int Counter = 0; ms_MaxSegments > Counter; ++Counter) {
			// Even vertices get v 0 and odd ones get v 1 across the ribbon; u is rewritten each
			// frame from the sample's age.
			UVs[(Counter * 2)] = new Vector2(0.0f, 0.0f);
			UVs[(Counter * 2) + 1] = new Vector2(0.0f, 1.0f);
		}
		m_RingMesh.uv = UVs;

		m_SamplePoints = new Point[ms_MaxSegments];
		for(int i = 0;i < m_SamplePoints.Length; ++i) {
			m_SamplePoints[i] = new Point();
		}
		m_RingStart = 0;
		m_RingEnd = 0;
		m_LastPosition = Vector3.zero;
	}

	void Start() {
		CreateTrailHolder();
		m_ReferenceTransform = this.transform;
	}

	void OnDestroy() {
		if(m_TrailHolder) {
			Destroy(m_TrailHolder);
		}
	}

	/// <summary>
	/// Wraps across the end of the array; for example, start 510 and end 3 give 3 + 512 - 510 = 5
	/// samples.
	/// </summary>
	int RingSize() {
		return ((m_RingEnd >= m_RingStart) ? (m_RingEnd - m_RingStart) : (m_RingEnd + ms_MaxSegments - m_RingStart));
	}

	bool RingEmpty() {
		return (m_RingStart == m_RingEnd);
	}

	void AdvanceRingMarker(ref int _marker) {
		_marker = (_marker + 1) % ms_MaxSegments;
	}

	void LateUpdate() {
		if(enabled || FadeOut) {
			float now = Time.time;

            // Samples are appended in time order, so expired ones always sit at the start and
            // removal can stop at the first live one.
            while (!RingEmpty() && now > m_SamplePoints[m_RingStart].startTime + LifeTime) {
                AdvanceRingMarker(ref m_RingStart);
            }

            if (RingEmpty() || Vector3.Distance(m_LastPosition, m_ReferenceTransform.position) > MinDistance ||	Quaternion.Angle(m_LastOrientation, m_ReferenceTransform.rotation) > MinAngleDegrees)
            {
                if (!FadeOut)
                {
                    m_SamplePoints[m_RingEnd].startTime = now;
                    m_SamplePoints[m_RingEnd].Position = m_ReferenceTransform.position;
                    m_SamplePoints[m_RingEnd].Orientation = m_ReferenceTransform.rotation;
                    AdvanceRingMarker(ref m_RingEnd);
                }

                // Updated even during FadeOut, when no sample is added, so the distance and angle
                // thresholds stay measured from the current pose.
                m_LastPosition = m_ReferenceTransform.position;
                m_LastOrientation = m_ReferenceTransform.rotation;
			}

			int Size = RingSize();

			if(FadeOut && Size < 2) {
				FadeOut = false;
				enabled = false;
			}

			if(Size < 2) {
				return;
			}

			// Walks the ring from oldest to newest, so vertex pair 0 is the oldest sample and the
			// wrapped buffer is laid out linearly in the mesh.
			int Current = m_RingStart;

			Vector3[] vertices = m_RingMesh.vertices;
			Vector2[] UVs = m_RingMesh.uv;
			Color32[] colors = m_RingMesh.colors32;

			Vector3 WorldHeightStart = new Vector3(0.0f, 0.0f, StartHeight / 2.0f);
			Vector3 WorldHeightEnd = new Vector3(0.0f, 0.0f, EndHeight / 2.0f);

			for(int i = 0; i < Size; ++i) {
				Point SamplePoint = m_SamplePoints[Current];
				// Age as a fraction of LifeTime: for example, LifeTime 2 and a sample 0.5 s old
				// give 0.25, a quarter of the way from the start to the end height and color.
				float Amount = (now - SamplePoint.startTime) / LifeTime;
				Vector3 WorldOffsetStart = SamplePoint.Orientation * WorldHeightStart;
				Vector3 WorldOffsetEnd = SamplePoint.Orientation * WorldHeightEnd;
				Vector3 WorldOffset = Vector3.Lerp(WorldOffsetStart, WorldOffsetEnd, Amount);
				vertices[i * 2] = SamplePoint.Position + WorldOffset;
				vertices[(i * 2) + 1] = SamplePoint.Position - WorldOffset;

				UVs[i * 2].x = Amount;
				UVs[(i * 2) + 1].x = Amount;

				Color32 CurrentColor = Color.Lerp(StartColor, EndColor, Amount);
				colors[i * 2] = CurrentColor;
				colors[(i * 2) + 1] = CurrentColor;

				AdvanceRingMarker(ref Current);
			}

			// Clear drops the old triangles before the arrays are reassigned, and triangles are
			// assigned last so Unity checks them against the new vertices. Size samples give Size
			// - 1 quads; for example, 4 samples use 18 indices.
			m_RingMesh.Clear();
			m_RingMesh.vertices = vertices;
			m_RingMesh.colors32 = colors;
			m_RingMesh.uv = UVs;
			m_RingMesh.triangles = ms_FullTriangleList.GetRange(0, ((Size - 1) * 6)).ToArray();
		}
	}
}
