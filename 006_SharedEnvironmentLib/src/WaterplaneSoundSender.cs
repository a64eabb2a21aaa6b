using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A script for each water plane that holds the border
/// points of the plane, given by its child transforms,
/// for the water sound.
/// </summary>
[ExecuteInEditMode]
public class WaterPlaneSoundSender : MonoBehaviour
{
    /// <summary>sound event</summary>
    public GameObject AudioConfiguration;

    private List<Transform> m_border = new List<Transform>();

    public List<Transform> Border
    {
        get { return m_border; }
    }

    /// <summary>
    /// Add all children border positions to self border vector3 list.
    /// </summary>
    public void OnEnable()
    {
        // The result holds this transform plus active descendants at every depth, so this
        // transform is removed next.
        this.Border.AddRange(GetComponentsInChildren<Transform>());
        this.Border.Remove(transform);
    }

    /// <summary>
    /// Draw lines between all child positions for Debug Mode.
    /// </summary>
    public void OnDrawGizmosSelected()
    {
        if (Border == null)
            return;
        // Running i up to Count wraps the last index to 0, closing the outline. With 3 points it
        // draws 0-1, 1-2, 2-0.
        for (int i = 1; i <= Border.Count; i++)
        {
            Vector3 p1 = Border[(i - 1) % Border.Count].position;
            Vector3 p2 = Border[(i) % Border.Count].position;
            Gizmos.DrawLine(p1, p2);
        }
    }
}
