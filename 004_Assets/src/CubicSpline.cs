using System;

/// <summary>
/// A cubic spline through points (x ascending). A NaN end slope leaves that end natural (no curvature).
/// Outside the points it carries on with the end segments.
/// </summary>
public class CubicSpline
{
	private float[] m_x;
	private float[] m_y;
	private float[] m_m;

	public void Fit(float[] x, float[] y, float startSlope, float endSlope)
	{
		int n = x.Length;
		m_x = (float[])x.Clone();
		m_y = (float[])y.Clone();
		m_m = new float[n];
		if (n < 3 && float.IsNaN(startSlope) && float.IsNaN(endSlope))
		{
			return;
		}
		// Second derivatives from the tridiagonal system (Thomas algorithm).
		var a = new float[n];
		var b = new float[n];
		var c = new float[n];
		var d = new float[n];
		for (int i = 1; i < n - 1; i++)
		{
			float h0 = x[i] - x[i - 1], h1 = x[i + 1] - x[i];
			a[i] = h0 / 6f;
			b[i] = (h0 + h1) / 3f;
			c[i] = h1 / 6f;
			d[i] = (y[i + 1] - y[i]) / h1 - (y[i] - y[i - 1]) / h0;
		}
		float hs = x[1] - x[0], he = x[n - 1] - x[n - 2];
		if (float.IsNaN(startSlope)) { b[0] = 1f; }
		else { b[0] = hs / 3f; c[0] = hs / 6f; d[0] = (y[1] - y[0]) / hs - startSlope; }
		if (float.IsNaN(endSlope)) { b[n - 1] = 1f; }
		else { a[n - 1] = he / 6f; b[n - 1] = he / 3f; d[n - 1] = endSlope - (y[n - 1] - y[n - 2]) / he; }
		for (int i = 1; i < n; i++)
		{
			float w = a[i] / b[i - 1];
			b[i] -= w * c[i - 1];
			d[i] -= w * d[i - 1];
		}
		m_m[n - 1] = d[n - 1] / b[n - 1];
		for (int i = n - 2; i >= 0; i--)
		{
			m_m[i] = (d[i] - c[i] * m_m[i + 1]) / b[i];
		}
	}

	public float Eval(float t)
	{
		if (m_x == null || m_x.Length == 0)
		{
			return float.NaN;
		}
		if (m_x.Length == 1)
		{
			return m_y[0];
		}
		int i = Array.BinarySearch(m_x, t);
		if (i < 0)
		{
			i = ~i - 1;
		}
		i = Math.Max(0, Math.Min(m_x.Length - 2, i));
		float h = m_x[i + 1] - m_x[i];
		float u = (m_x[i + 1] - t) / h, v = (t - m_x[i]) / h;
		return u * m_y[i] + v * m_y[i + 1] + ((u * u * u - u) * m_m[i] + (v * v * v - v) * m_m[i + 1]) * h * h / 6f;
	}
}
