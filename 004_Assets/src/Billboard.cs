/*
 * Turns this object toward a target, or toward the main camera's transform when no target is set,
 * optionally constrained to one axis. Start launches a coroutine loop that re-aims and then waits
 * 1/m_fps seconds of unscaled time. OnDisable stops the loop and OnEnable restarts it. In Visible
 * mode the aim step is skipped while the renderer is not visible.
 */
using UnityEngine;
using System.Collections;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;

public class Billboard : MonoBehaviour
{
    public enum eRotationAxis
    {
        Free = 0,
        X,
        Y,
        Z
    }

    public enum eUpdateMode
    {
        Always,
        Visible
    }

    [SerializeField]
    private Transform m_Target;

    [SerializeField]
    private eRotationAxis m_Axis = eRotationAxis.Free;

    [SerializeField]
    private eUpdateMode m_UpdateMode = eUpdateMode.Always;

    /// <summary>
    /// Updates per second; the loop waits 1f / m_fps between aims, so 30 gives about 0.033 seconds.
    /// </summary>
    [SerializeField]
    private int m_fps = 30;

    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so this flag keeps that first
    /// OnEnable from starting a second loop alongside the one Start launches.
    /// </summary>
    private bool m_started;

    public Transform Target
    {
        get { return m_Target; }
        set { m_Target = value; }
    }

    public eRotationAxis Axis
    {
        get { return m_Axis; }
        set { m_Axis = value; }
    }

    public eUpdateMode UpdateMode
    {
        get { return m_UpdateMode; }
        set { m_UpdateMode = value; }
    }

    public int Fps
    {
        get { return m_fps; }
        set { m_fps = value; }
    }

    void OnEnable()
    {
        // OnDisable stops the loop, so a re-enable after Start starts it again.
        if (m_started)
            StartCoroutine(Co_UpdateRotation());
    }

    void Start()
    {
        m_started = true;
        StartCoroutine(Co_UpdateRotation());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Co_UpdateRotation()
    {
        while (true)
        {
            // The Renderer lookup only runs in Visible mode, because the Always test
            // short-circuits it.
            if (m_UpdateMode == eUpdateMode.Always || GetComponent<Renderer>().isVisible)
            {
                transform.ConstrainedLookAt(m_Target != null ? m_Target : Camera.main.transform, MapAxis(m_Axis));
            }
            yield return StartCoroutine(Timer.WaitForSecondsUnscaled(1f / m_fps));
        }
    }

    /// <summary>
    /// Free, and any value outside the enum, map to unconstrained XYZ rotation.
    /// </summary>
    SolraDor.Utils.Extensions.RotationAxis MapAxis(eRotationAxis _axis)
    {
        switch (_axis)
        {
            case eRotationAxis.X:
                return SolraDor.Utils.Extensions.RotationAxis.X;

            case eRotationAxis.Y:
                return SolraDor.Utils.Extensions.RotationAxis.Y;

            case eRotationAxis.Z:
                return SolraDor.Utils.Extensions.RotationAxis.Z;

            case eRotationAxis.Free:
            default :
                return SolraDor.Utils.Extensions.RotationAxis.XYZ;
        }
    }
}
