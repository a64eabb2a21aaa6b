using UnityEngine;

/// <summary>
/// One wall of the mission's boundary; m_size is its width and height in the world.
/// </summary>
public class Barrier : MonoBehaviour
{
	public Vector2 m_size;
}
