using System;

/// <summary>
/// A cubic spline through (x, y) points with rising x. An end slope of NaN leaves that end free
/// (natural spline); a number fixes the slope there.
/// </summary>
public class CubicSpline
{
    private float[] m_x;
    private float[] m_y;
    private float[] m_m;

    public void Fit(float[] _x, float[] _y, float _startSlope, float _endSlope)
    {
        int n = _x.Length;
        m_x = (float[])_x.Clone();
        m_y = (float[])_y.Clone();
        m_m = new float[n];
        if (n < 2)
        {
            return;
        }

        // Second derivatives m from the tridiagonal system a*m[i-1] + b*m[i] + c*m[i+1] = r.
        var a = new float[n];
        var b = new float[n];
        var c = new float[n];
        var r = new float[n];
        for (int i = 1; i < n - 1; i++)
        {
            float h0 = _x[i] - _x[i - 1];
            float h1 = _x[i + 1] - _x[i];
            a[i] = h0;
            b[i] = 2f * (h0 + h1);
            c[i] = h1;
            r[i] = 6f * ((_y[i + 1] - _y[i]) / h1 - (_y[i] - _y[i - 1]) / h0);
        }
        float first = _x[1] - _x[0];
        float last = _x[n - 1] - _x[n - 2];
        if (float.IsNaN(_startSlope))
        {
            b[0] = 1f;
        }
        else
        {
            b[0] = 2f * first;
            c[0] = first;
            r[0] = 6f * ((_y[1] - _y[0]) / first - _startSlope);
        }
        if (float.IsNaN(_endSlope))
        {
            b[n - 1] = 1f;
        }
        else
        {
            a[n - 1] = last;
            b[n - 1] = 2f * last;
            r[n - 1] = 6f * (_endSlope - (_y[n - 1] - _y[n - 2]) / last);
        }

        for (int i = 1; i < n; i++)
        {
            float k = a[i] / b[i - 1];
            b[i] -= k * c[i - 1];
            r[i] -= k * r[i - 1];
        }
        m_m[n - 1] = r[n - 1] / b[n - 1];
        for (int i = n - 2; i >= 0; i--)
        {
            m_m[i] = (r[i] - c[i] * m_m[i + 1]) / b[i];
        }
    }

    /// <summary>
    /// The spline's value at _t; outside the points the end pieces go on. NaN before Fit.
    /// </summary>
    public float Eval(float _t)
    {
        if (m_x == null || m_x.Length == 0)
        {
            return float.NaN;
        }
        if (m_x.Length == 1)
        {
            return m_y[0];
        }
        int i = Array.BinarySearch(m_x, _t);
        i = i < 0 ? ~i - 1 : i;
        i = Math.Max(0, Math.Min(m_x.Length - 2, i));
        float h = m_x[i + 1] - m_x[i];
        float u = (m_x[i + 1] - _t) / h;
        float v = (_t - m_x[i]) / h;
        return u * m_y[i] + v * m_y[i + 1]
            + ((u * u * u - u) * m_m[i] + (v * v * v - v) * m_m[i + 1]) * h * h / 6f;
    }
}
