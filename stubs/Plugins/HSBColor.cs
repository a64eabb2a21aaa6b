// Stands in for the HSBColor helper: a hue/saturation/brightness colour that converts to Color.
using UnityEngine;

public struct HSBColor
{
	public float h;
	public float s;
	public float b;

	public HSBColor(float h, float s, float b)
	{
		this.h = h;
		this.s = s;
		this.b = b;
	}

	/// <summary>
	/// h, s and b run from 0 to 1; h wraps around (0 and 1 are both red).
	/// </summary>
	public Color ToColor()
	{
		float r = b, g = b, bl = b;
		if (s > 0f)
		{
			float hue = (h - Mathf.Floor(h)) * 6f;
			int sector = (int)Mathf.Floor(hue) % 6;
			float f = hue - Mathf.Floor(hue);
			float p = b * (1f - s);
			float q = b * (1f - s * f);
			float t = b * (1f - s * (1f - f));
			switch (sector)
			{
				case 0: r = b; g = t; bl = p; break;
				case 1: r = q; g = b; bl = p; break;
				case 2: r = p; g = b; bl = t; break;
				case 3: r = p; g = q; bl = b; break;
				case 4: r = t; g = p; bl = b; break;
				default: r = b; g = p; bl = q; break;
			}
		}
		return new Color(r, g, bl, 1f);
	}
}
