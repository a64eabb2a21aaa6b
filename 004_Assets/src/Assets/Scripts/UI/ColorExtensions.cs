/*
 * Extension methods that turn a float Color into 0–255 integer channels and then into a bracketed
 * hex string of its red, green and blue.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
	public static class ColorExtensions
	{
	    public static int[] ToRGBA255(this Color _color)
	    {
	    	int[] col = new int[4];
	        float r = Mathf.Max(0f, Mathf.Min(1f, _color.r));
	        float g = Mathf.Max(0f, Mathf.Min(1f, _color.g));
	        float b = Mathf.Max(0f, Mathf.Min(1f, _color.b));
	        float a = Mathf.Max(0f, Mathf.Min(1f, _color.a));
	        
	        // Clamped channels are scaled by 256 and floored, so 0.5 gives 128, while exactly 1 is
	        // special-cased to 255 because 256 would not fit in two hex digits.
	        col[0] = Mathf.FloorToInt(r == 1f ? 255f : r * 256f);
	        col[1] = Mathf.FloorToInt(g == 1f ? 255f : g * 256f);
	        col[2] = Mathf.FloorToInt(b == 1f ? 255f : b * 256f);
	        col[3] = Mathf.FloorToInt(a == 1f ? 255f : a * 256f);

	        return col;
	    }

	    public static string ToNGUIColorString(this Color _color)
	    {
	    	int[] col = ToRGBA255(_color);

	    	// Alpha is computed but left out of the string.
	    	return string.Format("[{0}{1}{2}]", col[0].ToString("X2"), col[1].ToString("X2"),col[2].ToString("X2"));
	    }
	}
}
