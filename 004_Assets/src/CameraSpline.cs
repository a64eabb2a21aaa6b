/*
 * Interpolates a 3D position over time through serialized keyframes by fitting one cubic spline
 * per axis. Eval fits the splines on first use, or on every call in the editor, then evaluates x,
 * y and z at t and replaces any NaN result with zero.
 */
using System;
using UnityEngine;

public class CameraSpline : MonoBehaviour
{
    [Serializable]
    public class Keyframe
    {
        [SerializeField]
        public float time;

        [SerializeField]
        public Vector3 position;

        public Keyframe(float _time, Vector3 _position)
        {
            time = _time;
            position = _position;
        }
    }

    private bool m_isInitialized;

    [SerializeField]
    public Keyframe[] m_keys = new Keyframe[2]
    {
        new Keyframe(0f, Vector3.zero),
        new Keyframe(1f, Vector3.zero)
    };

    /// <summary>
    /// One spline per axis, indexed x, y, z.
    /// </summary>
    private CubicSpline[] m_splines = new CubicSpline[3]
    {
        new CubicSpline(),
        new CubicSpline(),
        new CubicSpline()
    };

    /// <summary>
    /// Scratch arrays that CheckArray reallocates only when the key count changes.
    /// </summary>
    private float[] m_ts;

    private float[] m_xs;

    private float[] m_ys;

    private float[] m_zs;

    private void Fit()
    {
        // With no keys, each axis is fitted to zero at both t=0 and t=1.
        if (m_keys.Length == 0)
        {
            m_splines[0].Fit(new float[2]
            {
                0f,
                1f
            }, new float[2], float.NaN, float.NaN);
            m_splines[1].Fit(new float[2]
            {
                0f,
                1f
            }, new float[2], float.NaN, float.NaN);
            m_splines[2].Fit(new float[2]
            {
                0f,
                1f
            }, new float[2], float.NaN, float.NaN);
        }
        else if (m_keys.Length == 1)
        {
            // A single key's value is used at both t=0 and t=1, and the key's own time is ignored.
            m_splines[0].Fit(new float[2]
            {
                0f,
                1f
            }, new float[2]
            {
                m_keys[0].position.x,
                m_keys[0].position.x
            }, float.NaN, float.NaN);
            m_splines[1].Fit(new float[2]
            {
                0f,
                1f
            }, new float[2]
            {
                m_keys[0].position.y,
                m_keys[0].position.y
            }, float.NaN, float.NaN);
            m_splines[2].Fit(new float[2]
            {
                0f,
                1f
            }, new float[2]
            {
                m_keys[0].position.z,
                m_keys[0].position.z
            }, float.NaN, float.NaN);
        }
        else
        {
            CheckArray(ref m_ts);
            CheckArray(ref m_xs);
            CheckArray(ref m_ys);
            CheckArray(ref m_zs);
            for (int i = 0; i < m_keys.Length; i++)
            {
                m_ts[i] = m_keys[i].time;
                m_xs[i] = m_keys[i].position.x;
                m_ys[i] = m_keys[i].position.y;
                m_zs[i] = m_keys[i].position.z;
            }
            m_splines[0].Fit(m_ts, m_xs, float.NaN, float.NaN);
            m_splines[1].Fit(m_ts, m_ys, float.NaN, float.NaN);
            m_splines[2].Fit(m_ts, m_zs, float.NaN, float.NaN);
        }
    }

    private void CheckArray(ref float[] _ar)
    {
        if (_ar == null || _ar.Length != m_keys.Length)
        {
            // The array is replaced rather than resized, since Fit overwrites every entry
            // afterwards.
            _ar = new float[m_keys.Length];
        }
    }

    public Vector3 Eval(float t)
    {
        // Outside the editor the splines are fitted only once, so later changes to m_keys at
        // runtime are not picked up.
        if (Application.isEditor || !m_isInitialized)
        {
            Fit();
            m_isInitialized = true;
        }
        float x = m_splines[0].Eval(t);
        float y = m_splines[1].Eval(t);
        float z = m_splines[2].Eval(t);
        // A NaN on any axis becomes 0 instead of carrying into the returned position.
        if (float.IsNaN(x))
        {
            x = 0f;
        }
        if (float.IsNaN(y))
        {
            y = 0f;
        }
        if (float.IsNaN(z))
        {
            z = 0f;
        }
        return new Vector3(x, y, z);
    }
}
