// Part of the Unity engine stand-in: renderers and meshes. Nothing is drawn; they keep what is set on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
	using UnityEngine.Rendering;

	public partial class Renderer : Component
	{
		Material[] m_Shared = new Material[0];
		bool instanced;

		public bool enabled { get; set; } = true;
		public bool isPartOfStaticBatch => false;
		public Material sharedMaterial { get => m_Shared.Length > 0 ? m_Shared[0] : null; set { m_Shared = new[] { value }; instanced = false; } }
		public Material[] sharedMaterials { get => (Material[])m_Shared.Clone(); set { m_Shared = (Material[])(value ?? new Material[0]).Clone(); instanced = false; } }
		public Material material
		{
			get { Instance(); if (m_Shared.Length == 0) m_Shared = new[] { new Material((Shader)null) }; return m_Shared[0]; }
			set => sharedMaterial = value;
		}
		public Material[] materials { get { Instance(); return (Material[])m_Shared.Clone(); } set => sharedMaterials = value; }
		void Instance()
		{
			if (instanced) return;
			instanced = true;
			m_Shared = m_Shared.Select(m => m == null ? null : m.ClonePerRenderer()).ToArray();
		}

		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		/// <summary>
		/// Always false here, unlike Unity, where it is true while some camera sees the renderer.
		/// </summary>
		public bool isVisible => false;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool receiveShadows { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool useLightProbes { get; set; }
		public Transform probeAnchor { get; set; }
		/// <summary>
		/// Both calls do nothing here: Unity applies the block when drawing and copies it back into
		/// dest.
		/// </summary>
		public void SetPropertyBlock(MaterialPropertyBlock properties) { }
		public void GetPropertyBlock(MaterialPropertyBlock dest) { }
	}

	public partial class MeshRenderer : Renderer
	{
		public override Bounds bounds
		{
			get
			{
				var mesh = GetComponent<MeshFilter>()?.sharedMesh;
				if (mesh == null) return base.bounds;
				Bounds local = mesh.bounds, b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
	}

	public enum SkinQuality { Auto, Bone1, Bone2, Bone4 }

	public partial class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public SkinQuality quality { get; set; }
	}

	public partial class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];	// a new line renderer has two points
		public bool useWorldSpace { get; set; } = true;
		public void SetVertexCount(int count) => Array.Resize(ref positions, count);
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public void SetColors(Color start, Color end) { }
		public void SetWidth(float start, float end) { }
	}

	public partial class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public void Clear() { }
	}

	public sealed partial class Sprite : Object { }

	public sealed partial class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed partial class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh
		{
			get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
			set => sharedMesh = value;
		}
	}

	public partial struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed partial class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		List<int[]> subMeshes = new List<int[]> { new int[0] };

		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set { m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); RecalculateBounds(); } }
		public int vertexCount => m_Vertices.Length;
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get => colors.Select(c => (Color32)c).ToArray(); set => colors = (value ?? new Color32[0]).Select(c => (Color)c).ToArray(); }
		public int[] triangles { get => subMeshes.SelectMany(t => t).ToArray(); set => subMeshes = new List<int[]> { (int[])(value ?? new int[0]).Clone() }; }
		public int subMeshCount { get => subMeshes.Count; set { while (subMeshes.Count < value) subMeshes.Add(new int[0]); if (value >= 1 && subMeshes.Count > value) subMeshes.RemoveRange(value, subMeshes.Count - value); } }
		public Bounds bounds { get; set; }

		public void SetTriangles(int[] triangles, int submesh) { subMeshCount = Math.Max(subMeshCount, submesh + 1); subMeshes[submesh] = (int[])triangles.Clone(); }
		public void Clear() { m_Vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0]; uv = uv2 = new Vector2[0]; colors = new Color[0]; subMeshes = new List<int[]> { new int[0] }; bounds = default(Bounds); }
		public void Clear(bool keepVertexLayout) => Clear();
		public void MarkDynamic() { }
		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = default(Bounds); return; }
			var b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (var v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}

		public void CombineMeshes(CombineInstance[] combine) => CombineMeshes(combine, true, true);
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) => CombineMeshes(combine, mergeSubMeshes, true);
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			var verts = new List<Vector3>();
			var subs = new List<int[]>();
			var merged = new List<int>();
			foreach (var ci in combine)
			{
				if (ci.mesh == null) continue;
				int offset = verts.Count;
				verts.AddRange(ci.mesh.m_Vertices.Select(v => useMatrices ? ci.transform.MultiplyPoint3x4(v) : v));
				var tris = ci.mesh.subMeshes[Math.Min(ci.subMeshIndex, ci.mesh.subMeshes.Count - 1)].Select(i => i + offset).ToArray();
				if (mergeSubMeshes) merged.AddRange(tris); else subs.Add(tris);
			}
			m_Vertices = verts.ToArray();
			subMeshes = mergeSubMeshes ? new List<int[]> { merged.ToArray() } : subs.Count > 0 ? subs : new List<int[]> { new int[0] };
			RecalculateBounds();
		}
	}

	public partial struct LOD
	{
		public float screenRelativeTransitionHeight;
		public Renderer[] renderers;
		public LOD(float screenRelativeTransitionHeight, Renderer[] renderers) { this.screenRelativeTransitionHeight = screenRelativeTransitionHeight; this.renderers = renderers; }
	}

	public enum LODFadeMode { None, CrossFade, SpeedTree }

	public partial class LODGroup : Component
	{
		LOD[] lods = new LOD[0];
		public bool enabled { get; set; } = true;
		public int lodCount => lods.Length;
		public LODFadeMode fadeMode { get; set; }
		public void SetLODS(LOD[] value) => lods = (LOD[])value.Clone();
		public void RecalculateBounds() { }
		public void ForceLOD(int index) { }
	}
}
