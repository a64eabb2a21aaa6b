using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows or hides every animus wall of the scene at once (intro, outro and codex cameras hide
/// them, the debug menu toggles them).
/// </summary>
public class BarrierManager : MonoBehaviour
{
    private readonly List<Barrier> m_barriers = new List<Barrier>();

    public bool IsVisible { get; private set; }

    private void Awake()
    {
        IsVisible = true;
    }

    /// <summary>
    /// Takes in the walls of the scene; each wall calls it once it is sized.
    /// </summary>
    public void Init()
    {
        m_barriers.Clear();
        m_barriers.AddRange(FindObjectsOfType<Barrier>());
        SetVisible(IsVisible);
    }

    public void SetVisible(bool _visible)
    {
        IsVisible = _visible;
        foreach (var barrier in m_barriers)
        {
            if (barrier != null)
            {
                barrier.gameObject.SetActive(_visible);
            }
        }
    }
}
