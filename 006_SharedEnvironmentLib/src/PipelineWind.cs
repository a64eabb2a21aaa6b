using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Repaints mesh vertex colors into wind data once at startup, then removes itself.
/// </summary>
public class PipelineWind : PipelineBehaviour
{
    public enum Type
    {
        GreenFlutterMaskBlueBend,
        GreenFlutterAmplitudeBlueBend
    }

    /// <summary>
    /// The cluster type, how greenness is calculated/interpreted.
    /// </summary>
    [SerializeField]
    private Type m_type;

    /// <summary>
    /// Whether to ignore flutter channel of the mesh.
    /// </summary>
    [SerializeField]
    private bool m_ignoreFlutter;

    /// <summary>
    /// Whether to ignore bend channel of the mesh.
    /// </summary>
    [SerializeField]
    private bool m_ignoreBend;

    #region Variables
    /// <summary>
    /// Scale of flutter within the mesh.
    /// </summary>
    [SerializeField]
    private float m_objFlutterScale = 1.0f;

    /// <summary>
    /// Scale of bend within the mesh.
    /// </summary>
    [SerializeField]
    private float m_objBendScale = 1.0f;
    #endregion

    private void Awake()
    {
        MeshFilter filter = GetComponent<MeshFilter>();

        // The mesh is copied first so the repaint does not alter the shared asset other objects
        // use.
        Mesh mesh = (Mesh)Object.Instantiate(filter.sharedMesh);

        if (mesh != null)
        {
            Preprocess(mesh);
            filter.sharedMesh = mesh;
        }

        // Destroys only this component; the repainted mesh stays on the filter.
        Destroy(this);
    }

    /// <summary>
    /// Preprocesses the vertex color for the mesh.
    /// </summary>
    /// <param name="mesh">Mesh to repaint.</param>
    public void Preprocess(Mesh mesh)
    {
        // Input channels: green drives flutter and blue drives bend; red and alpha are not read.
        Color[] vertexColor = mesh.colors;
        Vector3[] vertices = mesh.vertices;

        // Keyed by position hash so split vertices at one spot (seams, hard edges) get identical
        // values and do not tear apart when animated.
        Dictionary<int, float> currentRedValue = new Dictionary<int, float>();
        Dictionary<int, float> currentGreenValue = new Dictionary<int, float>();
        Dictionary<int, float> currentBlueValue = new Dictionary<int, float>();
        Dictionary<int, float> currentAlphaValue = new Dictionary<int, float>();
        // The check comes after the dictionaries are built but before any per-vertex work.
        if (vertexColor == null)
        {
            throw new InitializeException(this, "Vertex animated object does not have the required painted vertex colors in its mesh!");
        }
        int vertexMax = vertexColor.Length;
        Color[] newColor = new Color[vertexMax];
        // Drawn once per mesh, so every vertex shares the same red value.
        float objBendOccurrence = Random.value;
        for (int i = 0; i < vertexMax; i++)
        {
            float currentGreen = 0f, currentBlue = 0f, currentScaleR = 0f, currentScaleB = 0f;
            Color currentVertex = new Color();

            bool hasVertex = true;
            // Equal positions give equal hashes; two different positions with a colliding hash
            // would also share values.
            int mapID = vertices[i].GetHashCode();

            // The four lookups are chained so one miss repaints the vertex; all four maps are
            // always filled together, so a hit in one means a hit in all.
            if (hasVertex) hasVertex &= currentRedValue.TryGetValue(mapID, out currentGreen);
            if (hasVertex) hasVertex &= currentGreenValue.TryGetValue(mapID, out currentBlue);
            if (hasVertex) hasVertex &= currentBlueValue.TryGetValue(mapID, out currentScaleR);
            if (hasVertex) hasVertex &= currentAlphaValue.TryGetValue(mapID, out currentScaleB);
            if (!hasVertex)
            {
                float objFlutterScale = vertexColor[i].g;
                // Mask mode turns green into 0 or 1, e.g. 0.6 becomes 1 and 0.4 becomes 0.
                if (m_type == Type.GreenFlutterMaskBlueBend)
                {
                    // this flag tells the system that the entity can either fluttter or not flutter based on this grey scale
                    objFlutterScale = (vertexColor[i].g > 0.5f) ? 1f : 0f;
                }

                // compute the individual vertex color...these are the values to be stored into the the vertex color alpha channels
                objFlutterScale = m_ignoreFlutter ? 0f : objFlutterScale;
                float objBendScale = m_ignoreBend ? 0f : vertexColor[i].b;
                float objAmplitude = Random.value;

                if (m_type == Type.GreenFlutterMaskBlueBend)
                {
                    // In mask mode, masked-out vertices get zero amplitude; in amplitude mode,
                    // amplitude stays random whatever green is.
                    objAmplitude *= objFlutterScale; // amplitude could limit the range of the flutter
                }

                // Output: red is bend occurrence, green amplitude, blue scaled bend, alpha scaled
                // flutter.
                currentVertex = new Color(objBendOccurrence, objAmplitude, objBendScale * m_objBendScale, objFlutterScale * m_objFlutterScale);

                currentRedValue.Add(mapID, currentVertex.r);
                currentGreenValue.Add(mapID, currentVertex.g);
                currentBlueValue.Add(mapID, currentVertex.b);
                currentAlphaValue.Add(mapID, currentVertex.a);
            }
            else
            {
                currentVertex = new Color(currentGreen, currentBlue, currentScaleR, currentScaleB);
            }

            newColor[i] = currentVertex;
        }
        mesh.colors = newColor;
    }
}
