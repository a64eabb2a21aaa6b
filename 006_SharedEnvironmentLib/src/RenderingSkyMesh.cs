using UnityEngine;

/// <summary>
/// Marks the scene's sky mesh, so effects can find its renderer.
/// </summary>
public class RenderingSkyMesh : MonoBehaviour
{
}
