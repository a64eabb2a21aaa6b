/*
 * Fades a light-ray mesh's tint over a lifetime and destroys its object once that lifetime goes
 * negative. Awake caches the renderer and property IDs and sets EndColor to black, which Start
 * relies on. Start builds a random beam mesh into the MeshFilter when it has none and sets the
 * first tint. Each Update then moves m_lifetime, recomputes CurrentColor between EndColor and
 * m_color, and writes the tint and a time vector to the renderer's own material instance, which
 * OnDestroy destroys.
 */
using UnityEngine;

/// <summary>
/// 光彩表現クラス。
/// </summary>
public class Rays : MonoBehaviour
{
    [SerializeField] public Vector3 m_size = new Vector3(8, 8, 8);
    [SerializeField] public Vector3 m_beamDensity = new Vector3(1.0f, 1.0f, 1.0f);
	[SerializeField] public float m_duration = 1.0f;
	[SerializeField] public Color m_color = Color.white * 0.5f;
	[SerializeField] public float m_colorExp = 1.0f;
	[SerializeField] public bool m_reverse;
	[SerializeField] public bool m_affectedBySlowMotion;

	/// <summary>
	/// Color reached as the lifetime ratio falls to 0; Awake sets it to black, and callers can
	/// change it before Start.
	/// </summary>
	public Color EndColor { get; set; }
	public Color CurrentColor { get; private set; }

	/// <summary>
	/// Only ever grows here and feeds the _CustomTime vector in Update.
	/// </summary>
	public float PersistentLifeTime { get; set; }

    private void DrawRectangle(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
    {
    	Gizmos.DrawLine(v0,v1);
    	Gizmos.DrawLine(v1,v2);
    	Gizmos.DrawLine(v2,v3);
    	Gizmos.DrawLine(v3,v0);
    }

    /// <summary>
    /// Draws the m_size box at the object's position and rotation but with unit scale, then
    /// restores the previous Gizmos.matrix.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
    	var tmpMatrix = Gizmos.matrix;

    	Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);

    	Gizmos.color = Color.white;
    	Gizmos.DrawWireCube(Vector3.zero, m_size);

    	Gizmos.matrix = tmpMatrix;
    }

    /// <summary>
    /// Static and shared by all instances; every Awake writes the same IDs.
    /// </summary>
    static int s_idTintColor = -1;
    static int s_idCustomTime = -1;

    Renderer m_renderer;

	void Awake()
	{
		s_idTintColor = Shader.PropertyToID("_TintColor");
		s_idCustomTime= Shader.PropertyToID("_CustomTime");

		EndColor = Color.black;

		m_renderer = GetComponent< Renderer >();
	}

	public void Start()
	{
		// The mesh is built only when the renderer has at least one material.
		if( m_renderer.sharedMaterials.Length != 0 )
			BuildRays();

		// Forward mode starts at m_duration and counts down; reversed mode starts at 0 and counts
		// up.
		m_lifetime = m_reverse ? 0.0f : m_duration;

		// With m_duration 1, m_lifetime 0.5 and m_colorExp 2 the ratio is 0.25, a quarter of the
		// way from EndColor to m_color.
		float colorRatio = Mathf.Pow( Mathf.Clamp01(m_lifetime/m_duration), m_colorExp );
		CurrentColor = Color.Lerp( EndColor, m_color, colorRatio );

		// Reading material gives this renderer its own material instance, which OnDestroy
		// destroys.
		m_renderer.material.SetColor( s_idTintColor, CurrentColor );

        m_renderer.enabled = true;
	}

	void OnDestroy()
	{
		//ステージ切り替えでAssetsがリリースされるので手動でリリース
		if( m_renderer != null )
			DestroyImmediate( m_renderer.material );
	}

	[SerializeField] float m_lifetime;

	void Update()
	{
		// The object is removed only once the lifetime drops below zero; in reversed mode the
		// lifetime rises, so this branch is never reached.
		if( m_lifetime < 0.0f )
		{
			GameObject.Destroy(gameObject);
			return;
		}

    	// Dividing by timeScale undoes game-time scaling: at timeScale 0.5 a 0.008 delta becomes
    	// 0.016. A timeScale of 0 divides by 1 instead.
    	float deltaTime = Time.deltaTime / (Time.timeScale > 0 ? Time.timeScale : 1.0f);
    	m_lifetime += (m_reverse ? 1 : -1) * deltaTime;
        // With m_affectedBySlowMotion the scaled delta is used, so the custom time slows with the
        // game.
        PersistentLifeTime += (m_affectedBySlowMotion ? Time.deltaTime : deltaTime);

		float colorRatio = Mathf.Pow( Mathf.Clamp01(m_lifetime/m_duration), m_colorExp );
		CurrentColor = Color.Lerp( EndColor, m_color, colorRatio );

		m_renderer.material.SetColor( s_idTintColor, CurrentColor );

        // Using custom time for dandelions shader. _Time / 20, _Time, _Time * 2, _Time * 3
        m_renderer.material.SetVector(s_idCustomTime, new Vector4(PersistentLifeTime / 20, PersistentLifeTime, PersistentLifeTime * 2, PersistentLifeTime * 3));
	}


    /// <summary>
    /// Returns early when the filter already has a mesh, so an existing mesh is kept and the random
    /// layout is made only once.
    /// </summary>
    private void BuildRays()
    {
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        if (meshFilter.sharedMesh != null)
        {
            return;
        }

        {
            Vector3 size = m_size;
            float width = size.x;
            float height = size.y;
            float depth = size.z;

            const int numVertsPerRay = 8;
            
            // Each count is a density times a box size, truncated, with a minimum of 1; an 8x8x8
            // box at density 1 gives 8 beams per group, 24 rays, 192 vertices and 432 triangle
            // indices.
            int xBeams = Mathf.Max((int) (m_beamDensity.x * width), 1);
            int yBeams = Mathf.Max((int) (m_beamDensity.y * height), 1);
            int zBeams = Mathf.Max((int) (m_beamDensity.z * height), 1);
            int numRays = xBeams + yBeams + zBeams;

            int numVerts = numRays * numVertsPerRay;

            Vector3[] vertices = new Vector3[numVerts];
            Vector2[] uv0s = new Vector2[numVerts];
            Vector2[] uv1s = new Vector2[numVerts];
            Color32[] colors = new Color32[numVerts];
            Vector3[] normals = new Vector3[numVerts];
            Vector4[] tangents = new Vector4[numVerts];

            Vector3 pos = Vector3.zero;
            int iBeam = 0;
            

            // Rays come in order: the X group first, then the Y group, then the Z group.
            for (int iVert = 0; iVert < numVerts; iVert += numVertsPerRay)
            {
                Vector3 beamCenter = pos;

                bool isXBeam = false;
                bool isYBeam = false;
                bool isZBeam = false;

                if (iBeam < xBeams)
                {
                    isXBeam = true;
                }
                else if (iBeam < xBeams + yBeams)
                {
                    isYBeam = true;
                }
                else
                {
                    isZBeam = true;
                }

                iBeam += 1;

                // X beams get random x and z within half the box, Y beams y and z, Z beams x and
                // y; the remaining coordinate stays 0.
                if (isXBeam)
                {
                    beamCenter.x += Random.value * width - width * 0.5f;
                    beamCenter.z += Random.value * depth - depth * 0.5f;
                }
                else if( isYBeam )
                {
                    beamCenter.y += Random.value * height - height * 0.5f;
                    beamCenter.z += Random.value * depth - depth * 0.5f;
                }
                else
                {
                    beamCenter.x += Random.value * width - width * 0.5f;
                    beamCenter.y += Random.value * height - height * 0.5f;
                }

                // All eight vertices sit at the beam center; the mesh stores only the attributes
                // set below, not the beam's extent.
                for( int i = 0; i < numVertsPerRay; ++i )
                {
                	vertices[iVert + i] = beamCenter;
                }

                // Vertices 4-7 repeat the corner UVs of 0-3; X beams give vertex 5 the UV of 1 and
                // vertex 6 that of 2, while other beams swap those two.
                if( isXBeam )
                {
    	            uv0s[iVert] = uv0s[iVert + 4] = new Vector2(0, 0);
    	            uv0s[iVert + 1] = uv0s[iVert + 5] = new Vector2(1, 0);
    	            uv0s[iVert + 2] = uv0s[iVert + 6] = new Vector2(0, 1);
    	            uv0s[iVert + 3] = uv0s[iVert + 7] = new Vector2(1, 1);

    	            uv1s[iVert] = uv1s[iVert + 4] = new Vector2(1, 0);
    	            uv1s[iVert + 1] = uv1s[iVert + 5] = new Vector2(1, 1);
    	            uv1s[iVert + 2] = uv1s[iVert + 6] = new Vector2(0, 0);
    	            uv1s[iVert + 3] = uv1s[iVert + 7] = new Vector2(0, 1);
                }
                else
                {
                	uv0s[iVert] = uv0s[iVert + 4] = new Vector2(0, 0);
		            uv0s[iVert + 1] = uv0s[iVert + 6] = new Vector2(1, 0);
		            uv0s[iVert + 2] = uv0s[iVert + 5] = new Vector2(0, 1);
		            uv0s[iVert + 3] = uv0s[iVert + 7] = new Vector2(1, 1);

		            uv1s[iVert] = uv1s[iVert + 4] = new Vector2(1, 0);
		            uv1s[iVert + 1] = uv1s[iVert + 6] = new Vector2(1, 1);
		            uv1s[iVert + 2] = uv1s[iVert + 5] = new Vector2(0, 0);
		            uv1s[iVert + 3] = uv1s[iVert + 7] = new Vector2(0, 1);
                }

                // Green is 255 for X beams and 0 for the others.
                byte green = (byte)( isXBeam ? 255 : 0 );
                for( int i = 0; i < numVertsPerRay; ++i )
                {
                    colors[iVert + i].g = green;
                }

                // Alpha is 127 on vertices 0-3, 0 on 4-5 and 255 on 6-7.
                colors[iVert + 0].a = (byte)127;
                colors[iVert + 1].a = (byte)127;
                colors[iVert + 2].a = (byte)127;
                colors[iVert + 3].a = (byte)127;

                colors[iVert + 4].a = 0;
                colors[iVert + 5].a = 0;

                colors[iVert + 6].a = (byte)255;
                colors[iVert + 7].a = (byte)255;

                // One random direction per ray, each component in -1..1, stored as the normal of
                // all eight vertices.
                var coneDir = new Vector3(Random.value * 2 - 1, Random.value * 2 - 1, Random.value * 2 - 1);
                for (int i = 0; i < numVertsPerRay; ++i)
                {
                    normals[iVert + i] = coneDir;

                    // xyz holds the beam's axis and w half a box size: Z beams (0,0,1, depth/2), X
                    // beams (1,0,0, height/2), Y beams (1,0,0, width/2).
                    if (isZBeam)
                        tangents[iVert + i] = new Vector4(0, 0, 1, depth * 0.5f);
                    else
                        tangents[iVert + i] = new Vector4(1, 0, 0, isXBeam ? height * 0.5f : width * 0.5f);
                }
            }

            Mesh mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.uv = uv0s;
            mesh.uv2 = uv1s;
            mesh.normals = normals;
            mesh.tangents = tangents;
            mesh.colors32 = colors;

            iBeam = 0;

            // Eighteen indices make six triangles per ray.
            const int TrianglePerRay = 18;
            int numBeamTri = numRays * TrianglePerRay;
            var triangles = new int[numBeamTri];

            for (int i = 0, iVert = 0; i < numBeamTri; i += TrianglePerRay, iVert += numVertsPerRay)
            {
                // Only X versus non-X matters here, matching the two UV layouts above.
                bool isXBeam = iBeam < xBeams;
                iBeam += 1;

                // The first two triangles cover the quad of vertices 0-3.
                triangles[i] = iVert;
                triangles[i + 1] = iVert + 2;
                triangles[i + 2] = iVert + 1;
                triangles[i + 3] = iVert + 1;
                triangles[i + 4] = iVert + 2;
                triangles[i + 5] = iVert + 3;

                if( isXBeam )
                {
	                triangles[i + 6] = iVert + 4;
	                triangles[i + 7] = iVert;
	                triangles[i + 8] = iVert + 5;

	                triangles[i + 9] = iVert + 5;
	                triangles[i + 10] = iVert;
	                triangles[i + 11] = iVert + 1;

	                triangles[i + 12] = iVert + 2;
	                triangles[i + 13] = iVert + 6;
	                triangles[i + 14] = iVert + 3;

	                triangles[i + 15] = iVert + 3;
	                triangles[i + 16] = iVert + 6;
	                triangles[i + 17] = iVert + 7;
                }
                else
                {
	                triangles[i + 6] = iVert + 4;
	                triangles[i + 7] = iVert + 5;
	                triangles[i + 8] = iVert;

	                triangles[i + 9] = iVert;
	                triangles[i + 10] = iVert + 5;
	                triangles[i + 11] = iVert + 2;

	                triangles[i + 12] = iVert + 1;
	                triangles[i + 13] = iVert + 3;
	                triangles[i + 14] = iVert + 6;

	                triangles[i + 15] = iVert + 6;
	                triangles[i + 16] = iVert + 3;
	                triangles[i + 17] = iVert + 7;
                }
            }

            mesh.SetTriangles(triangles, 0);
            // Stored as the filter's shared mesh, so later Start calls find it and skip the build.
            meshFilter.sharedMesh = mesh;

            // restore scale because mesh data already has them
            transform.localScale = Vector3.one;
        }
    }

}
