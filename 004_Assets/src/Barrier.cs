using UnityEngine;

/// <summary>
/// One animus wall; its owner sets its size from the wall's scale, and the BarrierManager shows
/// or hides it.
/// </summary>
public class Barrier : MonoBehaviour
{
    public Vector2 m_size;
}
